/*
 * Exposes a protected double read-only through RemoveMethod, and QuoteXmlFile returns its input
 * unless overridden.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class SolutionStream
	{
		protected double idLength;

		public SolutionStream ()
		{
		}

		internal double RemoveMethod {
			get {
				return idLength;
			}
		}

		internal virtual double QuoteXmlFile(double value)
		{
			return value;
		}
	}
}
