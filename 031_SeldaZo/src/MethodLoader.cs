/*
 * Holds two doubles, read and written through SearchTextFile for the first and ExtractIcon for the
 * second; the parameterless constructor leaves both at zero.
 */
namespace SeldaZo
{
	internal class MethodLoader
	{
		private double firstValue;
		private double secondValue;

		internal MethodLoader()
		{

		}

		internal MethodLoader(double firstValue, double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}

		internal double SearchTextFile
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		internal double ExtractIcon
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}
	}
}
