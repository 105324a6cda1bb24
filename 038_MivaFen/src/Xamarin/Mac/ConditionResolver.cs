/*
 * Keeps a bounded stack of up to 63 integer pairs and reuses the BitmapInvoker objects across
 * pushes. ExtractWindow pushes a pair, JoinPlugin drops entries from the top, and PrintDockingPane
 * reads an entry counted back from the top.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ConditionResolver
    {
        private BitmapInvoker[] records;
        private int count;
        internal ConditionResolver()
        {
            records = new BitmapInvoker[63];
            count = 0;
        }
        internal int ExtractWindow(int first, int second)
        {
            // When the stack is full, the pair is discarded and 0 is returned instead of growing
            // the array.
            if (count < 63)
            {
                if (records[count] == null)
                {
                    records[count] = new BitmapInvoker();
                }
                records[count].ExtractWindow = first;
                records[count].JoinPlugin = second;
                count++;
                return 1;
            }
            return 0;
        }
        internal void JoinPlugin(int amount)
        {
            // Dropping more entries than exist clamps count to 0.
            if (count > amount)
            {
                count -= amount;
                return;
            }
            count = 0;
        }
        internal int PrintDockingPane(ref BitmapInvoker record, int offset)
        {
            // An offset of 1 names the newest entry: with count 3, offset 1 gives index 2 and
            // offset 3 gives index 0.
            int index = count - offset;
            if (index >= 0)
            {
                record = records[index];
                return 1;
            }
            return 0;
        }
    }
}
