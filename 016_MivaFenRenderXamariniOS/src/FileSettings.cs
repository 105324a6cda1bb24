/*
 * Defines a FunctionEventArgs whose ChangeDomain inverts its input, so 0.25 maps to 0.75.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileSettings : FunctionEventArgs
    {
        internal FileSettings()
        {
			this.optionsToken = 1;
        }

		
		internal override double ChangeDomain(double x)
		{
			return 1 - x;
		}
	}
}
