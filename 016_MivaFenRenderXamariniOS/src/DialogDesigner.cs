/*
 * Plain holder of internal numeric fields and double arrays with no behavior of its own; other
 * code reads and writes the fields directly. The empty constructor leaves every array null and
 * every number zero, so arrays must be assigned before they are indexed.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogDesigner
    {
        internal double[] wrapperHeader;

        internal double[] syncObjectCollection;

        internal double[] urlCount;

        internal double[] rootQuery;

        internal double address;

        internal Int32 childPath;

        internal Int32 firstId;

        internal Int32 userDataCount;

        internal Int32 cancelMap;

        internal double[] variableCount;

        internal double[] propStoreHandle;

        internal double optionsInitialized;

        internal double rootVersion;

        internal Int32 generatorID;

        internal Int32 generatorCollection;

        internal double currentValues;

        internal Int32 nextFont;

        internal UInt32 wrapperToken;

        internal Int32 timerMap;

        internal Int32 lastWrapper;

        internal DialogDesigner()
        {
        }
    }
}
