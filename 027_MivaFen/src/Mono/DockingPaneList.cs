/*
 * Sets up a partial class whose constructor stores a compression value, four integers and a list
 * of byte arrays, then derives one count from them. Most other fields are left at their defaults
 * here.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
	internal partial class DockingPaneList
	{
		int syncObjectHandle;
		int firstNode;
		int nodeInstance;
		List<byte[]> handlerID;
		int nodeID;
		int lastCaption;

		byte[] optionsLength;
		bool outputList;

		const int nodePosition = 1;
		const byte nodeAvailable = 0;
		const byte colorCount = 1;
		const byte filterHeader = 2;
		const byte rootTimer = 3;
		const byte variableCollection = 4;
		const byte childWrapper = 5;
		const byte urlInstance = 6;
		const byte activeColor = 7;
		const byte firstLine = 8;
		const byte propStoreCollection = 9;
		const byte activeNode = 10;
		const byte logCount = 11;
		const byte valuesSet = 12;

		int containerLength;
		int nextGenerator;
		int lineCache;
		int[] idCollection;

		int keywordsInitialized;
		int firstManager;
		int sessionMap;
		int parentFilter;
		int childFont;
		int wrapperCache;
		int managerHandle;
		byte[] parentWrapper;
		int generatorHeader;
		Pdf.Imaging.Tiff.TiffCompression nodeHandle;
		int urlInitialized;
		int namesHeader;
		byte[] categoryInitialized;

		/// <summary>
		/// Parameters land in fields named differently: each value moves one field along, so the
		/// firstNode argument goes to syncObjectHandle and the nodeID list goes to handlerID.
		/// </summary>
		internal DockingPaneList(Pdf.Imaging.Tiff.TiffCompression syncObjectHandle, int firstNode, int nodeInstance, int handlerID, List<byte[]> nodeID, int lastCaption)
		{
			this.nodeHandle = syncObjectHandle;

			this.syncObjectHandle = firstNode;
			this.firstNode = nodeInstance;
			this.nodeInstance = handlerID;
			this.handlerID = nodeID;
			this.nodeID = lastCaption;

			this.outputList = false;

			// Rounds the firstNode argument up to whole groups of eight: 12 gives (12 + 7) / 8 =
			// 2, 16 gives 2, and 0 gives 0.
			this.lastCaption = (firstNode + 7) / 8;
		}
	}
}
