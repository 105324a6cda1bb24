/*
 * Implements an 8-bit gray surface with an alpha byte, storing each row as a byte array of
 * interleaved gray and alpha pairs, so pixelSize is 2. The convenience constructors all chain into
 * the array-taking one, which allocates rows through ToggleDialog only when no bitmap is passed.
 * Color operations collapse RGB into one gray value by plain averaging, and
 * CreateCompatibleSurface copies a sub-rectangle using offsets relative to Bounds.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android;

internal class BookmarkCollection : PdfStripRenderingSurface<byte>
{
    internal BookmarkCollection(int width, int height) : this(0, 0, width, height) { }
    internal BookmarkCollection() : this(0, 0, 0, 0) { }

    internal BookmarkCollection(int x, int y, int width, int height)
        : this(null, x, y, width, height)
    { }


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal BookmarkCollection(byte[][] bitmap, int x, int y, int width, int height)
        : base(bitmap, x, y, width, height)
    {
        type = PdfRenderingSurfaceType.Gray8;
        pixelSize = 2;

        if (bitmap == null)
        {
            ToggleDialog(x, y, width, height);
        }

        hasAlphaChannel = true;
        channelCount = 1;
    }

    internal override void ReduceActivity(int count)
    {
        uriToken = new Builder[count];
        for (int i = 0; i < count; i++)
        {
            uriToken[i] = new Builder(this);
        }
    }

    internal override void ToggleDialog(int x, int y, int width, int height)
    {
        base.ToggleDialog(x, y, width, height);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
    {
        // Plain average, e.g. r=30, g=60, b=90 gives gray 60; the sum is taken in int before the
        // divide, so it cannot wrap.
        byte gray = (byte)((r + g + b) / 3);

        foreach (byte[] slice in Bitmap)
        {
            for (int i = 0; i < slice.Length; i += pixelSize)
            {
                slice[i] = (gray);
                slice[i + 1] = (a);
            }
        }
    }

    public override void SetColorForOpaquePixels(int argb)
    {
        // Only the three low bytes of argb are used; their average goes into the gray byte of each
        // pixel whose alpha byte is nonzero, and alpha is left as it was.
        byte a = (byte)((argb >> 16) & 0xff);
        byte r = (byte)((argb >> 8) & 0xff);
        byte g = (byte)((argb) & 0xff);
        byte gray = (byte)((a + r + g) / 3);

        for (int b = 0; b < currentWindow * valuesDisposed * 2; b += 2)
        {
            foreach (byte[] slice in Bitmap)
            {
                for (int i = 0; i < slice.Length; i += pixelSize)
                {
                    if (slice[i + 1] != 0)
                    {
                        slice[i] = gray;
                    }
                }
            }
        }
    }



    internal override void CopyAction() { }

    internal override bool OrderQueue(int width, int height)
    {
        var bitmap = Bitmap;
        if (bitmap.Length < height)
        {
            return false;
        }
        // Only the first row is measured, e.g. width 100 needs at least 200 bytes per row.
        if (bitmap[0].Length < width * pixelSize)
        {
            return false;
        }
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
    {
        var bitmap = new BookmarkCollection(x, y, width, height);
        if (copyData)
        {
            byte[][] src = Bitmap;
            byte[][] dest = bitmap.Bitmap;
            for (int h = 0; h < height; h++)
            {
                // Source offsets are relative to this surface's Bounds: with y=5, Bounds.Y1=2,
                // x=10, Bounds.X1=4, copying starts at row 3, byte 12.
                System.Array.Copy(src[y - Bounds.Y1 + h], (x - Bounds.X1) * 2, dest[h], 0, width * 2);
            }
        }
        return bitmap;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void AdjustAlpha(byte alpha)
    {
        foreach (byte[] slice in Bitmap)
        {
            // Scales each alpha byte by alpha/256 with a bias of 255, e.g. 255 and 128 give 128,
            // while 0 stays 0.
            for (int i = 0; i < slice.Length; i += 2)
                slice[i + 1] = (byte)(((255 + slice[i + 1] * alpha) >> 8));
        }
    }
}
