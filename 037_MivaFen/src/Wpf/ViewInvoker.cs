/*
 * Enum marked Flags whose seven members hold 0 through 6.
 */
using System;

namespace MivaFen.Wpf
{
	[Flags]
	internal enum ViewInvoker
	{
		lastPropStore = 0,
		userDataSet = 1,
		nextFilter = 2,
		generatorID = 3,
		variableLength = 4,
		previousLog = 5,
		categoryAvailable = 6
	}
}
