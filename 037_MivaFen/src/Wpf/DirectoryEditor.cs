/*
 * Parses and applies a multiple-substitution subtable, in which a covered glyph is replaced by a
 * sequence of glyphs. UncheckOutline reads the header and the sequence offsets first, then the
 * coverage table and each sequence, all located relative to the subtable start. QuoteToolbar uses
 * each input glyph's coverage index to pick its sequence, so the sequences must be stored in
 * coverage order.
 */
using System.Collections.Generic;
namespace MivaFen.Wpf
{
    #pragma warning disable

    internal class DirectoryEditor : DeviceSet
    {
        #region Private Fields

        private ushort format;
        private ushort coverageOffset;
        private StubEditor coverage;
        /// <summary>
        /// One glyph array per coverage index. An empty sequence removes its glyph from the output.
        /// </summary>
        private int[][] sequences;
        #endregion Private Fields

        #region Internal Properties

        internal ushort ReduceLine
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        internal ushort BuildGroup
        {
            get
            {
                return coverageOffset;
            }
            set
            {
                coverageOffset = value;
            }
        }

        internal StubEditor EditPackage
        {
            get
            {
                return coverage;
            }
            set
            {
                coverage = value;
            }
        }

        internal int[][] ShowDeployment
        {
            get
            {
                return sequences;
            }
            set
            {
                sequences = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static DirectoryEditor UncheckOutline(System.IO.Stream stream)
        {
            long tableStart = stream.Position;

            DirectoryEditor returnValue = new DirectoryEditor();

            returnValue.format = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);
            returnValue.coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);

            ushort sequenceCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);

            // The offsets are read into a temporary array before any seek, because seeking to the
            // coverage table moves the stream away from the header.
            ushort[] sequenceOffsets = new ushort[sequenceCount];

            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(stream, sequenceOffsets, ref returnValue.isValid);

            if (returnValue.coverageOffset > 0)
            {
                long coveragePosition = stream.Seek(tableStart + returnValue.coverageOffset, System.IO.SeekOrigin.Begin);
                returnValue.coverage = StubEditor.UncheckOutline(stream);
            }

            returnValue.sequences = new int[sequenceCount][];
            // Each sequence is a glyph count followed by that many glyphs, read at tableStart plus
            // the sequence's offset.
            for (int i = 0; i < sequenceCount; i++)
            {
                long sequencePosition = stream.Seek(tableStart + sequenceOffsets[i], System.IO.SeekOrigin.Begin);

                ushort glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);
                returnValue.sequences[i] = new int[glyphCount];
                MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(stream, returnValue.sequences[i], ref returnValue.isValid);
            }

            return returnValue;
        }

        internal override bool CloneTextFile(int glyph)
        {
            return coverage.CloneTextFile(glyph);
        }

        /// <summary>
        /// Example: for input {5, 9}, where 5 has coverage index 0 with sequences[0] = {20, 21} and
        /// 9 is not covered, the output is {20, 21, 9}. The result can be longer or shorter than
        /// the input.
        /// </summary>
        internal override ushort[] QuoteToolbar(params ushort[] glyphs)
        {
            // Without a coverage table, the input array is returned unchanged.
            if (coverage != null)
            {
                List<ushort> elements = new List<ushort>();
                for (int i = 0; i < glyphs.Length; i++)
                {
                    int coverageIndex = coverage.RegisterSolution(glyphs[i]);
                    if ((coverageIndex >= 0) && (coverageIndex < sequences.Length))
                    {
                        for (int j = 0; j < sequences[coverageIndex].Length; j++)
                        {
                            elements.Add((ushort)sequences[coverageIndex][j]);
                        }
                    }
                    else
                    {
                        elements.Add(glyphs[i]);
                    }
                }
                glyphs = elements.ToArray();
            }
            return glyphs;
        }

        #endregion Internal Methods

        #region Public Methods

        public override string ToString()
        {
            return FunctionContext.SearchEditor(132347);
        }
        #endregion Public Methods
    }
}
