/*
 * Holds a mutable pair of doubles, x and y, exposed through UnregisterPane and DisposeMemory; the
 * parameterless constructor leaves both at 0.
 */
namespace SeldaZo
{
	internal class StubConverter
	{
		internal StubConverter()
		{
		}

		internal StubConverter(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double UnregisterPane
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

		internal double DisposeMemory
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

		private double x;

		private double y;
	}
}
