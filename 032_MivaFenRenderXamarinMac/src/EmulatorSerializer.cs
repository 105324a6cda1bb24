/*
 * Holds two double values, set together by the two-argument constructor or one at a time through
 * the two properties; the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorSerializer
	{
		double firstValue;
		double secondValue;

		internal EmulatorSerializer()
		{ }

		internal EmulatorSerializer(double firstValue, double secondValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
		}

		internal double BatchBuildSelection
		{
			get { return firstValue; }
			set { this.firstValue = value; }
		}

		internal double PrintStore
		{
			get { return secondValue; }
			set { secondValue = value; }
		}
	}
}
