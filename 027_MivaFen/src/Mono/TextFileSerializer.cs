/*
 * OtfTable subclass holding a common header of a ushort, a flags value, a counted ushort array and
 * an optional ushort read only when one flag bit is set. NavigateFile reads these fields in that
 * order from a stream into an existing instance, so derived tables can parse the shared header
 * into themselves. QuoteIcon combines the flags with the optional ushort into one int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class TextFileSerializer : OtfTable
    {
        protected ushort propStoreCache;
        protected EmulatorScope syncObjectHeader;

        protected ushort cancelLength;

        protected ushort[] activeAddress;

        protected ushort versionHandle;

        internal TextFileSerializer()
            : base()
        {
            
        }

        internal ushort PrintBuilder
        {
            get { return propStoreCache; }
            set { this.propStoreCache = value; }
        }

        internal EmulatorScope ConnectSelection
        {
            get { return syncObjectHeader; }
            set { this.syncObjectHeader = value; }
        }

        internal ushort BatchBuildAspect
        {
            get { return cancelLength; }
            set { this.cancelLength = value; }
        }

        internal ushort[] SaveQueue
        {
            get { return activeAddress; }
            set { this.activeAddress = value; }
        }

        internal ushort ResolvePage
        {
            get { return versionHandle; }
            set { this.versionHandle = value; }
        }

        internal int QuoteIcon()
        {
            int retVal = (int)syncObjectHeader;

            // Only when the flag bit is set does the optional value go into the upper 16 bits.
            // Example: with the bit set and versionHandle 2, the result is 131072 OR the flags
            // value.
            if ((this.syncObjectHeader & EmulatorScope.pathToken) == EmulatorScope.pathToken)
            {
                retVal = (this.versionHandle << 16) | retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Each read shares the isValid flag passed by reference, and the order of reads must match
        /// the stream layout.
        /// </summary>
        internal static void NavigateFile(TextFileSerializer retVal, Stream stream)
        {
            retVal.propStoreCache = OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            retVal.syncObjectHeader = (EmulatorScope)OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            retVal.cancelLength = OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            // A count of 0 gives an empty array. The array is always replaced, even when it was
            // set before.
            retVal.activeAddress = new ushort[retVal.cancelLength];

            OtfTable.ChangeToolbox(stream, retVal.activeAddress, ref retVal.isValid);

            // When the bit is clear, no extra read happens and versionHandle keeps its previous
            // value, which is 0 on a new instance.
            if ((retVal.ConnectSelection & EmulatorScope.pathToken) == EmulatorScope.pathToken)
            {
                retVal.versionHandle = OtfTable.BatchBuildEditor(stream, ref retVal.isValid);
            }
        }
    }
}
