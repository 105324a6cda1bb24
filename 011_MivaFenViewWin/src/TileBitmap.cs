/*
 * Holds the pixel array for one tile and wraps it in a 32-bit ARGB Bitmap that reads the same
 * memory. Pixels must hold width times height ints before CreateBitmap, and Release follows once
 * the bitmap is no longer needed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;

namespace MivaFen.View.Win;

internal class TileBitmap
{
    private GCHandle pixelsHandle;
    private Bitmap bitmap;

    internal Tile Tile;

    private int[] pixels;

    internal double Zoom;

    internal Bitmap TileImage => bitmap;

    internal int[] Pixels
    {
        get
        {
            return pixels;
        }
        set
        {
            pixels = value;
        }
    }

    internal TileBitmap(Tile tile)
    {
        Tile = tile;
    }

    [SecuritySafeCritical]
    internal void CreateBitmap(object[] parameters)
    {
        // Pinning keeps the array from moving while the Bitmap points at it. Each row is width * 4
        // bytes with no padding.
        pixelsHandle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
        IntPtr scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
        int stride = (Tile.Right - Tile.Left) * 4;
        bitmap = new Bitmap(Tile.Right - Tile.Left, Tile.Bottom - Tile.Top, stride, PixelFormat.Format32bppArgb, scan0);
    }

    [SecuritySafeCritical]
    internal void Release()
    {
        // The bitmap is disposed before the pin is freed because it still refers to the array.
        bitmap.Dispose();
        pixelsHandle.Free();
    }
}
