/*
 * Holds two doubles, set through the two-argument constructor or read and written directly by
 * FormatMethod and EditActivator; the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class StreamManager
	{
		private double firstValue;
		private double secondValue;
		
		internal StreamManager()
		{
			
		}

		internal StreamManager(double firstValue, double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}
		
		internal double FormatMethod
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
		internal double EditActivator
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
