/*
 * Holds a mutable X, Y pair of doubles, set by the two-argument constructor or the properties and
 * zero by default.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal class DeviceType
	{
		private double x;
		private double y;

		internal DeviceType() { }

		internal DeviceType(double x, double y)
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
