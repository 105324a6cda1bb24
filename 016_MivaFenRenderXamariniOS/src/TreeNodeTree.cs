/*
 * Holds a protected double exposed read-only by ViewStream; virtual UnregisterClient returns its
 * input unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeTree
    {
        protected double managerCache;

        internal double ViewStream => managerCache;

        internal virtual double UnregisterClient(double value)
        {
            return value;
        }
    }
}
