/*
 * Flags enum whose only member, reasonSet, is bit value one.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum IconQueue
	{
		reasonSet = 1,	
	}
}
