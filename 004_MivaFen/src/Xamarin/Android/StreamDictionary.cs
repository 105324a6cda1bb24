/*
 * Reads one fixed-size record of two 16-bit fields: a value and an offset to a DeviceAttribute.
 * After following the offset, it returns the stream to the end of the record, unlike the other
 * parsers here. This lets a caller read many such records back to back.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    internal class StreamDictionary : OtfTable
    {
        // fields

        #region "Fields"
        ///
        ///DisconnectProcess
        /// 
        private int rootOutput;

        ///
        ///DeployBuilder
        /// 
        private DeviceAttribute lastValues;

        #endregion


        // constructors

        #region "Constructors"
        ///
        ///StreamDictionary
        /// 
        public StreamDictionary() { }
        #endregion


        // properties

        #region "Properties"
        ///
        ///DisconnectProcess
        /// 
        internal int DisconnectProcess
        {
            get
            {
                return this.rootOutput;
            }
        }


        ///
        ///DeployBuilder
        /// 
        internal DeviceAttribute DeployBuilder
        {
            get
            {
                return this.lastValues;
            }
        }
        #endregion


        // methods


        #region "Methods"
        ///
        ///UnregisterAssembly
        /// 
        internal static StreamDictionary UnregisterAssembly(Stream versionCache, uint rootContainer)
        {
            StreamDictionary kernel = new StreamDictionary();

            // rootOutput here is a field holding the first 16-bit value widened to int, not a
            // stream position.
            kernel.rootOutput = ToggleEmulator(versionCache, ref kernel.isValid);
            ushort attributePane = ToggleEmulator(versionCache, ref kernel.isValid);
            if (attributePane != 0)
            {
                // The position is saved so that the seek below does not disturb sequential reading
                // of the next record.
                long borderSlug = versionCache.Position;
                // The offset is added to rootContainer, a base position chosen by the caller, not
                // to this record's own start; e.g. a base of 500 and an offset of 12 seek to 512.
                long serviceArray = versionCache.Seek((long)(rootContainer + attributePane), SeekOrigin.Begin);
                kernel.lastValues = DeviceAttribute.UnregisterAssembly(versionCache);
                versionCache.Position = borderSlug;
            }

            return kernel;
        }
        #endregion
    }
}
