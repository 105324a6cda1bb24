/*
 * Holds a format 1 multiple substitution subtable, which replaces each covered glyph with a
 * sequence of glyphs. UncheckGroup reads the coverage table and one glyph sequence per coverage
 * index; PublishBuilder looks each input glyph up in the coverage and emits its sequence in its
 * place, copying uncovered glyphs as they are. The properties have setters too, so the fields can
 * also be filled without reading a stream.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Collection of composition rules[GSUB LookupType=2,MultipleSubstFormat=1].
    /// The position i in the Coverage table corresponds to the Sequence table at position i,
    /// which holds the glyphs that replace the covered glyph.
    /// </summary>
    internal class MethodQueue : DatabaseToken
    {
        private ushort parentData;
        private ushort managerCount;
        /// <summary>
        /// Coverage built from the offset held in managerCount; stays null when that offset is
        /// zero.
        /// </summary>
        private StreamFactory optionsPosition;
        /// <summary>
        /// Replacement glyph sequences, indexed by coverage index; each inner array comes from one
        /// sequence table.
        /// </summary>
        private int[][] reasonCache;

        /// <summary>
        /// Initializes new MethodQueue instance.
        /// </summary>
        public MethodQueue()
        {
        }
        /// <summary>
        /// Gets substitution format.
        /// </summary>
        internal ushort SortPane
        {
            get
            {
                return parentData;
            }
            set
            {
                parentData = value;
            }
        }

        /// <summary>
        /// Gets offset to coverage table.
        /// </summary>
        internal ushort FindPage
        {
            get
            {
                return managerCount;
            }
            set
            {
                managerCount = value;
            }
        }

        /// <summary>
        /// Gets coverage table for current multiple substitution subtable.
        /// </summary>
        internal StreamFactory ListNode
        {
            get
            {
                return optionsPosition;
            }
            set
            {
                optionsPosition = value;
            }
        }

        /// <summary>
        /// Gets substitute glyph sequences, one for each coverage index.
        /// </summary>
        internal int[][] DisposeTemplate
        {
            get
            {
                return reasonCache;
            }
            set
            {
                reasonCache = value;
            }
        }

        /// <summary>
        /// Gets MultipleSubstitutionFormat subtable.
        /// </summary>
        internal static MethodQueue UncheckGroup(Stream categoryList)
        {
            // The coverage and sequence offsets are relative to the start of this subtable,
            // captured here before the header moves the stream.
            long position = categoryList.Position;
            MethodQueue result = new MethodQueue();
            //substFormat(always 1)
            result.parentData = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            //get Coverage offset
            result.managerCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            //get Count
            ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            //get offsets for sequence tables
            ushort[] sequenceOffsets = new ushort[count];
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, sequenceOffsets, ref result.isValid);

            //COVERAGE TABLE
            if (result.managerCount > 0)
            {
                categoryList.Seek(position + result.managerCount, SeekOrigin.Begin);
                result.optionsPosition = StreamFactory.UncheckGroup(categoryList);
            }
            //SEQUENCE TABLES
            result.reasonCache = new int[count][];
            for (int i = 0; i < count; i++)
            {
                // Each sequence table is found by seeking from the subtable start, so the order of
                // the tables in the stream does not matter.
                categoryList.Seek(position + sequenceOffsets[i],
                    SeekOrigin.Begin);

                //get glyphCount
                ushort glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
                //get glyphIDs that are substituted for current glyph
                result.reasonCache[i] = new int[glyphCount];
                MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, result.reasonCache[i], ref result.isValid);
            }

            return result;
        }

        /// <summary>
        /// Determines whether specified glyph is in current coverage.
        /// </summary>
        internal override bool EditImage(int categoryList)
        {
            return optionsPosition.EditImage(categoryList);
        }

        #region ISubstitution Members

        /// <summary>
        /// Substitutes glyphs.
        /// </summary>
        internal override ushort[] PublishBuilder(params ushort[] categoryList)
        {
            // Without a coverage table nothing is substituted and the input array itself is
            // returned.
            if (optionsPosition != null)
            {
                List<ushort> glyphs = new List<ushort>();

                // Iterate through each input glyph
                for (int i = 0; i < categoryList.Length; i++)
                {
                    // Find matching coverage index
                    ushort glyph = categoryList[i];
                    int index = optionsPosition.RegisterVector(glyph);

                    // If current glyph is in coverage
                    if ((index >= 0) && (index < reasonCache.Length))
                    {
                        // Example: if glyph 10 has coverage index 0 and sequence 0 is [20, 21],
                        // input [10, 5] becomes [20, 21, 5].
                        for (int j = 0; j < reasonCache[index].Length; j++)
                        {
                            //output sequence
                            glyphs.Add((ushort)reasonCache[index][j]);
                        }
                    }
                    //else write out current glyph
                    else
                    {
                        glyphs.Add(glyph);
                    }
                } // End for each input glyph
                // Reassigning the parameter lets the single return below serve both the
                // substituted and the unchanged case.
                categoryList = glyphs.ToArray();
            }
            return categoryList;
        }

        #endregion

        public override string ToString()
        {
            return PaneStack.CleanServer(131228);
        }
    }
}
