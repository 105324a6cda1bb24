/*
 * A point that also carries an integer kind and a link to a Previous point.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolbarService : ResourceTable
	{
		internal int Kind;

		internal ToolbarService Previous;

		

		internal ToolbarService(double x, double y, int kind)
			: base(x, y)
		{

			this.Kind = kind;
		}
	}
}
