/*
 * Exposes a protected double through a read-only property; AttachSelection returns its input
 * unchanged.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class PageSerializer
	{
		protected double logCount;

		internal double UpdateForm
		{
			get {
				return logCount;
			}
		}

		internal virtual double AttachSelection(double value)
		{
			return value;
		}
	}
}
