/*
 * Base filter shape: a radius, plus a weight function SplitClient that here returns its argument
 * unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class TeltanexSettings
    {
        protected double sessionCount;

        internal double UncheckTemplate
        {
            get { return sessionCount; }
        }

        internal virtual double SplitClient(double sessionCount)
        {
            return sessionCount;
        }
    }
}
