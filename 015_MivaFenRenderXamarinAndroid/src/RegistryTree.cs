/*
 * Declares the blend entry points that the blend classes override, each in shapes that differ by
 * pixel layout and by whether the source is an array or one int color. Every method here throws
 * NotSupportedException except the solid-color FreeBitmap overload, which returns without doing
 * anything. A subclass that lacks an override therefore fails loudly for that call, except in that
 * one case, where nothing happens.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class RegistryTree
	{
		public RegistryTree ()
		{
		}

		internal virtual void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			throw new NotSupportedException ();
		}

		internal virtual void PublishDevice (int [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			throw new NotSupportedException ();
		}

		internal virtual void PublishDevice (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// ServerContext overrides ListMethod for one-byte destination pixels. A subclass without
		/// this override throws when it is called.
		/// </summary>
		internal virtual void ListMethod (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			throw new NotSupportedException ();
		}

		internal virtual void ListMethod (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void UpdateWindow (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			throw new NotSupportedException ();
		}

		internal virtual void UpdateWindow (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void FreeBitmap (byte [] rootSyncObject, int childReason, int uriLength, byte [] timerList, int colorToken, byte [] categoryID, int logDisposed)
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// Unlike the other methods here, this overload returns without touching the destination,
		/// so a missing override gives no error and changes no pixels.
		/// </summary>
		internal virtual void FreeBitmap (byte [] rootSyncObject, int childReason, int uriLength, int timerList, byte [] colorToken, int categoryID)
		{
		}
	}
}
