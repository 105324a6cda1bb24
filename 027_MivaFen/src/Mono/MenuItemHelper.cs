/*
 * Defines a flags enum of four single-bit members (1, 2, 4 and 8) that combine with bitwise OR; 0
 * has no name.
 */
using System;

namespace MivaFen.Mono
{
	[Flags]
	internal enum MenuItemHelper
	{
		syncObjectHandle = 0x00000001,
		firstNode = 0x00000002,
		nodeInstance = 0x00000004,
		handlerID = 0x00000008
	}
}
