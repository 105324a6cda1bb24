/*
 * Declares the virtual overloads through which per-pixel blends are called. Each takes a
 * destination, its start offset, a pixel count, a source run or packed colour, and a coverage run
 * with its offset. Subclasses override only the shapes they support. The defaults throw
 * NotSupportedException, so a caller must use an implementation that overrides the overload it
 * calls.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class SolutionLoader
	{
		public SolutionLoader() {}
		internal virtual void NavigateMemory(int[] nextPropStore, int currentNames, int firstLock, int[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID) { throw new NotSupportedException(); }
		internal virtual void NavigateMemory(int[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable) { throw new NotSupportedException(); }
		internal virtual void NavigateMemory(byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID) { throw new NotSupportedException(); }
		internal virtual void NavigateMemory(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable) { throw new NotSupportedException(); }
		internal virtual void ExitOptions (byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID) { throw new NotSupportedException(); }
		internal virtual void ExitOptions (byte[] nextPropStore, int currentNames, int firstLock,  int sessionCache, byte[] userDataCache, int propStoreAvailable) { throw new NotSupportedException(); }
		internal virtual void ShowSelection(byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache , int userDataCache, byte[] propStoreAvailable, int optionsID) { throw new NotSupportedException(); }
		internal virtual void ShowSelection(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable) { throw new NotSupportedException(); }
		internal virtual void AllocateVector (byte[] nextPropStore, int currentNames, int firstLock, byte[] sessionCache, int userDataCache, byte[] propStoreAvailable, int optionsID) { throw new NotSupportedException(); }
		/// <summary>
		/// Unlike the others, the packed-colour AllocateVector default has an empty body, so
		/// calling it on a type that does not override it returns without touching the destination.
		/// </summary>
		internal virtual void AllocateVector(byte[] nextPropStore, int currentNames, int firstLock, int sessionCache, byte[] userDataCache, int propStoreAvailable) { }
	}
}
