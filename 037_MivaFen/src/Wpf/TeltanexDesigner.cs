/*
 * Declares a Flags enum with a single bit, handlerHeader = 1. The empty combination is 0 and has
 * no name.
 */
using System;

namespace MivaFen.Wpf {
	[Flags()]
	internal enum TeltanexDesigner: int
	{
		handlerHeader = 1,
	}
}
