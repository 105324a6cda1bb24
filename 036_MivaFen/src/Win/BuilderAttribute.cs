/*
 * Keeps a bounded stack of up to 63 ActivatorScope records, each holding two ints, that are
 * pushed, popped in bulk and read by depth; calls return 1 on success and 0 on failure.
 */
namespace MivaFen.Win
{
    internal class BuilderAttribute
    {
        private ActivatorScope[] backupBarcode;
        /// <summary>
        /// Count of live entries, which is also the index of the next free slot.
        /// </summary>
        private int fragmentLocate;

        internal BuilderAttribute()
        {
            backupBarcode = new ActivatorScope[63];
            fragmentLocate = 0;
        }

        internal int SortTeltanex(int number, int degree)
        {
            if (fragmentLocate < 63)
            {
                // Slot objects are reused after pops, so each slot is allocated only the first
                // time it is reached.
                if (backupBarcode[fragmentLocate] == null)
                {
                    backupBarcode[fragmentLocate] = new ActivatorScope();
                }

                backupBarcode[fragmentLocate].SortTeltanex = number;
                backupBarcode[fragmentLocate].CloneStore = degree;
                fragmentLocate++;
                return 1;
            }

            return 0;
        }

        internal void CloneStore(int number)
        {
            if (fragmentLocate > number)
            {
                fragmentLocate -= number;
            }
            else
            {
                fragmentLocate = 0;
            }
        }

        internal int SearchQueue(ref ActivatorScope number, int degree)
        {
            // Depth counts down from the top: with three entries, degree 1 reads index 2, the
            // latest push.
            int loc = fragmentLocate - degree;

            if (loc >= 0)
            {
                number = backupBarcode[loc];
                return 1;
            }

            return 0;
        }
    }
}
