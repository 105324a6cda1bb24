namespace MivaFen.Inspector
{
#pragma warning disable 1591

    /// <summary>
    /// Represents the directory factory class.
    /// </summary>
    internal class DirectoryFactory
    {
        internal static int[] lineAvailable;
        static DirectoryFactory()
        {
            int[] table = new int[PaneManagerContextEditor.SaveLine(1410704)];
            // Records are 16 keys apart, so this reads 638 records; each record holds a target
            // index at key and three arguments at key + 4, key + 8 and key + 12.
            for (int key = 1410708; key <= 1420900; key += 16)
            {
                table[PaneManagerContextEditor.SaveLine(key)] = ServerConverter.CopyMethod(PaneManagerContextEditor.SaveLine(key + 4), PaneManagerContextEditor.SaveLine(key + 8), PaneManagerContextEditor.SaveLine(key + 12));
            }
            // Publishing the table only after every slot is filled means readers never see a
            // partly built table.
            lineAvailable = table;
        }
        public DirectoryFactory() { }
    }

#pragma warning restore 1591
}
