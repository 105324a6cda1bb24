/*
 * Every member is empty: the void methods do nothing, and Attach returns 0 without touching its
 * arguments.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class StubOptions
	{
		public StubOptions()
		{
			
		}

		internal void SearchFunction()
		{
		}

		internal void InsertToolbox(double x, double y, int flag)
		{
		}

		private void ClosePath()
		{
		}

		private void EndPath(int type)
		{
		}

		internal int Attach(ref double dx, ref double dy)
		{
			return 0;
		}
	}
}
