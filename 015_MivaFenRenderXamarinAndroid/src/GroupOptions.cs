/*
 * Holds a group's settings as assembly-internal fields with no logic: double arrays, doubles, ints
 * and one uint, which other code fills and reads directly.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// No constructor or initializers exist, so arrays start null and numbers start at zero until
    /// assigned.
    /// </summary>
    class GroupOptions
    {
        internal double[] keywordsInstance;
        internal double[] valuesID;
        internal double[] userDataHandle;
        internal double[] logInitialized;
        internal double namesPosition;
        internal int nodeAvailable;
        internal int addressInstance;
        internal int nextPropStore;
        internal int fontSet;
        internal double[] variableInitialized;
        internal double[] managerID;
        internal double keywordsList;
        internal double lineCollection;
        internal int keywordsCollection;
        internal int versionEnabled;
        internal double childWindow;
        internal int previousReason;
        internal uint logCollection;
        internal int rootId;
        internal int messageDisposed;
    }
}
