/*
 * Reads a table of rule sets from a stream and applies them to glyph sequences. DisposeClient
 * takes the stream position as a base, reads a header with an offset to a ProcessSettings and
 * offsets to rule sets, then seeks to each offset to fill a jagged DialogSettings array.
 * ConnectCommand uses that ProcessSettings to pick a rule set for each glyph, tries its rules on
 * the glyphs that follow, and on a match emits glyphs mapped through lookups taken from
 * GenerateNode.LoadAction.JoinActivator.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf {
    class SymbolOptions : PageQueue
    {
        /// <summary>
        /// Set only when the header offset is non-zero; ReduceResource and ConnectCommand both call
        /// into it.
        /// </summary>
        private ProcessSettings uriDisposed;
        /// <summary>
        /// Holds one entry per header offset; an entry stays null when its offset is zero, and
        /// ConnectCommand checks for that.
        /// </summary>
        private DialogSettings[][] optionsAvailable;

        internal SymbolOptions() { }

        internal ProcessSettings FreeAssistant { get { return uriDisposed; } }
        internal DialogSettings[][] UncheckEditor { get { return optionsAvailable; } }

        /// <summary>
        /// Every offset is relative to the stream position on entry, so the caller must place the
        /// stream at the start of the table. Each read shares the inherited isValid flag by
        /// reference.
        /// </summary>
        internal static SymbolOptions DisposeClient(Stream uriInitialized) {
            long baseOffset = uriInitialized.Position;
            SymbolOptions Substitution = new SymbolOptions();
            Substitution.generator = OtfTable.JoinEditor(uriInitialized, ref Substitution.isValid);
            ushort ScriptOffset = OtfTable.JoinEditor(uriInitialized, ref Substitution.isValid);
            ushort LookupOffset = OtfTable.JoinEditor(uriInitialized, ref Substitution.isValid);
            // The count read just before sizes this array; a count of zero gives no rule sets.
            ushort[] LookupTableOffsets = new ushort[LookupOffset];
            OtfTable.ChangeOptions(uriInitialized, LookupTableOffsets, ref Substitution.isValid);

            if (ScriptOffset > 0) {
                long seek = uriInitialized.Seek(baseOffset + ScriptOffset, SeekOrigin.Begin);
                Substitution.uriDisposed = ProcessSettings.HideMenuItem(uriInitialized);
            }
            Substitution.optionsAvailable = new DialogSettings[LookupOffset][];

            for (int i = 0; i < LookupOffset; i++) {
                if (LookupTableOffsets[i] != 0)
                {
                    long offset = uriInitialized.Seek(baseOffset + LookupTableOffsets[i], SeekOrigin.Begin);
                                       
                    ushort SubtableCount = OtfTable.JoinEditor(uriInitialized, ref Substitution.isValid);
                    ushort[] SubtableOffsets = new ushort[SubtableCount];
                    OtfTable.ChangeOptions(uriInitialized, SubtableOffsets, ref Substitution.isValid);

                    Substitution.optionsAvailable[i] = new DialogSettings[SubtableCount];
                    for (int s = 0; s < SubtableCount; s++) {
                        // Rule offsets count from the start of their rule set: with base 100, set
                        // offset 40 and rule offset 6, reading starts at 146.
                        offset = uriInitialized.Seek(baseOffset + LookupTableOffsets[i] + SubtableOffsets[s], SeekOrigin.Begin);
                        Substitution.optionsAvailable[i][s] = DialogSettings.HideMenuItem(uriInitialized);
                    }
                }
            }

            return Substitution;
        }

        internal override bool ReduceResource(int uriInitialized) {
            return uriDisposed.ReduceResource(uriInitialized);
        }

        /// <summary>
        /// Scans left to right into a new array; glyphs that match no rule are copied unchanged.
        /// </summary>
        internal override ushort[] ConnectCommand(params ushort[] uriInitialized) {
            List<ushort> swashedGlyphs = new List<ushort>(uriInitialized.Length);
            for (int i = 0; i < uriInitialized.Length; i++) {
                bool found = false;
                // A negative or out-of-range index, or a null set, leaves the glyph as it is.
                int lookupIndex = uriDisposed.OpenSelection(uriInitialized[i]);
                if (lookupIndex >= 0 && lookupIndex < optionsAvailable.Length && optionsAvailable[lookupIndex] != null) {
                    // Rules are tried in stored order, and the first full match wins.
                    foreach (DialogSettings Substitution in optionsAvailable[lookupIndex]) {
                        int s = 0;
                        int k = i + 1;
                        // CopyBitmap lists the glyphs that must follow position i; reaching the
                        // end of the input leaves s short, so the rule fails.
                        while (k < uriInitialized.Length && s < Substitution.CopyBitmap.Length) {
                            if (uriInitialized[k] != Substitution.CopyBitmap[s])
                                break;

                            k++;
                            s++;
                        }

                        if (s == Substitution.CopyBitmap.Length) {
                            int[] SubstituteIndices = Substitution.EnablePane;
                            // EnablePane holds pairs of a match position and a lookup index, and a
                            // trailing odd entry is ignored. For a matched run, only the glyphs
                            // named by a pair are written.
                            for (s = 0; s + 1 < SubstituteIndices.Length; s += 2) {
                                int index = SubstituteIndices[s];
                                int lookupListIndex = SubstituteIndices[s + 1];

                                if (index < 0 || index > Substitution.CopyBitmap.Length)
                                    continue;

                                // Position 0 is the glyph at i and position n is the n-th glyph of
                                // CopyBitmap; positions past its end are skipped.
                                int glyphId = index == 0 ? uriInitialized[i] : Substitution.CopyBitmap[index - 1];
                                GroupManager lookup = GenerateNode.LoadAction.JoinActivator.ElementAtOrDefault(lookupListIndex) as GroupManager;
                                if (lookup != null)
                                    glyphId = (ushort)lookup.DeployPartition(glyphId);
                                swashedGlyphs.Add((ushort)glyphId);
                            }
                            found = true;
                            // Skips the matched following glyphs, and the loop's own increment
                            // moves past glyph i. Example: input 10,20,30 with rule 20,30 and pair
                            // 0,5 at i=0 gives one glyph, 10 mapped by lookup 5, and i ends at 3.
                            i += Substitution.CopyBitmap.Length;
                            break;
                        }
                    }
                }

                if (!found)
                    swashedGlyphs.Add(uriInitialized[i]);
            }
            return swashedGlyphs.ToArray();
        }

        public override string ToString() {
            return CommandFactory.RegisterTemplate(131576);
        }
    }
}
