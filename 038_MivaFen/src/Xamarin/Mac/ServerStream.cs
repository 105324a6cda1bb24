/*
 * Holds one byte array and twelve 16-bit integers of mixed signedness as fields with no methods,
 * so code in the assembly reads and writes them directly.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class ServerStream
	{
		internal UInt16 messageCache;
		/// <summary>
		/// Starts as null; nothing here allocates it, so a caller must assign an array first.
		/// </summary>
		internal Byte[] fontList;
		internal UInt16 containerCount;
		internal UInt16 currentAddress;
		internal UInt16 uriHandle;
		internal UInt16 dataCache;
		internal Int16 addressHandle;
		internal Int16 nextSyncObject;
		internal Int16 cancelLength;
		internal Int16 currentLine;
		internal Int16 urlHeader;
		internal Int16 wrapperCount;
		internal Int16 pathHandle;
	}
}
