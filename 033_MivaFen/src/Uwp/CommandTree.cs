/*
 * Reads a CBLC table and maps a key to a uint and a ushort taken from the subtable whose range
 * holds the key. FreeDrive reads two ushort header values and a group count, then one
 * FileEventArgs per group, each given the table start. InsertEmulator later scans those groups and
 * their subtables.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class CommandTree : OtfTable
    {
        private ushort keywordsSet;
        private ushort handlerInstance;
        private FileEventArgs[] dataHandle;

        internal CommandTree()
        {
            tag = 0x43424C43; // 'CBLC'
        }

        internal static CommandTree FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            // This is the table start, which every group receives as its base position.
            long post = keywordsSet.Position;

            CommandTree format0 = new CommandTree();

            if (handlerInstance > 0)
            { format0.IsValid = post + handlerInstance <= keywordsSet.Length; }

            format0.keywordsSet = TestTextFile(keywordsSet, ref format0.isValid);
            format0.handlerInstance = TestTextFile(keywordsSet, ref format0.isValid);

            uint nGroups = IncreaseAction(keywordsSet, ref format0.isValid);

            // A count larger than the bytes left in the stream is treated as corrupt. The table is
            // marked invalid and no groups are read, so the value never sizes the array.
            if (nGroups > keywordsSet.Length - keywordsSet.Position)
            {
                format0.isValid = false;
                nGroups = 0;
            }

            format0.dataHandle = new FileEventArgs[nGroups];

            for (int i = 0; i < nGroups; i++)
            {
                format0.dataHandle[i] = FileEventArgs.FreeDrive(keywordsSet, 0, (uint)post);
            }

            return format0;
        }

        /// <summary>
        /// Both outputs stay 0 when no group and subtable range holds the key.
        /// </summary>
        internal void InsertEmulator(ushort keywordsSet, out uint handlerInstance, out ushort wrapperCollection)
        {
            handlerInstance = 0;
            wrapperCollection = 0;

            for (int i = 0; i < dataHandle.Length; i++)
            {
                // Ranges are inclusive at both ends. A group that holds the key, but has no
                // subtable that does, lets the search go on to later groups.
                if (dataHandle[i].RebuildDockingPane <= keywordsSet && keywordsSet <= dataHandle[i].FormatTextFile)
                {
                    MenuItemProvider[] subtables = dataHandle[i].SaveView;
                    for (int j = 0; j < subtables.Length; j++)
                    {
                        if (subtables[j].ExtractControl <= keywordsSet &&
                            keywordsSet <= subtables[j].InsertActivator)
                        {
                            // Example: a subtable range that starts at 100 and the key 103 pass
                            // 100 as the second argument. The subtable answers for offset 3 within
                            // its range, and that value is added to InsertConnection from its
                            // header.
                            handlerInstance = subtables[j].QuoteDisk.CloseFunction.InsertConnection +
                                subtables[j].QuoteDisk.UnregisterCondition(keywordsSet, subtables[j].ExtractControl);

                            wrapperCollection = subtables[j].QuoteDisk.CloseFunction.DisableAddin;

                            return;
                        }
                    }

                }
            }
        }
    }
}
