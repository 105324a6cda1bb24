/*
 * Bundles double arrays with double, int and uint fields and has no behaviour of its own. The
 * empty constructor leaves the arrays null and the numbers zero until a caller assigns them.
 */
using MivaFen;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConfigScope
    {
        internal double[] versionAvailable;
        internal double[] previousCancel;
        internal double[] valuesID;
        internal double[] addressAvailable;
        internal double currentCaption;
        internal int handlerHandle;
        internal int queryHeader;
        internal int keywordsCollection;
        internal int firstGenerator;
        internal double[] colorInitialized;
        internal double[] generatorHeader;
        internal double logInstance;
        internal double lastId;
        internal int queryDisposed;
        internal int managerMap;
        internal double parentId;
        internal int firstUserData;
        internal uint containerHeader;
        internal int containerHandle;
        internal int rootValues;

        internal ConfigScope()
        {
        }
    }
}
