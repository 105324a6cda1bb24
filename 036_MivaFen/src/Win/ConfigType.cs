/*
 * Shared base for rule matching in which an input sequence must match at the current position,
 * followed by a lookahead sequence and preceded by a backtrack sequence. ChangePlugin runs the
 * three checks in that order through ActivatorCollection.EditDatabase, EditDatabase and
 * FindComponent. On success it passes the matched positions held in propStoreHeader to
 * DisposeSymbol. DisposeSymbol applies the nested lookups and keeps those positions in step as the
 * buffer grows or shrinks. IncreaseSelection builds the subclass chosen by the subtable's
 * SearchSymbol. The nested DiskStack and ContextSerializer classes supply the per-position tests
 * the matchers use.
 */
namespace MivaFen.Win;
using System;

internal class ConfigType : ProcessAttribute
{
    /// <summary>
    /// Tests the item at sequence slot value against coverages[value], so each slot has its own
    /// set. The identity array from OrderDockingPane supplies the slot numbers used as values.
    /// </summary>
    internal class DiskStack : ActivatorCollection.SolutionQueue
    {
        private ContextToken[] coverages;
        private int[] indices;

        internal DiskStack(ContextToken[] coverages)
        {
            this.coverages = coverages;
            // Filled with 0..n-1 so that each slot's value is its own index into coverages; for
            // three sets the array is {0, 1, 2}.
            indices = new int[coverages.Length];
            for (int index = 0; index < indices.Length; index++)
            {
                indices[index] = index;
            }
        }

        internal int[] OrderDockingPane
        {
            get
            {
                return indices;
            }
        }

        internal override bool RegisterClient(OutlineDesigner glyph, int value, object data)
        {
            return coverages[value].EnableTreeNode(glyph.AllocatePartition);
        }
    }

    internal class ContextSerializer : ActivatorCollection.SolutionQueue
    {
        internal ContextSerializer()
        { }

        /// <summary>
        /// Compares the class that the TextFileDictionary passed as data assigns to the item with
        /// the expected value, so rule sequences hold class numbers rather than ids.
        /// </summary>
        internal override bool RegisterClient(OutlineDesigner glyph, int value, object data)
        {
            return ((TextFileDictionary)data).ExtractAspect(glyph.AllocatePartition) == value;
        }
    }

    /// <summary>
    /// Scratch space for matched positions, reused on every call on this instance. DisposeSymbol
    /// stops applying records rather than grow the count past its 64 entries.
    /// </summary>
    protected int[] propStoreHeader = new int[64];

    public ConfigType()
    {
    }

    internal static ConfigType IncreaseSelection(TemplateManager subtable)
    {
        ConfigType result = null;
        // Any SearchSymbol other than 1, 2 or 3 returns null. Each cast throws if the subtable is
        // not of the type that case expects.
        switch (subtable.SearchSymbol)
        {
            case 1:
                result = new FunctionList((ControlStack)((object)subtable));
                break;
            case 2:
                result = new StoreInfo((SolutionCollection)((object)subtable));
                break;
            case 3:
                result = new ViewFactory((AssistantDictionary)((object)subtable));
                break;
        }
        return result;
    }

    protected bool ConnectMemory(CommandAttribute command, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, ServerAttribute matchers)
    {
        // When command.FindComponent is set, only rules with no backtrack and no lookahead can
        // match. Otherwise the input check alone decides.
        if (command.FindComponent ? backtrackCount == 0 && lookaheadCount == 0 : true)
        {
            return ActivatorCollection.ChangePlugin(command, inputCount, input, inputStart, matchers.SelectDisk, matchers.FindComponent);
        }
        return false;
    }

    protected bool ChangePlugin(ResourceResolver context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, ServerAttribute matchers)
    {
        // end starts at the current position and is later moved to the farthest position examined,
        // which RebuildResource receives on failure.
        int end = context.DisposeSymbol.EnableTemplate;
        int matchEnd = 0;
        if (!ActivatorCollection.EditDatabase(context, inputCount, input, inputStart, matchers.SelectDisk, matchers.FindComponent, ref matchEnd, this.propStoreHeader, null))
        {
            context.DisposeSymbol.RebuildResource(context.DisposeSymbol.EnableTemplate, end);
            return false;
        }
        // The assignment inside the condition sets end to the input's end before lookahead. A zero
        // end fails at once, and a failed lookahead leaves end at the position where it failed.
        if ((end = matchEnd) == 0 || !EditDatabase(context, matchers, lookahead, lookaheadCount, matchEnd, ref end))
        {
            context.DisposeSymbol.RebuildResource(context.DisposeSymbol.EnableTemplate, end);
            return false;
        }
        // Backtrack checking starts from ListComponent. On failure, start holds the failing
        // position passed on to ResolveTextFile.
        int start = context.DisposeSymbol.ListComponent;
        if (!FindComponent(context, matchers, backtrack, backtrackCount, ref start))
        {
            context.DisposeSymbol.ResolveTextFile(start, end);
            return false;
        }
        // The span from start through end is passed to ShowSelection before the lookup records are
        // applied to the matched positions.
        context.DisposeSymbol.ShowSelection(start, end);
        DisposeSymbol(context, inputCount + 1, this.propStoreHeader, lookupRecords, matchEnd);
        return true;
    }

    /// <summary>
    /// These three hooks return null here; ViewFactory overrides all three to build DiskStack
    /// matchers.
    /// </summary>
    protected virtual ActivatorCollection.SolutionQueue GenerateToolbar()
    {
        return null;
    }

    protected virtual ActivatorCollection.SolutionQueue FindTemplate()
    {
        return null;
    }

