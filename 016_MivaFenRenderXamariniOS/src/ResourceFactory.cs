/*
 * Produces packed ARGB pixels by bilinear interpolation of a source image whose colours are read
 * as four bytes per entry from the array given to the constructor. For each destination pixel,
 * fontInitialized supplies source coordinates in 24.8 fixed point. The integer parts pick a 2×2
 * block of neighbours, clamped to the image edges, and the fractions weight them. IncreaseSolution
 * maps a column and a flipped row to a table index; it returns zero here, and subclasses override
 * it.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceFactory : DatabaseConverter
    {
        private byte[] fontHeader;

        internal ResourceFactory(PdfVisualImage nameInstance, MenuSettings queryInstance, byte[] childFont, byte colorEnabled) : base(nameInstance, queryInstance, colorEnabled)
        {
            lastId = 1;
            fontHeader = childFont;
        }

        internal virtual Int32 IncreaseSolution(int nameInstance, int queryInstance)
        {
            return 0;
        }

        /// <summary>
        /// fontInitialized is primed with the span start, shifted by cancelMap and lastWindow, and
        /// with the length rootCaption; the do-while then writes at least one pixel.
        /// </summary>
        internal override void InsertActivator(int[] nameInstance, int queryInstance, int childFont, int colorEnabled, int rootCaption)
        {
            fontInitialized.ReplaceProcess(childFont + cancelMap, colorEnabled + lastWindow, rootCaption);
            int imageWidth = parentKeywords.Width;
            int imageHeight = parentKeywords.Height;
            int[] tinfo = new int[4];
            do
            {
                int idx;
                int tara = 0;
                int tarb = 0;
                // CloneDatabase fills tara and tarb through ref, and sessionHandle and
                // syncObjectDisposed are then subtracted as offsets.
                fontInitialized.CloneDatabase(ref tara, ref tarb);
                tara -= sessionHandle;
                tarb -= syncObjectDisposed;

                // Example: tara = 0x0380 gives column ia = 3 and horizontal fraction xcovered =
                // 128, so columns 3 and 4 are blended.
                int ia = tara >> 8;
                int ya = tarb >> 8;
                // Starting each sum at 32768 makes the final >> 16 round to nearest instead of
                // truncating.
                tinfo[0] = tinfo[1] = tinfo[2] = tinfo[3] = 32768;
                int xcovered = tara & 255;
                int xyccovered = tarb & 255;


                // aa01
                int tx = ia;
                // Neighbours outside the image are clamped to the nearest edge pixel, so border
                // pixels repeat rather than indexing past the image.
                if (tx < 0)
                    tx = 0;
                if (tx >= imageWidth)
                    tx = imageWidth - 1;
                int ty = ya;
                if (ty < 0)
                    ty = 0;
                if (ty >= imageHeight)
                    ty = imageHeight - 1;
                // Rows are flipped, so row ty is read at Height - ty - 1.
                idx = IncreaseSolution(tx, parentKeywords.Height - ty - 1);
                // The top-left weight is (syncObjectCache - fx) * (syncObjectCache - fy); the
                // other three replace one or both factors with fx or fy, so all four add up to
                // syncObjectCache squared.
                int a0n = ((syncObjectCache - xcovered) * (syncObjectCache - xyccovered));
                tinfo[0] += a0n * fontHeader[4 * idx];
                tinfo[1] += a0n * fontHeader[4 * idx + 1];
                tinfo[2] += a0n * fontHeader[4 * idx + 2];
                tinfo[3] += a0n * fontHeader[4 * idx + 3];

                // aa11
                tx = ia + 1;
                if (tx < 0)
                    tx = 0;
                if (tx >= imageWidth)
                    tx = imageWidth - 1;
                ty = ya;
                if (ty < 0)
                    ty = 0;
                if (ty >= imageHeight)
                    ty = imageHeight - 1;
                idx = IncreaseSolution(tx, parentKeywords.Height - ty - 1);
                a0n = xcovered * (syncObjectCache - xyccovered);
                tinfo[0] += a0n * fontHeader[4 * idx];
                tinfo[1] += a0n * fontHeader[4 * idx + 1];
                tinfo[2] += a0n * fontHeader[4 * idx + 2];
                tinfo[3] += a0n * fontHeader[4 * idx + 3];

                // aa02
                tx = ia;
                if (tx < 0)
                    tx = 0;
                if (tx >= imageWidth)
                    tx = imageWidth - 1;
                ty = ya + 1;
                if (ty < 0)
                    ty = 0;
                if (ty >= imageHeight)
                    ty = imageHeight - 1;
                if (ty >= imageHeight)
                    ty = imageHeight - 1;
                idx = IncreaseSolution(tx, parentKeywords.Height - ty - 1);
                a0n = ((syncObjectCache - xcovered) * xyccovered);
                tinfo[0] += a0n * fontHeader[4 * idx];
                tinfo[1] += a0n * fontHeader[4 * idx + 1];
                tinfo[2] += a0n * fontHeader[4 * idx + 2];
                tinfo[3] += a0n * fontHeader[4 * idx + 3];


                // aa12
                tx = ia + 1;
                if (tx < 0)
                    tx = 0;
                if (tx >= imageWidth)
                    tx = imageWidth - 1;
                ty = ya + 1;
                if (ty < 0)
                    ty = 0;
                if (ty >= imageHeight)
                    ty = imageHeight - 1;
                idx = IncreaseSolution(tx, parentKeywords.Height - ty - 1);
                a0n = xcovered * xyccovered;
                tinfo[0] += a0n * fontHeader[4 * idx];
                tinfo[1] += a0n * fontHeader[4 * idx + 1];
                tinfo[2] += a0n * fontHeader[4 * idx + 2];
                tinfo[3] += a0n * fontHeader[4 * idx + 3];

                // Colour channels take the high 16 bits of their sums. Alpha is scaled by
                // propStoreHeader with rounding: alpha 200 with propStoreHeader 255 gives (255 +
                // 51000) >> 8 = 200.
                nameInstance[queryInstance] =
                    ((((((255 + (tinfo[3] >> 16) * propStoreHeader) >> 8)) << 24)) +
                    ((((int)(tinfo[0] >> 16)) << 16)) +
                    ((((int)(tinfo[1] >> 16)) << 8)) +
                    (((int)(tinfo[2] >> 16))));
                queryInstance++;
                fontInitialized = MenuSettings.AllocateSymbol(fontInitialized);
            } while (--rootCaption > 0);
        }
    }
}
