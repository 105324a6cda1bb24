/*
 * Mutable pair of doubles: IncreaseDatabase reads and writes x, CheckTextFile reads and writes y,
 * and the parameterless constructor leaves both 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DockingPaneProvider
    {
        private double x, y;

        internal DockingPaneProvider() { }

        internal DockingPaneProvider(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double IncreaseDatabase
        {
            get { return x; }
            set { x = value; }
        }

        internal double CheckTextFile
        {
            get { return y; }
            set { y = value; }
        }
    }
}
