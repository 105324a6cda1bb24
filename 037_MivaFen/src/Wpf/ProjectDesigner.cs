/*
 * Holds integer constants, two of them sharing the value 15, three negative values and two
 * single-bit shifts.
 */
using System.Windows;
using System.Windows.Interop;

namespace MivaFen.Wpf
{
	static class ProjectDesigner
	{
		internal const int logPosition = 15;
		internal const int managerInitialized = 15;
		internal const int pathHeader = 0;
		internal const int firstWindow = 1;
		internal const int lockMap = 2;
		internal const int generatorDisposed = -2;
		internal const int nextPath = -3;
		internal const int addressInstance = -5;
		/// <summary>
		/// 1 &lt;&lt; 14 is 16384 and 1 &lt;&lt; 10 below is 1024, each a single bit.
		/// </summary>
		internal const int filterMap = 1 << 14;
		internal const int nextReason = 1 << 10;
	}
}
