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
            if (this.versionInitialized == 0 || this.wrapperID == this.versionInitialized)
            {
                return 0;
            }

            // Read no more than the bytes left before versionInitialized, so wrapperID never
            // passes it.
            int length = (int)System.Math.Min(this.versionInitialized - this.wrapperID, count);

            count = length;

            var pSurface = this.filterList as PdfBgrByteRenderingSurface;
            long wrapperIDdivBy4 = this.wrapperID / 4;
            // Output is four bytes per pixel and the source three, so output position 8 maps to
            // pixel 2, source index 6.
            int bufferInd = (int)wrapperIDdivBy4 * 3;
            while (count > 0)
            {
                // Source bytes are swapped around G, so the third byte comes first.
                buffer[offset] = pSurface.Bitmap[bufferInd + 2];
                buffer[offset + 1] = pSurface.Bitmap[bufferInd + 1];
                buffer[offset + 2] = pSurface.Bitmap[bufferInd];
                // Every output pixel gets 255 as its fourth byte, giving full opacity.
                buffer[offset + 3] = 255;
                bufferInd += 3;
                count = count - 4;
                offset = offset + 4;
            }

            this.wrapperID = this.wrapperID + length;

            return length;
        }
    }
}
