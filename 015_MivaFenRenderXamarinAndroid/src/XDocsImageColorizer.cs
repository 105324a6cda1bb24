/*
 * Converts indexed, packed-bit and four-byte-per-pixel raster data into packed 32-bit ints with
 * alpha in the top byte. ResourceStream holds the shared state: the image, the PackageLayout that
 * yields a source position per output pixel, fixed-point constants and a global alpha. Each
 * DisconnectDockingPane call seeds the layout with CheckComponent. Then, for each pixel, it gets
 * an 8.8 fixed-point source position from AttachControl, weights nearby source pixels, writes one
 * int and replaces the layout with CloneDockingPane's result. ToolboxStack blends four palette
 * entries bilinearly, with FindCommand overrides turning a column and flipped row into a palette
 * index. ClientStream and TemplateResolver instead weight a wider neighbourhood from a lookup
 * table, and TemplateResolver can take alpha from a second ResourceStream.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using Android.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Resamples a palette-indexed image with a table-driven kernel; FindCommand supplies the
    /// palette index for each tap.
    /// </summary>
    internal class ClientStream : ActivityEditor
    {
        /// <summary>
        /// First strip of the image stream; ImageStream must be a PdfImageStream, otherwise the
        /// as-cast yields null and reading Strips throws.
        /// </summary>
        protected byte[] fontMap;
        /// <summary>
        /// Source width and height in pixels; addressSet also flips rows, so row y is read as
        /// addressSet - y - 1.
        /// </summary>
        protected int activeLine, addressSet;

        /// <summary>
        /// Palette with four bytes per entry, read at index &lt;&lt; 2 through (index &lt;&lt; 2) +
        /// 3.
        /// </summary>
        protected byte[] versionInstance;

        /// <summary>
        /// Right shift for the product of two table weights; the 8192 added first is half of 1
        /// &lt;&lt; 14, so the product rounds to nearest.
        /// </summary>
        protected int optionsID = 14;

        internal ClientStream(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, StreamStream filter, byte[] palette, byte alpha)
            : base(image, interpolator, filter, alpha)
        {
            this.parentWrapper = 1;

            this.versionInstance = palette;

            activeLine = image.Width;
            addressSet = image.Height;

            fontMap = (image.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Returns the palette index at column x and already flipped row y; this version always
        /// returns 0, so every tap reads palette entry 0.
        /// </summary>
        internal virtual int FindCommand(int x, int y)
        {
            return 0;
        }

        internal virtual void ShowMemory(int x, int y, int originalWidth, int originalHeight, byte[] buffer)
        {

        }

        /// <summary>
        /// Fills pixelCount consecutive ints from bufferOffset; width and height enter as the start
        /// position for CheckComponent (shifted by the 0.5 sampling distance) and are then
        /// overwritten for each pixel by AttachControl.
        /// </summary>
        internal override void DisconnectDockingPane(int[] buffer, int bufferOffset, int width, int height, int pixelCount)
        {
            lastOptions.CheckComponent(width + filterAvailable, height + managerMap, pixelCount);

            int[] areaColor = new int[4];
            int index = 0;

            // PRECISION_SHIFT, PRECISION << 8, is the table position at which the Sx and Sy walks
            // stop.
            int PRECISION = (int)categoryID.ShowControl;
            int PRECISION_SHIFT = PRECISION << 8;
            // Subtracting these halves moves the position back so the kernel window starts before
            // the sample point; with PRECISION 4 and logDisposed 256, halfWidth is 512, two source
            // pixels in 8.8 fixed point.
            int halfWidth = PRECISION * logDisposed >> 1;
            int halfHeight = PRECISION * rootQuery >> 1;
            int PRECISION_SHIFT1 = (PRECISION * logDisposed + 255) >> 8;

            short[] weightColor = categoryID.FormatAssembly;

            do
            {
                lastOptions.AttachControl(ref width, ref height);

                // convert x-y from top-left anchor to center anchor
                width += firstCategory - halfWidth;
                height += timerMap - halfHeight;

                // Each sum starts at 8192 before the weighted samples are added and the total is
                // divided by wsy.
                areaColor[0] = areaColor[1] = areaColor[2] = areaColor[3] = 8192;

                // yi is the integer source row and Sy the starting table position, the complement
                // of the fraction scaled by filterSet; for height 0x340, yi is 3 and Sy is 191 *
                // filterSet >> 8.
                int yi = height >> 8;
                int Sy = (255 - (height & 255)) * filterSet >> 8;
                int wsy = 0;

                int xi = width >> 8;
                int Sx = (255 - (width & 255)) * idPosition >> 8;
                int Sx_1 = Sx;

                // Coordinates reach FindCommand unclamped, so any bounds handling belongs to the
                // override.
                index = FindCommand(xi, addressSet - yi - 1);

                int ll = xi;
                int yy = yi;
                // One pass per kernel row, moving down one source row while Sy advances by
                // filterSet.
                do
                {
                    short wy = weightColor[Sy];
                    Sx = Sx_1;

                    // A tap is taken before the stop test, so each row contributes at least one
                    // sample.
                    do
                    {
                        // Row weight times column weight; with both table entries at 16384 the
                        // weight is (16384 * 16384 + 8192) >> 14 = 16384.
                        int weight = ((int)wy * weightColor[Sx] + 8192) >> optionsID;
                        areaColor[0] += versionInstance[index << 2] * weight;
                        areaColor[1] += versionInstance[(index << 2) + 1] * weight;
                        areaColor[2] += versionInstance[(index << 2) + 2] * weight;
                        areaColor[3] += versionInstance[(index << 2) + 3] * weight;

                        wsy += weight;
                        Sx += idPosition;
                        if (Sx >= PRECISION_SHIFT) break;

                        ll++;
                        // Next column of the same row; ll returns to xi only when a new row
                        // begins.
                        index = FindCommand(ll, addressSet - yy - 1);
                        continue;
                    }
                    while (true);

                    Sy += filterSet;
                    if (Sy >= PRECISION_SHIFT) break;

                    ll = xi;
                    yy++;
                    index = this.FindCommand(ll, addressSet - yy - 1);
                }
                while (true);

                // Divides by the summed weights, so wsy must be nonzero; the clamps below keep
                // every channel within 0..255 whatever sign the table entries have.
                areaColor[0] /= wsy;
                areaColor[1] /= wsy;
                areaColor[2] /= wsy;
                areaColor[3] /= wsy;

                if (areaColor[0] < 0) areaColor[0] = 0;
                if (areaColor[1] < 0) areaColor[1] = 0;
                if (areaColor[2] < 0) areaColor[2] = 0;
                if (areaColor[3] < 0) areaColor[3] = 0;
                if (areaColor[3] > 255) areaColor[3] = 255;

                // Scales alpha by previousUserData, rounding up: channel 255 with previousUserData
                // 128 gives (32640 + 255) >> 8 = 128.
                areaColor[3] = (areaColor[3] * previousUserData + 255) >> 8;
                if (areaColor[0] > 255) areaColor[0] = 255;
                if (areaColor[1] > 255) areaColor[1] = 255;
                if (areaColor[2] > 255) areaColor[2] = 255;

                // Packs alpha into bits 24..31 and components 0, 1 and 2 into bits 16, 8 and 0.
                buffer[bufferOffset] = (areaColor[3] << 24) + (areaColor[0] << 16) + (areaColor[1] << 8) + areaColor[2];
                bufferOffset++;

                // The layout is replaced before the next pixel's AttachControl call.
                lastOptions = PackageLayout.CloneDockingPane(this.lastOptions);
            }
            while (--pixelCount > 0);
        }
    }

    /// <summary>
    /// Uses ClientStream's kernel on four bytes per source pixel, clamping taps to the image edges,
    /// and can take each pixel's alpha from a mask rendered over the same span.
    /// </summary>
    internal class TemplateResolver : ActivityEditor
    {
        /// <summary>
        /// When null, the alpha built from each pixel's fourth byte is kept.
        /// </summary>
        private ResourceStream maskSource;

        protected byte[] fontMap;
        protected int activeLine, addressSet;

        protected int optionsID = 14;

        internal TemplateResolver(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, StreamStream filter, byte alpha, ResourceStream mask)
            : base(image, interpolator, filter, alpha)
        {
            // Four bytes per source pixel, the multiplier in the row-major offset below.
            this.parentWrapper = 4;

            activeLine = image.Width;
            addressSet = image.Height;

            this.maskSource = mask;

            fontMap = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void DisconnectDockingPane(int[] buffer, int bufferOffset, int width, int height, int pixelCount)
        {
            lastOptions.CheckComponent(width + filterAvailable, height + managerMap, pixelCount);

            int[] areaColor = new int[4];
            int index = 0;
            // Keeps the start offset, because bufferOffset advances per pixel and the mask pass
            // must revisit the same slots.
            int index_0 = bufferOffset;

            int PRECISION = (int)categoryID.ShowControl;
            int PRECISION_SHIFT = PRECISION << 8;
            int halfWidth = PRECISION * logDisposed >> 1;
            int halfHeight = PRECISION * rootQuery >> 1;
            int PRECISION_SHIFT1 = (PRECISION * logDisposed + 255) >> 8;

            short[] weightColor = categoryID.FormatAssembly;

            // The mask is rendered first, while width and height still hold the start position
            // that the loop overwrites.
            int[] slot = new int[pixelCount];
            if (maskSource != null) maskSource.DisconnectDockingPane(slot, 0, width, height, pixelCount);

            do
            {
                lastOptions.AttachControl(ref width, ref height);

                // convert x-y from top-left anchor to center anchor
                width += firstCategory - halfWidth;
                height += timerMap - halfHeight;

                areaColor[0] = areaColor[1] = areaColor[2] = areaColor[3] = 8192;

                int yi = height >> 8;
                int Sy = (255 - (height & 255)) * filterSet >> 8;
                int wsy = 0;

                int xi = width >> 8;
                int Sx = (255 - (width & 255)) * idPosition >> 8;
                int Sx_1 = Sx;

                int ll = xi;
                int yy = yi;

                int xt = ll;
                int yt = yy;

                do
                {
                    yt = yy;

                    // Rows are clamped to 0..addressSet - 1 and columns likewise, so taps past an
                    // edge repeat the border pixel.
                    if (yt < 0) yt = 0;
                    else if (yt >= addressSet) yt = addressSet - 1;

                    short wy = weightColor[Sy];

                    Sx = Sx_1;
                    do
                    {
                        xt = ll;
                        if (xt < 0) xt = 0;
                        else if (xt >= activeLine) xt = activeLine - 1;

                        // Flipped row-major offset: in a 10 by 5 image, xt 2 and yt 0 give ((5 - 0
                        // - 1) * 10 + 2) * 4 = 168.
                        index = ((addressSet - yt - 1) * activeLine + xt) * parentWrapper;
                        int weight = ((int)wy * weightColor[Sx] + 8192) >> optionsID;
                        areaColor[0] += this.fontMap[index] * weight;
                        areaColor[1] += this.fontMap[index + 1] * weight;
                        areaColor[2] += this.fontMap[index + 2] * weight;
                        areaColor[3] += this.fontMap[index + 3] * weight;

                        wsy += weight;

                        Sx += idPosition;
                        if (Sx >= PRECISION_SHIFT) break;

                        ll++;
                    }
                    while (true);

                    Sy += filterSet;
                    if (Sy >= PRECISION_SHIFT) break;

                    ll = xi;
                    yy++;
                }
                while (true);

                areaColor[0] /= wsy;
                areaColor[1] /= wsy;
                areaColor[2] /= wsy;
                areaColor[3] /= wsy;

                if (areaColor[0] < 0) areaColor[0] = 0;
                if (areaColor[1] < 0) areaColor[1] = 0;
                if (areaColor[2] < 0) areaColor[2] = 0;
                if (areaColor[3] < 0) areaColor[3] = 0;
                if (areaColor[3] > 255) areaColor[3] = 255;

                if (areaColor[0] > 255) areaColor[0] = 255;
                if (areaColor[1] > 255) areaColor[1] = 255;
                if (areaColor[2] > 255) areaColor[2] = 255;

                buffer[bufferOffset] = ((areaColor[3] * previousUserData + 255) >> 8 << 24) + (areaColor[0] << 16) + (areaColor[1] << 8) + areaColor[2];
                bufferOffset++;
                lastOptions = PackageLayout.CloneDockingPane(this.lastOptions);
            }
            while (--pixelCount > 0);

            // Replaces each alpha byte with the mask's lowest byte scaled by previousUserData,
            // keeping the colour bytes; slot.Length still equals the original pixelCount. A mask
            // byte of 200 with previousUserData 255 gives (51000 + 255) >> 8 = 200.
            if (maskSource != null)
            {
                for (int i = 0; i < slot.Length; i++)
                {
                    buffer[index_0 + i] = (buffer[index_0 + i] & 0xFFFFFF) + ((((slot[i] & 0xFF) * previousUserData + 255) >> 8) << 24);
                }
            }
        }
    }

    /// <summary>
    /// Base for the samplers: holds the image, coordinate layout, half-pixel offsets and global
    /// alpha; its own DisconnectDockingPane writes nothing.
    /// </summary>
    internal class ResourceStream
    {
        // defines fixed number 1.0 = 256
        protected const int previousCancel = 256;

        // number of bits used for integer number precision
        protected const int nextNames = 8;

        // 255 for 8 bit and 65535 for 16 bit rasters
        protected const int sessionCollection = 255;

        /// <summary>
        /// Yields per-pixel source positions; the samplers replace it with a clone after each
        /// pixel.
        /// </summary>
        protected PackageLayout lastOptions;

        protected MivaFen.Content.PdfVisualImage addressID;

        // original centers position
        protected int firstCategory, timerMap;

        // multisampling distance
        protected double filterAvailable, managerMap;
        /// <summary>
        /// Bytes per source pixel in TemplateResolver's offsets; the other constructors set 1.
        /// </summary>
        protected int parentWrapper;

        /// <summary>
        /// Global alpha multiplied into every output alpha.
        /// </summary>
        protected byte previousUserData;

        internal ResourceStream(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, byte alpha)
        {
            addressID = image;
            lastOptions = interpolator;
            previousUserData = alpha;

            // Half a pixel; CheckComponent receives start positions shifted by it.
            filterAvailable = managerMap = 0.5;

            // 128 is half of 256, so subtracting it turns a top-left-anchored 8.8 position into a
            // pixel-centre one.
            firstCategory = timerMap = 128;
        }

        /// <summary>
        /// After a render this returns the clone made for the last pixel.
        /// </summary>
        internal PackageLayout PublishVector
        {
            get { return lastOptions; }
            set { lastOptions = value; }
        }

        internal MivaFen.Content.PdfVisualImage HideVector
        {
            get { return addressID; }
        }



        #region Interface

        internal virtual void CheckMenuItem()
        {
        }

        /// <summary>
        /// This version leaves the buffer untouched, so a plain ResourceStream mask leaves
        /// TemplateResolver's slots at zero and every alpha becomes 0.
        /// </summary>
        internal virtual void DisconnectDockingPane(int[] buffer, int bufferOffset, int width, int height, int pixelCount)
        {

        }

        #endregion
    }

    /// <summary>
    /// Reads palette indices packed 1, 2 or 4 bits per pixel, leftmost pixel in the high bits.
    /// </summary>
    internal class BitmapStream : ToolboxStack
    {
        private int bitMask;
        private int pixelsPerByte;
        private int rowStride;
        private int bitsPerComponent;

        internal BitmapStream(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, byte[] palette, byte alpha)
            : base(image, interpolator, palette, alpha)
        {
            this.parentWrapper = 1;

            bitsPerComponent = image.BitsPerComponent;
            // One byte holds 8 / bitsPerComponent indices.
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    this.bitMask = 1;
                    // Rows are padded to whole bytes: width 10 at 1 bit gives (10 + 7) / 8 = 2
                    // bytes.
                    this.rowStride = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.bitMask = 3;
                    this.rowStride = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.bitMask = 15;
                    this.rowStride = (image.Width + 1) / 2;
                    break;
                default:
                    this.bitMask = 255;
                    break;
            }
        }

        /// <summary>
        /// With 2 bits and x 5: byte y * rowStride + 1, pixelShift 1, right shift (4 - 1 - 1) * 2 =
        /// 4, so bits 5..4 of that byte.
        /// </summary>
        internal override int FindCommand(int x, int y)
        {
            byte[] buffer = (addressID.ImageStream as PdfImageStream).Strips[0];

            int pixelIndex1 = y * rowStride + x / pixelsPerByte;
            int pixelShift = x % pixelsPerByte;

            int pixelShift1 = (pixelsPerByte - 1 - pixelShift) * this.bitsPerComponent;
            return (buffer[pixelIndex1] >> pixelShift1) & bitMask;
        }
    }

    /// <summary>
    /// Bilinear sampler over a palette: the four nearest source pixels are blended by their
    /// fractional distances.
    /// </summary>
    internal class ToolboxStack : ResourceStream
    {
        /// <summary>
        /// Four bytes per entry, read at 4 * index through 4 * index + 3.
        /// </summary>
        private byte[] palette;

        internal ToolboxStack(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, byte[] palette, byte alpha)
            : base(image, interpolator, alpha)
        {
            this.parentWrapper = 1;

            this.palette = palette;
        }

        #region Interface



        internal virtual int FindCommand(int x, int y)
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Each AttachControl call starts from zeroed locals, so width and height only seed
        /// CheckComponent.
        /// </summary>
        internal override void DisconnectDockingPane(int[] buffer, int bufferOffset, int width, int height, int pixelCount)
        {
            lastOptions.CheckComponent(width + filterAvailable, height + managerMap, pixelCount);

            int oldWidth = addressID.Width;
            int oldHeight = addressID.Height;

            // three color components and mask
            int[] areaColor = new int[4];

            int index = 0;

            do
            {
                int xi = 0;
                int yi = 0;
                lastOptions.AttachControl(ref xi, ref yi);

                // convert x-y from top-left anchor to center anchor
                xi -= firstCategory;
                yi -= timerMap;

                // Shifting floors the position and masking keeps the 0..255 fraction; xi -64 gives
                // x -1 and residueX 192, and the clamps send both left taps to column 0.
                int x = xi >> 8;
                int y = yi >> 8;

                int residueX = xi & 0xFF;
                int residueY = yi & 0xFF;
                // Complements against 256, so the two weights per axis sum to 256 and the four
                // corner weights to 65536.
                int residueX1 = previousCancel - residueX, residueY1 = previousCancel - residueY;
                int residueXY, step;


                // 32768 is half of 65536, so the final >> 16 rounds each sum to nearest.
                areaColor[0] = areaColor[1] = areaColor[2] = areaColor[3] = 32768;

                int fx1 = x;
                int fy1 = y;
                if (fx1 < 0) fx1 = 0;
                if (fx1 >= oldWidth) fx1 = oldWidth - 1;

                if (fy1 < 0) fy1 = 0;
                if (fy1 >= oldHeight) fy1 = oldHeight - 1;

                index = FindCommand(fx1, addressID.Height - fy1 - 1);
                // With residueX 64 and residueY 0, the left tap gets 49152, the right 16384 and
                // both lower taps 0.
                residueXY = (residueX1 * residueY1);
                areaColor[0] += residueXY * (int)palette[4 * index];
                areaColor[1] += residueXY * (int)palette[4 * index + 1];
                areaColor[2] += residueXY * (int)palette[4 * index + 2];
                areaColor[3] += residueXY * (int)palette[4 * index + 3];

                fx1 = x + 1;
                fy1 = y;

                if (fx1 < 0) fx1 = 0;
                if (fx1 >= oldWidth) fx1 = oldWidth - 1;

                if (fy1 < 0) fy1 = 0;
                if (fy1 >= oldHeight) fy1 = oldHeight - 1;

                index = FindCommand(fx1, addressID.Height - fy1 - 1);
                step = residueX * residueY1;
                areaColor[0] += step * (int)palette[4 * index];
                areaColor[1] += step * (int)palette[4 * index + 1];
                areaColor[2] += step * (int)palette[4 * index + 2];
                areaColor[3] += step * (int)palette[4 * index + 3];

                fx1 = x;
                fy1 = y + 1;

                if (fx1 < 0) fx1 = 0;
                if (fx1 >= oldWidth) fx1 = oldWidth - 1;

                if (fy1 < 0) fy1 = 0;
                if (fy1 >= oldHeight) fy1 = oldHeight - 1;
                if (fy1 >= oldHeight) fy1 = oldHeight - 1;

                index = FindCommand(fx1, addressID.Height - fy1 - 1);
                step = (residueX1 * residueY);
                areaColor[0] += step * (int)palette[4 * index];
                areaColor[1] += step * (int)palette[4 * index + 1];
                areaColor[2] += step * (int)palette[4 * index + 2];
                areaColor[3] += step * (int)palette[4 * index + 3];

                fx1 = x + 1;
                fy1 = y + 1;

                if (fx1 < 0) fx1 = 0;
                if (fx1 >= oldWidth) fx1 = oldWidth - 1;

                if (fy1 < 0) fy1 = 0;
                if (fy1 >= oldHeight) fy1 = oldHeight - 1;

                index = FindCommand(fx1, addressID.Height - fy1 - 1);
                step = (residueX * residueY);
                areaColor[0] += step * (int)palette[4 * index];
                areaColor[1] += step * (int)palette[4 * index + 1];
                areaColor[2] += step * (int)palette[4 * index + 2];
                areaColor[3] += step * (int)palette[4 * index + 3];

                // Each >> 16 divides out the 65536 weight total before alpha is scaled by
                // previousUserData.
                buffer[bufferOffset] = ((255 + ((areaColor[3] >> 16) * previousUserData)) >> 8 << 24) + ((areaColor[0] >> 16) << 16) + ((areaColor[1] >> 16) << 8) + (areaColor[2] >> 16);
                bufferOffset++;

                lastOptions = PackageLayout.CloneDockingPane(this.lastOptions);
            }
            while (--pixelCount > 0);
        }
    }

    /// <summary>
    /// Reads one byte per pixel as the palette index, handing the image's own palette to the base.
    /// </summary>
    internal class ActivityResolver : PluginContext
    {
        internal ActivityResolver(MivaFen.Content.PdfVisualImage image, PackageLayout interpolator, byte alpha)
            : base(image, interpolator, image.Palette, alpha)
        {
            this.parentWrapper = 1;
        }

        internal override int FindCommand(int x, int y)
        {
            byte[] buffer = (addressID.ImageStream as PdfImageStream).Strips[0];

            // Offset y * Width + x, with rows unpadded and no bounds checks here.
            return buffer[y * addressID.Width + x];
        }
    }
}
