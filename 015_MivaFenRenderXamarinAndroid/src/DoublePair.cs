/*
 * Holds two mutable doubles, First and Second, with no validation. The parameterless constructor
 * leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DoublePair
	{
		private double first;
		private double second;

		internal DoublePair()
		{
		}

		internal DoublePair(double first, double second)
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
