namespace MivaFen.Inspector {
    /// <summary>
    /// Marks what can stand as the elements of a structure tree (DeviceSet.ExitAssistant; as 002's
    /// IPdfStructureElement): one element (StreamService) or a collection of them (DirectorySet,
    /// SelectionSet). Callers tell them apart by their class.
    /// </summary>
    public interface StreamDictionary {
    }

}
