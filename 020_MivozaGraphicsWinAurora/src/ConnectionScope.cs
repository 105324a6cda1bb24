/*
 * Wraps a native handle created by ControlStream.EditNetwork from two integers, and forwards its
 * methods to ControlStream with that handle. The handle is released through SelectForm at most
 * once, by Dispose or the finalizer. Other classes read previousWindow directly when they pass
 * this scope to native calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class ConnectionScope : IDisposable
	{
		internal IntPtr previousWindow;
		private bool disposed;

		internal ConnectionScope (int first, int second)
		{
			this.previousWindow = ControlStream.EditNetwork (first, second);
			if (this.previousWindow == IntPtr.Zero)
				throw new OutOfMemoryException (DialogCollection.AllocateConnection (194));
		}
		protected virtual void AllocateConnection (bool disposing)
		{
			if (!disposed)
			{
				if (this.previousWindow != IntPtr.Zero)
					ControlStream.SelectForm (this.previousWindow);
				disposed = true;
			}
		}
		~ConnectionScope ()
		{
			AllocateConnection (false);
		}
		public void Dispose ()
		{
			AllocateConnection (true);
			GC.SuppressFinalize (this);
		}
		internal void NavigateDomain (double x, double y)
		{
			ControlStream.CopyWindow (this.previousWindow, x, y);
		}
		internal void DisconnectMethod (double x, double y)
		{
			ControlStream.UpdateConnection (this.previousWindow, x, y);
		}
		internal void QuoteNode (double x1, double y1, double x2, double y2, double x3, double y3)
		{
			ControlStream.SortIcon (this.previousWindow, x1, y1, x2, y2, x3, y3);
		}
		internal void QuoteVector ()
		{
			ControlStream.AttachAssistant (previousWindow);
		}
		internal void UncheckMemory (byte[] types, double[] points)
		{
			// Both arrays must be non-null; each array's own length is passed, so types and points
			// may differ in size.
			ControlStream.JoinPackage (this.previousWindow, types, types.Length, points, points.Length);
		}
	}
}
