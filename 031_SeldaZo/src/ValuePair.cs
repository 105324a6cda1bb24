/*
 * Holds two mutable doubles, First and Second, with no other behavior; the parameterless
 * constructor leaves both at 0.0.
 */
namespace SeldaZo
{
	internal class ValuePair
	{
		private double first;
		private double second;

		internal ValuePair()
		{
		}

		internal ValuePair(double first, double second)
		{
			this.first = first;
			this.second = second;
		}

		internal double First
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		internal double Second
		{
			get
			{
				return second;
			}
			set
			{
				second = value;
			}
		}
	}
}
