/*
 * Defines a Flags enum of four single bits, 1, 2, 4 and 8, with zero unnamed.
 */
using System;

namespace MivaFen.Wpf
{
	[Flags]
	internal enum SelectionToken
	{
		valuesEnabled = 1,
		optionsCollection = 2,
		currentMessage = 4,
		currentLog = 8
	}
}
