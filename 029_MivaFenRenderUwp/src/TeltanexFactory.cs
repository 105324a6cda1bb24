using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One decoded vertex: position after the matrix, then RGB in the range 0 to 1.
    /// </summary>
    internal class TeltanexFactory
    {
        internal double keywordsToken;
        internal double idInitialized;

        internal double pathAvailable;
        internal double handler;

        internal double nodeMap;

        public TeltanexFactory()
        {
        }
    }
}
