/*
 * Base class whose virtual members do nothing; BatchBuildSelection returns 0 and leaves x and y
 * unchanged.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class BitmapDesigner
	{
		public BitmapDesigner()
		{
		}

		virtual internal void Resolve(double x, double y, int type)
		{
		}

		virtual internal void ExitPane(int value)
		{
		}

		virtual internal int BatchBuildSelection(ref double x, ref double y)
		{
			return 0;
		}

		virtual internal void ReduceSolution()
		{
		}
	}
}
