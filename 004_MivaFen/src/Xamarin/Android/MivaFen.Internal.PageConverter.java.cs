/*
 * Holds three integers and writes them to a stream as 12 bytes. Static helpers convert between
 * doubles and integers with 16 fractional bits.
 */
using System;
using System.IO;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class PageConverter
    {
        #region Static Fields
        
        /// <summary>
        /// Set to 12, the number of bytes QuoteSolution writes: three ints of four bytes each.
        /// </summary>
        internal static readonly int versionCache;
        
        #endregion
        
        #region Instance Fields
        
        internal int rootContainer;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Static Constructors
        static PageConverter()
        {
            versionCache = 12;
        }
        #endregion
        
        #region Constructors
        internal PageConverter(int versionCache, int rootContainer, int containerCache)
        {
            this.rootContainer = versionCache;
            this.containerCache = rootContainer;
            this.cancelEnabled = containerCache;
        }
        #endregion
        
        #region Static Methods
        /// <summary>
        /// Scales by 65536 and rounds half up, e.g. 1.5 gives 98304.
        /// </summary>
        internal static int ExtractDisk(double versionCache)
        {
            return (int)Math.Floor((versionCache * 65536 + 0.5));
        }
        
        /// <summary>
        /// Inverse of ExtractDisk without rounding, e.g. 98304 gives 1.5.
        /// </summary>
        internal static double EnableMenu(int versionCache)
        {
            return versionCache / 65536.0;
        }
        #endregion
        
        #region Instance Methods
        /// <summary>
        /// Each BinaryWriter writes one int as four little-endian bytes in field order. None is
        /// disposed, so the stream stays open for the caller.
        /// </summary>
        internal virtual void QuoteSolution(Stream versionCache)
        {
            BinaryWriter outputStream_b1 = new BinaryWriter(versionCache);
            outputStream_b1.Write(rootContainer);
            BinaryWriter outputStream_b2 = new BinaryWriter(versionCache);
            outputStream_b2.Write(containerCache);
            BinaryWriter outputStream_b3 = new BinaryWriter(versionCache);
            outputStream_b3.Write(cancelEnabled);
        }
        #endregion
    }
}
