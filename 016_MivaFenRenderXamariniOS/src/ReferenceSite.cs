/*
 * Holds two floats and an int. Both constructors are private, so instances can only be created
 * inside this class; the int defaults to 0 when omitted.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ReferenceSite
    {
        internal float wrapperPosition;
        internal float managerHeader;
        internal int nodeAvailable;

        private ReferenceSite()
        { }

        private ReferenceSite(float wrapperPosition, float managerHeader, int nodeAvailable = 0)
        {
            this.wrapperPosition = wrapperPosition;
            this.managerHeader = managerHeader;
            this.nodeAvailable = nodeAvailable;
        }
    }
}
