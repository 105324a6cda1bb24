/*
 * Keeps a stack of up to 63 reused CommandProvider value pairs: JoinImage pushes, ReduceOutline
 * pops several, ConnectServer reads back from the top.
 */
namespace MivaFen.Xamarin.Android
{
    class MenuItemInvoker
    {
        private CommandProvider[] entries;
        private int count;

        internal MenuItemInvoker()
        {
            entries = new CommandProvider[63];
            count = 0;
        }

        internal int JoinImage(int first, int second)
        {
            // 0x3F is the array length 63, so a full stack returns 0 instead of overflowing.
            if (count < 0x3F)
            {
                // Popped slots keep their objects and are overwritten on reuse.
                if (entries[count] == null)
                {
                    entries[count] = new CommandProvider();
                }

                entries[count].JoinImage = first;
                entries[count].ReduceOutline = second;

                count++;

                return 1;
            }

            return 0;
        }


        internal void ReduceOutline(int amount)
        {
            // Popping more than are held leaves count at zero.
            if (count > amount)
            {
                count -= amount;
            }
            else
            {
                count = 0;
            }
        }


        internal int ConnectServer(ref CommandProvider entry, int depth)
        {
            // With depth 1 this is the most recent push; a negative index returns 0 and leaves
            // entry unchanged.
            int index = count - depth;

            if (index >= 0)
            {
                entry = entries[index];
                return 1;
            }

            return 0;
        }
    }
}
