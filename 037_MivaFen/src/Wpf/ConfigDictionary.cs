/*
 * Holds eight one-byte glyph metrics read in a fixed order: height, width, then bearings and
 * advance for horizontal layout, then the same three for vertical layout. ReplaceProcess reads
 * exactly eight bytes from the current position, with no seeking. The four bearing values are
 * reinterpreted as signed bytes, while sizes and advances stay unsigned. The class is used
 * wherever such a metrics block sits inline, as in the glyph-id subtable and the per-glyph image
 * lookup below, and only getters are exposed.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class ConfigDictionary
        : OtfTable
    {
        private byte height;
        private byte width;
        /// <summary>
        /// Signed, because a bearing can place the bitmap left of or below its origin.
        /// </summary>
        private sbyte horiBearingX;
        private sbyte horiBearingY;
        private byte horiAdvance;
        private sbyte vertBearingX;
        private sbyte vertBearingY;
        private byte vertAdvance;

        internal ConfigDictionary()
        {
            this.tag = 0x43424C43;		// "CBLC"
        }

        internal byte DeleteToolbox
        {
            get { return this.height; }
        }

        internal byte DisconnectTextFile
        {
            get { return this.width; }
        }

        internal sbyte DetachReference
        {
            get { return this.horiBearingX; }
        }

        internal sbyte ChangeDomain
        {
            get { return this.horiBearingY; }
        }

        internal byte ReduceSelection
        {
            get { return this.horiAdvance; }
        }

        internal sbyte OpenPartition
        {
            get { return this.vertBearingX; }
        }

        internal sbyte SaveOutline
        {
            get { return this.vertBearingY; }
        }

        internal byte ConnectDisk
        {
            get { return this.vertAdvance; }
        }
        internal static ConfigDictionary ReplaceProcess(Stream stream, uint length)
        {
            long offset = stream.Position;
            ConfigDictionary arma = new ConfigDictionary();

            // Only a positive length triggers the check that the declared span fits inside the
            // stream.
            if (length > 0)
                arma.IsValid = offset + length <= stream.Length;

            arma.height = OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.width = OtfTable.DeleteDevice(stream, ref arma.isValid);
            // The cast reinterprets the raw byte as signed, so 0xFE becomes -2 rather than 254.
            arma.horiBearingX = (sbyte)OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.horiBearingY = (sbyte)OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.horiAdvance = OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.vertBearingX = (sbyte)OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.vertBearingY = (sbyte)OtfTable.DeleteDevice(stream, ref arma.isValid);
            arma.vertAdvance = OtfTable.DeleteDevice(stream, ref arma.isValid);

            return arma;
        }
    }
}
