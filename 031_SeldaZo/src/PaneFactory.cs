/*
 * Linear kernel of radius 1: the weight falls from 1 at 0.
 */
namespace SeldaZo
{
	internal class PaneFactory : DiskProvider
	{
		internal PaneFactory()
		{
			activeName = 1.0;
		}

		internal override double EnableMenuItem(double x)
		{
			return 1.0 - x;
		}
	}
}
