/*
 * Flag enum with one bit, value 1, and no zero member.
 */
namespace MivaFen.Xamarin.iOS
{
	using System;

	[Flags]
	internal enum GroupTable
	{
		sessionCount = (1 << 0),
	}
}
