/*
 * Declares bit flags from 1 up to 67108864, with no named value between 4 and 4096.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum IconLoader
	{
		nodeInitialized = 1,
		nextData = 2,
		childId = 4,
		sessionLength = 16384,
		containerSet = 32768,
		syncObjectSet = 65536,
		/// <summary>
		/// userDataHeader and childNames share the bit 33554432, so a value cannot tell the two
		/// apart.
		/// </summary>
		userDataHeader = 33554432,
		valuesEnabled = 4096,
		parentCancel = 8192,
		parentAddress = 1048576,
		filterAvailable = 4194304,
		parentSession = 8388608,
		valuesList = 16777216,
		childNames = 33554432,
		logID = 131072,
		rootNames = 262144,
		lineHandle = 524288,
		userDataInstance = 2097152,
		currentCancel = 67108864
	}
}
