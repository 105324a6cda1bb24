/*
 * Wraps a tile's pixel array in a Bitmap that reads the array's memory directly. HideEmulator must
 * be set before GeneratePackage pins the array and builds the bitmap, and BuildDialog must come
 * later to dispose the bitmap and then unpin; firstHandler records the zoom the pixels were made
 * for.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
	internal class DeploymentEventArgs
	{
		private GCHandle pixelsHandle;

		private Bitmap bitmap;

		internal RegistryStack propStoreID;

		private int[] pixels;

		internal double firstHandler;

        internal DeploymentEventArgs(RegistryStack tag)
		{
			this.propStoreID = tag;
		}

		internal Bitmap EditActivity
		{
			get { return this.bitmap; }
		}

		[System.Security.SecuritySafeCritical]
		internal void GeneratePackage(object[] dataSet)
		{
			this.pixelsHandle = GCHandle.Alloc(this.pixels, GCHandleType.Pinned);
			IntPtr scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(this.pixels, 0);
			int width = this.propStoreID.windowPosition - this.propStoreID.reasonHandle;
			// Stride is width * 4 bytes, one int per 32-bit ARGB pixel, so the array needs width *
			// height elements.
			this.bitmap = new Bitmap(width, this.propStoreID.currentCaption - this.propStoreID.parentMessage, width * 4, PixelFormat.Format32bppArgb, scan0);
		}

		[System.Security.SecuritySafeCritical]
		internal void BuildDialog()
		{
			this.bitmap.Dispose();
			this.pixelsHandle.Free();
		}

		internal int[] HideEmulator
		{
			get { return this.pixels; }
			set { this.pixels = value; }
		}
	}
}
