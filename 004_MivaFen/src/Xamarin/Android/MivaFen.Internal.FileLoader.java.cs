/*
 * Parses a node whose body holds two integers followed by a zero-terminated byte string. The
 * string is copied into windowInitialized without its terminator.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class FileLoader : NodeTable
    {
        #region Instance Fields
        
        internal byte[] windowInitialized;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        protected internal FileLoader(int versionCache, byte[] rootContainer, int containerCache, int cancelEnabled) : base(versionCache, rootContainer, containerCache, cancelEnabled)
        {
            this.cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            // The parameter itself is advanced, so each read starts right after the previous one
            // and the string begins 8 bytes into the body.
            containerCache += 4;
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache);
            containerCache += 4;
            int winLen = 0;
            // Counts bytes up to the first zero; a zero at the start yields an empty array.
            while (rootContainer[containerCache + winLen] != 0)
                winLen++;
            this.windowInitialized = new byte[winLen];
            Array.Copy(rootContainer, containerCache, this.windowInitialized, 0, winLen);
        }
        #endregion
    }
}
