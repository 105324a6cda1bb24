/*
 * Wraps an array of TeltanexHelper items with a cursor and a locked flag. A copy shares the same
 * array, and it sets its own cursor from the items' UncheckTemplate values rather than copying the
 * other cursor.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Colors;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    internal class DeviceInvoker
    {
        internal DeviceInvoker(TeltanexHelper[] items)
        {
            this.index = 0;
            this.items = items;
            this.locked = false;
        }

        /// <summary>
        /// The new cursor starts at 0 and then moves by the gap between UncheckTemplate of items[0]
        /// and of the other's current item. For example, values 3 and 7 give index 4.
        /// </summary>
        internal DeviceInvoker(DeviceInvoker other)
        {
            this.items = other.items;
            this.locked = other.locked;
            int current = this.items[this.index].UncheckTemplate;
            int target = other.items[other.index].UncheckTemplate;
            if (current < target)
            {
                this.index += target - current;
                return;
            }
            if (current > target)
            {
                this.index -= current - target;
            }
        }

        internal TeltanexHelper AttachServer
        {
            get
            {
                // Reads the item after the cursor, so a cursor on the last item throws
                // IndexOutOfRangeException.
                return this.items[this.index + 1];
            }
        }

        internal void EnableToolbar()
        {
            this.locked = true;
        }

        internal DeviceInvoker DisposeDialog(int offset)
        {
            return null;
        }

        internal DeviceInvoker BatchBuildAction(int offset)
        {
            return null;
        }

        internal void LoadDialog()
        {
        }

        internal void FindClient()
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private int index;

        private TeltanexHelper[] items;

        private bool locked;
    }
}
