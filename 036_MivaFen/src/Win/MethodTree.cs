/*
 * Declares a flags enum of six bits, and rootSyncObject (0x3F) sets all of them.
 */
using System;

namespace MivaFen.Win
{
	[Flags]
	internal enum MethodTree
	{
		dataSet = 0x0,
		keywordsList = 0x1,
		lineList = 0x2,
		valuesHandle = 0x4,
		previousQuery = 0x8,
		managerCache = 0x10,
		outputDisposed = 0x20,
		rootSyncObject = 0x3F
	}
}
