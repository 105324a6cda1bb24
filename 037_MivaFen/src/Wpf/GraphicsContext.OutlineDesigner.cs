/*
 * Holds one pair of values read back to back with OtfTable.FindStore and stored as doubles,
 * exposed as ChangeImage and ReplaceCondition. ActivatorInvoker reads these in sequence, so each
 * call leaves the stream just past the pair, ready for the next one.
 */
namespace MivaFen.Wpf
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class OutlineDesigner : OtfTable
    {
        private double urlHeader;
        private double uriHeader;

        internal OutlineDesigner()
        {
        }

        internal double ChangeImage
        {
            get
            {
                return this.urlHeader;
            }

            set
            {
                this.urlHeader = value;
            }
        }

        internal double ReplaceCondition
        {
            get
            {
                return this.uriHeader;
            }

            set
            {
                this.uriHeader = value;
            }
        }

        internal static OutlineDesigner ViewDrive(Stream handlerHeader, int timerID)
        {
            OutlineDesigner callback = new OutlineDesigner();

            // Only a positive timerID checks that the bytes fit; ActivatorInvoker passes 0.
            if (timerID > 0)
            {
                callback.IsValid = (handlerHeader.Position + timerID) <= handlerHeader.Length;
            }

            callback.urlHeader = OtfTable.FindStore(handlerHeader, ref callback.isValid);
            callback.uriHeader = OtfTable.FindStore(handlerHeader, ref callback.isValid);

            return callback;
        }
    }
}
