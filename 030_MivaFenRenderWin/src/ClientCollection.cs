/*
 * Plain data holder with no behavior: four double arrays, further double arrays and scalar doubles
 * and ints, and one uint, all readable and writable anywhere in the assembly.
 */
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    internal class ClientCollection
    {
        internal double[] windowInstance;
        internal double[] caption;
        internal double[] previousKeywords;
        internal double[] sessionInstance;
        internal double captionCollection;
        internal int childName;
        internal int lineInstance;
        internal int parentMessage;
        internal int categoryID;
        internal double[] lastNode;
        internal double[] managerCache;
        internal double managerLength;
        internal double firstPropStore;
        internal int pathList;
        internal int containerCount;
        internal double lastValues;
        internal int valuesInitialized;
        internal uint lockPosition;
        internal int queryCollection;
        internal int syncObjectList;

        /// <summary>
        /// Allocates nothing: every array stays null and every number zero until a caller assigns
        /// it, so arrays must be created before indexing.
        /// </summary>
        internal ClientCollection()
        {
        }
    }
}
