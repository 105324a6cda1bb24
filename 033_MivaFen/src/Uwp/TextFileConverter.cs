/*
 * Reads one chained rule as four arrays in a row: backtrack glyphs, input glyphs, lookahead glyphs
 * and lookup records, each preceded by a 16-bit count. There is no length argument or bounds
 * check, so the stream must already be positioned on the rule.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
    internal class TextFileConverter : MivaFen.Graphics.Fonts.Otf.OtfTable {
        private int[] backtrackGlyphs;
        private ushort inputGlyphCount;
        private int[] inputGlyphs;
        private int[] lookaheadGlyphs;
        private int[] lookupRecords;
        public TextFileConverter() {
        }
        
        internal int[] DisableStub {
            get {
                return backtrackGlyphs;
            }
        }
        
        internal int[] FindNetwork {
            get {
                return inputGlyphs;
            }
        }
        
        internal int[] SelectAssistant {
            get {
                return lookaheadGlyphs;
            }
        }
        
        internal int[] ReduceXmlFile {
            get {
                return lookupRecords;
            }
        }
        
        internal static TextFileConverter DetachImage(System.IO.Stream stream) {
            TextFileConverter rule = new TextFileConverter();
            ushort backtrackCount = OtfTable.QuoteDrive(stream, ref rule.isValid);
            rule.backtrackGlyphs = new int[backtrackCount];
            OtfTable.QuoteTeltanex(stream, rule.backtrackGlyphs, ref rule.isValid);
            rule.inputGlyphCount = OtfTable.QuoteDrive(stream, ref rule.isValid);
            // One fewer input glyph than the count is read, so a count of 3 reads 2 values. Max
            // keeps a count of 0 from giving a negative array size.
            rule.inputGlyphs = new int[System.Math.Max(0, (rule.inputGlyphCount - 1))];
            OtfTable.QuoteTeltanex(stream, rule.inputGlyphs, ref rule.isValid);
            ushort lookaheadCount = OtfTable.QuoteDrive(stream, ref rule.isValid);
            rule.lookaheadGlyphs = new int[lookaheadCount];
            OtfTable.QuoteTeltanex(stream, rule.lookaheadGlyphs, ref rule.isValid);
            ushort lookupCount = OtfTable.QuoteDrive(stream, ref rule.isValid);
            // Each lookup record fills two slots, so a count of 2 reads 4 values.
            rule.lookupRecords = new int[(lookupCount * 2)];
            OtfTable.QuoteTeltanex(stream, rule.lookupRecords, ref rule.isValid);
            return rule;
        }
    }
}
