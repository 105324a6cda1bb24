/*
 * Parses and applies context rules: a glyph found in the coverage table selects a rule set. A rule
 * fires when the glyphs after it, the glyphs before it and the glyphs after that run all match its
 * three arrays. DetachConnection reads the coverage table and a two-level tree of rule-set and
 * rule offsets. InsertOptions scans the glyph array, tries the rules of the selected set in order,
 * and on the first full match emits glyphs rewritten through lookups from the shared list held by
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class PluginSite : RegistryManager
    {
        private ImageConverter _COVERAGE_TABLE;
        /// <summary>
        /// Indexed by coverage index; an entry is null when its rule-set offset is zero.
        /// </summary>
        private Activator[][] _RULE_SETS;

        internal PluginSite()
            : base()
        { }

        internal ImageConverter DetachPane
        {
            get
            {
                return _COVERAGE_TABLE;
            }
        }

        internal Activator[][] ConnectSelection
        {
            get
            {
                return _RULE_SETS;
            }
        }

        internal static PluginSite DetachConnection(Stream optionsFile)
        {
            long startPosition = optionsFile.Position;
            PluginSite temp = new PluginSite();
            temp.nextLock = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort coverageOffset = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort ruleSetCount = IncreaseTreeNode(optionsFile, ref temp.isValid);
            ushort[] ruleSetOffsets = new ushort[ruleSetCount];
            FormatServer(optionsFile, ruleSetOffsets, ref temp.isValid);

            if (coverageOffset > 0)
            {
                optionsFile.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                temp._COVERAGE_TABLE = ImageConverter.ShowRegistry(optionsFile);
            }

            temp._RULE_SETS = new Activator[ruleSetCount][];
            for (int i = 0; i < ruleSetCount; i++)
            {
                if (ruleSetOffsets[i] != 0)
                {
                    long getPos = optionsFile.Seek(startPosition + ruleSetOffsets[i], SeekOrigin.Begin);
                    ushort ruleCount = IncreaseTreeNode(optionsFile, ref temp.isValid);
                    ushort[] ruleOffsets = new ushort[ruleCount];
                    FormatServer(optionsFile, ruleOffsets, ref temp.isValid);

                    temp._RULE_SETS[i] = new Activator[ruleCount];
                    for (int j = 0; j < ruleCount; j++)
                    {
                        // Rule offsets count from their rule set, so a rule set at offset 40 with
                        // a rule at 6 is read 46 bytes past the subtable start.
                        long getPos1 = optionsFile.Seek(startPosition + ruleSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                        temp._RULE_SETS[i][j] = Activator.ShowRegistry(optionsFile);
                    }
                }
            }

            return temp;
        }

        internal override ushort[] InsertOptions(params ushort[] glyphs)
        {
            List<ushort> result = new List<ushort>(glyphs.Length);
            for (int i = 0; i < glyphs.Length; i++)
            {
                bool merge = false;
                int ruleSetIndex = _COVERAGE_TABLE.TestTreeNode(glyphs[i]);
                // Glyphs outside the coverage, or whose index has no rule set, go straight to
                // being copied.
                if (ruleSetIndex != -1 && ruleSetIndex < _RULE_SETS.Length && _RULE_SETS[ruleSetIndex] != null)
                {
                    foreach (Activator rule in _RULE_SETS[ruleSetIndex])
                    {
                        int matched = 0;
                        int k = i + 1;
                        // ExtractWindow is compared with the glyphs right after the covered one;
                        // running out of input leaves matched short, so the rule fails.
                        while (k < glyphs.Length && matched < rule.ExtractWindow.Length)
                        {
                            if (glyphs[k] != rule.ExtractWindow[matched])
                            {
                                break;
                            }
                            k++;
                            matched++;
                        }

                        if (matched == rule.ExtractWindow.Length)
                        {
                            matched = 0;
                            k = i - 1;
                            // AttachEditor is compared walking backwards from the glyph before the
                            // covered one, so its first entry must equal the nearest preceding
                            // glyph.
                            while (k >= 0 && matched < rule.AttachEditor.Length)
                            {
                                if (glyphs[k] != rule.AttachEditor[matched])
                                {
                                    break;
                                }
                                k--;
                                matched++;
                            }

                            if (matched == rule.AttachEditor.Length)
                            {
                                matched = 0;
                                // Starts just past the matched run, which is the covered glyph at
                                // i plus ExtractWindow.Length following glyphs.
                                k = i + rule.ExtractWindow.Length + 1;
                                while (k < glyphs.Length && matched < rule.ConnectMemory.Length)
                                {
                                    if (glyphs[k] != rule.ConnectMemory[matched])
                                    {
                                        break;
                                    }
                                    k++;
                                    matched++;
                                }

                                if (matched == rule.ConnectMemory.Length)
                                {
                                    int[] lookupRecords = rule.RemoveSelection;
                                    for (int r = 0; r + 1 < lookupRecords.Length; r += 2)
                                    {
                                        int sequenceIndex = lookupRecords[r];
                                        int lookupIndex = lookupRecords[r + 1];
                                        // Index 0 names the covered glyph and 1 to
                                        // ExtractWindow.Length name the following ones, so the
                                        // upper bound is inclusive.
                                        if (sequenceIndex < 0 || sequenceIndex > rule.ExtractWindow.Length)
                                        {
                                            continue;
                                        }
                                        // Only ControlScope entries of the shared list can
                                        // rewrite; other entries and out-of-range indexes are
                                        // skipped.
                                        var lookups = ProcessTeltanex.CloseMethod.SearchConfig;
                                        if (lookupIndex < 0 || lookupIndex >= lookups.Length)
                                        {
                                            continue;
                                        }
                                        ControlScope lookup = lookups[lookupIndex] as ControlScope;
                                        if (lookup == null)
                                        {
                                            continue;
                                        }
                                        // Takes the glyph from the rule rather than the input; the
                                        // two are equal here because the run matched.
                                        int substGlyph = sequenceIndex == 0 ? glyphs[i] : rule.ExtractWindow[sequenceIndex - 1];
                                        substGlyph = (ushort)lookup.CopyNetwork(substGlyph);
                                        result.Add((ushort)substGlyph);
                                    }
                                    merge = true;
                                    // Skips the matched following glyphs, while the glyphs after
                                    // that run are not consumed. For example, with glyphs [7, 3,
                                    // 4, 9], i=1, ExtractWindow [4], AttachEditor [7] and
                                    // ConnectMemory [9], all three match, i becomes 2 and the loop
                                    // resumes at 9.
                                    i += rule.ExtractWindow.Length;
                                    // The first matching rule of the set wins.
                                    break;
                                }
                            }
                        }
                    }
                }

                // For a matched run only the records emit output, so a covered glyph that no
                // record touches does not appear.
                if (!merge)
                {
                    result.Add(glyphs[i]);
                }
            }
            return result.ToArray();
        }

        internal override bool JoinActivator(int glyphIndex)
        {
            return _COVERAGE_TABLE.JoinActivator(glyphIndex);
        }

        public override string ToString()
        {
            return StubEventArgs.RebuildConfig(131340);
        }
    }
}
