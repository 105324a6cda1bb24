/*
 * Holds one vertex as five doubles that NetworkOptions fills in: the first two get the transformed
 * x and y position, and the last three get the red, green and blue values in the range 0 to 1.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class DriveResolver
    {
        internal double handlerHeader;
        internal double timerID;
        internal double uriMap;
        internal double reasonHeader;
        internal double messageToken;

        public DriveResolver()
        {
        }
    }
}
