/*
 * Base for class definition tables. Parse reads the leading format word and passes the rest of the
 * table to the format-specific reader: format 1 to AssemblyManager.UncheckClient and format 2 to
 * DatabaseSet. Any other format yields null. The base CopyGlyph returns -1 for every glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class EmulatorSerializer : OtfTable {
        /// <summary>
        /// Identifies format of substitution subtable.
        /// </summary>
        protected ushort substFormat;
        public EmulatorSerializer() {
        }
        internal ushort SubstFormat {
            get {
                return substFormat;
            }
            set {
                substFormat = value;
            }
        }
        internal static EmulatorSerializer Parse(System.IO.Stream parent) {
            bool isValid = true;
            EmulatorSerializer format = null;
            ushort format1 = ReadUInt16(parent, ref isValid);
            if (format1 == 1) {
                format = AssemblyManager.UncheckClient(parent);
            } else if (format1 == 2) {
                format = DatabaseSet.UnregisterImage(parent);
            } else {
                isValid = false;
            }
            return format;
        }
        /// <summary>
        /// Callers compare the result with stored ushort class values, so -1 never matches any of
        /// them.
        /// </summary>
        internal virtual int CopyGlyph(int glyphId) {
            return -1;
        }
    }
}
