/*
 * Holds coordinate arrays, scalars and integer values as plain internal fields for other rendering
 * code to fill and read, with no behaviour of its own.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuScope
    {
        internal double[] firstWindow;
        internal double[] currentSession;
        internal double[] valuesMap;
        internal double[] valuesToken;
        internal double queryInitialized;
        internal int propStoreHeader;
        internal int childWrapper;
        internal int childColor;
        internal int nameEnabled;
        internal double[] managerHeader;
        internal double[] previousUrl;
        internal double containerAvailable;
        internal double activeAddress;
        internal int colorSet;
        internal int uriDisposed;
        internal double lineToken;
        internal int rootKeywords;
        internal uint rootWindow;
        internal int lineMap;
        internal int rootColor;

        /// <summary>
        /// The constructor assigns nothing, so arrays start null and numbers start at zero until a
        /// caller sets them. Code reading the arrays must expect null.
        /// </summary>
        internal MenuScope()
        {
        }
    }
}
