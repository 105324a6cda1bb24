/*
 * Holds internal fields only: six double arrays, plus double, int and one uint scalars. The empty
 * constructor leaves every array null and every number zero.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageEditor
    {
        internal double[] uriCount;
        internal double[] pathToken;
        internal double[] filterLength;
        internal double[] variableToken;
        internal double lastWrapper;
        internal int captionCollection;
        internal int outputHeader;
        internal int messageMap;
        internal int parentLog;
        internal double[] generatorAvailable;
        internal double[] previousPath;
        internal double generator;
        internal double optionsCache;
        internal int filterMap;
        internal int reasonMap;
        internal double captionInstance;
        internal int activeValues;
        internal uint nextLog;
        internal int pathMap;
        internal int firstManager;
        internal PackageEditor()
        {
        }
    }
}
