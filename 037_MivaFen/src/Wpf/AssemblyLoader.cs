/*
 * Declares five int constants numbered zero to four on a class that holds no state.
 */
namespace MivaFen.Wpf
{
	internal class AssemblyLoader
	{
		internal const int activeCancel = 0;
		internal const int optionsHandle = 1;
		internal const int handlerToken = 2;
		internal const int dataCount = 3;
		internal const int managerDisposed = 4;
		public AssemblyLoader()
		{
		}
	}
}
