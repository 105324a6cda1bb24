/*
 * Wraps a block of unmanaged memory as a 32-bit ARGB Bitmap, so the same pixels are reachable both
 * through the raw pointer RemoveFunction and through the GDI+ image FindFunction.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using MivaFen;
using MivaFen.Rendering;
using System.Drawing.Imaging;
using System;

namespace MivaFen.View.Win
{
  internal class EditorSettings : IDisposable
  {
    private DiskAttribute attribute;
    private nint buffer;
    private bool disposed;
    private Bitmap bitmap;
    internal EditorSettings(int width, int height, float resolution, DiskAttribute attribute)
    {
      this.attribute = attribute;
      // Four bytes per pixel: 100 by 50 pixels needs 20000 bytes with a row stride of 400.
      this.buffer = Marshal.AllocHGlobal(width * height * 4);
      this.bitmap = new Bitmap(width, height, width * 4,
        PixelFormat.Format32bppArgb, this.buffer);
      this.bitmap.SetResolution(resolution, resolution);
    }

    internal nint RemoveFunction
    {
      get
      {
        return buffer;
      }
    }

    internal Bitmap FindFunction
    {
      get
      {
        return bitmap;
      }
    }

    protected virtual void GeneratePane(bool disposing)
    {
      if (disposed)
      {
        return;
      }

      // The bitmap is disposed before the memory it draws on is freed.
      if (disposing)
      {
        bitmap.Dispose();
        bitmap = null;
        Marshal.FreeHGlobal(buffer);
      }

      disposed = true;
    }

    public void Dispose()
    {
      GeneratePane(true);
      GC.SuppressFinalize(this);
    }
  }
}
