/*
 * Holds a mutable pair of doubles: IncreaseTreeNode reads and writes x, UnregisterConfig reads and
 * writes y, and the parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DatabaseInvoker
	{
		private double x, y;

		internal DatabaseInvoker ()
		{
		}

		internal DatabaseInvoker (double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double IncreaseTreeNode {
			get { return x; }
			set { x = value; }
		}

		internal double UnregisterConfig {
			get { return y; }
			set { y = value; }
		}
	}
}
