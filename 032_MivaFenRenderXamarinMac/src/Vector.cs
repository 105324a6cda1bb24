#if __UNIFIED__
using AppKit;
#else
using MonoMac.AppKit;
#endif

namespace MivaFen.Render.Xamarin.Mac
{
	internal class Vector
	{
		public Vector()
		{
		}


		internal void Reset()
		{
		}

		internal void Next(double xl, double xr, int y)
		{
		}

		private void SortTasks()
		{
		}

		private void UseContext(int y)
		{
		}

		internal int Context(ref double x1, ref double x2)
		{
			return 0;
		}
	}
}
