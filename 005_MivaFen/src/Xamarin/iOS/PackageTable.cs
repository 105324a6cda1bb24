/*
 * Holds five single-bit flags from 1 to 16, and syncObjectSet 65280 is a separate mask over bits 8
 * to 15.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum PackageTable
	{
		nodeInitialized = 1,
		nextData = 2,
		childId = 4,
		sessionLength = 8,
		containerSet = 16,
		syncObjectSet = 65280
	}
}
