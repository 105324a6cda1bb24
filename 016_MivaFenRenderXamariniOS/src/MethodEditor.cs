/*
 * One span: start column posX, width in pixels, and pointer into the span's source data.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class MethodEditor
	{
		internal int posX;
		internal int width;
		internal int pointer;
	}
}
