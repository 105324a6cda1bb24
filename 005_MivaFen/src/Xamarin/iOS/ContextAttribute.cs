/*
 * Reads a fixed header of three ushort offsets from the current stream position and exposes them
 * read-only through InsertToolbox, SortTextFile and ShowNetwork.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ContextAttribute : OtfTable
    {
        private ushort _glyphClassDefOffset;
        private ushort attachmentListOffset;
        private ushort ligCaretListOffset;

        internal ContextAttribute()
        {
        }

        internal ushort InsertToolbox
        {
            get { return this._glyphClassDefOffset; }
        }

        internal ushort SortTextFile
        {
            get { return this.attachmentListOffset; }
        }

        internal ushort ShowNetwork
        {
            get { return this.ligCaretListOffset; }
        }

        internal static ContextAttribute PublishMenuItem(Stream mdsf, uint length)
        {
            ContextAttribute gdef = new ContextAttribute();
            // A length of 0 skips the fit check, so IsValid keeps whatever value it started with.
            // A positive length checks that the whole table fits between the current position and
            // the end of the stream.
            if (length > 0)
            {
                //check if there enough data
                gdef.IsValid = mdsf.Position + length <= mdsf.Length;
            }

            // The three reads must stay in this order, because each one consumes the next value in
            // the stream and all of them report into the same isValid flag.
            gdef._glyphClassDefOffset = OtfTable.DeleteView(mdsf, ref gdef.isValid);
            gdef.attachmentListOffset = OtfTable.DeleteView(mdsf, ref gdef.isValid);
            gdef.ligCaretListOffset = OtfTable.DeleteView(mdsf, ref gdef.isValid);

            return gdef;
        }
    }
}
