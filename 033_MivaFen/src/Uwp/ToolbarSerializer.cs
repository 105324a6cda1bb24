/*
 * A plain holder of five internal integer fields, with no methods of its own.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Uwp
{
    internal class ToolbarSerializer
    {
        internal int keywordsToken;
        internal int idInitialized;
        internal int pathAvailable;
        internal int handler;

        internal int nodeMap;
    }
}
