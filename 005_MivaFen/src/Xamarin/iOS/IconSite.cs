/*
 * Four flag bits, 1, 2, 4 and 8, which combine to at most 15.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	[Flags]
	internal enum IconSite
	{
		sessionCount = (1 << 0),
		activePath = (1 << 1),
		filterInitialized = (1 << 2),
		parentQuery = (1 << 3),
	}
}
