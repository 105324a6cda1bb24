/*
 * Reads a count followed by that many 16-bit offsets and keeps them as raw values without
 * following them.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class TemplateOptions : OtfTable {
        ushort[] scriptOffsets;
        internal TemplateOptions() {
        }
        internal ushort[] ScriptOffsets {
            get {
                return scriptOffsets;
            }
            set {
                scriptOffsets = value;
            }
        }
        internal static TemplateOptions Parse(System.IO.Stream parent) {
            TemplateOptions result = new TemplateOptions();
            ushort scriptCount = ReadUInt16(parent, ref result.isValid);
            // With a count of zero, ScriptOffsets stays null instead of becoming an empty array,
            // so callers must check for null.
            if (scriptCount > 0) {
                result.scriptOffsets = new ushort[scriptCount];
                ReadUIn16Array(parent, result.scriptOffsets, ref result.isValid);
            }
            return result;
        }
    }
}
