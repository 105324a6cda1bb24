namespace MivaFen.Inspector
{
    /// <summary>
    /// One entry of the LZW decoder's string table (NodeHelper, EditorStack.AttachNetwork): the code of
    /// the string it extends, its last byte, its first byte and its length.
    /// </summary>
    internal class ServerProvider
    {
        internal int ReplaceComponent { get; set; }

        internal byte ToggleDatabase { get; set; }

        internal byte EditConfig { get; set; }

        internal ushort AttachDrive { get; set; }
    }
}
