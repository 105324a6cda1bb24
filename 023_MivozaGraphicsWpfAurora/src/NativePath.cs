/*
 * Owns a native path handle created from a kind and a capacity. The geometry is built by MoveTo,
 * LineTo, CurveTo and Close, or replaced in bulk by SetData. NativeCanvas then consumes it in
 * StrokePath, FillPath and RenderPath. If creation returns a zero handle, it throws
 * OutOfMemoryException, and the handle is released at most once through Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativePath : IDisposable
	{
		internal IntPtr handle;

		private bool disposed;

		internal NativePath(int kind, int capacity)
		{
			this.handle = MenuItemHelper.ViewWindow(kind, capacity);
			if (this.handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(194));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (this.handle != IntPtr.Zero)
				{
					MenuItemHelper.FindFile(this.handle);
				}
				disposed = true;
			}
		}

		~NativePath()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void MoveTo(double x, double y)
		{
			MenuItemHelper.FreeDockingPane(this.handle, x, y);
		}

		internal void LineTo(double x, double y)
		{
			MenuItemHelper.FindCommand(this.handle, x, y);
		}

		/// <summary>
		/// The six values form three coordinate pairs, forwarded in the order given.
		/// </summary>
		internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			MenuItemHelper.InsertPlugin(this.handle, x1, y1, x2, y2, x3, y3);
		}

		internal void Close()
		{
			MenuItemHelper.ResolveXmlFile(handle);
		}

		internal void SetData(byte[] types, double[] points)
		{
			// Both lengths are taken from the arrays, so neither array may be null. points.Length
			// counts individual doubles, not coordinate pairs.
			MenuItemHelper.GenerateTeltanex(this.handle, types, types.Length, points, points.Length);
		}
	}
}
