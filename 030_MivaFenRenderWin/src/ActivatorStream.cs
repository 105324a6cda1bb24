/*
 * Sets the inherited queryEnabled to 1.0, and CloseCondition returns 1 − x, so 0.25 gives 0.75.
 */
namespace MivaFen.Render.Win
{
    internal class ActivatorStream : BookmarkInfo
    {
        internal ActivatorStream()
        {
            queryEnabled = 1.0;
        }

        internal override double CloseCondition(double x)
        {
            return 1.0 - x;
        }
    }
}
