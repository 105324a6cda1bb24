/*
 * Bit flags: 0 means none, and single bits run from 1 through 16.
 */
using System;

namespace MivaFen.Wpf
{
	[Flags]
	enum LineAttribute
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow = 4,
		lockMap = 8,
		generatorDisposed = 16,
		/// <summary>
		/// 31 equals 1|2|4|8|16, so every flag is set.
		/// </summary>
		nextPath = 31
	}
}
