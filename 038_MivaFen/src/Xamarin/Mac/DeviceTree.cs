/*
 * Keeps a cursor into an array of QueueScope entries together with a done flag. The copy
 * constructor shares the other instance's array and sets its own cursor from the SplitCommand
 * values of the entries. SaveMethod reads the entry just past the cursor.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DeviceTree
    {
        private int position;

        private QueueScope[] entries;

        private bool isDone;

        internal DeviceTree(QueueScope[] entries)
        {
            this.position = 0;
            this.entries = entries;
            isDone = false;
        }

        /// <summary>
        /// Shares the other instance's array reference rather than copying it. position is still 0
        /// here, so both branches leave it equal to the other's current SplitCommand minus
        /// entries[0].SplitCommand. For example, 5 minus 3 gives 2.
        /// </summary>
        internal DeviceTree(DeviceTree other)
        {
            entries = other.entries;
            isDone = other.isDone;
            int current = entries[this.position].SplitCommand;
            int target = other.entries[other.position].SplitCommand;
            if (current < target)
            {
                this.position += target - current;
            }
            else if (current > target)
            {
                this.position -= current - target;
            }
        }

        internal QueueScope SaveMethod
        {
            get
            {
                // Throws IndexOutOfRangeException when position is the last index of entries.
                return entries[position + 1];
            }
        }

        internal void DisableForm()
        {
            // Once set, the flag is carried into any copy made with the copy constructor.
            isDone = true;
        }

        internal DeviceTree RebuildNode(int offset)
        {
            return null;
        }

        internal DeviceTree NavigateBitmap(int offset)
        {
            return null;
        }

        internal void DisconnectQueue()
        {
        }

        internal void DisconnectDevice()
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
