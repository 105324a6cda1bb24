/*
 * Base for the row blenders: each virtual takes a destination, a source row or one packed color,
 * and an 8-bit mask with its offset, and handles count pixels. Subclasses override the layouts
 * they support; any other call throws NotSupportedException, except the color overload of
 * JoinIcon, which does nothing.
 */
namespace MivaFen.Render.Win
{
    internal class QueueType
    {
        public QueueType()
        {
        }

        /// <summary>
        /// The ReduceConnection overloads take packed int pixels or four bytes per pixel;
        /// QueueManager and ViewContext read these as ARGB ints and as red, green, blue, alpha
        /// bytes.
        /// </summary>
        internal virtual void ReduceConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ReduceConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ReduceConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void ReduceConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// DeleteControl, SelectConnection and JoinIcon take one, two and three destination bytes
        /// per pixel in both subclasses.
        /// </summary>
        internal virtual void DeleteControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void DeleteControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SelectConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SelectConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void JoinIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This default returns without writing, so a subclass that does not override it leaves the
        /// destination untouched.
        /// </summary>
        internal virtual void JoinIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }
}
