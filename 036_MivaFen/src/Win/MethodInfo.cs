/*
 * Bit-flag set with lastFont as zero, seven single bits from 0x1 to 0x40, and three combined
 * masks.
 */
using System;
namespace MivaFen.Win
{
	[Flags]
	internal enum MethodInfo
	{
		lastFont = 0,
		lastPath = 0x1,
		wrapperCount = 0x2,
		propStoreHeader = 0x4,
		handlerHandle = 0x8,
		/// <summary>
		/// Equals propStoreHeader plus handlerHandle: 0x4 | 0x8 = 0xC.
		/// </summary>
		wrapperMap = 0xC,
		/// <summary>
		/// Adds lastPath to wrapperMap: 0xC | 0x1 = 0xD.
		/// </summary>
		rootUrl = 0xD,
		/// <summary>
		/// Combines lastPath and wrapperCount: 0x1 | 0x2 = 0x3.
		/// </summary>
		urlHandle = 0x3,
		previousNode = 0x10,
		handlerInstance = 0x20,
		nameHandle = 0x40,
	}
}
