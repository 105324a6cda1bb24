/*
 * Stores one path vertex: lastHandler holds x, pathList holds y and fontCache holds the flag
 * value. The copy constructor duplicates all three, and the parameterless constructor leaves them
 * zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodDictionary
    {

        internal int fontCache;


        internal double lastHandler, pathList;


        internal MethodDictionary()
        {
        }

        internal MethodDictionary(MethodDictionary other)
        {
            this.fontCache=other.fontCache;
            this.lastHandler=other.lastHandler;
            this.pathList=other.pathList;
        }

        internal MethodDictionary(double x, double y, int flags)
        {
            this.fontCache=flags;
            this.lastHandler=x;
            this.pathList=y;
        }

    }

}
