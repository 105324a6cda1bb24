namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Marks what can stand as the structure elements of a structure tree: one element or a
    /// collection of them. Callers tell them apart by their class.
    /// </summary>
    public interface IPdfStructureElement
    {
    }
}
