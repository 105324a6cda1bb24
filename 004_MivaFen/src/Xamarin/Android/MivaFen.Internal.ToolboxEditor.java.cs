/*
 * Parses a node into a PageConverter and several integer fields. The values are read at offsets 0,
 * 4 and 12 from the start passed in, and the PageConverter is read from offset 4.
 */
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class ToolboxEditor : NodeTable
    {
        #region Instance Fields
        
        /// <summary>
        /// Built by ViewList.DeleteMemory from the buffer at the start offset plus 4.
        /// </summary>
        internal PageConverter activeCancel;
        internal int optionsMap;
        internal int reasonHeader;
        internal int pathEnabled;
        internal int lastName;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        /// <summary>
        /// As in the other node parsers, the base is given a span from the start offset to the
        /// start offset plus 8.
        /// </summary>
        protected internal ToolboxEditor(int versionCache, byte[] rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache, containerCache + 8)
        {
            cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache + 4);
            lastName = ViewList.EnableImage(rootContainer, containerCache + 4);
            activeCancel = ViewList.DeleteMemory(rootContainer, containerCache + 4);
            reasonHeader = ViewList.EnableImage(rootContainer, containerCache + 12);
            optionsMap = ViewList.EnableImage(rootContainer, containerCache + 4);
            pathEnabled = ViewList.EnableImage(rootContainer, containerCache + 4);
        }
        #endregion
    }
}
