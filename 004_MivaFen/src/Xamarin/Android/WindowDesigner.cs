/*
 * Holds five named integer constants, 0 to 4, and no instance state.
 */
namespace MivaFen.Xamarin.Android
{

	internal class WindowDesigner
	{
		#region WindowDesigner

		internal const int currentWindow   = 0;
		internal const int managerLength     = 1;
		internal const int currentMessage = 2;
		internal const int caption = 3;
		internal const int colorSet = 4;

		public WindowDesigner()
		{
		}

		#endregion
	}
}
