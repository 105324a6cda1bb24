/*
 * Reads one chaining rule stored as count-prefixed arrays in a fixed order: backtrack, input,
 * lookahead and lookup records. The stream must be positioned at the start of the rule, and it
 * ends just after the last record.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    internal class VectorLayout : OtfTable {
        int[] backtrack;
        ushort inputGlyphCount;
        int[] input;
        int[] lookahead;
        int[] lookupRecords;
        public VectorLayout() {
        }
        /// <summary>
        /// Values of the backtrack sequence.
        /// </summary>
        internal int[] Backtrack {
            get {
                return backtrack;
            }
        }
        /// <summary>
        /// Values of the input sequence, starting with the second input glyph.
        /// </summary>
        internal int[] Input {
            get {
                return input;
            }
        }
        /// <summary>
        /// Values of the lookahead sequence.
        /// </summary>
        internal int[] Lookahead {
            get {
                return lookahead;
            }
        }
        /// <summary>
        /// Lookup records as pairs of sequence index and lookup index.
        /// </summary>
        internal int[] LookupRecords {
            get {
                return lookupRecords;
            }
        }
        internal static VectorLayout Parse(System.IO.Stream parent) {
            VectorLayout result = new VectorLayout();
            ushort backtrackGlyphCount = ReadUInt16(parent, ref result.isValid);
            result.backtrack = new int[backtrackGlyphCount];
            ReadUIn16Array(parent, result.backtrack, ref result.isValid);
            result.inputGlyphCount = ReadUInt16(parent, ref result.isValid);
            // The stored input count includes the first input glyph, which has no entry in the
            // array, so one value fewer is read; e.g. a count of 3 reads 2 values. A count of zero
            // is marked invalid and reads none.
            if (result.inputGlyphCount == 0) {
                result.isValid = false;
            }
            result.input = new int[result.inputGlyphCount > 0 ? result.inputGlyphCount - 1 : 0];
            ReadUIn16Array(parent, result.input, ref result.isValid);
            ushort lookaheadGlyphCount = ReadUInt16(parent, ref result.isValid);
            result.lookahead = new int[lookaheadGlyphCount];
            ReadUIn16Array(parent, result.lookahead, ref result.isValid);
            ushort postSubstCount = ReadUInt16(parent, ref result.isValid);
            // Each record is two values, sequence index then lookup index, stored flat, so 3
            // records fill six slots.
            result.lookupRecords = new int[postSubstCount * 2];
            ReadUIn16Array(parent, result.lookupRecords, ref result.isValid);
            return result;
        }
    }
}
