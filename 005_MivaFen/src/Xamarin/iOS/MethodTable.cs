/*
 * Declares assembly-internal constants with implicit values 0 through 6 in declaration order.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum MethodTable
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized,
		queryAvailable,
		nextWindow
	}
}
