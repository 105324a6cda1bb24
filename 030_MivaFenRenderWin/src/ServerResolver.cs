/*
 * Presents the bitmap of a PdfBgrByteRenderingSurface as a stream of 4-byte pixels, copying the 3
 * bytes of each source pixel in reverse order and adding a fourth byte. Read resumes from the
 * output position held in wrapperID and stops at versionInitialized, the total output length.
 */
namespace MivaFen.Render.Win
{
    using System.Drawing;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ServerResolver : MenuProvider
    {
        internal ServerResolver(PdfBgrByteRenderingSurface firstSession) :
            base(firstSession)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // A total length of zero, or a position already at the end, returns 0 to signal the
            // end of the stream.
            if (this.versionInitialized == 0 || this.wrapperID == this.versionInitialized)
            {
                return 0;
            }

            // Clamps the request to the bytes left, so no read passes the end.
            int length = (int)System.Math.Min(this.versionInitialized - this.wrapperID, count);

            count = length;

            var pSurface = this.filterList as PdfBgrByteRenderingSurface;
            // Every 4 output bytes come from 3 source bytes; wrapperID 9 gives bufferInd 6 and
            // component 1, reading Bitmap[7].
            long wrapperIDdivBy4 = this.wrapperID / 4;
            int bufferInd = (int)wrapperIDdivBy4 * 3;
            int component = (int)(this.wrapperID % 4);
            while (count > 0)
            {
                // Source bytes are swapped around G, so the third byte comes first.
                // Every output pixel gets 255 as its fourth byte, giving full opacity.
                buffer[offset] = component == 3 ? (byte)255 : pSurface.Bitmap[bufferInd + 2 - component];
                component++;
                if (component == 4)
                {
                    component = 0;
                    bufferInd += 3;
                }

                count = count - 1;
                offset = offset + 1;
            }

            // Moving the position forward lets the next call resume mid-pixel.
            this.wrapperID = this.wrapperID + length;

            return length;
        }
    }
}
