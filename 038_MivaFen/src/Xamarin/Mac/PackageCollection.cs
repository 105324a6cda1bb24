/*
 * Parses and applies a one-to-many glyph substitution. CloseDockingPane reads a header with a
 * coverage offset and a list of sequence offsets, then seeks to each sequence. UncheckCommand
 * replaces every covered glyph with the sequence chosen by its coverage index, and that sequence
 * can hold zero, one or several glyphs.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class PackageCollection : StreamContext
    {
        #region Private Data: Lookup data
        ushort substFormat;
        ushort coverageOffset;
        TeltanexStream coverage;
        /// <summary>
        /// Holds one replacement sequence per coverage index. An empty sequence removes the glyph
        /// from the output.
        /// </summary>
        ushort[][] sequences;
        #endregion //Private Data
        #region Constructors & Destructors
        public PackageCollection()
        {
        }
        #endregion //Constructors & Destructors

        #region Properties
        internal ushort CloneTemplate
        {
            get
            {
                return this.substFormat;
            }
            set
            {
                this.substFormat = value;
            }
        }
        internal ushort RemoveDirectory
        {
            get
            {
                return this.coverageOffset;
            }
            set
            {
                this.coverageOffset = value;
            }
        }
        internal TeltanexStream RebuildToolbar
        {
            get
            {
                return this.coverage;
            }
            set
            {
                this.coverage = value;
            }
        }
        internal ushort[][] DisconnectDockingPane
        {
            get
            {
                return this.sequences;
            }
            set
            {
                this.sequences = value;
            }
        }
        #endregion //Properties

        /// <summary>
        /// True when the glyph appears in coverage, whatever its sequence holds.
        /// </summary>
        internal override bool SplitVector(int firstGenerator)
        {
            return this.coverage.OpenOptions(firstGenerator) != -1;
        }
        #region Static Methods

        /// <summary>
        /// The stream must be at the subtable start, because the coverage and sequence offsets are
        /// added to startPosition.
        /// </summary>
        internal static PackageCollection CloseDockingPane(Stream firstGenerator)
        {
            long startPosition = firstGenerator.Position;
            PackageCollection subtable = new PackageCollection();

            subtable.substFormat = ConnectBitmap(firstGenerator, ref subtable.isValid);
            subtable.coverageOffset = ConnectBitmap(firstGenerator, ref subtable.isValid);
            ushort glyphCount = ConnectBitmap(firstGenerator, ref subtable.isValid); // it's okay not to check isValid here.
            // The values read into glyphs are used below as offsets from startPosition to each
            // sequence, not as glyph ids.
            ushort[] glyphs = new ushort[glyphCount];
            ReduceConnection(firstGenerator, glyphs, ref subtable.isValid);

            //coverage
            if (subtable.coverageOffset > 0)
            {
                long currentPosition = firstGenerator.Seek(startPosition + subtable.coverageOffset, SeekOrigin.Begin);
                subtable.coverage = TeltanexStream.CloseDockingPane(firstGenerator);
            }

            // read substitutes
            subtable.sequences = new ushort[glyphCount][];
            {
                // Each sequence is a count followed by that many glyphs. The stream is left after
                // the last sequence read.
                for (int i = 0; i < glyphCount; i++)
                {
                    ushort length;
                    long curPosition = firstGenerator.Seek(startPosition + glyphs[i], SeekOrigin.Begin);
                    length = ConnectBitmap(firstGenerator, ref subtable.isValid);
                    subtable.sequences[i] = new ushort[length];
                    ReduceConnection(firstGenerator, subtable.sequences[i], ref subtable.isValid);
                }
            }

            return subtable;
        }

        #endregion //Static methods
        #region Internal Methods

        /// <summary>
        /// With coverage index 0 for glyph 5 and sequences[0] = [10, 11], the input [4, 5] becomes
        /// [4, 10, 11]. When coverage is null, the input array itself is returned.
        /// </summary>
        internal override ushort[] UncheckCommand(params ushort[] firstGenerator)
        {
            var result = new List<ushort>(firstGenerator.Length);

            if (this.coverage != null)
            {
                for (int i = 0; i < firstGenerator.Length; i++)
                {
                    int coverageIndex = this.coverage.OpenOptions(firstGenerator[i]);

                    // A coverage index with no matching sequence keeps the original glyph.
                    if (coverageIndex >= 0 && coverageIndex < this.sequences.Length)
                    {
                        result.AddRange(this.sequences[coverageIndex]);
                    }
                    else
                    {
                        result.Add(firstGenerator[i]);
                    }
                }
                firstGenerator = result.ToArray();
            }

            return firstGenerator;
        }

        #endregion //Internal Methods

        /// <summary>
        /// Returns the string BookmarkSet.RegisterOutline gives for a fixed key, independent of
        /// this instance's data.
        /// </summary>
        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(0x1fe4e);
        }
    }
}
