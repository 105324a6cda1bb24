namespace MivaFen.Render.Win
{
    internal class PathTable : BookmarkInfo
    {
        internal PathTable()
        {
            // A support radius of 2 for this cubic B-spline kernel.
            queryEnabled = 2.0;
        }

        internal override double CloseCondition(double x)
        {
            // The B-spline built from cubed positive parts. At x = 0 it gives (8 - 4) / 6 = 2/3.
            return 1.0 / 6.0 * (NavigateView(x + 2.0) - 4.0 * NavigateView(x + 1.0) + 6.0 * NavigateView(x) - 4.0 * NavigateView(x - 1.0));
        }

        /// <summary>
        /// Returns the cube of the value when it is positive.
        /// </summary>
        /// <param name="x">The value.</param>
        /// <returns>The cube of the value or zero.</returns>
        private double NavigateView(double x)
        {
            if (!(x <= 0.0))
            {
                return x * x * x;
            }

            return 0.0;
        }
    }
}
