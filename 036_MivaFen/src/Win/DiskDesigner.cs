/*
 * Four combinable single-bit flags; zero has no name and formats as "0".
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum DiskDesigner
	{
		lastFont = 1,
		lastPath = 2,
		wrapperCount = 4,
		propStoreHeader = 8
	}
}
