namespace MivaFen.Inspector
{
    /// <summary>
    /// One entry of the LZW decoder's string table (NodeHelper, EditorStack.AttachNetwork): the code of
    /// the string it extends, its last byte, its first byte and its length.
    /// </summary>
    internal class LzwTableEntry
    {
        internal int Prefix { get; set; }

        internal byte LastByte { get; set; }

        internal byte FirstByte { get; set; }

        internal ushort Length { get; set; }
    }
}
