/*
 * Flag values: reasonSet is zero and wrapperSet through messageMap are single bits.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum StreamQueue
	{
		reasonSet = 0x00000000,
		wrapperSet = 0x00000001,
		queryID = 0x00000002,
		containerHeader = 0x00000004,
		valuesSet = 0x00000008,
		dataPosition = 0x00000010,
		messageMap = 0x00000020,
		/// <summary>
		/// 0x20|0x10|0x08|0x0F = 0x3F, all six bits above combined.
		/// </summary>
		colorToken = 0x00000020 | 0x00000010 | 0x00000008 | 0x0000000F,
	}
}
