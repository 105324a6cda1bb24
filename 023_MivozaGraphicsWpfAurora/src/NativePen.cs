/*
 * Owns a native pen handle created from a colour's channels and a width, which
 * NativeCanvas.StrokePath and RenderPath consume. SetColor, SetStyle and SetPattern change the
 * existing native pen in place. A zero handle at creation throws OutOfMemoryException, and the
 * handle is released at most once through Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativePen : IDisposable
	{
		internal IntPtr handle;

		private bool disposed;

		internal NativePen(ColorValue color, double width)
		{
			// The Channels struct goes to native code by value, with the width alongside it.
			this.handle = MenuItemHelper.HidePartition(color.channels, width);
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(322));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (this.handle != IntPtr.Zero)
				{
					MenuItemHelper.FindMethod(this.handle);
				}
				disposed = true;
			}
		}

		~NativePen()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void SetColor(double channel1, double channel2, double channel3, double channel4)
		{
			MenuItemHelper.InsertBookmark(this.handle, channel1, channel2, channel3, channel4);
		}

		internal void SetStyle(double value1, double value2, double value3, double value4, double value5, double value6, double[] dashes, int lineCap, int lineJoin, double miterLimit)
		{
			// A null dash array is allowed: it is forwarded as null with a count of zero.
			// Otherwise the count is the array length.
			int dashCount = ((dashes != null) ? dashes.Length : 0);
			MenuItemHelper.TestMemory(this.handle, value1, value2, value3, value4, value5, value6, dashes, dashCount, lineCap, lineJoin, miterLimit);
		}

		internal void SetPattern(NativePattern pattern)
		{
			MenuItemHelper.SortActivator(this.handle, pattern.handle);
		}
	}
}
