/*
 * Wraps a native handle built by ControlStream.PrintNode from a color's four-double struct and a
 * width, then forwards calls to ControlStream with it. The handle is released at most once through
 * HideAction, and AddinCollection reads previousWindow when it uses this object in a native call.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class GroupSerializer : IDisposable
	{
		internal IntPtr previousWindow;
		private bool disposed;

		internal GroupSerializer (SelectionDictionary color, double width)
		{
			this.previousWindow = ControlStream.PrintNode (color.previousWindow, width);
			if (this.previousWindow == IntPtr.Zero)
				throw new OutOfMemoryException (DialogCollection.AllocateConnection (322));
		}
		protected virtual void AllocateConnection (bool disposing)
		{
			if (!disposed)
			{
				if (this.previousWindow != IntPtr.Zero)
					ControlStream.HideAction (this.previousWindow);
				disposed = true;
			}
		}
		~GroupSerializer ()
		{
			AllocateConnection (false);
		}
		public void Dispose ()
		{
			AllocateConnection (true);
			GC.SuppressFinalize (this);
		}
		internal void NavigateDomain (double a, double b, double c, double d)
		{
			ControlStream.ShowMemory (this.previousWindow, a, b, c, d);
		}
		internal void DisconnectMethod (double a, double b, double c, double d, double e, double f, double[] pattern, int firstMode, int secondMode, double limit)
		{
			// A null pattern is allowed and reported as length 0, and the null array itself is
			// still passed.
			int patternLength = pattern != null ? pattern.Length : 0;
			ControlStream.ListMemory (this.previousWindow, a, b, c, d, e, f, pattern, patternLength, firstMode, secondMode, limit);
		}
		internal void QuoteNode (LineLayout layout)
		{
			// layout must be non-null because its handle field is read here.
			ControlStream.BuildConfig (this.previousWindow, layout.previousWindow);
		}
	}
}
