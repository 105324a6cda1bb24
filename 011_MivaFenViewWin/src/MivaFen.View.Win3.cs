/*
 * Owns an unmanaged 32-bit ARGB pixel buffer and a Bitmap drawn directly on top of it. GDI+
 * drawing and raw pointer access therefore share the same memory until disposal.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Layouts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Win;

namespace MivaFen.View.Win {
    internal class TextFileList : IDisposable
    {
      private ConnectionQueue queue;
      private IntPtr buffer;
      private bool disposed;
      private Bitmap bitmap;

      internal IntPtr UnregisterPartition
      {
        get
        {
          return this.buffer;
        }
      }

      internal Bitmap RebuildXmlFile
      {
        get
        {
          return this.bitmap;
        }
      }

      internal TextFileList(int width, int height, float resolution, ConnectionQueue queue)
      {
        this.queue = queue;
        // Four bytes per pixel, so 200×100 takes 80,000 bytes. The product is computed in int and
        // must stay within int range.
        this.buffer = Marshal.AllocHGlobal(width * height * 4);
        this.bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, this.buffer);
        this.bitmap.SetResolution(resolution, resolution);
      }

      protected virtual void FormatReference(bool disposing)
      {
        if (this.disposed)
          return;
        if (disposing)
        {
          // The bitmap is disposed before its memory is freed, because it still points into the
          // buffer.
          this.bitmap.Dispose();
          this.bitmap = (Bitmap) null;
          Marshal.FreeHGlobal(this.buffer);
        }
        this.disposed = true;
      }

      public void Dispose()
      {
        this.FormatReference(true);
        GC.SuppressFinalize((object) this);
      }
    }
}
