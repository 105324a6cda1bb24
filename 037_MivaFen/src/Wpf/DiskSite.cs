/*
 * Defines a Flags enum of consecutive values zero to six, so combined members overlap: 1|2 gives
 * currentLog.
 */
using System;

namespace MivaFen.Wpf
	{
	[Flags]
	internal enum DiskSite
	{
	valuesEnabled = 0,
	optionsCollection = 1,
	currentMessage = 2,
	currentLog = 3,
	firstId = 4,
	parentFilter = 5,
	colorHandle = 6
	}
}
