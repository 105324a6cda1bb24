/*
 * Parses a node with three leading integers, the third being a length that counts one byte more
 * than the data. It then copies length − 1 bytes that follow into windowInitialized.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class FunctionSet : NodeTable
    {
        #region Instance Fields
        
        internal byte[] windowInitialized;
        internal int containerCache;
        internal int uriID;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        protected internal FunctionSet(int versionCache, byte[] rootContainer, int containerCache, int cancelEnabled) : base(versionCache, rootContainer, containerCache, cancelEnabled)
        {
            this.cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            // The offset parameter is advanced in place after each read, so the data starts 12
            // bytes into the body.
            containerCache += 4;
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache);
            containerCache += 4;
            this.uriID = ViewList.EnableImage(rootContainer, containerCache);
            containerCache += 4;
            // Rejects a length below 1 or one whose data would run past the buffer. The long cast
            // keeps the sum from overflowing int. E.g. uriID 6 copies 5 bytes.
            if (this.uriID < 1 || (long)containerCache + this.uriID - 1 > rootContainer.Length)
            {
                throw new IndexOutOfRangeException();
            }
            this.windowInitialized = new byte[this.uriID - 1];
            Array.Copy(rootContainer, containerCache, this.windowInitialized, 0, this.uriID - 1);
        }
        #endregion
    }
}
