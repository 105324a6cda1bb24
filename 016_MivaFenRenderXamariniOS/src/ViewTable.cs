/*
 * Base type for the pixel blenders, with ten overloads. Int-array and byte-array destinations each
 * take either a source buffer with offset or one packed color, along with a count and a mask read
 * at maskOffset + i for pixel i. FileDictionary and PluginScope each override all ten with their
 * own blend.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ViewTable
    {
        #region Constructors and Destructors

        public ViewTable()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nine of the defaults throw NotSupportedException, so a subclass must override any
        /// overload it expects to be called.
        /// </summary>
        internal virtual void PrintTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void PrintTeltanex(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void PrintTeltanex(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void PrintTeltanex(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SplitClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SplitClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void UncheckTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void UncheckTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void AttachServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This overload alone has an empty body: a subclass that doesn't override it leaves the
        /// destination unchanged instead of throwing.
        /// </summary>
        internal virtual void AttachServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }

        #endregion
    }
}
