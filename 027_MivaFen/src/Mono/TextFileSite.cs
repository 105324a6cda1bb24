/*
 * Parses the fixed header at the start of the profile bytes into fields and can write those fields
 * back to a stream at the same offsets. The static offsets form a chain in which each one adds the
 * size of the field before it. propStoreCollection marks where the header ends, and
 * ActivatorStream uses it to find the entry table. The constructor's reads and ResolveEmulator's
 * writes use matching offsets, so a new header field needs an offset here plus a line in each.
 */
using System.IO;
using System.Text;

namespace MivaFen.Mono
{
	internal class TextFileSite
	{
		/// <summary>
		/// Offset of the first header field; the constructor sets it back to zero.
		/// </summary>
		private static int activeNode;

		/// <summary>
		/// Raw 44-byte tail of the header, copied through unchanged.
		/// </summary>
		internal byte[] namesHeader = new byte[44];

		internal MemoryDictionary logCount;

		internal int valuesSet;

		internal int containerLength;

		internal int nextGenerator;

		internal int lineCache;

		internal int idCollection;

		internal int keywordsInitialized;

		internal int firstManager;

		internal int sessionMap;

		internal int parentFilter;

		internal int childFont;

		internal int wrapperCache;

		internal int managerHandle;

		internal int parentWrapper;

		internal int generatorHeader;

		internal DialogManager nodeHandle;

		internal DirectorySerializer urlInitialized;

		/// <summary>
		/// Static initializers run in declaration order, so a field that uses one declared further
		/// down sees zero there. Moving any of these lines changes the offsets.
		/// activeNode is still zero during type initialization, so this is 4.
		/// </summary>
		private static readonly int firstNode = activeNode + 4;

		private static readonly int childWrapper = firstNode + 4;

		/// <summary>
		/// Adds DirectorySerializer's 4-byte size, so rootTimer is 12.
		/// </summary>
		private static readonly int rootTimer = childWrapper + DirectorySerializer.syncObjectHandle;

		private static readonly int nodeInstance = rootTimer + 4;

		private static readonly int colorCount = nodeInstance + 4;

		private static readonly int nodeID = colorCount + 4;

		/// <summary>
		/// Steps over a MemoryDictionary block: nodeID is 24, so this is 24 plus that block's size.
		/// </summary>
		private static readonly int variableCollection = nodeID + MemoryDictionary.syncObjectHandle;

		private static readonly int filterHeader = variableCollection + 4;

		private static readonly int syncObjectHandle = filterHeader + 4;

		private static readonly int outputList = syncObjectHandle + 4;

		private static readonly int nodePosition = outputList + 4;

		private static readonly int lastCaption = nodePosition + 4;

		private static readonly int optionsLength = lastCaption + 4;

		private static readonly int urlInstance = optionsLength + 4;

		private static readonly int nodeAvailable = urlInstance + 4;

		/// <summary>
		/// Steps over DialogManager's 12 bytes.
		/// </summary>
		private static readonly int handlerID = nodeAvailable + DialogManager.syncObjectHandle;

		private static readonly int activeColor = handlerID + 4;

		internal static int firstLine = ActivityHelper.ResolveToolbox(Encoding.UTF8.GetBytes(ClientSettings.CloneDirectory(516633)), 0);

		/// <summary>
		/// End of the fixed header, since the 44 bytes of namesHeader follow activeColor.
		/// </summary>
		internal static int propStoreCollection = activeColor + 44;

		internal TextFileSite()
		{
		}

