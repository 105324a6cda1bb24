/*
 * Holds a mutable pair of doubles: ViewProject reads and writes x, BuildXmlFile reads and writes
 * y, and the parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PathManager
    {
        private double x, y;


        internal PathManager()
        {

        }

        internal PathManager(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double ViewProject
        {
            get { return x; }
            set { x = value; }
        }

        internal double BuildXmlFile
        {
            get { return y; }
            set { y = value; }
        }
    }
}
