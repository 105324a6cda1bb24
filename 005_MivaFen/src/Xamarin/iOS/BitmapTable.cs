/*
 * Declares single-bit flags from 1 to 16; userDataHeader 31 combines all five.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum BitmapTable
	{
		nodeInitialized = 0,
		nextData = 1,
		childId = 2,
		sessionLength = 4,
		containerSet = 8,
		syncObjectSet = 16,
		userDataHeader = 31
	}
}
