/*
 * Provides the base for a family of in-place, per-pixel blend routines. Every overload takes the
 * same kinds of argument: a destination buffer with a start offset, a pixel count, a source, and a
 * byte mask with its offset. The source is either a second buffer with its own offset or one
 * packed int color. A subclass overrides the overloads it handles. On this base, every overload
 * throws NotSupportedException except the solid-color DeployResource, which returns and leaves the
 * buffer unchanged.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Callers reach the routines through these virtual members, so the object passed in must
	/// override each overload that will be called on it.
	/// </summary>
	internal class GroupQueue
	{
		internal virtual void UpdateFile (int[] uriCollection, int containerCache, int filterInitialized, int[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			throw new NotSupportedException ();
		}

		internal virtual void UpdateFile(int[] uriCollection,int containerCache,int filterInitialized,int nextVersion,byte[] addressMap,int filterID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void UpdateFile(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			throw new NotSupportedException ();
		}

		internal virtual void UpdateFile (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void CheckConnection(byte[] uriCollection,int containerCache,int filterInitialized,byte[] nextVersion,int addressMap,byte[] filterID,int childSession)
		{
			throw new NotSupportedException ();
		}

		internal virtual void CheckConnection(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void SavePartition(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			throw new NotSupportedException ();
		}

		internal virtual void SavePartition(byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
			throw new NotSupportedException ();
		}

		internal virtual void DeployResource(byte[] uriCollection, int containerCache, int filterInitialized, byte[] nextVersion, int addressMap, byte[] filterID, int childSession)
		{
			throw new NotSupportedException ();
		}

		internal virtual void DeployResource (byte[] uriCollection, int containerCache, int filterInitialized, int nextVersion, byte[] addressMap, int filterID)
		{
		}
	}
}
