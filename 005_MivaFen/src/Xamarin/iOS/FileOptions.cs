/*
 * Mixes single flags with combinations: valuesEnabled 3 is nextData|childId, and userDataHeader 13
 * is 8|4|1.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum FileOptions
	{
		nodeInitialized,
		nextData,
		childId,
		sessionLength = 4,
		containerSet = 8,
		syncObjectSet = 12,
		userDataHeader = 13,
		valuesEnabled = 3,
		parentCancel = 16,
		parentAddress = 32,
		filterAvailable = 64
	}
}
