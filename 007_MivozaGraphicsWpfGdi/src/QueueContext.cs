/*
 * Holds one decoded mesh vertex: two position values, then red, green and blue from 0 to 1.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    class QueueContext
    {
        internal double logPosition;
        internal double managerInitialized;
        internal double pathHeader;
        internal double firstWindow;
        internal double lockMap;
    }
}
