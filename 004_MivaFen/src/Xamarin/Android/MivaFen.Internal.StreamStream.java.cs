/*
 * Reads three integers at offsets 8, 12 and 16 of a node into long fields and writes them back as
 * three 4-byte groups. Static helpers convert between doubles and longs with 16 fractional bits.
 */
using System;
using System.IO;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class StreamStream : NodeTable
    {
        #region Instance Fields
        
        internal long currentValues;
        internal long rootLock;
        internal long timerInstance;
        #endregion
        
        #region Constructors
        protected internal StreamStream(int versionCache, byte[] rootContainer, int containerCache, int cancelEnabled) : base(versionCache, rootContainer, containerCache, cancelEnabled)
        {
            // Values come from the int reader and are widened, so the long fields start within int
            // range.
            this.currentValues = ViewList.EnableImage(rootContainer, containerCache + 8);
            this.rootLock = ViewList.EnableImage(rootContainer, containerCache + 12);
            this.timerInstance = ViewList.EnableImage(rootContainer, containerCache + 16);
        }
        #endregion
        
        #region Static Methods
        /// <summary>
        /// Scales by 65536 and rounds half up, e.g. 0.25 gives 16384.
        /// </summary>
        internal static long ShowAspect(double versionCache)
        {
            return (long)Math.Floor((versionCache * 65536 + 0.5));
        }
        
        /// <summary>
        /// Inverse of ShowAspect without rounding, e.g. 16384 gives 0.25.
        /// </summary>
        internal static double ResolveProcess(long versionCache)
        {
            return versionCache / 65536.0;
        }
        #endregion
        
        #region Instance Methods
        internal virtual void PublishPartition(Stream versionCache)
        {
            // Each field goes through ViewList.UpdateDisk. Only the first four bytes of each
            // result are written, 12 bytes in all, in field order.
            byte[] currentValuesArray = ViewList.UpdateDisk(this.currentValues), rootLockArray = ViewList.UpdateDisk(this.rootLock), timerInstanceArray = ViewList.UpdateDisk(this.timerInstance);
            versionCache.Write(currentValuesArray, 0, 4);
            versionCache.Write(rootLockArray, 0, 4);
            versionCache.Write(timerInstanceArray, 0, 4);
        }
        #endregion
    }
}
