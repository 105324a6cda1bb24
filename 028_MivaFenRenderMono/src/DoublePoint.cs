/*
 * A mutable pair of double coordinates; the parameterless constructor leaves both at zero, and
 * either can be reassigned later.
 */
using System;

namespace MivaFen.Render.Mono
{
	class DoublePoint
	{
		private Double x;

		private Double y;

		internal DoublePoint() { }

		internal DoublePoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal Double X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		internal Double Y
		{
			get { return this.y; }
			set { this.y = value; }
		}
	}
}
