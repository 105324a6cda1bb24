/*
 * Owns one native brush handle created from a colour's channels, which NativeCanvas.FillPath
 * consumes. If creation returns a zero handle, it throws OutOfMemoryException with a message from
 * StringTable. SetColor and SetPattern change the existing native brush rather than creating a new
 * one. Dispose and the finalizer share one path that releases the handle at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativeBrush : IDisposable
	{
		internal IntPtr handle;

		private bool disposed;

		internal NativeBrush(ColorValue color)
		{
			this.handle = MenuItemHelper.ReplaceDeployment(color.channels);
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(1));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (this.handle != IntPtr.Zero)
				{
					MenuItemHelper.ExtractBitmap(this.handle);
				}
				// The flag makes later Dispose or finalizer calls skip the native release.
				disposed = true;
			}
		}

		~NativeBrush()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// After an explicit release the finalizer would only repeat work, so it is suppressed.
			GC.SuppressFinalize(this);
		}

		internal void SetColor(double channel1, double channel2, double channel3, double channel4)
		{
			MenuItemHelper.FormatLine(this.handle, channel1, channel2, channel3, channel4);
		}

		internal void SetPattern(NativePattern pattern)
		{
			MenuItemHelper.DisconnectConnection(this.handle, pattern.handle);
		}
	}
}
