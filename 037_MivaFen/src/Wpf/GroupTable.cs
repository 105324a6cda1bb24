/*
 * Declares five integer constants, numbered 0 through 4, and nothing else.
 */
namespace MivaFen.Wpf
{
	internal class GroupTable
	{
		internal const int handlerHeader = 0;

		internal const int timerID = 1;

		internal const int uriMap = 2;

		internal const int reasonHeader = 3;

		internal const int messageToken = 4;
	}
}
