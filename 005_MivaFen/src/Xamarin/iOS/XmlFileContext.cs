/*
 * Reads two header ints, then a length at childId + 8, then the text after it. The copy takes one
 * byte less than the length, so a length of 6 copies 5 bytes into captionMap.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class XmlFileContext : ViewSet
	{
		#region Properties

		internal byte[] captionMap;
		internal int childId;
		internal int nodeAvailable;
		internal int sessionLength;

		#endregion

		#region Constructors

		protected internal XmlFileContext(int nodeInitialized, byte[] nextData, int childId, int sessionLength)
			: base(nodeInitialized, nextData, childId, sessionLength)
		{
			this.sessionLength = AssemblySettings.PublishLine(nextData, childId);
			childId += 4;
			this.childId = AssemblySettings.PublishLine(nextData, childId);
			childId += 4;
			nodeAvailable = AssemblySettings.PublishLine(nextData, childId);
			childId += 4;
			// Rejects a length under 1, or one whose copy would run past the array's end.
			if (nodeAvailable < 1 || nodeAvailable - 1L > nextData.Length - (long)childId)
				throw new ArgumentException("Text length exceeds the available data.");
			captionMap = new byte[nodeAvailable - 1];
			Array.Copy(nextData, childId, captionMap, 0, nodeAvailable - 1);
		}

		#endregion
	}

}
