/*
 * Defines five distinct integer constants, numbered consecutively from zero to four.
 */
namespace MivaFen.Wpf
{
	internal class FunctionTable
	{
		internal const int logPosition = 0;
		internal const int managerInitialized = 1;
		internal const int pathHeader = 2;
		internal const int firstWindow = 3;
		internal const int lockMap = 4;
	}
}
