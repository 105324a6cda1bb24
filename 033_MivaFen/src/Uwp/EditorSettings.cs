/*
 * Parses one kerning subtable and answers pair lookups. DetachImage reads version, length and
 * coverage, then reads pair records only when the coverage high byte is 0. Each value is stored
 * under a key with the left glyph in the high 16 bits and the right glyph in the low 16. CloneFile
 * rebuilds that key for a lookup.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class EditorSettings : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private ushort version;
        private ushort subTableLength;
        private ushort coverage;
        private System.Collections.Generic.Dictionary<int, short> kerningPairs;
        internal EditorSettings() {
            kerningPairs = new System.Collections.Generic.Dictionary<int, short>();
        }
        
        internal ushort UncheckFile {
            get {
                return coverage;
            }
        }
        
        internal bool DisposeCommand {
            get {
                return ((coverage & 1) 
                            == 1);
            }
        }
        
        internal bool RebuildStub {
            get {
                return ((coverage & 2) 
                            == 2);
            }
        }
        
        internal bool ShowIcon {
            get {
                return ((coverage & 4) 
                            == 4);
            }
        }
        
        internal bool ExitAssembly {
            get {
                return ((coverage & 8) 
                            == 8);
            }
        }
        
        internal bool CopyDrive {
            get {
                return false;
            }
        }
        
        internal bool CopyStore {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// The high byte of coverage, so coverage 513 gives 2.
        /// </summary>
        internal byte ViewAssembly {
            get {
                return ((byte)(coverage >> 8));
            }
        }
        
        internal System.Collections.Generic.Dictionary<int, short> ExtractConfig {
            get {
                return kerningPairs;
            }
            set {
                kerningPairs = value;
            }
        }
        
        /// <summary>
        /// Builds the same key that DetachImage stores, so left 5 and right 7 give 5 * 65536 + 7 =
        /// 327687. A missing pair returns 0.
        /// </summary>
        internal short CloneFile(int leftGlyph, int rightGlyph) {
            int key = ((leftGlyph << 16) 
                        | (rightGlyph & 65535));
            if (kerningPairs.ContainsKey(key)) {
                return kerningPairs[key];
            }
            return 0;
        }
        
        internal static EditorSettings DetachImage(System.IO.Stream stream, uint length, ushort unitsPerEm) {
            long start = stream.Position;
            EditorSettings subTable = new EditorSettings();
            if ((length > 0)) {
                subTable.IsValid = ((start + length) 
                            <= stream.Length);
            }
            subTable.version = OtfTable.QuoteDrive(stream, ref subTable.isValid);
            subTable.subTableLength = OtfTable.QuoteDrive(stream, ref subTable.isValid);
            subTable.coverage = OtfTable.QuoteDrive(stream, ref subTable.isValid);
            if ((subTable.ViewAssembly == 0)) {
                // Caps the pair count at what the subtable length can hold. 14 header bytes are
                // subtracted and each pair takes 6 bytes, so a length of 74 allows (74 - 14) / 6 =
                // 10 pairs.
                ushort maxPairCount = ((ushort)(((subTable.subTableLength - 6 - 8) 
                                / 6)));
                ushort pairCount = OtfTable.QuoteDrive(stream, ref subTable.isValid);
                if ((pairCount > maxPairCount)) {
                    pairCount = maxPairCount;
                }
                // Skips the 6 bytes after the pair count so the stream sits on the first pair.
                long pairsPosition = stream.Seek(6, System.IO.SeekOrigin.Current);
                ushort left;
                ushort right;
                short value;
                for (int i = 0; (i < pairCount); i = (i + 1)) {
                    left = OtfTable.QuoteDrive(stream, ref subTable.isValid);
                    right = OtfTable.QuoteDrive(stream, ref subTable.isValid);
                    value = OtfTable.FreeQueue(stream, ref subTable.isValid);
                    // Scales to thousandths of unitsPerEm, then adds 0.5 and truncates. A value of
                    // 100 with 2048 units gives 48.83 + 0.5, stored as 49. A value of -100 gives
                    // -48.33, stored as -48.
                    value = ((short)((((value * 1000d) 
                                    / unitsPerEm) + 0.5)));
                    // Because right fits in 16 bits, adding it equals CloneFile's bitwise or. A
                    // repeated pair overwrites the earlier value.
                    subTable.ExtractConfig[((left << 16) 
                                + right)] = value;
                }
            }
            return subTable;
        }
    }
}
