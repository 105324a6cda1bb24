/*
 * Holder for the header fields that DriveType.RegisterClient reads one by one in declaration
 * order. DriveType.ConnectActivity uses url, urlPosition and versionCache as stream offsets, and
 * idID and syncObject as the first and last character codes.
 */
using System;

namespace MivaFen.Win
{
	internal class RegistrySettings
	{
		internal UInt16 lastFont;
		internal UInt64 lastPath;
		/// <summary>
		/// Filled from a single 60-byte read.
		/// </summary>
		internal Byte[] wrapperCount;
		internal UInt16 propStoreHeader;
		internal UInt16 handlerHandle;
		internal UInt16 wrapperMap;
		internal UInt16 rootUrl;
		internal UInt16 urlHandle;
		internal UInt16 previousNode;
		internal UInt16 handlerInstance;
		internal Byte nameHandle;
		internal Byte pathSet;
		internal Byte lockEnabled;
		internal UInt16 versionEnabled;
		internal Byte userDataCollection;
		internal UInt16 lastManager;
		internal UInt16 sessionPosition;
		internal Byte fontInitialized;
		internal UInt16 currentReason;
		internal UInt16 lineHandle;
		internal Byte idID;
		internal Byte syncObject;
		internal Byte parentId;
		internal Byte queryToken;
		internal UInt16 messageSet;
		internal UInt64 versionHandle;
		internal UInt64 cancelList;
		internal UInt64 nextNames;
		internal UInt64 userData;
		internal UInt16 outputAvailable;
		internal UInt64 url;
		internal UInt64 urlPosition;
		internal UInt64 namesCount;
		internal UInt64 childNames;
		internal UInt64 windowMap;
		internal UInt64 versionCache;
	}
}
