/*
 * Owns a 32-bit ARGB Bitmap whose pixels live in a buffer allocated with Marshal.AllocHGlobal.
 * This exposes both the Bitmap and the raw pointer, so callers can write pixels directly. Dispose
 * releases both.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win;

internal class OptionsSet : global::System.IDisposable
{
	internal OptionsSet(int width, int height, float resolution, MethodSettings settings)
	{
		this.settings = settings;
		// Four bytes per pixel: 100×50 gives 20000 bytes.
		this.pixelBuffer = Marshal.AllocHGlobal(width * height * 4);
		// Stride is width*4, which matches the buffer layout, so each row starts right after the
		// previous one.
		this.bitmap = new System.Drawing.Bitmap(width, height, width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, this.pixelBuffer);
		this.bitmap.SetResolution(resolution, resolution);
	}

	internal nint SaveNetwork
	{
		get
		{
			return pixelBuffer;
		}
	}

	internal Bitmap HideTreeNode
	{
		get
		{
			return bitmap;
		}
	}

	/// <summary>
	/// The bitmap is disposed before the buffer it wraps is freed. Without disposing=true, neither
	/// is released here.
	/// </summary>
	protected virtual void ExitGroup(bool disposing)
	{
		if (!this.disposed)
		{
			if (disposing)
			{
				this.bitmap.Dispose();
				this.bitmap = null;
				Marshal.FreeHGlobal(this.pixelBuffer);
			}
			this.disposed = true;
		}
	}

	public void Dispose()
	{
		this.ExitGroup(true);
		GC.SuppressFinalize(this);
	}

	private MethodSettings settings;

	private nint pixelBuffer;

	private bool disposed;

	private Bitmap bitmap;
}