		internal TextFileSite(byte[] syncObjectHandle)
		{
			// This is a static field, so setting it affects every instance and ResolveEmulator.
			activeNode = 0;
			parentWrapper = ActivityHelper.ResolveToolbox(syncObjectHandle, activeNode);
			containerLength = ActivityHelper.ResolveToolbox(syncObjectHandle, firstNode);
			wrapperCache = ActivityHelper.ResolveToolbox(syncObjectHandle, rootTimer);
			nextGenerator = ActivityHelper.ResolveToolbox(syncObjectHandle, nodeInstance);
			parentFilter = ActivityHelper.ResolveToolbox(syncObjectHandle, colorCount);
			managerHandle = ActivityHelper.ResolveToolbox(syncObjectHandle, variableCollection);
			childFont = ActivityHelper.ResolveToolbox(syncObjectHandle, filterHeader);
			valuesSet = ActivityHelper.ResolveToolbox(syncObjectHandle, TextFileSite.syncObjectHandle);
			firstManager = ActivityHelper.ResolveToolbox(syncObjectHandle, outputList);
			sessionMap = ActivityHelper.ResolveToolbox(syncObjectHandle, nodePosition);
			idCollection = ActivityHelper.ResolveToolbox(syncObjectHandle, lastCaption);
			keywordsInitialized = ActivityHelper.ResolveToolbox(syncObjectHandle, optionsLength);
			generatorHeader = ActivityHelper.ResolveToolbox(syncObjectHandle, urlInstance);
			lineCache = ActivityHelper.ResolveToolbox(syncObjectHandle, handlerID);
			// Objects with their own layout are read at offsets spaced to match their sizes.
			urlInitialized = ActivityHelper.DisconnectToolbar(syncObjectHandle, childWrapper);
			logCount = ActivityHelper.HideQueue(syncObjectHandle, nodeID);
			nodeHandle = ActivityHelper.SplitSymbol(syncObjectHandle, nodeAvailable);
			// Copies bytes activeColor through activeColor + 43; a shorter array throws.
			for (int i = 0; i < namesHeader.Length; i++)
			{
				namesHeader[i] = syncObjectHandle[activeColor + i];
			}
		}

		internal virtual void ResolveEmulator(Stream syncObjectHandle)
		{
			// Each int field goes back as a single byte through the cast, at the offset it was
			// read from. Every seek is absolute, so the write order does not change where a value
			// lands.
			long num = syncObjectHandle.Seek(activeNode, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)parentWrapper);
			num = syncObjectHandle.Seek(firstNode, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)containerLength);
			num = syncObjectHandle.Seek(childWrapper, SeekOrigin.Begin);
			// Writes DirectorySerializer's four bytes at childWrapper, filling the space up to
			// rootTimer.
			urlInitialized.ListPage(syncObjectHandle);
			num = syncObjectHandle.Seek(rootTimer, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)wrapperCache);
			num = syncObjectHandle.Seek(nodeInstance, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)nextGenerator);
			num = syncObjectHandle.Seek(colorCount, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)parentFilter);
			num = syncObjectHandle.Seek(nodeID, SeekOrigin.Begin);
			// MemoryDictionary writes its own block starting at nodeID.
			logCount.DisconnectFile(syncObjectHandle);
			num = syncObjectHandle.Seek(variableCollection, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)managerHandle);
			syncObjectHandle.Seek(filterHeader, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)childFont);
			num = syncObjectHandle.Seek(TextFileSite.syncObjectHandle, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)valuesSet);
			num = syncObjectHandle.Seek(outputList, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)firstManager);
			num = syncObjectHandle.Seek(nodePosition, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)sessionMap);
			num = syncObjectHandle.Seek(lastCaption, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)idCollection);
			num = syncObjectHandle.Seek(optionsLength, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)keywordsInitialized);
			syncObjectHandle.Seek(urlInstance, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)generatorHeader);
			num = syncObjectHandle.Seek(nodeAvailable, SeekOrigin.Begin);
			// DialogManager writes its 12 bytes at nodeAvailable, filling the space up to
			// handlerID.
			nodeHandle.AddOutline(syncObjectHandle);
			num = syncObjectHandle.Seek(handlerID, SeekOrigin.Begin);
			syncObjectHandle.WriteByte((byte)lineCache);
			num = syncObjectHandle.Seek(activeColor, SeekOrigin.Begin);
			// Restores the 44 raw bytes, ending at propStoreCollection.
			syncObjectHandle.Write(namesHeader, 0, namesHeader.Length);
		}
	}
}
