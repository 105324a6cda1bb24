/*
 * Holds a set of fields with no behaviour: double arrays, double scalars, ints and one uint that
 * other code reads and writes directly. Nothing here creates the arrays, so each stays null until
 * a caller assigns one.
 */
namespace MivaFen.Render.Mono
{
    internal class MethodService
    {
        internal double[] namesAvailable;
        internal double[] captionCache;
        internal double[] namesID;
        internal double[] outputMap;
        internal double activeKeywords;
        internal int activeHandler;
        internal int parentColor;
        internal int queryPosition;
        internal int valuesEnabled;
        internal double[] wrapperLength;
        internal double[] syncObjectList;
        internal double reasonInitialized;
        internal double currentUrl;
        internal int sessionMap;
        internal int currentLine;
        internal double firstFont;
        internal int reasonInstance;
        internal uint currentHandler;
        internal int lineCache;
        internal int dataInstance;
    }
}
