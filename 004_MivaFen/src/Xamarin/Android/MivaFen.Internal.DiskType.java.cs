/*
 * Holds four bytes and writes them to a stream in the order they were given to the constructor.
 * The static versionCache is set to 4, the number of bytes ExtractDisk writes.
 */
using System.IO;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class DiskType
    {
        #region Static Fields
        
        internal static readonly int versionCache;
        
        #endregion
        
        #region Instance Fields
        
        internal byte cancelEnabled;
        internal byte outputList;
        private readonly byte rootContainer;
        private readonly byte containerCache;
        
        #endregion
        
        #region Static Constructors
        static DiskType()
        {
            versionCache = 4;
        }
        #endregion
        
        #region Constructors
        /// <summary>
        /// Arguments are stored in order, so the first constructor argument is the first byte
        /// written and the last argument is the last byte written.
        /// </summary>
        internal DiskType(byte versionCache, byte rootContainer, byte containerCache, byte cancelEnabled)
        {
            this.cancelEnabled = versionCache;
            this.outputList = rootContainer;
            this.rootContainer = containerCache;
            this.containerCache = cancelEnabled;
        }
        #endregion
        
        #region Instance Methods
        /// <summary>
        /// Writes exactly four bytes with no length prefix or flush. The caller owns the stream and
        /// its position.
        /// </summary>
        internal virtual void ExtractDisk(Stream versionCache)
        {
            versionCache.WriteByte(cancelEnabled);
            versionCache.WriteByte(outputList);
            versionCache.WriteByte(rootContainer);
            versionCache.WriteByte(containerCache);
        }
        #endregion
    }
}
