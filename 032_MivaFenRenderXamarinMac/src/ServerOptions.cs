/*
 * Plain bag of double arrays, doubles, ints and one uint with no methods; every field is internal,
 * so only code in the same assembly can reach it.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shading.Axial;
using MivaFen.Rendering.Core.Shading.Radial;
using MivaFen.Rendering.Core.Shading.TensorProduct;
using MivaFen.Rendering.Core.Shading.Gouraud;
using MivaFen.Rendering.Core.Shading.Coons;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ServerOptions
    {
        internal double[] dataAvailable;
        internal double[] wrapperEnabled;
        internal double[] timerList;
        internal double[] syncObjectCollection;
        internal double variableCollection;
        internal int queryID;
        internal int firstReason;
        internal int optionsCache;
        internal int previousWindow;
        internal double[] parentId;
        internal double[] filterCollection;
        internal double parentFont;
        internal double timerCount;
        internal int fontHeader;
        internal int messageEnabled;
        internal double sessionCollection;
        internal int generatorHeader;
        internal uint sessionHandle;
        internal int handlerID;
        internal int outputLength;

        /// <summary>
        /// The constructor assigns nothing, so every array field starts null and every number
        /// starts at zero until a caller sets it.
        /// </summary>
        internal ServerOptions()
        {
        }
    }
}
