/*
 * Parses a node holding two header integers, a count, and that many 16-bit values, kept as
 * unsigned ints in versionCache. The curve classes read entries through EnableSymbol. The static
 * helpers convert between these integers and doubles, either as a 0–1 fraction or as a value with
 * 8 fractional bits.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class MenuEventArgs : NodeTable
    {
        #region Instance Fields
        
        internal int[] versionCache;
        internal int rootContainer;
        internal int containerCache;
        internal int cancelEnabled;
        
        #endregion
        
        #region Constructors
        protected internal MenuEventArgs(int versionCache, byte[] rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache, containerCache + 8)
        {
            cancelEnabled = ViewList.EnableImage(rootContainer, containerCache);
            this.containerCache = ViewList.EnableImage(rootContainer, containerCache + 4);
            this.rootContainer = ViewList.EnableImage(rootContainer, containerCache + 8);
            // Requires a non-negative count and that 12 header bytes plus two bytes per entry fit
            // in the buffer. Long arithmetic keeps a large count from overflowing the sum.
            if (this.rootContainer < 0 || (long)containerCache + 12 + (long)this.rootContainer * 2 > rootContainer.Length)
            {
                throw new IndexOutOfRangeException();
            }
            this.versionCache = new int[this.rootContainer];
            for (int versionCache_i = 0; versionCache_i < this.rootContainer; versionCache_i++)
            {
                // Keeps only the low 16 bits, so every stored value lies in 0–65535; a read of −1
                // becomes 65535.
                this.versionCache[versionCache_i] = ViewList.AttachTemplate(rootContainer, containerCache + 12 + versionCache_i * 2) & 65535;
            }
        }
        #endregion
        
        #region Static Methods
        /// <summary>
        /// Maps 0–65535 onto 0.0–1.0, e.g. 65535 gives 1.0 and 0 gives 0.0.
        /// </summary>
        internal static double BatchBuildCondition(int versionCache)
        {
            return versionCache / 65535.0;
        }
        
        /// <summary>
        /// Inverse of BatchBuildCondition with half-up rounding. Results above 32767 wrap negative
        /// in the short cast, e.g. 1.0 gives −1.
        /// </summary>
        internal static short NavigateControl(double versionCache)
        {
            return (short)(int)Math.Floor((versionCache * 65535 + 0.5));
        }
        
        /// <summary>
        /// Divides by 256, treating the integer as having 8 fractional bits, e.g. 563 gives
        /// 2.19921875.
        /// </summary>
        internal static double FindForm(int versionCache)
        {
            return versionCache / 256.0;
        }
        #endregion
        
        #region Instance Methods
        /// <summary>
        /// No check of its own; an index outside 0 to rootContainer − 1 throws from the array
        /// access.
        /// </summary>
        internal int EnableSymbol(int versionCache)
        {
            return this.versionCache[versionCache];
        }
        #endregion
    }
}
