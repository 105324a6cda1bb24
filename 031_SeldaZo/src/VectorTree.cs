/*
 * Looks up a 16-bit value by key in valuesAvailable, and returns 0 when the key is greater than
 * colorHandle.
 */
using System;
using System.Windows;

namespace SeldaZo
{
	internal class VectorTree
	{
		internal UInt32 userDataAvailable;
		internal UInt16[] userDataInitialized;
		internal UInt16[] valuesAvailable;
		internal UInt32 colorHandle;

		internal ushort FindView(UInt16 key)
		{
			UInt16 index = 0;
			if (key <= colorHandle)
			{
				index = valuesAvailable[key];
			}
			return index;
		}
	}
}
