/*
 * Holds one vertex for ConnectionDictionary: the command code in dataAvailable and the coordinates
 * in wrapperEnabled and timerList, as GetPoint reads them.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PathLayout
    {
        internal int        dataAvailable;
        internal double     wrapperEnabled;
        internal double     timerList;
        internal PathLayout syncObjectCollection;

        internal PathLayout(double startPointX, double startPointY, int typeCollection)
        {
            this.dataAvailable = typeCollection;
            this.wrapperEnabled = startPointX;
            this.timerList = startPointY;
        }
    }
}
