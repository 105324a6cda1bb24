/*
 * A plain holder for two doubles. ClearClient reads and writes x, and NavigateActivity reads and
 * writes y, with no checks or derived values.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectSerializer
    {
        
        /// <summary>
        /// The parameterless constructor leaves both values at zero.
        /// </summary>
        internal AspectSerializer()
        {
        }

        
        internal AspectSerializer(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        
        internal double ClearClient
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }
        
        internal double NavigateActivity
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }
        
        private double x;
        
        private double y;
    }
}
