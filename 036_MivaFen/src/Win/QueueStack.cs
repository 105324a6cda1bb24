/*
 * Flag values: reasonSet is zero and the others are single bits.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum QueueStack
	{
		reasonSet = 0x00000000,
		wrapperSet = 0x00000001,
		queryID = 0x00000002,
		containerHeader = 0x00000004,
		valuesSet = 0x00000008,
		dataPosition = 0x00000010,
		/// <summary>
		/// 0x20 - 1 = 0x1F, every bit above combined.
		/// </summary>
		messageMap = 0x00000020 - 1,
	}
}
