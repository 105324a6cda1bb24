/*
 * Reads a header made of a 32-bit version and a 16-bit offset, then parses the MenuItemStack found
 * at currentPosition plus that offset. The caller supplies currentPosition as the base for the
 * offset. When Parse returns, the stream is put back just after the header, so the caller's
 * sequential reading is not disturbed.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class OutlineOptions : OtfTable {
        VectorType version;
        ushort scriptListOffset;
        MenuItemStack scriptList;
        internal OutlineOptions() {
        }
        internal VectorType Version {
            get {
                return version;
            }
            set {
                version = value;
            }
        }
        internal ushort ScriptListOffset {
            get {
                return scriptListOffset;
            }
            set {
                scriptListOffset = value;
            }
        }
        internal MenuItemStack ScriptList {
            get {
                return scriptList;
            }
            set {
                scriptList = value;
            }
        }
        internal static OutlineOptions Parse(System.IO.Stream parent, int length, long currentPosition) {
            OutlineOptions table = new OutlineOptions();
            // The bounds check runs only for a positive length, and it is measured from the stream
            // position at entry.
            if (length > 0) {
                table.IsValid = parent.Position + length <= parent.Length;
            }
            table.version = (VectorType)ReadUInt32(parent, ref table.isValid);
            table.scriptListOffset = ReadUInt16(parent, ref table.isValid);
            long savePosition = parent.Position;
            parent.Seek(currentPosition + table.scriptListOffset, System.IO.SeekOrigin.Begin);
            table.scriptList = MenuItemStack.Parse(parent, 0);
            // Restore original stream position to not affect other table loading.
            parent.Position = savePosition;
            return table;
        }
        public override string ToString() {
            return version.ToString();
        }
    }
}
