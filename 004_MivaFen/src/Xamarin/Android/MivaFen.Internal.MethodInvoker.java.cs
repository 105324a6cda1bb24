/*
 * Parses a node with two header integers, two PageConverter values read at offsets 8 and 20, and a
 * final integer at offset 32.
 */
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class MethodInvoker : NodeTable
    {
        #region Instance Fields
        
        internal PageConverter dataCache;
        internal PageConverter activeOptions;
        internal int pathEnabled;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        /// <summary>
        /// The base is given a span ending at offset + 8, although the fields below are read at
        /// offsets up to 32.
        /// </summary>
        protected internal MethodInvoker(int versionCache, byte[] rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache, containerCache + 8)
        {
            cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache + 4);
            dataCache = ViewList.DeleteMemory(rootContainer, containerCache + 8);
            // The PageConverter reads are 12 bytes apart, matching PageConverter.versionCache and
            // the three 4-byte ints QuoteSolution writes.
            activeOptions = ViewList.DeleteMemory(rootContainer, containerCache + 20);
            pathEnabled = ViewList.EnableImage(rootContainer, containerCache + 32);
        }
        #endregion
    }
}
