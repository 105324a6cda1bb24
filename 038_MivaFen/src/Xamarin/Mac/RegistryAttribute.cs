/*
 * Declares a flags enum holding a single bit, activeOptions, equal to 0x01.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	[Flags]
	internal enum RegistryAttribute : int
	{
		activeOptions = 0x01
	}
}
