/*
 * Resampling filter read by DiskProvider.PrintIcon: LoadTextFile gives the radius and InsertForm
 * gives the weight at a distance.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Base class for other resampling filters
    /// </summary>
    internal class ToolbarFactory
    {
        protected double dataAvailable;

        public ToolbarFactory ()
        {
        }

        internal double LoadTextFile
        {
            get { return this.dataAvailable; }
        }

        /// <summary>
        /// The base form returns the distance itself.
        /// </summary>
        internal virtual double InsertForm(double x)
        {
            return x;
        }
    }
}
