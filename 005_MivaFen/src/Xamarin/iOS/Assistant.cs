/*
 * Flag set using bits 0–2 and 12–26; bits 3–11 have no member.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	[Flags]
	internal enum Assistant
	{
		sessionCount = (1 << 0),
		activePath = (1 << 1),
		filterInitialized = (1 << 2),
		parentQuery = (1 << 14),
		optionsCollection = (1 << 15),
		parentFilter = (1 << 16),
		/// <summary>
		/// logToken and propStoreHandle are both 1 &lt;&lt; 25, so testing for either one also
		/// matches the other.
		/// </summary>
		logToken = (1 << 25),
		urlSet = (1 << 12),
		lastNames = (1 << 13),
		wrapper = (1 << 20),
		nextPropStore = (1 << 22),
		colorToken = (1 << 23),
		previousGenerator = (1 << 24),
		propStoreHandle = (1 << 25),
		childLine = (1 << 17),
		managerList = (1 << 18),
		parentManager = (1 << 19),
		urlInstance = (1 << 21),
		activeQuery = (1 << 26),
	}
}
