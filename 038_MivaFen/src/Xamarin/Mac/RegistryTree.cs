/*
 * Defines bit flags where activeOptions is zero, so it sets no bit, and composites combine single
 * bits.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	[Flags]
	internal enum RegistryTree : int
	{
		activeOptions			= 0,
		parentFilter			= 1,
		messageCount			= 2,
		cancelID				= 4,
		versionPosition			= 8,
		pathSet					= cancelID | versionPosition,
		/// <summary>
		/// Thirteen is parentFilter, cancelID and versionPosition combined: 1 | 4 | 8.
		/// </summary>
		namesInstance			= 13,
		/// <summary>
		/// Equals 3, since 1 | 2.
		/// </summary>
		pathInitialized			= parentFilter | messageCount,
		lastFilter				= 16,
		activePropStore			= 32,
		userDataHeader			= 64
	}
}
