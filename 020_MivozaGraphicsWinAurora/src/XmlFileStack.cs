/*
 * Wraps a native image handle for a rectangle, created from the edges alone, from a source
 * pointer, or from a parent stack's handle. firstId and categoryToken hold the width and height
 * derived from the edges, and bytesPerPixel records 4 for color or 1 otherwise. The handle is
 * released at most once through CheckOutline by Dispose or the finalizer, and other classes read
 * childManager directly.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class XmlFileStack : IDisposable
	{
		private int bytesPerPixel;
		internal IntPtr childManager;
		internal int firstId;
		internal int categoryToken;
		private bool disposed;
		
		internal XmlFileStack (int left, int top, int right, int bottom) :
			this (left, top, right, bottom, true)
		{
		}
		internal XmlFileStack (int left, int top, int right, int bottom, bool color)
		{
			// Edges become a size: left 10, right 110 gives width 100, and a right edge left of
			// left gives a negative width.
			this.firstId = right - left;
			this.categoryToken = bottom - top;
			if (color)
			{
				this.bytesPerPixel = 4;
				this.childManager = ControlStream.OpenReference (left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.childManager = ControlStream.UncheckTreeNode (left, top, right, bottom);
			}
			if (this.childManager == IntPtr.Zero)
				throw new OutOfMemoryException (DialogCollection.AllocateConnection (381));
		}
		/// <summary>
		/// source is used only on the color path; the other path makes the same one-byte call as
		/// the constructor without a source.
		/// </summary>
		internal XmlFileStack(IntPtr source, int left, int top, int right, int bottom, bool color)
		{
			this.firstId = right - left;
			this.categoryToken = bottom - top;
			if (color)
			{
				this.bytesPerPixel = 4;
				this.childManager = ControlStream.CheckTreeNode(source, left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.childManager = ControlStream.UncheckTreeNode(left, top, right, bottom);
			}
			if (this.childManager == IntPtr.Zero)
				throw new OutOfMemoryException(DialogCollection.AllocateConnection(381));
		}
		internal XmlFileStack (XmlFileStack parent, int left, int top, int right, int bottom)
		{
			// The new stack keeps the parent's bytes per pixel, and parent must be non-null.
			this.bytesPerPixel = parent.bytesPerPixel;
			this.firstId = right - left;
			this.categoryToken = bottom - top;
			this.childManager = ControlStream.SelectRegistry (parent.childManager, left, top, right, bottom);
			if (this.childManager == IntPtr.Zero)
				throw new OutOfMemoryException (DialogCollection.AllocateConnection (381));
		}
		protected virtual void QuoteNode (bool disposing)
		{
			if (!disposed)
			{
				if (childManager != IntPtr.Zero)
					ControlStream.CheckOutline (childManager);
				disposed = true;
			}
		}
		~XmlFileStack ()
		{
			QuoteNode (false);
		}
		public void Dispose ()
		{
			QuoteNode (true);
			GC.SuppressFinalize (this);
		}
		internal void QuoteVector (int x, int y)
		{
			// Uses the stored full size, while UncheckMemory passes an explicit size to the same
			// native call.
			ControlStream.QuoteBuilder (this.childManager, x, y, firstId, categoryToken);
		}
		internal void UncheckMemory (int x, int y, int width, int height)
		{
			ControlStream.QuoteBuilder (this.childManager, x, y, width, height);
		}
		internal void BatchBuild (byte[] buffer)
		{
			ControlStream.SelectToolbox (childManager, buffer);
		}
		internal void AllocateDirectory (byte[] buffer)
		{
			ControlStream.DisconnectContext (childManager, buffer);
		}
	}
}
