/*
 * Wraps a Bitmap that draws directly over unmanaged memory from Marshal.AllocHGlobal and exposes
 * both the raw pointer and the Bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector
{
	internal class TileBitmap : IDisposable
	{
		private LogEntryQueue _imageContainerControl;
		private IntPtr _buffer;
		private bool _imageCreated;
		private Bitmap _imageBuffer;

		internal TileBitmap(int width, int height, float dpi, LogEntryQueue imageContainerControl)
		{
			_imageContainerControl = imageContainerControl;

			// The size is width times height times a per-pixel byte count from SaveLine.
			_buffer = Marshal.AllocHGlobal(width * height * PaneManagerContextEditor.SaveLine(7112));

			// This constructor uses the caller's memory instead of copying it, so the buffer must
			// stay allocated while the Bitmap is alive.
			_imageBuffer = new Bitmap(width, height, width * PaneManagerContextEditor.SaveLine(7116), (PixelFormat)PaneManagerContextEditor.SaveLine(7120), _buffer);
			_imageBuffer.SetResolution(dpi, dpi);
		}

		internal IntPtr Pointer
		{
			get { return _buffer; }
		}

		internal Bitmap Bitmap
		{
			get { return _imageBuffer; }
		}

		protected virtual void Dispose(bool disposing)
		{
			if ((_imageCreated ? 1 : 0) == PaneManagerContextEditor.SaveLine(7100))
			{
				if (disposing)
				{
					// The Bitmap is released before FreeHGlobal because it still points into that
					// buffer.
					_imageBuffer.Dispose();
					_imageBuffer = null;

					Marshal.FreeHGlobal(_buffer);
				}

				_imageCreated = PaneManagerContextEditor.SaveLine(7104) != 0;
			}
		}

		public void Dispose()
		{
			Dispose(PaneManagerContextEditor.SaveLine(7108) != 0);
			GC.SuppressFinalize(this);
		}
	}
}
