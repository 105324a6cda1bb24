/*
 * Flags with lastFont as zero and six single bits from 0x1 to 0x20; urlHandle (0x3F) sets all six.
 */
using System;
namespace MivaFen.Win
{
	[Flags]
	internal enum WindowList
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader = 0x4,
		handlerHandle = 0x8,
		wrapperMap = 0x10,
		rootUrl = 0x20,
		urlHandle = 0x3F,
	}
}
