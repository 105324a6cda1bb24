/*
 * Mutable pair of double coordinates, starting at (0,0) or at given values, read and written
 * through X and Y.
 */
namespace MivaFen.Render.Mono
{
    internal class GraphicPoint
	{
		double x;
		double y;

        internal GraphicPoint()
		{
		}

		internal GraphicPoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		internal double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}
	}
}
