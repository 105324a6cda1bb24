/*
 * Allocates an unmanaged 32-bit ARGB buffer of width*height*4 bytes and wraps it in a Bitmap that
 * draws into that memory. For example, 800x600 takes 1,920,000 bytes.
 */
using System;
using System.Runtime.InteropServices;
using MivaFen.Rendering;
using Bitmap = System.Drawing.Bitmap;

namespace MivaFen.View.Win
{
	internal class TreeNodeLoader : IDisposable
	{
		private FileType fileType;
		private IntPtr pixelBuffer;
		private bool disposed;
		private Bitmap bitmap;

		internal TreeNodeLoader(int width, int height, float resolution, FileType fileType)
		{
			this.fileType = fileType;
			this.pixelBuffer = Marshal.AllocHGlobal(width * height * 4);
			this.bitmap = new Bitmap(width, height, width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, this.pixelBuffer);
			this.bitmap.SetResolution(resolution, resolution);
		}

		internal IntPtr InsertOutline
		{
			get
			{
				return pixelBuffer;
			}
		}

		internal Bitmap IncreaseStream
		{
			get
			{
				return bitmap;
			}
		}

		protected virtual void SearchQueue(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// The bitmap refers to the buffer, so it is disposed before the memory is
					// freed. Only this disposing path frees the buffer.
					bitmap.Dispose();
					bitmap = null;
					Marshal.FreeHGlobal(pixelBuffer);
				}
				disposed = true;
			}
		}

		public void Dispose()
		{
			SearchQueue(true);
      System.GC.SuppressFinalize(this);
		}
	}
}
