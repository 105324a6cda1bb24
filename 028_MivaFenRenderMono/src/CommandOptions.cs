/*
 * Holds a mutable pair of doubles: BatchBuildEditor reads and writes x, and ViewCondition reads
 * and writes y.
 */
namespace MivaFen.Render.Mono
{
    internal class CommandOptions
    {
        #region fields
        private double x;
        private double y;
        #endregion

        #region methods
        /// <summary>
        /// Leaves both values at 0.
        /// </summary>
        internal CommandOptions()
        {
        }

        /// <summary>
        /// Stores the values as given; neither the constructor nor the setters check them.
        /// </summary>
        internal CommandOptions(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double BatchBuildEditor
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

        internal double ViewCondition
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
        #endregion
    }
}
