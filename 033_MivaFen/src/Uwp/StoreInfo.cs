/*
 * Parses a substitution subtable that maps each covered glyph to a sequence of replacement glyphs,
 * and applies it. Parse reads the header and the sequence offsets, then seeks relative to the
 * subtable start to read the coverage and each sequence. AllocateDomain uses the coverage index of
 * each input glyph to choose its sequence, so coverage order and the sequences array must line up.
 * EditDatabase consults only the coverage.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
    /// <summary>
    /// Substitution subtable that replaces each covered glyph with the glyph sequence stored for it.
    /// </summary>
    internal class StoreInfo : TreeNodeToken {
        /// <summary>
        /// Identifies format of substitution subtable.
        /// </summary>
        ushort substFormat;
        /// <summary>
        /// Offset to Coverage table - from the beginning of the subtable.
        /// </summary>
        ushort coverageOffset;
        /// <summary>
        /// Coverage of source glyphs.
        /// </summary>
        NetworkFactory coverage;
        /// <summary>
        /// Glyph sequences for the covered source glyphs.
        /// </summary>
        ushort[][] sequences;
        public StoreInfo() {
        }
        internal ushort SubstFormat {
            get {
                return substFormat;
            }
            set {
                substFormat = value;
            }
        }
        internal ushort CoverageOffset {
            get {
                return coverageOffset;
            }
            set {
                coverageOffset = value;
            }
        }
        internal NetworkFactory Coverage {
            get {
                return coverage;
            }
            set {
                coverage = value;
            }
        }
        internal ushort[][] Sequences {
            get {
                return sequences;
            }
            set {
                sequences = value;
            }
        }
        /// <summary>
        /// Requires coverage to be set; a subtable parsed with a zero coverage offset has none.
        /// </summary>
        internal override bool EditDatabase(int glyphId) {
            return (coverage.CopyComponent(glyphId) != -1);
        }
        internal static StoreInfo Parse(System.IO.Stream parent) {
            long beginPosition = parent.Position;
            StoreInfo result = new StoreInfo();
            result.substFormat = ReadUInt16(parent, ref result.isValid);
            result.coverageOffset = ReadUInt16(parent, ref result.isValid);
            ushort sequenceCount = ReadUInt16(parent, ref result.isValid);
            // All offsets are read before any seeking, because the later seeks move the stream
            // away from the header.
            ushort[] sequenceOffsets = new ushort[sequenceCount];
            ReadUIn16Array(parent, sequenceOffsets, ref result.isValid);
            // A zero offset leaves coverage null, and AllocateDomain then returns its input
            // untouched.
            if (result.coverageOffset > 0) {
                parent.Seek(beginPosition + result.coverageOffset, SeekOrigin.Begin);
                result.coverage = NetworkFactory.Parse(parent);
            }
            result.sequences = new ushort[sequenceCount][];
            for (int i = 0; i < sequenceCount; i++) {
                parent.Seek(beginPosition + sequenceOffsets[i], SeekOrigin.Begin);
                // Each sequence starts with its own glyph count, followed by that many glyph ids.
                // A count of zero gives an empty sequence, which makes AllocateDomain drop the
                // source glyph.
                ushort alternateCount = ReadUInt16(parent, ref result.isValid);
                result.sequences[i] = new ushort[alternateCount];
                ReadUIn16Array(parent, result.sequences[i], ref result.isValid);
            }
            return result;
        }
        /// <summary>
        /// Builds a new array in which each covered glyph is replaced by its whole sequence and
        /// other glyphs pass through, so the result can be longer or shorter than the input; e.g.
        /// input [7, 9], with 7 at coverage index 0 mapped to [20, 21], gives [20, 21, 9].
        /// </summary>
        internal override ushort[] AllocateDomain(params ushort[] glyphId) {
            List<ushort> result = new System.Collections.Generic.List<ushort>(glyphId.Length);
            if (coverage != null) {
                for (int i = 0; i < glyphId.Length; i++) {
                    int coverageIndex = coverage.CopyComponent(glyphId[i]);
                    // A coverage index with no matching sequence is treated as not covered.
                    if (coverageIndex >= 0 && coverageIndex < sequences.Length) {
                        result.AddRange(sequences[coverageIndex]);
                    } else {
                        result.Add(glyphId[i]);
                    }
                }
                return result.ToArray();
            }
            // Without coverage, the input array itself is returned rather than a new one.
            return glyphId;
        }
        public override string ToString() {
            return "Alternate lookup";
        }
    }
}
