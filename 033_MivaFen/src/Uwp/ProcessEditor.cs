/*
 * Holds six Int16 values and serializes them as twelve bytes, the size given by the static
 * versionID.
 */
using System;

namespace MivaFen.Uwp
{
	internal class ProcessEditor
	{
		internal static readonly int versionID = 12;
		internal Int16 lastData;
		internal Int16 colorInitialized;
		internal Int16 reasonHeader;
		internal Int16 currentData;
		internal Int16 pathInstance;
		internal Int16 firstOptions;

		internal ProcessEditor(Int16 versionID, Int16 lastData, Int16 colorInitialized, Int16 reasonHeader, Int16 currentData, Int16 pathInstance)
		{
			// Fields are assigned out of declaration order: the first argument goes to
			// firstOptions, the second to currentData, and so on. ExtractResource writes them back
			// in that same argument order.
			this.firstOptions = versionID;
			this.currentData = lastData;
			this.lastData = colorInitialized;
			this.colorInitialized = reasonHeader;
			this.reasonHeader = currentData;
			this.pathInstance = pathInstance;
		}

		internal virtual void ExtractResource(System.IO.Stream versionID)
		{
			// Each value is written as two little-endian bytes.
			new System.IO.BinaryWriter(versionID).Write(this.firstOptions);
			new System.IO.BinaryWriter(versionID).Write(this.currentData);
			new System.IO.BinaryWriter(versionID).Write(this.lastData);
			new System.IO.BinaryWriter(versionID).Write(this.colorInitialized);
			new System.IO.BinaryWriter(versionID).Write(this.reasonHeader);
			new System.IO.BinaryWriter(versionID).Write(this.pathInstance);
		}
	}
}
