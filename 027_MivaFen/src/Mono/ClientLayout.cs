/*
 * Holds a format 3 context substitution subtable and applies it to a glyph run. UnregisterDrive
 * reads one coverage table per input position plus a flat list of record pairs; PublishBuilder
 * then slides over the input, and wherever consecutive glyphs fall into those coverages in order,
 * it rewrites the matched run by sending chosen positions through lookups from the shared list at
 * TestEditor.SplitTextFile.ReduceGroup. Glyphs outside any match are copied through unchanged.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Collection of composition rules[GSUB LookupType=5,ContextSubstFormat=3].
    /// A run of glyphs matches when each glyph is in the coverage table at the
    /// same position; the substitution records then name the glyph position in the run
    /// and the lookup to apply to it.
    /// </summary>
    internal class ClientLayout : PageEditor
    {
        private StreamFactory[] lastTimer;
        /// <summary>
        /// Flat pairs: even slots hold a position within the matched run, odd slots the index of a
        /// lookup in the shared lookup list.
        /// </summary>
        private int[] sessionHandle;

        /// <summary>
        /// Initializes new context substitution instance.
        /// </summary>
        internal ClientLayout()
        {
        }

        /// <summary>
        /// Gets Coverage tables of glyphs used to identify input sequence.
        /// </summary>
        internal StreamFactory[] ChangeOutline
        {
            get
            {
                return lastTimer;
            }
        }
        /// <summary>
        /// Gets pairs of sequence index and lookup index.
        /// </summary>
        internal int[] DisposeOptions
        {
            get
            {
                return sessionHandle;
            }
        }

        /// <summary>
        /// Gets ContextSubstitutionFormat3 subtable.
        /// </summary>
        internal static ClientLayout UnregisterDrive(Stream categoryList)
        {
            // Coverage offsets are relative to the start of this subtable, so the position is
            // captured before the header is read.
            long position = categoryList.Position;
            ClientLayout result = new ClientLayout();
            //substFormat(is always 3)
            result.parentData = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            //get count of glyphs in input sequence
            ushort glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            //get count of substitution records
            ushort substCount = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);
            //get Coverage offsets
            ushort[] offsets = new ushort[glyphCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, offsets, ref result.isValid);
            //allocate space for coverages tables
            result.lastTimer = new StreamFactory[glyphCount];
            //allocate space for substitution records
            result.sessionHandle = new int[substCount * 2];
            //read records
            MivaFen.Graphics.Fonts.Otf.OtfTable.HideVector(categoryList, result.sessionHandle, ref result.isValid);
            //read Coverage tables
            for (int i = 0; i < offsets.Length; i++)
            {
                // A zero offset leaves that coverage null, and PublishBuilder treats a null
                // coverage as a mismatch, so such a rule can never fire.
                if (offsets[i] > 0)
                {
                    categoryList.Seek(position + offsets[i], SeekOrigin.Begin);
                    result.lastTimer[i] = StreamFactory.UncheckGroup(categoryList);
                }
            }
            return result;
        }

        #region ISubstitution Members

        /// <summary>
        /// Determines whether specified glyph is in first coverage.
        /// </summary>
        internal override bool EditImage(int categoryList)
        {
            return lastTimer[0].EditImage(categoryList);
        }

        /// <summary>
        /// Substitutes glyphs.
        /// </summary>
        internal override ushort[] PublishBuilder(params ushort[] categoryList)
        {
            List<ushort> glyphs = new List<ushort>(categoryList.Length);
            // Iterate through each input glyph
            for (int i = 0; i < categoryList.Length; i++)
            {
                bool proceed = false;
                //assume that all important glyphs in a row, and
                //search for match of coverage tables
                int n = 0;
                // n counts how many consecutive positions matched; the loop stops at the first
                // miss or at the end of the input, so a run cut off by the end of the input leaves
                // n short of the coverage count.
                for (int k = i; (k < categoryList.Length) && (n < lastTimer.Length); k++, n++)
                {
                    // Find matching coverage index
                    if (lastTimer[n] == null || lastTimer[n].RegisterVector(categoryList[k]) == -1)
                        break;
                }
                //if there is set of glyph ids that match coverage sequence
                if (lastTimer.Length > 0 && n == lastTimer.Length)
                {
                    //output substitute glyphs
                    ushort[] run = new ushort[lastTimer.Length];
                    System.Array.Copy(categoryList, i, run, 0, run.Length);
                    n = 0;
                    // Records apply in stored order, each to the current state of the run, so two
                    // records on the same position chain their lookups.
                    for (; n < sessionHandle.Length; n += 2)
                    {
                        int offset = sessionHandle[n];
                        int substIndex = sessionHandle[n + 1];
                        // Records pointing outside the run are skipped instead of failing.
                        if (offset < 0 || offset >= lastTimer.Length)
                        {
                            continue;
                        }

                        //get current glyph
                        int glyph = run[offset];
                        //substitute
                        PaneManager[] lookups = TestEditor.SplitTextFile.ReduceGroup;
                        // An out-of-range index, a missing list or an entry that is not a
                        // BookmarkSet leaves the glyph unchanged.
                        BookmarkSet lookup = (lookups != null && substIndex >= 0 && substIndex < lookups.Length) ? lookups[substIndex] as BookmarkSet : null;
                        if (lookup != null)
                        {
                            glyph = (ushort)lookup.UncheckIcon(glyph);
                        }
                        //store result
                        run[offset] = (ushort)glyph;
                    }
                    glyphs.AddRange(run);
                    proceed = true;
                    // Skips the rest of the matched run; the loop's increment then lands on the
                    // first glyph after it.
                    i = i + lastTimer.Length - 1;
                }
                //if lookup was failed we write current glyph
                if (!proceed)
                {
                    glyphs.Add(categoryList[i]);
                }
            }
            // Return substituted glyphs
            return glyphs.ToArray();
        }
        #endregion

        public override string ToString()
        {
            return PaneStack.CleanServer(130836);
        }
    }
}
