/*
 * Gray strip surface whose rows are byte arrays holding two bytes per pixel, gray first and alpha
 * second. All the shorter constructors lead to the five-argument one, which allocates rows through
 * Find when none are supplied. Colour input is reduced to a single gray value, the integer mean of
 * red, green and blue. Clear, SetColorForOpaquePixels and AdjustAlpha walk every row in steps of
 * two bytes. CreateCompatibleSurface builds a new surface and can copy a region into it.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EmulatorTable : PdfStripRenderingSurface<byte>
    {
        #region constructors
        internal EmulatorTable(int width, int height) : this(0, 0, width, height)
        {
        }

        internal EmulatorTable() : this(0, 0, 0, 0)
        {
        }

        internal EmulatorTable(int x,int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal EmulatorTable(byte[][] rows, int x, int y, int width, int height) : base(rows, x, y, width, height)
        {
            // The surface is labelled Gray8 with one colour channel, but pixelSize is 2 because
            // each gray byte is followed by an alpha byte.
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

             // Rows supplied by the caller are used as they are; only a null argument leads to
             // fresh allocation.
             if(rows == null)
            {
                Find(x, y, width, height);
            }
            hasAlphaChannel = true;
            channelCount = 1;
        }
        #endregion

        internal override void DisconnectNode(int count)
        {
            // Creates count BuilderTree objects, each bound to this surface.
            keywordsList = new BuilderTree[count];
            for (int i = 0; i < count; ++i)
            {
                keywordsList[i] = new BuilderTree(this);
            }
        }

        internal override void Find(int x, int y, int width, int height)
        {
            base.Find(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Integer mean, so r=255, g=0, b=0 gives 85.
            byte value = (byte)((r + g +b) / 3);
            foreach(byte[] row in Bitmap)
            {
                for (int i = 0; i < row.Length; i += pixelSize)
                {
                    row[i] = value;
                    row[i + 1] = a;
                }
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 255);
            byte g = (byte)((argb >> 8) & 255);
            byte b = (byte)(argb & 255);
            byte value = (byte)((r + g + b) / 3);

            foreach(byte[] row in Bitmap)
            {
                for (int j = 0; j < row.Length; j += pixelSize)
                {
                    // Only pixels with a nonzero alpha get the new gray; alpha bytes themselves
                    // are left as they are.
                    if (row[j + 1] != 0)
                    {
                        row[j] = value;
                    }
                }
            }
        }

        internal override void ShowDialog()
        {
        }

        internal override bool GeneratePartition(int width, int height)
        {
            byte[][] bitmap = Bitmap;
            // Only the first row's length is checked, so all rows are taken to share one width; a
            // 10-pixel width needs at least 20 bytes per row.
            return (bitmap.Length >= height && !(bitmap[0].Length < (width * pixelSize)));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            EmulatorTable compatibleSurface = new EmulatorTable(x, y, width, height);

            if(copyData)
            {
                byte[][] bitmap = Bitmap;
                byte[][] compatibleBitmap = compatibleSurface.Bitmap;
                for(int j = 0; j < height; ++j)
                {
                    // Source row and byte offset are relative to Bounds: with Bounds.X1=10 and
                    // x=14 the copy starts at byte 8 and takes width*2 bytes.
                    Array.Copy(bitmap[y - Bounds.Y1 + j], (x - Bounds.X1) * 2, compatibleBitmap[j], 0, width *2);
                }
            }

            return compatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach(byte[] row in Bitmap)
            {
                for(int i = 0; i < row.Length; i+=2)
                {
                    // Scales alpha by alpha/256, adding 255 before the shift: stored 200 with
                    // alpha 128 gives (255+25600)>>8 = 100, and 255 with 255 stays 255.
                    row[i + 1] = (byte)((255 + row[i + 1] * alpha) >> 8);
                }
            }
        }
    }
}
