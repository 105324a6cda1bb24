/*
 * WindowEditor subclass built with an OutlineProvider parent, adding nothing else.
 */
namespace MivaFen.View.Wpf
{
	internal class WindowSerializer : WindowEditor
	{
		internal WindowSerializer(OutlineProvider parent) : base(parent)
		{
		}
	}
}
