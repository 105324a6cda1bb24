/*
 * Mutable pair of doubles: ViewAction holds x and BatchBuildServer holds y, both 0 after the
 * parameterless constructor.
 */
namespace MivaFen.Render.Mono
{
    internal class Network
    {
        private double x;
        private double y;

        internal Network()
        {

        }

        internal Network(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double ViewAction
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        internal double BatchBuildServer
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
    }
}
