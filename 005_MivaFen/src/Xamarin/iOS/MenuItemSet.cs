/*
 * Decodes fixed-width values bit by bit through a binary tree of per-node state bytes, with one
 * tree per ContextTable.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class MenuItemSet
    {
        internal static ContextTable PrintTeltanex(int sessionCount)
        {
            ContextTable table = new ContextTable();
            // A bit count of 3 gives 8 entries; SplitClient never uses index 0.
            int size = 1 << sessionCount;
            table.sessionCount = sessionCount;
            table.activePath = new byte[size];
            return table;
        }

        internal static int SplitClient(ContextTable sessionCount, ToolbarFactory activePath, ref int filterInitialized)
        {
            {
                byte[] data = sessionCount.activePath;
                int bits = sessionCount.sessionCount;
                int index = 1;

                {
                    int bit;
                    for (int i = 0; i < bits; i++)
                    {
                        // Each bit comes from FormResolver.EnableToolbar, which gets the current
                        // node's state byte by reference; appending the bit moves to child 2i or
                        // 2i+1.
                        bit = FormResolver.EnableToolbar(activePath, ref data[index]);
                        index = (index << 1) | bit;
                    }
                }

                // Removing the leading 1 leaves the value: bits 1, 0, 1 take the index through 1,
                // 3, 6 and 13, and 13 - 8 = 5.
                index -= (1 << bits);

                filterInitialized = index;
                return 0;
            }
        }
    }
}
