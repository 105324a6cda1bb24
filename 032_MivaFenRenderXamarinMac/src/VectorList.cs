/*
 * Holds a mutable pair of doubles, x and y, behind two read-write properties; the parameterless
 * constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class VectorList
    {
        private double x;
        private double y;
        internal VectorList()
        {
        }
        internal VectorList(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
        internal double SplitCommand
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
        /// <summary>
        /// Reads and writes y, while SplitCommand maps to x.
        /// </summary>
        internal double SaveMethod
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
    }
}
