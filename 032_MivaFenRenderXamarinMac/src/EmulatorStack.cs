/*
 * Bare span record; the device managers use x1 as a start column, y1 as a pixel count and y2 as an
 * offset.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorStack
	{
		internal int x1;
		internal int y1;
		internal int y2;

		public EmulatorStack()
		{

		}
	}
}
