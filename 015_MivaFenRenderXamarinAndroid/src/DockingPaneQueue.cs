/*
 * Holds a pair of float coordinates and an integer kind; the three-argument constructor sets all
 * three, with kind defaulting to 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DockingPaneQueue
    {
        internal float handlerID;
        internal float wrapperHandle;
        internal int previousReason;
        private DockingPaneQueue()
        {
        }
        private DockingPaneQueue(float x, float y, int kind = 0)
        {
            handlerID = x;
            wrapperHandle = y;
            previousReason = kind;
        }
    }
}
