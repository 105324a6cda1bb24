/*
 * Holds a gray image with two bytes per pixel: a gray byte at each even index and an alpha byte
 * right after it. Every constructor passes through the five-argument one, which sets the pixel
 * layout. Clear and SetColorForOpaquePixels write the gray byte. Clear also writes the alpha byte.
 * AdjustAlpha scales only the alpha bytes. CreateCompatibleSurface copies a sub-rectangle into a
 * new instance, offset by this surface's Bounds origin.
 * PdfGray8StripRenderingSurface.CreateCompatibleSurface also builds its results as this type.
 */
using MivaFen.Imaging.Tiff;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssistantEventArgs : PdfStripRenderingSurface<byte>
    {
        internal AssistantEventArgs(int width, int height) : this(0, 0, width, height)
        {
        }

        internal AssistantEventArgs() : this(0, 0, 0, 0)
        {
        }

        internal AssistantEventArgs(int x, int y, int width, int height) : this(null, x, y, width, height)
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "4#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "3#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "2#", Justification = "This is a very large generated file. No need to fix.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This is a very large generated file. No need to fix.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal AssistantEventArgs(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
        {
            type = Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            // Each loop below steps by this value and reads index i as gray and i + 1 as alpha, so
            // it must stay 2.
            pixelSize = 2;
            if (bitmap == null)
            {
                // ExitGroup is called only when no bitmap is supplied. It runs after pixelSize is
                // set, so it sees the two-byte size.
                ExitGroup(x, y, width, height);
            }
            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void BuildFile(int count)
        {
            // Replaces any earlier array with count new ProjectStream objects, each bound to this
            // surface.
            syncObjectSet = new ProjectStream[count];
            for (int i = 0; i < count; i++)
            {
                syncObjectSet[i] = new ProjectStream(this);
            }
        }

        internal override void ExitGroup(int x, int y, int width, int height)
        {
            base.ExitGroup(x, y, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The gray value is the integer mean of r, g and b, so (255, 0, 0) gives 85. The value
            // a goes unchanged into every alpha byte.
            byte L = (byte)((r + g + b) / 3);
            foreach (byte[] bitmapLine in Bitmap)
            {
                int i = 0, c = bitmapLine.Length;
                while (i < c)
                {
                    bitmapLine[i] = L;
                    bitmapLine[i + 1] = a;
                    i += pixelSize;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is a very large generated file. No need to fix.")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void SetColorForOpaquePixels(int argb)
        {
            // Red, green and blue come from bits 16–23, 8–15 and 0–7. The top byte of argb is
            // never read.
            byte r = (byte)((argb >> 16) & 0xff);
            byte g = (byte)((argb >> 8) & 0xff);
            byte b = (byte)(argb & 0xff);
            byte L = (byte)((r + g + b) / 3);

            for (int i = 0; i < (Width * Height * 2);)
            {
                foreach (byte[] bitmapLine in Bitmap)
                {
                    int x = 0, c = bitmapLine.Length;
                    while (x < c)
                    {
                        // Only pixels whose alpha byte is nonzero get the new gray. Alpha itself
                        // is left alone, so fully transparent pixels keep their old gray.
                        if (bitmapLine[x + 1] != 0)
                        {
                            bitmapLine[x] = L;
                        }
                        x += pixelSize;
                    }
                }
                i += 2;
            }
        }

        internal override void CloseMenuItem()
        {
        }

        internal override bool OrderForm(int width, int height)
        {
            byte[][] bitmapRows = Bitmap;
            // Only the first row's length is checked, and it must hold width pixels of two bytes
            // each.
            return bitmapRows.Length >= height && bitmapRows[0].Length >= width * pixelSize;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            AssistantEventArgs result = new AssistantEventArgs(x, y, width, height);
            if (copyData == true)
            {
                byte[][] b1 = Bitmap;
                byte[][] b2 = result.Bitmap;
                for (int row = 0; row < height; row++)
                {
                    // The source row and byte offset are relative to this surface's Bounds origin.
                    // With Bounds at (10, 20), x = 15 and y = 25, copying starts at source row 5 +
                    // row, byte 10, and takes width * 2 bytes.
                    Array.Copy(b1[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, b2[row], 0, width * 2);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] b in Bitmap)
            {
                for (int i = 0; i < b.Length; i += 2)
                {
                    // This multiplies alpha by alpha / 256, with a +255 bias so that full values
                    // stay full. For 255 with factor 128, (255 + 32640) >> 8 = 128. For 255 with
                    // factor 255, it gives 255. 0 stays 0.
                    b[i + 1] = (byte)(((255 + b[i + 1] * alpha)) >> 8);               
                }
            }
        }
    }
}
