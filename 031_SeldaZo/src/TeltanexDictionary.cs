/*
 * Resamples a four-byte-per-pixel image strip into packed 32-bit pixels for a run of destination
 * positions. For each output pixel it maps the position through windowSet and sums weighted source
 * pixels over a filter footprint whose weights come from the syncObjectList.Change table. It then
 * divides by the total weight, clamps each channel to 0..255, and packs alpha, scaled by
 * nextFilter, above the three color bytes. When a mask resolver is given, its values replace the
 * alpha of every written pixel afterwards.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Performs resolving of arbitrary positions.
    /// </summary>
    internal class TeltanexDictionary :ActivatorResolver
    {
        protected byte[] pixels;
        protected int imageWidth;
        protected int imageHeight;
        /// <summary>
        /// Product of two table weights is shifted down by this many bits, with 1&lt;&lt;13 added
        /// first for rounding.
        /// </summary>
        protected int shift = 14;
        private TextFileSerializer maskResolver;


        internal TeltanexDictionary(Content.PdfVisualImage image, ConfigResolver resolver,
            ConnectionSet connection, byte mode, TextFileSerializer maskResolver)
            : base(image, resolver, connection, mode)
        {
            // Used as the byte stride per pixel when indexing pixels.
            this.reasonID = 4;

            this.imageWidth = image.Width;
            this.imageHeight  = image.Height;

            this.maskResolver = maskResolver;
            // Only the first strip is read, so the whole image must be held in Strips[0].
            this.pixels = (((Core.PdfImageStream)image.ImageStream).Strips[0]);
        }

        internal override void SearchProcess(int[] destination, int offset, int x, int y, int count)
        {
            windowSet.UnregisterBuilder(x + syncObjectToken, y + parentFont, count);

            int[] components = new int[4];

            int tmpStart = offset;

            uint w = syncObjectList.ListMenu;
            // Limit of the footprint, in the same 1/256 units as the table indices below.
            int w3 = (int)w << 8;
            // Half the footprint width, subtracted so the footprint is centered on the mapped
            // point.
            int cx1 = ((int)w * sessionToken) >> 1;
            int cy1 = ((int)w * reasonPosition) >> 1;

            short[] lutx = syncObjectList.Change;

            // Holds the mask values for this run; it is allocated even without a mask but only
            // read when one is present.
            int[] tmp = new int[count];
            if (this.maskResolver != null)
                this.maskResolver.SearchProcess(tmp, 0, x, y, count);

            do
            {
                windowSet.UncheckBookmark(ref x, ref y);

                x = x + reasonSet - cx1;
                y = y + versionInitialized - cy1;

                // Sums start at 1<<13 instead of 0; this bias is divided by the total weight
                // together with the sums.
                components[0] = components[1] = components[2] = components[3] = 1 << 13;

                // Coordinates carry 8 fraction bits: y = 0x1A40 gives row 26 and a fraction of 64,
                // so the first vertical weight index is (191*messagePosition)>>8.
                int y_ = (y) >> 8;
                int j_ = ((255 - ((y) & 255)) * messagePosition) >> 8;

                int ty;
                int b2s = 0;
                int component_count = 0;

                int x_ = (x) >> 8;
                int i_ = ((255 - ((x) & 255)) * firstName) >> 8;

                int _ii = i_;

                ty = 0;
                int jj = y_;
                while (true)
                {
                    // Rows outside the image are clamped to the first or last row, so edge pixels
                    // are repeated.
                    ty = jj;
                    if (ty < 0)
                    {
                        ty = 0;
                    }
                    else if (ty >= this.imageHeight)
                    {
                        ty = this.imageHeight - 1;
                    }

                    int j = lutx[j_];
                    i_ = _ii;

                    int tx = x_;
                    while (true)
                    {
                        int tySh = tx;

                        if (tySh < 0)
                        {
                            tySh = 0;
                        }
                        else if (tySh >= this.imageWidth)
                        {
                            tySh = this.imageWidth - 1;
                        }

                        // Rows are addressed from the end of the buffer: with imageHeight 10, row
                        // 0 reads stored row 9.
                        b2s = ((this.imageHeight - ty - 1) * this.imageWidth + tySh) * reasonID;

                        // Combined weight of this sample: the vertical weight times the horizontal
                        // weight, rounded and shifted back by 14 bits.
                        int q = (j * lutx[i_] + (1 << 13)) >> this.shift;
                        components[0] += this.pixels[b2s] * q;
                        components[1] += this.pixels[b2s + 1] * q;
                        components[2] += this.pixels[b2s + 2] * q;

                        components[3] += this.pixels[b2s + 3] * q;
                        component_count += q;

                        i_ += firstName;
                        // Horizontal steps end once the index reaches w3; the vertical loop below
                        // stops the same way.
                        if (i_ >= w3) //out of bounds
                            break;
                        tx++;
                    }
                    j_ += messagePosition;
                    if (j_ >= w3)
                        break;
                    jj++;
                }

                // Turns the sums into weighted averages; if every weight was 0, component_count is
                // 0 and the integer division throws DivideByZeroException.
                components[0] /= component_count;
                components[1] /= component_count;
                components[2] /= component_count;
                components[3] /= component_count;

                /* clamp negative values */
                if (components[0] < 0) { components[0] = 0; }
                if (components[1] < 0) { components[1] = 0; }
                if (components[2] < 0) { components[2] = 0; }
                if (components[3] < 0) { components[3] = 0; }
                if (components[3] > 255) { components[3] = 255; }
                /* clamp to byte range */
                if (components[0] > 255) { components[0] = 255; }
                if (components[1] > 255) { components[1] = 255; }
                if (components[2] > 255) { components[2] = 255; }

                // Addition binds tighter than the shift, so alpha is (a*nextFilter+255)>>8: 255
                // with nextFilter 255 stays 255. Color components fill bits 16, 8 and 0.
                destination[offset] = ((components[3] * nextFilter + 255 >> 8) << 24) +
                    ((int)components[0] << 16) + ((int)components[1] << 8) + (int)components[2];
                offset++;
                windowSet = ConfigResolver.AllocateAction(windowSet);
                // Being a do-while loop, a count of 0 or less still writes one pixel.
                count--;
            }
            while (count > 0);

            if (this.maskResolver != null)
            {
                for (int fx = 0; fx < tmp.Length; fx++)
                {
                    // Keeps the 24 color bits and puts the low byte of the mask value, scaled by
                    // nextFilter, into the alpha byte.
                    destination[tmpStart + fx] = ((destination[tmpStart + fx]) & 0xffffff) +
                        ((((byte)tmp[fx]) * nextFilter + 255 >> 8) << 24);
                }
            }
        }
    }
}
