/*
 * Holds a mutable pair of doubles, exposed as ClearAction for x and ReplaceDeployment for y, with
 * no other behavior.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents horizontal and vertical direction. 
    /// </summary>
    internal class WindowFactory
    {
        private double x;
        private double y;

        /// <summary>
        /// Both values start at 0.0, the default for double fields.
        /// </summary>
        internal WindowFactory()
        {
        }

        /// <summary>
        /// Stores the values as given, with no range check.
        /// </summary>
        internal WindowFactory(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double ClearAction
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

        internal double ReplaceDeployment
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
