/*
 * Declares one flag with value 1; the empty value 0 has no name.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum BookmarkToken
	{
		nodeInitialized = 1
	}
}
