/*
 * Declares combinable bit flags, where parentReason is zero and means no bits are set.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum NetworkStack
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption=4,
		lineInitialized=8,
		queryAvailable=16,
		nextWindow=32,
		/// <summary>
		/// 63 is 1+2+4+8+16+32, so it combines every flag above.
		/// </summary>
		filterCollection=63
	}
}
