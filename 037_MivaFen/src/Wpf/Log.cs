/*
 * ToolboxTable is an AddinService whose ToString returns the text it was built with. PaneStream, a
 * SolutionCollection, looks up a row of ushort entries for the plugin carried by the event args.
 * It reads a 1-based choice from the args' flag bits and passes the chosen entry to CloseTreeNode.
 * A choice of 255 with ReplaceFunction set is replaced by a random entry.
 */
using System;

namespace MivaFen.Wpf
{
    internal class ToolboxTable : AddinService
    {
        protected string optionsHandle;

        internal ToolboxTable(string text)
        {
            this.optionsHandle = text;
        }

        public override string ToString()
        {
            return optionsHandle;
        }
    }

    internal class PaneStream : SolutionCollection
    {
        AddinType addinType;

        internal PaneStream(AddinType addinType)
        {
            this.addinType = addinType;
        }

        public override bool DeleteConnection(DeviceEventArgs args)
        {
            bool result = false;

            PluginDictionary plugin = args.IncreaseDomain.RegisterTreeNode();
            int index = this.addinType.DetachPane.TestTreeNode(plugin.ExtractIcon);

            // A negative index, or one at or past the end of LoadSelection, skips all work and
            // returns false.
            if (index >= 0)
            {
                if (index < this.addinType.LoadSelection.Length)
                {
                    ushort[] entries = this.addinType.LoadSelection[index];
                    int count = entries.Length;

                    if (count > 0)
                    {
                        int mask = args.IncreaseDomain.RegisterTreeNode().AllocateComponent;
                        int flags = args.DisconnectProcess;
                        int shift = DeleteFile(flags);
                        // Isolates the bits under the mask and shifts them down to start at bit 0.
                        // For example, mask 0x0F00 and flags 0x0300 give shift 8 and selection 3,
                        // which picks entries[2].
                        int selection = (flags & mask) >> shift;

                        if (selection == 255)
                        {
                            if (args.ReplaceFunction)
                            {
                                args.IncreaseDomain.DisconnectTeltanex(0, args.IncreaseDomain.DisconnectProcess);
                                // Next() is non-negative, so the modulo gives 0 to count-1, and
                                // adding 1 puts the choice in the valid 1-based range.
                                selection = new System.Random().Next() % count + 1;
                            }
                        }

                        // A selection of 0, or one above count, leaves result false without
                        // calling CloseTreeNode.
                        if (selection > 0 && selection <= count)
                        {
                            args.CloseTreeNode(entries[selection - 1]);
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the trailing zero bits. value &amp; -value keeps only the lowest set bit, and
        /// each mask test then subtracts the parts of its position. For 0x0100, the steps are 31,
        /// 15, 15, 11, 9 and 8, so it returns 8. An input of 0 returns 32.
        /// </summary>
        private int DeleteFile(int value)
        {
            int zeros = 32;
            value = value & -value;

            if (value != 0)
                zeros--;

            if ((value & 0x0000FFFF) != 0)
                zeros = zeros - 16;
            if ((value & 0x00FF00FF) != 0)
                zeros = zeros - 8;
            if ((value & 0x0F0F0F0F) != 0)
                zeros = zeros - 4;
            if ((value & 0x33333333) != 0)
                zeros = zeros - 2;
            if ((value & 0x55555555) != 0)
                zeros = zeros - 1;

            return zeros;
        }


    }

}
