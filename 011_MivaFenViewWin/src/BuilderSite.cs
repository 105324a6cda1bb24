/*
 * Holds a mutable pair of integer X and Y coordinates.
 */
namespace MivaFen.View.Win
{
	internal struct BuilderSite
	{
		internal BuilderSite(int x, int y)
		{
			// A struct constructor must assign every field before it can call the property setters
			// on this.
			this.x = 0;
			this.y = 0;
			this.X = x;
			this.Y = y;
		}

		internal int X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		internal int Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = value;
			}
		}

		private int x;

		private int y;
	}
}
