/*
 * Parses and applies a one-to-many glyph substitution: each glyph found in the coverage table is
 * replaced by the glyph sequence stored at the same coverage index. ShowRegistry reads the header
 * and the sequence offsets, seeks to the coverage table, then visits each sequence, with all
 * offsets counted from the subtable start. InsertOptions then expands the glyph array.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class PackageTable : TeltanexStack
    {
        private ushort _LOOKUP_MNEMONIC;
        private ushort _SUB_TABLE_OFFSET;
        private ImageConverter _COV_TABLE;
        /// <summary>
        /// Holds one glyph sequence per coverage index, in the order their offsets appear.
        /// </summary>
        private int[][] _GROUPED_ARRAY;

        public PackageTable()
            : base()
        { }

        internal ushort NavigateView
        {
            get
            {
                return _LOOKUP_MNEMONIC;
            }
            set
            {
                _LOOKUP_MNEMONIC = value;
            }
        }

        internal ushort SplitOptions
        {
            get
            {
                return _SUB_TABLE_OFFSET;
            }
            set
            {
                _SUB_TABLE_OFFSET = value;
            }
        }

        internal ImageConverter DetachPane
        {
            get
            {
                return _COV_TABLE;
            }
            set
            {
                _COV_TABLE = value;
            }
        }

        internal int[][] ListContext
        {
            get
            {
                return _GROUPED_ARRAY;
            }
            set
            {
                _GROUPED_ARRAY = value;
            }
        }

        internal static PackageTable ShowRegistry(Stream optionsFile)
        {
            // This is the base for every offset read below.
            long startPosition = optionsFile.Position;
            PackageTable temp = new PackageTable();
            temp.NavigateView = IncreaseTreeNode(optionsFile, ref temp.isValid);
            temp.SplitOptions = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort multiCovCount = IncreaseTreeNode(optionsFile, ref temp.isValid);

            ushort[] multiCovOffsets = new ushort[multiCovCount];
            FormatServer(optionsFile, multiCovOffsets, ref temp.isValid);
            if (temp.SplitOptions > 0)
            {
                // The coverage is parsed before the sequences; each sequence seek below resets the
                // position, so this order does not affect them.
                long getCovTable = optionsFile.Seek(startPosition + temp.SplitOptions, SeekOrigin.Begin);
                temp.DetachPane = ImageConverter.ShowRegistry(optionsFile);
            }
            temp.ListContext = new int[multiCovCount][];

            for (int i = 0; i < multiCovCount; i++)
            {
                long getCurrPos = optionsFile.Seek(startPosition + multiCovOffsets[i], SeekOrigin.Begin);

                // Each sequence is a ushort count followed by that many glyph values.
                ushort glyphCount = IncreaseTreeNode(optionsFile, ref temp.isValid);
                temp.ListContext[i] = new int[glyphCount];
                FormatServer(optionsFile, temp.ListContext[i], ref temp.isValid);
            }

            return temp;
        }

        internal override bool JoinActivator(int glyphIndex)
        {
            return _COV_TABLE.JoinActivator(glyphIndex);
        }

        internal override ushort[] InsertOptions(params ushort[] glyphs)
        {
            // Without a coverage table the input array is returned unchanged.
            if (_COV_TABLE != null)
            {
                List<ushort> temp = new List<ushort>();
                for (int i = 0; i < glyphs.Length; i++)
                {
                    int coverageIndex = _COV_TABLE.TestTreeNode(glyphs[i]);
                    // Indexes without a stored sequence fall through to the else branch and keep
                    // the glyph as it is.
                    if (coverageIndex >= 0 && coverageIndex < _GROUPED_ARRAY.Length)
                    {
                        for (int j = 0; j < _GROUPED_ARRAY[coverageIndex].Length; j++)
                        {
                            // For example, input [5, 9], where 9 has coverage index 0 and sequence
                            // [12, 13], gives [5, 12, 13]; an empty sequence removes the glyph.
                            temp.Add((ushort)_GROUPED_ARRAY[coverageIndex][j]);
                        }
                    }
                    else
                    {
                        temp.Add(glyphs[i]);
                    }
                }
                glyphs = temp.ToArray();
            }
            return glyphs;
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(132031);
        }
    }
}
