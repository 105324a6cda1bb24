/*
 * Defines a flags enum of five single-bit members, with syncObjectHandle as zero.
 */
using System;

namespace MivaFen.Mono
{
	[Flags]
	internal enum StreamEventArgs
	{
		syncObjectHandle = 0x00000000,
		firstNode = 0x00000001,
		nodeInstance = 0x00000002,
		handlerID = 0x00000004,
		nodeID = 0x00000008,
		lastCaption = 0x00000010,
		/// <summary>
		/// 0x1F is 1|2|4|8|16 = 31, so all five bits are set.
		/// </summary>
		optionsLength = 0x0000001F
	}
}
