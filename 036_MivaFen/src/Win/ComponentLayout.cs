/*
 * Parses a class-based context subtable and rewrites glyph sequences where a rule's backtrack,
 * input and lookahead classes all match. JoinDeployment reads the header at the stream position
 * and seeks, by offsets from the subtable start, to a coverage map, three class tables and
 * per-class SelectionLoader rule lists. SaveComponent walks the glyphs and selects a rule list by
 * the input class of each covered glyph. On a full match it copies the run and passes the chosen
 * positions through lookups.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ComponentLayout : DatabaseContext
    {
        /// <summary>
        /// Coverage map. It is null when its offset is zero, and then no glyph can start a match.
        /// </summary>
        private StreamProvider reasonInstance;
        /// <summary>
        /// Class table checked against SelectEditor for the glyphs before the first one.
        /// </summary>
        private TextFile urlPosition;
        /// <summary>
        /// Class table for the first glyph and the following input glyphs. It also selects the rule
        /// list.
        /// </summary>
        private TextFile versionDisposed;
        /// <summary>
        /// Class table checked against CloseSymbol for the glyphs after the matched run.
        /// </summary>
        private TextFile categoryMap;
        /// <summary>
        /// Rules grouped by input class. An entry stays null when its list offset is zero.
        /// </summary>
        private SelectionLoader[][] childId;
        
        internal ComponentLayout()
            : base()
        {
        }

        #region " Util "

        internal StreamProvider TestEditor
        {
            get
            {
                return this.reasonInstance;
            }
        }

        internal TextFile RebuildStore
        {
            get
            {
                return this.urlPosition;
            }
        }

        internal TextFile DisposeBuilder
        {
            get
            {
                return this.versionDisposed;
            }
        }

        internal TextFile PrintBuilder
        {
            get
            {
                return this.categoryMap;
            }
        }

        internal SelectionLoader[][] DetachImage
        {
            get
            {
                return this.childId;
            }
        }
        #endregion

        #region " Util "

        /// <summary>
        /// The stream must be seekable and at the subtable start, since every child offset is added
        /// to that saved position. On return the stream sits after the last table read.
        /// </summary>
        internal static ComponentLayout JoinDeployment(Stream reasonSet)
        {
            long offset = reasonSet.Position;
            //createthe subtable classs
            ComponentLayout gsubTable = new ComponentLayout();
            // Header order: a ushort kept in lastSyncObject, then the coverage offset, the three
            // class table offsets, the rule-list count and the list offsets.
            gsubTable.lastSyncObject = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort coverageOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort scriptListOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort scriptOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            ushort inheritedOffset = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid);
            // get the offset values for the substitution arrays
            ushort featureSubstitutionCount = OtfTable.SortAspect(reasonSet, ref gsubTable.isValid); // The number of substitution arrays
            ushort[] featureSubstitutionOffsets = new ushort[featureSubstitutionCount];
            OtfTable.FreePane(reasonSet, featureSubstitutionOffsets, ref gsubTable.isValid);//The offsets to _all_ substitution arrays

            // Each zero offset marks an absent table, leaving its field null instead of rereading
            // the subtable start.
            if (coverageOffset > 0)
            {
                // get the coverage lookup table for this substitution.
                long dc = reasonSet.Seek(offset + coverageOffset, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            if (scriptListOffset > 0)
            {
                // get the lookup table for this substitution.
                long dd = reasonSet.Seek(offset + scriptListOffset, SeekOrigin.Begin);
                // retrive lookup
                gsubTable.urlPosition = TextFile.EnableConfig(reasonSet);
            }

            if (scriptOffset > 0)
            {
                // get the lookup table for this substitution.
                long de = reasonSet.Seek(offset + scriptOffset, SeekOrigin.Begin);
                // retrive lookup
                gsubTable.versionDisposed = TextFile.EnableConfig(reasonSet);
            }

            if (inheritedOffset > 0)
            {
                // get the coverage lookup table for this substitution.
                long df = reasonSet.Seek(offset + inheritedOffset, SeekOrigin.Begin);
                // retrive that teble
                gsubTable.categoryMap = TextFile.EnableConfig(reasonSet);
            }

            // Get featureSubstitutionIndecies for each substitution.
            gsubTable.childId = new SelectionLoader[featureSubstitutionCount][];
            // Rule offsets inside a list are relative to that list, so each rule sits at subtable
            // start plus list offset plus rule offset.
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
                    gsubTable.childId[i] = new SelectionLoader[numFeaturesSub];
                    for (int j = 0; j < numFeaturesSub; j++)
                    {
                        long tempDelPleaseRemove2 = reasonSet.Seek(offset + featureSubstitutionOffsets[i] + featureIndex[j], SeekOrigin.Begin); // move to the substitution array
                        gsubTable.childId[i][j] = SelectionLoader.EnableConfig(reasonSet);
                    }
                }
            }

            return gsubTable;
        }

        /// <summary>
        /// Returns a new array, and copies glyphs that no rule consumes in their original order.
        /// </summary>
        internal override ushort[] SaveComponent(params ushort[] reasonSet)
        {
            List<ushort> substitute = new List<ushort>(reasonSet.Length);
            for (int i = 0; i < reasonSet.Length; i++)
            {
                bool b = false;
                int iCoverageIndex = this.reasonInstance != null ? this.reasonInstance.UnregisterDeployment(reasonSet[i]) : -1;
                // The coverage index is only range-checked against the rule-list count. The list
                // itself is picked by class below.
                if (iCoverageIndex >= 0 && iCoverageIndex < this.childId.Length)
                {
                    int iGlyphRangeIndex = this.versionDisposed != null ? this.versionDisposed.OrderEditor(reasonSet[i]) : -1;
                    if (iGlyphRangeIndex >= 0 && iGlyphRangeIndex < this.childId.Length && this.childId[iGlyphRangeIndex] != null)
                    {
                        //found a match
                        foreach (SelectionLoader acti in this.childId[iGlyphRangeIndex])
                        {
                            // check the input sequence
                            int j = 0;
                            int hh = i + 1;
                            // Input check: the classes of the glyphs after i must equal
                            // AddXmlFile. Reaching the end of the input early leaves j short and
                            // rejects the rule.
                            while (hh < reasonSet.Length && j < acti.AddXmlFile.Length)
                            {
                                iGlyphRangeIndex = this.versionDisposed.OrderEditor(reasonSet[hh]);
                                if (iGlyphRangeIndex != acti.AddXmlFile[j])
                                    break;
                                hh++;
                                j++;
                            }
                            if (j == acti.AddXmlFile.Length)
                            {
                                // check the backtrack sequence
                                j = 0;
                                hh = i - 1;
                                // The backtrack check walks left from i - 1, so SelectEditor[0] is
                                // compared with the nearest preceding glyph. With no backtrack
                                // class table, only a rule with an empty SelectEditor can pass.
                                while (hh >= 0 && j < acti.SelectEditor.Length && this.urlPosition != null)
                                {
                                    iGlyphRangeIndex = this.urlPosition.OrderEditor(reasonSet[hh]);
                                    if (iGlyphRangeIndex != acti.SelectEditor[j])
                                        break;
                                    hh--;
                                    j++;
                                }
                                if (j == acti.SelectEditor.Length)
                                {
                                    // check the lookahead sequence
                                    j = 0;
                                    // Lookahead starts just after the matched run, which spans i
                                    // through i + AddXmlFile.Length. With no lookahead class
                                    // table, only rules with an empty CloseSymbol pass.
                                    hh = i + acti.AddXmlFile.Length + 1;
                                    while (hh < reasonSet.Length && j < acti.CloseSymbol.Length && this.categoryMap != null)
                                    {
                                        iGlyphRangeIndex = this.categoryMap.OrderEditor(reasonSet[hh]);
                                        if (iGlyphRangeIndex != acti.CloseSymbol[j])
                                            break;
                                        hh++;
                                        j++;
                                    }
                                    if (j == acti.CloseSymbol.Length)
                                    {
                                        // The run is copied first so that each action edits it in
                                        // place and the untouched glyphs of the run are kept.
                                        int[] array = acti.AddDialog;
                                        ushort[] matched = new ushort[acti.AddXmlFile.Length + 1];
                                        // The input check proved that index i + AddXmlFile.Length
                                        // exists, so copying AddXmlFile.Length + 1 glyphs from i
                                        // stays in bounds.
                                        System.Array.Copy(reasonSet, i, matched, 0, matched.Length);
                                        // AddDialog holds (position, lookup index) pairs, and an
                                        // odd trailing value is ignored. For example, run [5, 8,
                                        // 9] with pair (1, 3) replaces 8 with lookup 3's result,
                                        // giving [5, x, 9].
                                        for (j = 0; j + 1 < array.Length; j += 2)
                                        {
                                            // calculate sub to use.
                                            int p1 = array[j];
                                            int p2 = array[j + 1];
                                            // Valid positions run from 0 to AddXmlFile.Length
                                            // inside the copied run. Negative or larger positions
                                            // and negative lookup indexes are skipped.
                                            if (p1 < 0 || p1 > acti.AddXmlFile.Length || p2 < 0)
                                                continue;
                                            // get the sub id to use
                                            int un = matched[p1];
                                            // substitute
                                            ActivityQueue lookup = IncreaseLine.FreeNode.SaveProject[p2] as ActivityQueue;
                                            // Only an ActivityQueue entry changes the glyph;
                                            // otherwise the copied value is written back
                                            // unchanged. Later pairs see earlier edits because
                                            // they read from matched.
                                            if (lookup != null)
                                                un = (ushort)(lookup.AttachConnection(un));
                                            matched[p1] = (ushort)un;
                                        }
                                        substitute.AddRange(matched);

                                        b = true;
                                        // Skips the rest of the run, so together with the loop
                                        // increment scanning resumes right after it. The break
                                        // makes the first matching rule win.
                                        i += (acti.AddXmlFile.Length);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Nothing matched at i, so the glyph is copied as is.
                if (!b)
                {
                    substitute.Add(reasonSet[i]);
                }
            }
            return substitute.ToArray();
        }

        /// <summary>
        /// Coverage alone decides the answer; class tables and rules play no part.
        /// </summary>
        internal override bool CopyFile(int reasonSet)
        {
            return this.reasonInstance.CopyFile(reasonSet);
        }

        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164414);
        }
        #endregion
    }
}
