/*
 * Wraps a byte array as a NodeTable and fills three int fields through ViewList.EnableImage at a
 * start offset plus 0, 4 and 8.
 */
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class ActivityEventArgs : NodeTable
    {
        #region Instance Fields
        
        internal int outputList;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        protected internal ActivityEventArgs(int versionCache, byte[] rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache, containerCache + 8)
        {
            cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            // this. is needed because the parameter shares the name, so the field holds the value
            // read at offset plus 4, not the offset itself.
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache + 4);
            outputList = ViewList.EnableImage(rootContainer, containerCache + 8);
        }
        #endregion
    }
}
