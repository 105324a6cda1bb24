/*
 * Plain vertex record: transformed x, y, then red, green, blue fractions.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class AssistantManager
	{
		internal double currentWindow;
		internal double managerLength;
		internal double currentMessage;
		internal double caption;
		internal double colorSet;
	}
}
