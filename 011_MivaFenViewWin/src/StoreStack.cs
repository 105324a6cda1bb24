using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
	// Represents the memory based bitmap that receives rendered page content.
	internal class StoreStack : IDisposable
	{
		/// <summary>Initializes a new instance of the surface.</summary>
		/// <param name="width">The surface width.</param>
		/// <param name="height">The surface height.</param>
		/// <param name="dpiResolution">The surface resolution.</param>
		/// <returns>The new instance of the StoreStack class.</returns>
		internal StoreStack(int width, int height, float dpiResolution, StubContext stubContext)
		{
			this._stubContext = stubContext;

			// Four bytes per pixel for 32bpp ARGB; for example 100 by 50 pixels needs 20000 bytes.
			// The product is computed in int, so very large sizes overflow.
			_dataPointer = Marshal.AllocHGlobal(width * height * 4);

			// The bitmap wraps the unmanaged buffer and does not copy it, so the buffer must
			// outlive the bitmap. The stride is width times 4.
			_bitmap = new Bitmap(width, height, width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, _dataPointer);
			_bitmap.SetResolution(dpiResolution, dpiResolution);
		}

		private StubContext _stubContext;

		/// <summary>The surface data pointer.</summary>
		internal IntPtr DisconnectMemory
		{
			get
			{
				return _dataPointer;
			}
		}

		/// <summary>The associated bitmap.</summary>
		internal Bitmap GenerateToolbar
		{
			get
			{
				return _bitmap;
			}
		}

		/// <summary>Disposes the resources used by an instance of the StoreStack class.</summary>
		/// <param name="disposing">Specifies whether to dispose managed resources.</param>
		protected virtual void SelectSolution(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					// The bitmap is disposed before the buffer it points into is freed; the
					// reverse order would leave it pointing at freed memory.
					_bitmap.Dispose();
					_bitmap = null;
					Marshal.FreeHGlobal(_dataPointer);
				}
				// Memory is freed only when disposing is true; there is no finalizer, so the
				// buffer is released only through Dispose.
				_disposed = true;
			}
		}

		#region Members
		// The associated bitmap.
		private Bitmap _bitmap;
		private IntPtr _dataPointer;
		private bool _disposed;
		#endregion

		/// <summary>Disposes the resources used by an instance of the StoreStack class.</summary>
		public void Dispose()
		{
			// Dispose of resources
			SelectSolution(true);
			GC.SuppressFinalize(this);
		}
	}
}
