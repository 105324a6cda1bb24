/*
 * Owns a native pixel surface that is either full colour (4 bytes per pixel) or single channel (1
 * byte per pixel). It can be allocated by its edges, created over caller-supplied pixels, or cut
 * as a region of a parent surface. Width and height are derived from the edges and used by
 * Clear(x, y). NativeCanvas, NativePattern and the canvas drawing calls use the handle. A zero
 * handle at creation throws OutOfMemoryException, and the handle is released at most once through
 * Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativeSurface : IDisposable
	{
		private int bytesPerPixel;

		internal IntPtr handle;

		internal int width;

		internal int height;

		private bool disposed;

		/// <summary>
		/// Defaults to a full-colour surface.
		/// </summary>
		internal NativeSurface(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true)
		{
		}

		internal NativeSurface(int left, int top, int right, int bottom, bool fullColor)
		{
			// Size comes from the edges. For example, left 10 and right 110 give width 100.
			this.width = right - left;
			this.height = bottom - top;
			if (fullColor)
			{
				this.bytesPerPixel = 4;
				this.handle = MenuItemHelper.LoadStream(left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.handle = MenuItemHelper.FormatNetwork(left, top, right, bottom);
			}
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(381));
			}
		}

		internal NativeSurface(IntPtr pixels, int left, int top, int right, int bottom, bool fullColor)
		{
			this.width = right - left;
			this.height = bottom - top;
			// Only the full-colour branch passes the pixels pointer. The single-channel branch
			// makes the same call as the allocating constructor.
			if (fullColor)
			{
				this.bytesPerPixel = 4;
				this.handle = MenuItemHelper.ChangeView(pixels, left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.handle = MenuItemHelper.FormatNetwork(left, top, right, bottom);
			}
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(381));
			}
		}

		internal NativeSurface(NativeSurface parent, int left, int top, int right, int bottom)
		{
			// A region surface inherits the parent's bytes per pixel, and its size comes from the
			// region edges.
			this.bytesPerPixel = parent.bytesPerPixel;
			this.width = right - left;
			this.height = bottom - top;
			this.handle = MenuItemHelper.DisposeAddin(parent.handle, left, top, right, bottom);
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(381));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (handle != IntPtr.Zero)
				{
					MenuItemHelper.FindActivity(handle);
				}
				disposed = true;
			}
		}

		~NativeSurface()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void Clear(int x, int y)
		{
			// Clears from x, y using the surface's full stored width and height, not the remaining
			// area.
			MenuItemHelper.ExitContext(this.handle, x, y, width, height);
		}

		internal void Clear(int x, int y, int width, int height)
		{
			// The parameters hide the fields of the same name, so this clears the caller's size.
			MenuItemHelper.ExitContext(this.handle, x, y, width, height);
		}

		internal void CopyTo(byte[] buffer)
		{
			// The buffer goes to native code as is, with no length passed or checked here.
			MenuItemHelper.BatchBuildQueue(handle, buffer);
		}

		internal void CopyFrom(byte[] buffer)
		{
			MenuItemHelper.ReplacePlugin(handle, buffer);
		}
	}
}
