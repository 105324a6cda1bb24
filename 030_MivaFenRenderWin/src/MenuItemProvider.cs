/*
 * Filter kernels for the weight table. Each reports its support radius through CloseView and its
 * weight at a given distance through HideConnection. ConditionFactory samples them from distance
 * zero up to the support.
 */
namespace MivaFen.Render.Win
{
    internal class MenuItemProvider
    {
        protected double activeMessage;
        public MenuItemProvider()
        {
        }
        internal double CloseView
        {
            get
            {
                return activeMessage;
            }
        }
        /// <summary>
        /// The base kernel returns the distance itself, and its support stays 0.
        /// </summary>
        internal virtual double HideConnection(double activeMessage)
        {
            return (activeMessage);
        }
    }

    /// <summary>
    /// Linear kernel: weight falls from 1 at distance 0 to 0 at distance 1.
    /// </summary>
    internal class SolutionType : MenuItemProvider
    {
        internal SolutionType()
        {
            activeMessage = 1.0;
        }
        internal override double HideConnection(double caption)
        {
            return (1.0 - caption);
        }
    }

    internal class ActivatorList : MenuItemProvider
    {
        internal ActivatorList()
        {
            activeMessage = 2.0;
        }
        /// <summary>
        /// Cubic B-spline built from truncated cubes. Distance 0 gives (8 - 4) / 6 = 2/3, distance
        /// 1 gives (27 - 32 + 6) / 6 = 1/6, and distance 2 gives 0.
        /// </summary>
        internal override double HideConnection(double indexInText)
        {
            return 0.16666666666666666 *
                   (CheckPath(indexInText + 2) - 4 * CheckPath(indexInText + 1) + 6 * CheckPath(indexInText) -
                    4 * CheckPath(indexInText - 1));
        }
        private double CheckPath(double indexInText)
        {
            // Zero for non-positive arguments, which cuts off terms whose centre lies beyond the
            // distance.
            return (indexInText <= 0.0) ? 0.0 : indexInText * indexInText * indexInText;
        }
    }

}
