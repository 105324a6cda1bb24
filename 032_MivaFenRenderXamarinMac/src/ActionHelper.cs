/*
 * Groups internal numeric fields into one mutable object that other code fills and reads directly:
 * arrays of doubles plus double, int and uint scalars. It has no logic of its own. The empty
 * constructor leaves every array null and every number zero, so no array can be assumed to be
 * allocated.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core.TrueType;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionHelper
    {
        internal double[] variableID;
        internal double[] categoryHeader;
        internal double[] urlID;
        internal double[] parentKeywords;
        internal double activeUrl;
        internal int childColor;
        internal int firstAddress;
        internal int previousUri;
        internal int nextLog;
        internal double[] currentVersion;
        internal double[] keywordsAvailable;
        internal double containerList;

        internal double currentQuery;
        internal int previousOptions;

        internal int windowLength;
        internal double userDataEnabled;
        internal int nextHandler;

        internal uint categoryHandle;
        internal int activeVariable;
        internal int logInstance;

        internal ActionHelper()
        {
        }
    }
}
