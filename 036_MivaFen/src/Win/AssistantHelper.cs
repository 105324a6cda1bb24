/*
 * Parses a subtable that pairs a coverage map with a class table and per-class rule lists, then
 * uses it to rewrite glyph sequences. JoinDeployment reads the header at the stream's current
 * position and seeks to each child table by offsets measured from that start. It builds a
 * StreamProvider coverage map, a TextFile class table and a jagged array of IconFactory rules. In
 * SaveComponent, a covered glyph selects a rule list by its class, and a rule fires when the
 * classes of the following glyphs equal its class sequence. CopyFile only asks the coverage map
 * whether a glyph is covered.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class AssistantHelper : DirectoryToken
    {
        /// <summary>
        /// Maps glyph ids to coverage indexes. It stays null when the coverage offset is zero, and
        /// SaveComponent then copies every glyph unchanged.
        /// </summary>
        private StreamProvider reasonInstance;
        /// <summary>
        /// Class table used for the first glyph and for each following glyph. It is null when its
        /// offset is zero.
        /// </summary>
        private TextFile windowCollection;
        /// <summary>
        /// Rules grouped by the class index of the first glyph. An entry stays null when its list
        /// offset in the header is zero.
        /// </summary>
        private IconFactory[][] lockInitialized;

        internal AssistantHelper()
            : base()
        {

        }

        #region " Variables: "

        internal TextFile OrderAspect
        {
            get
            {
                return this.windowCollection;
            }
        }

        internal IconFactory[][] AddConfig
        {
            get
            {
                return this.lockInitialized;
            }
        }
        #endregion
        #region " Util "

        /// <summary>
        /// The stream must be seekable and positioned at the subtable start, because every child
        /// offset is added to that saved position. On return the stream sits after the last child
        /// table read, not after the header.
        /// </summary>
        internal static AssistantHelper JoinDeployment(Stream reasonSet)
        {
            long offset = reasonSet.Position;
            //createthe subtable classs
            AssistantHelper gsubTable = new AssistantHelper();
            // Header order is fixed: a ushort kept in lastSyncObject, then the coverage offset,
            // the class table offset, the rule-list count and that many rule-list offsets.
            gsubTable.lastSyncObject = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort coverageOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort scriptListOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            // get the offset values for the substitution arrays
            ushort featureSubstitutionCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid); // The number of substitution arrays
            ushort[] featureSubstitutionOffsets = new ushort[featureSubstitutionCount];
            OtfTable.FreePane(reasonSet, featureSubstitutionOffsets, ref gsubTable.isValid);//The offsets to _all_ substitution arrays

            // A zero offset marks an absent table, so the field is left null instead of being read
            // from the subtable start.
            if (coverageOffset > 0)
            {
                // get the coverage lookup table for this substitution.
                long ev = reasonSet.Seek(offset + coverageOffset, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            if (scriptListOffset > 0)
            {
                // get the lookup table for this substitution.
                long ew = reasonSet.Seek(offset + scriptListOffset, SeekOrigin.Begin);
                // retrive lookup
                gsubTable.windowCollection = TextFile.EnableConfig(reasonSet);
            }

            // Get featureSubstitutionIndecies for each substitution.
            gsubTable.lockInitialized = new IconFactory[featureSubstitutionCount][];
            // Rule offsets inside a list are relative to that list, so a rule sits at subtable
            // start plus list offset plus rule offset. For example, 100 + 40 + 6 seeks to 146.
            for (int i = 0; i < featureSubstitutionCount; i++)// step through each substitution
            {
                // Get the offset to the featureSubstitution array from the glyphIndex.
                // The offset for featureSubstitutionIndecies[2] is featureSubstitutionOffsets[j]
                if (featureSubstitutionOffsets[i] != 0)
                {
                    long tempOH = reasonSet.Seek(offset + featureSubstitutionOffsets[i], SeekOrigin.Begin); // move to the first substitution array
                    ushort numFeaturesSub = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
                    ushort[] featureIndex = new ushort[numFeaturesSub];
                    OtfTable.FreePane(reasonSet, featureIndex, ref gsubTable.isValid);
                    gsubTable.lockInitialized[i] = new IconFactory[numFeaturesSub];
                    for (int j = 0; j < numFeaturesSub; j++)
                    {
                        long tempDelPleaseRemove2 = reasonSet.Seek(offset + featureSubstitutionOffsets[i] + featureIndex[j], SeekOrigin.Begin); // move to the substitution array
                        gsubTable.lockInitialized[i][j] = IconFactory.EnableConfig(reasonSet);
                    }
                }
            }

            return gsubTable;
        }
        /// <summary>
        /// Answers from the coverage map alone, without consulting the class table or the rules.
        /// </summary>
        internal override bool CopyFile(int reasonSet)
        {
            return this.reasonInstance.CopyFile(reasonSet);
        }

        /// <summary>
        /// Builds a new array instead of editing the input, and copies every glyph that no rule
        /// consumes in its original order.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] reasonSet)
        {
            List<ushort> substitute = new List<ushort>(reasonSet.Length);
            for (int i = 0; i < reasonSet.Length; i++)
            {
                bool b = false;
                // A glyph outside coverage yields -1 and is copied as is. When no coverage table
                // exists, every glyph yields -1.
                int iCoverageIndex = this.reasonInstance != null ? this.reasonInstance.UnregisterDeployment(reasonSet[i]) : -1;
                if (iCoverageIndex >= 0)
                {
                    // The rule list is chosen by the class of the first glyph, not by its coverage
                    // index. The range and null checks keep an absent list from being indexed.
                    int iGlyphRangeIndex = this.windowCollection != null ? this.windowCollection.OrderEditor(reasonSet[i]) : -1;
                    if (iGlyphRangeIndex >= 0 && iGlyphRangeIndex < this.lockInitialized.Length && this.lockInitialized[iGlyphRangeIndex] != null)
                    {
                        //found a match
                        foreach (IconFactory acti in this.lockInitialized[iGlyphRangeIndex])
                        {
                            // check the input sequence
                            int j = 0;
                            int hh = i + 1;
                            // Compares the classes of the glyphs after position i with the rule's
                            // class sequence. Running off the end of the input leaves j short, so
                            // the rule does not match.
                            while (hh < reasonSet.Length && j < acti.AddXmlFile.Length)
                            {
                                iGlyphRangeIndex = this.windowCollection.OrderEditor(reasonSet[hh]);
                                if (iGlyphRangeIndex != acti.AddXmlFile[j])
                                    break;
                                hh++;
                                j++;
                            }
                            // Rules are tried in stored order, and the break below makes the first
                            // full match win.
                            if (j == acti.AddXmlFile.Length)
                            {
                                int[] array = acti.AddDialog;
                                // AddDialog holds pairs of (position in the match, lookup index),
                                // and a trailing unpaired value is ignored by the j + 1 bound.
                                // Each valid pair appends exactly one glyph, and nothing else from
                                // the matched run is copied. For example, a match [5, 8, 9] with
                                // the single pair (1, 3) appends only the result for 8.
                                for (j = 0; j + 1 < array.Length; j += 2)
                                {
                                    // calculate sub to use.
                                    int p1 = array[j];
                                    int p2 = array[j + 1];
                                    // Position 0 is the first glyph and AddXmlFile.Length is the
                                    // last, so p1 within that bound stays inside the matched run.
                                    // Pairs outside the run, or with a negative lookup index, are
                                    // skipped.
                                    if (p1 < 0 || p1 > acti.AddXmlFile.Length || p2 < 0)
                                        continue;
                                    // get the sub id to use
                                    int un = reasonSet[i + p1];
                                    // substitute
                                    ActivityQueue lookup = IncreaseLine.FreeNode.SaveProject[p2] as ActivityQueue;
                                    // Only an entry of IncreaseLine.FreeNode.SaveProject that is
                                    // an ActivityQueue maps the glyph through AttachConnection.
                                    // Otherwise the original glyph is appended.
                                    if (lookup != null)
                                        un = (ushort)(lookup.AttachConnection(un));
                                    substitute.Add((ushort)un);
                                }

                                b = true;
                                // Skips the rest of the matched glyphs, and the loop's own
                                // increment then moves beyond the run.
                                i += (acti.AddXmlFile.Length);
                                break;
                            }
                        }
                    }
                }
                // b is still false when no rule matched or no coverage or class applied, so the
                // glyph passes through unchanged.
                if (!b)
                {
                    substitute.Add(reasonSet[i]);
                }
            }
            return substitute.ToArray();
        }

        public override string ToString()
        {
            // Returns whatever ProcessAttribute.JoinLine gives for a fixed key.
            return ProcessAttribute.JoinLine(164632);
        }

        #endregion
    }
}
