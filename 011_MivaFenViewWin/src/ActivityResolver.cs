/*
 * Wraps a 32-bit ARGB bitmap whose pixels live in unmanaged memory allocated by the constructor.
 * Both the raw pointer and the Bitmap are exposed, so native code and GDI+ read and write the same
 * pixels. Dispose releases the Bitmap before it frees that memory.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ActivityResolver : IDisposable
	{
		private SymbolProvider resetButtonHandler;

		/// <summary>
		/// Bitmap data pointer.
		/// </summary>
		private IntPtr bitmapData;

		/// <summary>
		/// Determines if current instance is disposed.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Associated bitmap object.
		/// </summary>
		private Bitmap bitmap;

		internal ActivityResolver(int stringIndex, int nextFreeIndex, float captionValue, SymbolProvider jpegCache)
		{
			resetButtonHandler = jpegCache;
			// Allocates width times height times 4 bytes, one 32-bit pixel each; for example, 100
			// by 50 pixels needs 20000 bytes.
			bitmapData = Marshal.AllocHGlobal(stringIndex * nextFreeIndex * 4);
			// The stride is stringIndex*4, so rows are packed with no padding and must match the
			// layout used by any native writer of TogglePage.
			bitmap = new Bitmap(stringIndex, nextFreeIndex, stringIndex * 4, PixelFormat.Format32bppArgb, bitmapData);
			// captionValue is used as both the horizontal and the vertical resolution.
			bitmap.SetResolution(captionValue, captionValue);
		}

		/// <summary>
		/// Gets bitmap data pointer.
		/// </summary>
		/// <value>Bitmap data pointer.</value>
		internal IntPtr TogglePage => bitmapData;

		/// <summary>
		/// Gets associated bitmap object.
		/// </summary>
		/// <value>Associated bitmap object.</value>
		internal Bitmap JoinSelection => bitmap;

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		/// <param name="userDataCollection">If set to <c>false</c> , then it is called from the destructor. Otherwise, it is called by programmer code,
		/// such as Dispose method.</param>
		protected virtual void UnregisterDirectory(bool userDataCollection)
		{
			if (!disposed)
			{
				// The Bitmap is disposed before FreeHGlobal because it reads its pixels from that
				// block; freeing the memory first would leave the Bitmap pointing at released
				// memory.
				if (userDataCollection)
				{
					bitmap.Dispose();
					bitmap = null;
					Marshal.FreeHGlobal(bitmapData);
				}
				disposed = true;
			}
		}

		/// <summary>
		/// Releases all resources used by the current instance of the <see cref="ActivityResolver" /> class.
		/// </summary>
		public void Dispose()
		{
			UnregisterDirectory(userDataCollection: true);
			GC.SuppressFinalize(this);
		}
	}
}