    protected virtual ActivatorCollection.SolutionQueue SelectDisk()
    {
        return null;
    }

    /// <summary>
    /// Starts the iterator at the last input position with the lookahead matchers and steps
    /// lookaheadCount times with IncreaseSelection. Success sets end one past the last position
    /// reached, and failure sets it to the failing position the iterator reports.
    /// </summary>
    protected bool EditDatabase(ResourceResolver context, ServerAttribute matchers, int[] lookahead, int lookaheadCount, int inputEnd, ref int end)
    {
        ConditionConverter iterator = context.RegisterGroup;
        iterator.BatchBuildDatabase(inputEnd - 1);
        iterator.FindComponent(matchers.ReduceGroup, matchers.BatchBuildDatabase);
        iterator.ReduceGroup(lookahead, 0);
        int[] failPosition = new int[1];
        for (int index = 0; index < lookaheadCount; index++)
        {
            if (!iterator.IncreaseSelection(failPosition))
            {
                end = failPosition[0];
                return false;
            }
        }
        end = iterator.FindTemplate + 1;
        return true;
    }

    /// <summary>
    /// Counterpart of the lookahead check. It starts at SelectToolbar with the backtrack matchers
    /// and steps backtrackCount times with ConnectMemory. start ends as the last position reached
    /// or the reported failing position.
    /// </summary>
    protected virtual bool FindComponent(ResourceResolver context, ServerAttribute matchers, int[] backtrack, int backtrackCount, ref int start)
    {
        ConditionConverter iterator = context.RegisterGroup;
        iterator.BatchBuildDatabase(context.DisposeSymbol.SelectToolbar);
        iterator.FindComponent(matchers.GenerateToolbar, matchers.FindTemplate);
        iterator.ReduceGroup(backtrack, 0);
        int[] failPosition = new int[1];
        for (int index = 0; index < backtrackCount; index++)
        {
            if (!iterator.ConnectMemory(failPosition))
            {
                start = failPosition[0];
                return false;
            }
        }
        start = iterator.FindTemplate;
        return true;
    }

    /// <summary>
    /// Applies each lookup record at its matched position and rewrites the later positions so
    /// remaining records still point at the right items. lookupRecords holds pairs: the low 16 bits
    /// of the first entry name a position slot, and those of the second select what
    /// context.ToggleAssistant applies.
    /// </summary>
    internal static void DisposeSymbol(ResourceResolver context, int count, int[] positions, int[] lookupRecords, int matchEnd)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int outputStart = buffer.SelectToolbar;
        // Positions were recorded relative to EnableTemplate, and delta rebases them onto
        // SelectToolbar. Example: EnableTemplate 10, SelectToolbar 4 and matchEnd 13 give delta -6
        // and end 7.
        int end = outputStart + matchEnd - buffer.EnableTemplate;
        int delta = outputStart - buffer.EnableTemplate;
        for (int index = 0; index < count; index++)
        {
            positions[index] += delta;
        }
        for (int recordIndex = 0; recordIndex < lookupRecords.Length; recordIndex += 2)
        {
            int sequenceIndex = lookupRecords[recordIndex] & 0xffff;
            // Records naming a slot beyond the matched count are skipped.
            if (sequenceIndex < count)
            {
                int lengthBefore = buffer.SelectToolbar + buffer.SortBookmark;
                if (positions[sequenceIndex] < lengthBefore)
                {
                    // If the buffer cannot move to that position, no further record is applied.
                    if (!buffer.TestEditor(positions[sequenceIndex]))
                    {
                        break;
                    }
                    // A lookup that reports no change leaves all positions as they are.
                    if (!context.ToggleAssistant(lookupRecords[recordIndex + 1] & 0xffff))
                    {
                        continue;
                    }
                    // The change in SelectToolbar plus SortBookmark measures how many items the
                    // lookup added (positive) or removed (negative).
                    int lengthDelta = buffer.SelectToolbar + buffer.SortBookmark - lengthBefore;
                    if (lengthDelta != 0)
                    {
                        end += lengthDelta;
                        // If a removal pulled end before this slot's position, the excess is
                        // folded into lengthDelta and end is clamped to that position.
                        if (end < positions[sequenceIndex])
                        {
                            lengthDelta += positions[sequenceIndex] - end;
                            end = positions[sequenceIndex];
                        }
                        int next = sequenceIndex + 1;
                        if (lengthDelta > 0)
                        {
                            // Growth that would push count past the 64 slots of the positions
                            // array stops all further processing.
                            if (lengthDelta + count > 64)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Shrinkage is limited to the slots that exist after this one, and
                            // next moves up by the removed amount. Example: count 5, slot 1 and
                            // lengthDelta -6 give lengthDelta -3 and next 5.
                            lengthDelta = Math.Max(lengthDelta, next - count);
                            next -= lengthDelta;
                        }
                        // Shifts the later slots by lengthDelta. It copies from the end when
                        // growing and from the start when shrinking, so no slot is overwritten
                        // before it is read.
                        for (int step = 0; step < count - next; step++)
                        {
                            int shift = lengthDelta > 0 ? count - next - 1 - step : step;
                            positions[next + lengthDelta + shift] = positions[next + shift];
                        }
                        next += lengthDelta;
                        count += lengthDelta;
                        // Newly opened slots get consecutive positions after the slot the lookup
                        // ran on.
                        for (int fill = sequenceIndex + 1; fill < next; fill++)
                        {
                            positions[fill] = positions[fill - 1] + 1;
                        }
                        // Slots past the opened ones are offset by the change in length.
                        for (; next < count; next++)
                        {
                            positions[next] += lengthDelta;
                        }
                    }
                }
            }
        }
        bool moved = buffer.TestEditor(end);
    }
}
