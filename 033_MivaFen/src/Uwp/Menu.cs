/*
 * Reads a version and a subtable count, then parses that many EditorSettings subtables back to
 * back with the same unitsPerEm. Each subtable starts wherever the previous parse left the stream.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class Menu : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort version;
        private EditorSettings[] subTables;
        internal Menu() {
            tag = 1801810542;
        }
        
        internal EditorSettings[] ResolveTreeNode {
            get {
                return subTables;
            }
        }
        
        /// <summary>
        /// True when any subtable has coverage bit 4 set. subTables is assigned only by
        /// DetachImage, so this needs a parsed table.
        /// </summary>
        internal bool ResolveOutline {
            get {
                for (int i = 0; (i < subTables.Length); i = (i + 1)) {
                    if (subTables[i].ShowIcon) {
                        return true;
                    }
                }
                return false;
            }
        }
        
        internal bool OrderPage {
            get {
                return false;
            }
        }
        
        internal static Menu DetachImage(System.IO.Stream stream, uint length, ushort unitsPerEm) {
            long start = stream.Position;
            Menu table = new Menu();
            if ((length > 0)) {
                table.IsValid = ((start + length) 
                            <= stream.Length);
            }
            table.version = OtfTable.QuoteDrive(stream, ref table.isValid);
            ushort subTableCount = OtfTable.QuoteDrive(stream, ref table.isValid);
            // A count of 0 gives an empty array, and ResolveOutline then returns false.
            table.subTables = new EditorSettings[subTableCount];
            for (int i = 0; (i < subTableCount); i = (i + 1)) {
                table.subTables[i] = EditorSettings.DetachImage(stream, 0, unitsPerEm);
            }
            return table;
        }
    }
}
