/*
 * Flags enum with one named bit, 1; zero, meaning no flag set, has no name.
 */
using System;

namespace MivaFen.Wpf
{
	[Flags]
	enum PaneContext
	{
		logPosition = 1
	}
}
