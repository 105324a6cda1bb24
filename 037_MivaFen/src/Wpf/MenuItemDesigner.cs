/*
 * Defines a Flags enum of single-bit values meant to be combined with |; colorHandle and
 * optionsHeader share bit 0x2000000, so testing for either one also matches the other.
 */
using System;

namespace MivaFen.Wpf
{
	[Flags]
	internal enum MenuItemDesigner : int
	{
		valuesEnabled = 1,
		optionsCollection = 2,
		currentMessage = 4,
		/// <summary>
		/// No member uses bits 0x8 through 0x800.
		/// </summary>
		currentLog = 0x4000,
		firstId = 0x8000,
		parentFilter = 0x10000,
		colorHandle = 0x2000000,
		fontInitialized = 0x1000,
		activeCategory = 0x2000,
		syncObject = 0x100000,
		parentAddress = 0x400000,
		urlDisposed = 0x800000,
		urlLength = 0x1000000,
		optionsHeader = 0x2000000,
		keywordsID = 0x20000,
		syncObjectDisposed = 0x40000,
		colorAvailable = 0x80000,
		captionHandle = 0x200000,
		optionsLength = 0x4000000
	}
}
