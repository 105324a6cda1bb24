/*
 * Parses and applies a class-based chained context subtable. A coverage map decides which values
 * can start a match, three class tables classify the backtrack, input and lookahead values, and
 * rule sets indexed by the first value's input class hold the rules. ExtractQueue walks the array
 * from left to right. At each covered position it tries that class's rules in order, and the first
 * rule whose input, backtrack and lookahead classes all match emits values produced by the
 * referenced lookups and skips past the matched input. The lookups come from the EditorSet
 * attribute stamped after parsing.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class ToolbarLayout : EditorSet
{
    private MemoryEventArgs childData;

    private QueueEditor messageCollection;

    private QueueEditor optionsCache;

    private QueueEditor captionInitialized;

    private Options[][] childValues;

    internal MemoryEventArgs FindWindow
    {
        get
        {
            return childData;
        }
    }

    internal QueueEditor DetachAssembly
    {
        get
        {
            return messageCollection;
        }
    }

    internal QueueEditor ReplaceWindow
    {
        get
        {
            return optionsCache;
        }
    }

    internal QueueEditor CheckCondition
    {
        get
        {
            return captionInitialized;
        }
    }

    internal Options[][] NavigateServer
    {
        get
        {
            return childValues;
        }
    }

    internal ToolbarLayout()
    {
    }

    /// <summary>
    /// The header fields are the format, the coverage offset, three class table offsets and a
    /// rule-set count, all read in sequence before any seeking.
    /// </summary>
    internal static ToolbarLayout DeployDrive(Stream nextWrapper)
    {
        long position = nextWrapper.Position;
        ToolbarLayout toolbarLayout = new ToolbarLayout();
        toolbarLayout.optionsToken = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        var coverageOffset = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        var backtrackClassOffset = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        var inputClassOffset = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        var lookaheadClassOffset = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        var classSetCount = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
        // All rule-set offsets are read before any seeking, because every nested table is reached
        // from position rather than from the current read point.
        ushort[] classSetOffsets = new ushort[classSetCount];
        DeployDisk(nextWrapper, classSetOffsets, ref toolbarLayout.isValid);
        // Each nested table is optional. A zero offset leaves its field null, which ExtractQueue
        // treats as no coverage or, for a class role, as a class of -1.
        if (coverageOffset > 0)
        {
            _ = nextWrapper.Seek(position + coverageOffset, SeekOrigin.Begin);
            toolbarLayout.childData = MemoryEventArgs.SearchAspect(nextWrapper);
        }
        if (backtrackClassOffset > 0)
        {
            _ = nextWrapper.Seek(position + backtrackClassOffset, SeekOrigin.Begin);
            toolbarLayout.messageCollection = QueueEditor.SearchAspect(nextWrapper);
        }
        if (inputClassOffset > 0)
        {
            _ = nextWrapper.Seek(position + inputClassOffset, SeekOrigin.Begin);
            toolbarLayout.optionsCache = QueueEditor.SearchAspect(nextWrapper);
        }
        if (lookaheadClassOffset > 0)
        {
            _ = nextWrapper.Seek(position + lookaheadClassOffset, SeekOrigin.Begin);
            toolbarLayout.captionInitialized = QueueEditor.SearchAspect(nextWrapper);
        }
        toolbarLayout.childValues = new Options[classSetCount][];
        for (var i = 0; i < classSetCount; i++)
        {
            // A zero rule-set offset leaves that class's entry null, meaning no rule starts with
            // that class.
            if (classSetOffsets[i] != 0)
            {
                _ = nextWrapper.Seek(position + classSetOffsets[i], SeekOrigin.Begin);
                ushort ruleCount = AllocateOutline(nextWrapper, ref toolbarLayout.isValid);
                ushort[] ruleOffsets = new ushort[ruleCount];
                DeployDisk(nextWrapper, ruleOffsets, ref toolbarLayout.isValid);
                toolbarLayout.childValues[i] = new Options[ruleCount];
                for (var j = 0; j < ruleCount; j++)
                {
                    // Rule offsets are relative to their rule set, so the absolute address adds
                    // both offsets. For example, a subtable at 1000, a rule set at 40 and a rule
                    // at 6 read at 1046.
                    _ = nextWrapper.Seek(position + classSetOffsets[i] + ruleOffsets[j], SeekOrigin.Begin);
                    toolbarLayout.childValues[i][j] = Options.SearchAspect(nextWrapper);
                }
            }
        }
        return toolbarLayout;
    }

    /// <summary>
    /// Returns a new array. Values that do not start a match are copied, and a match replaces its
    /// whole input run with the values emitted by its records.
    /// </summary>
    internal override ushort[] ExtractQueue(params ushort[] nextWrapper)
    {
        List<ushort> output = new List<ushort>(nextWrapper.Length);
        for (var i = 0; i < nextWrapper.Length; i++)
        {
            // Tracks whether position i was consumed by a matching rule, so it is not also copied
            // to the output below.
            var substituted = false;
            var coverageIndex = (childData != null) ? childData.OrderNetwork(nextWrapper[i]) : -1;
            // The coverage index only gates the attempt; the input class of the current value
            // picks the rule set.
            if (coverageIndex != -1 && optionsCache != null)
            {
                var classIndex = optionsCache.UncheckStream(nextWrapper[i]);
                // Skips a class beyond the rule sets that were read, or a class that has no rule
                // set.
                if (classIndex != -1 && classIndex < childValues.Length && childValues[classIndex] != null)
                {
                    foreach (Options rule in childValues[classIndex])
                    {
                        if (rule == null)
                        {
                            continue;
                        }
                        var matched = 0;
                        // RebuildPlugin lists the input classes of the values after the first one,
                        // compared from i + 1. Running out of values leaves matched short, which
                        // rejects the rule.
                        var glyphIndex = i + 1;
                        while (glyphIndex < nextWrapper.Length && matched < rule.RebuildPlugin.Length)
                        {
                            classIndex = optionsCache.UncheckStream(nextWrapper[glyphIndex]);
                            if (classIndex != rule.RebuildPlugin[matched])
                            {
                                break;
                            }
                            glyphIndex++;
                            matched++;
                        }
                        if (matched != rule.RebuildPlugin.Length)
                        {
                            continue;
                        }
                        matched = 0;
                        // Backtrack classes are compared walking leftwards from i - 1, so
                        // PrintPlugin[0] describes the value just before the match.
                        glyphIndex = i - 1;
                        while (glyphIndex >= 0 && matched < rule.PrintPlugin.Length)
                        {
                            classIndex = (messageCollection != null) ? messageCollection.UncheckStream(nextWrapper[glyphIndex]) : -1;
                            if (classIndex != rule.PrintPlugin[matched])
                            {
                                break;
                            }
                            glyphIndex--;
                            matched++;
                        }
                        if (matched != rule.PrintPlugin.Length)
                        {
                            continue;
                        }
                        matched = 0;
                        // Lookahead starts right after the matched input; for example, with i = 2
                        // and two extra input classes the input covers 2 to 4, so lookahead begins
                        // at 5.
                        glyphIndex = i + rule.RebuildPlugin.Length + 1;
                        while (glyphIndex < nextWrapper.Length && matched < rule.TestStream.Length)
                        {
                            classIndex = (captionInitialized != null) ? captionInitialized.UncheckStream(nextWrapper[glyphIndex]) : -1;
                            if (classIndex != rule.TestStream[matched])
                            {
                                break;
                            }
                            glyphIndex++;
                            matched++;
                        }
                        if (matched != rule.TestStream.Length)
                        {
                            continue;
                        }
                        // JoinPlugin is read as pairs of a sequence index and a lookup index, and
                        // an odd trailing value is ignored.
                        int[] records = rule.JoinPlugin;
                        // The null-conditional chain gives null when the attribute or an inner
                        // member is missing, and IsLookupIndex then rejects every record.
                        var lookups = CloneTreeNode?.CheckSelection?.EditAction;
                        for (matched = 0; matched + 1 < records.Length; matched += 2)
                        {
                            var sequenceIndex = records[matched];
                            var lookupIndex = records[matched + 1];
                            // A sequence index runs from 0, the first input value, to
                            // RebuildPlugin.Length, the last input value; any other index, or a
                            // lookup index outside the collection, skips the record.
                            if (sequenceIndex < 0 || sequenceIndex > rule.RebuildPlugin.Length || !IsLookupIndex(lookups, lookupIndex))
                            {
                                continue;
                            }
                            // Only lookups that are ImageFactory instances are applied; any other
                            // entry skips the record.
                            ImageFactory lookup = lookups[lookupIndex] as ImageFactory;
                            if (lookup == null)
                            {
                                continue;
                            }
                            // Each applied record adds exactly one value. For example, records [0,
                            // 3] on a three-value input emit only lookup 3's result for the first
                            // value, and nothing for the other two.
                            int glyph = (sequenceIndex == 0) ? nextWrapper[i] : nextWrapper[i + sequenceIndex];
                            glyph = lookup.DisconnectTeltanex(glyph);
                            output.Add((ushort)glyph);
                        }
                        substituted = true;
                        // Skips the extra input values; the loop's own increment then moves past
                        // the first one, and break stops trying further rules.
                        i += rule.RebuildPlugin.Length;
                        break;
                    }
                }
            }
            if (!substituted)
            {
                output.Add(nextWrapper[i]);
            }
        }
        return output.ToArray();
    }

    /// <summary>
    /// Accepts any ICollection, so the concrete type of EditAction does not matter; a null
    /// reference or a non-collection yields false.
    /// </summary>
    private static bool IsLookupIndex(object lookups, int lookupIndex)
    {
        System.Collections.ICollection collection = lookups as System.Collections.ICollection;
        return collection != null && lookupIndex >= 0 && lookupIndex < collection.Count;
    }

    internal override bool DisableActivity(int nextWrapper)
    {
        return childData.DisableActivity(nextWrapper);
    }

    public override string ToString()
    {
        return BitmapSet.OpenNode(164098);
    }
}
