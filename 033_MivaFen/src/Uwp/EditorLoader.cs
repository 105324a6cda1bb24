/*
 * Parses a block that must begin with the value 1, followed by a count and that many 32-bit
 * offsets. Each offset points, relative to the block start, at a coverage table read by
 * NetworkFactory.Parse. Any other leading value makes Parse return null instead of an empty
 * object.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class EditorLoader : OtfTable {
        NetworkFactory[] langSys;
        internal EditorLoader() {
        }
        internal NetworkFactory[] LangSys {
            get {
                return langSys;
            }
            set {
                langSys = value;
            }
        }
        internal static EditorLoader Parse(System.IO.Stream parent) {
            long beginPosition = parent.Position;
            EditorLoader catTable = null;
            bool isValid = true;
            // The leading value is read against a local flag, so a failed read here is not
            // recorded on the returned object.
            if (OtfTable.ReadUInt16(parent, ref isValid) == 1) {
                catTable = new EditorLoader();
                ushort langSysCount = OtfTable.ReadUInt16(parent, ref catTable.isValid);
                uint[] langSysOffsets = new uint[langSysCount];
                OtfTable.ReadUInt32Array(parent, langSysOffsets, ref catTable.isValid);
                catTable.langSys = new NetworkFactory[langSysCount];
                for (int i = 0; i < langSysCount; i++) {
                    // These offsets are 32-bit, while the neighbouring tables use 16-bit offsets.
                    parent.Seek(beginPosition + langSysOffsets[i], SeekOrigin.Begin);
                    catTable.langSys[i] = NetworkFactory.Parse(parent);
                }
            }
            return catTable;
        }
    }
}
