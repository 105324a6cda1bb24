/*
 * Bit flags: five single bits from 0x1 to 0x10, plus wrapperMap masking bits 8 to 15.
 */
using System;
namespace MivaFen.Win
{
	[Flags]
	internal enum QueueHelper
	{
		lastFont = 0x1,
		lastPath = 0x2,
		wrapperCount = 0x4,
		propStoreHeader = 0x8,
		handlerHandle = 0x10,
		wrapperMap = 0xFF00,
	}
}
