/*
 * Holds one tile's ARGB pixel array, a GDI+ Bitmap that draws straight over that array, the tile
 * itself and the zoom it was rendered at. The pixel array must be set before AttachLine pins and
 * wraps it, and Join must then release both.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ConnectionContext
	{
		private GCHandle pixelsHandle;
		private Bitmap bitmap;
		internal TeltanexConverter childCancel;
		private int[] pixels;
		/// <summary>
		/// Zoom the pixels were rendered for; DialogTable and SelectionTable compare it with the
		/// current zoom to spot stale tiles.
		/// </summary>
		internal double childCategory;

		internal ConnectionContext(TeltanexConverter tile)
		{
			this.childCancel = tile;


		}

		internal Bitmap ListBitmap
		{
			get
			{
				return bitmap;
			}
		}

		[System.Security.SecuritySafeCritical]
		internal void AttachLine(object[] args)
		{

			// Pinning stops the garbage collector from moving the array while the Bitmap reads it
			// by address; only Join frees the handle.
			pixelsHandle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			IntPtr address = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
			int width = childCancel.logAvailable- childCancel.activePropStore ;
			// Height is categoryID minus currentOptions, and the stride is width times 4 because
			// each 32bpp ARGB pixel takes one int.
			bitmap = new Bitmap(width, childCancel.categoryID - childCancel.currentOptions, width * 4, PixelFormat.Format32bppArgb, address);

		}

		[System.Security.SecuritySafeCritical]
		internal void Join()
		{
			bitmap.Dispose();
			pixelsHandle.Free();
		}

		internal int[] ListMethod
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
	}
}
