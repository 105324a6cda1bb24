/*
 * Mutable record of seven numeric fields for one glyph's placement; ToString labels four of them
 * as x and y offset and x and y advance. StoreConverter reads them as advance and offset amounts
 * when it measures and writes glyphs.
 */
namespace MivaFen.Uwp
{
	internal class DiskEventArgs
	{
		private int versionID;
		private int lastData;
		private int colorInitialized;
		private int reasonHeader;
		private int currentData;
		private short pathInstance;
		private byte firstOptions;
        
		internal int ExtractResource { get { return versionID; } set { versionID = value; } }
		internal int Allocate { get { return lastData; } set { lastData = value; } }
		internal int RemoveProject { get { return colorInitialized; } set { colorInitialized = value; } }
		internal int ClearStub { get { return reasonHeader; } set { reasonHeader = value; } }
		internal int SelectBitmap { get { return currentData; } set { currentData = value; } }
		internal short SelectLine { get { return pathInstance; } set { pathInstance = value; } }
		internal byte BatchBuildDrive { get { return firstOptions; } set { firstOptions = value; } }

		/// <summary>
		/// Zeroes every field except versionID, which ExtractResource exposes, so that value
		/// survives a reset.
		/// </summary>
		internal void UnregisterStub()
		{
			lastData = 0;
			colorInitialized = 0;
			reasonHeader = 0;
			currentData = 0;
			pathInstance = 0;
			firstOptions = 0;
		}

		public override string ToString() => $"XOffset: {reasonHeader}; YOffset: {currentData}; XAdvance: {lastData}; YAdvance: {colorInitialized};";
	}
}
