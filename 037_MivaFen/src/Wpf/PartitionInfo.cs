/*
 * Defines a Flags enum of five single bits plus zero; colorHandle, 31, is all five bits combined
 * (1+2+4+8+16).
 */
using System;

namespace MivaFen.Wpf
{

	[Flags]
	internal enum PartitionInfo
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 4,
		firstId = 8,
		parentFilter = 16,
		colorHandle = 31
	}
}
