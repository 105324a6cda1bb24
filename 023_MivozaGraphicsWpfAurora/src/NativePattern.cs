/*
 * Creates a native pattern from a surface handle, twelve doubles and a mode, forwarding all of
 * them unchanged. NativeBrush.SetPattern, NativePen.SetPattern and NativeCanvas.FillPattern use
 * the resulting handle. If creation returns a zero handle, it throws OutOfMemoryException. The
 * handle is released at most once, through Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativePattern : IDisposable
	{
		internal IntPtr handle;

		private bool disposed;

		/// <summary>
		/// The twelve doubles reach the native call in parameter order, so reordering them here
		/// changes the pattern.
		/// </summary>
		internal NativePattern(NativeSurface surface, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
		{
			this.handle = MenuItemHelper.BatchBuildPage(surface.handle, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(255));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (this.handle != IntPtr.Zero)
				{
					// This release runs only while the handle is nonzero and the object has not
					// yet been disposed.
					MenuItemHelper.RebuildNode(this.handle);
				}
				disposed = true;
			}
		}

		~NativePattern()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
