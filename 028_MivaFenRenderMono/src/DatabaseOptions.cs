/*
 * Extends a point with an integer value and a link to the next node, forming the reusable list
 * that StubSerializer walks.
 */
namespace MivaFen.Render.Mono
{
    internal class DatabaseOptions : DeviceFactory
    {

        internal int previousSession;
        internal DatabaseOptions previousVersion;

        // constructor
        internal DatabaseOptions(double x, double y, int value) : base(x, y)
        {
            this.previousSession = value;
        }
    }
}
