/*
 * Reads two header ints, then a zero-terminated byte string starting 8 bytes after childId. It
 * copies the string's bytes into captionMap without the terminator.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class OptionsCollection : ViewSet
	{
		#region Properties

		internal byte[] captionMap;
		internal int childId;
		internal int sessionLength;

		#endregion

		#region Constructors

		protected internal OptionsCollection(int nodeInitialized, byte[] nextData, int childId, int sessionLength)
			: base(nodeInitialized, nextData, childId, sessionLength)
		{
			this.sessionLength = AssemblySettings.PublishLine(nextData, childId);
			childId += 4;
			this.childId = AssemblySettings.PublishLine(nextData, childId);
			childId += 4;

			int nextCache;
			// Scans to the first zero byte. If no zero appears before the array's end, the index
			// runs past it and throws IndexOutOfRangeException.
			for (nextCache = 0; nextData[childId + nextCache] != 0; ++nextCache) ;
			captionMap = new byte[nextCache];
			Array.Copy(nextData, childId, captionMap, 0, nextCache);
		}

		#endregion
	}
}
