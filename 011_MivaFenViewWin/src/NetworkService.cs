/*
 * Owns a 32-bit ARGB Bitmap whose pixels live in an unmanaged block allocated here, and exposes
 * both the raw pointer and the bitmap. Disposing frees the bitmap first, because it still points
 * into the block, and then frees the block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win;

internal class NetworkService : IDisposable
{
	private ActionToken owner;

	private IntPtr pixelBuffer;

	private bool disposed;

	private Bitmap bitmap;

	internal IntPtr EditResource => pixelBuffer;

	internal Bitmap DeploySelection => bitmap;

	internal NetworkService(int width, int height, float resolution, ActionToken owner)
	{
		this.owner = owner;
		// Four bytes per pixel, so 100x50 needs 20000 bytes. The stride passed next is width*4, so
		// rows are packed with no padding.
		pixelBuffer = Marshal.AllocHGlobal(width * height * 4);
		bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, pixelBuffer);
		bitmap.SetResolution(resolution, resolution);
	}

	protected virtual void ExitSolution(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				bitmap.Dispose();
				bitmap = null;
				Marshal.FreeHGlobal(pixelBuffer);
			}
			disposed = true;
		}
	}

	public void Dispose()
	{
		ExitSolution(disposing: true);
		GC.SuppressFinalize(this);
	}
}
