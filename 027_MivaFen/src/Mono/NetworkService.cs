/*
 * Defines a flags enum with one member, bit value 1; zero has no name.
 */
using System;

namespace MivaFen.Mono
{
	[Flags]
	internal enum NetworkService
	{
		syncObjectHandle = 0x00000001
	}
}
