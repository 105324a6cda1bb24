/*
 * Defines five integer constants with consecutive values 0 through 4; the class carries no state.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class EmulatorLoader
	{
		internal const int firstGenerator = 0;

		internal const int childData = 1;

		internal const int addressDisposed = 2;

		internal const int sessionList = 3;

		internal const int nextOptions = 4;

		public EmulatorLoader()
		{
		}
	}
}
