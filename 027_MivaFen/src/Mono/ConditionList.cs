/*
 * Matches rule sets against the buffer and runs the actions their records name on the matched
 * positions. VectorStack picks a rule set by the coverage index of the current item and tries its
 * rules in order. For each rule, OpenXmlFile matches the input and records positions in
 * optionsToken, then checks the lookahead with ReduceEditor and the backtrack with UpdateTreeNode.
 * On success it hands the positions to OpenIcon. Whenever an action changes the buffer length,
 * OpenIcon shifts and resizes the recorded positions so later records still point at the right
 * items.
 */
using System;
using MivaFen.GraphicsModel;
namespace MivaFen.Mono
{
    internal class VectorStack : ConditionList
    {
        private PathService subtable;
        internal VectorStack(PathService subtable)
        {
            this.subtable = subtable;
        }
        public override bool FormatActivity(DiskQueue context)
        {
            int index = subtable.GenerateEditor.SortPage(context.OpenIcon.NavigateDomain().IncreaseCommand);
            if (index == -1)
            {
                return false;
            }
            TreeNodeHelper.DeploymentType matcher = new TreeNodeHelper.DeploymentType();
            TeltanexFactory matchers = new TeltanexFactory(matcher, null, matcher, null, matcher, null);
            // The coverage index is checked against LoadXmlFile's length before it is used to pick
            // a rule set.
            if (index >= subtable.LoadXmlFile.Length)
            {
                return false;
            }
            OutlineList[] ruleSet = subtable.LoadXmlFile[index];
            return ApplyRuleSet(ruleSet, context, matchers);
        }
        /// <summary>
        /// Rules are tried in array order, and the first match ends the search; an empty array
        /// returns false.
        /// </summary>
        private bool ApplyRuleSet(OutlineList[] rules, DiskQueue context, TeltanexFactory matchers)
        {
            for (int i = 0; i < rules.Length; i++)
            {
                if (OpenXmlFile(context, rules[i].OpenMemory.Length, rules[i].OpenMemory, 0, rules[i].SelectAssembly, rules[i].SelectAssembly.Length, rules[i].ReduceGroup, rules[i].ReduceGroup.Length, rules[i].Show, matchers))
                {
                    return true;
                }
            }
            return false;
        }
    }
    internal class ConditionList : TreeNodeEditor
    {
        /// <summary>
        /// These are the positions recorded by an input match; OpenIcon grows the list in place and
        /// stops before it would exceed these 64 slots.
        /// </summary>
        protected int[] optionsToken = new int[64];
        enum BookmarkService
        {
            First, Second, Third
        }
        internal class ClientResolver : TreeNodeHelper.PartitionContext
        {
            private VectorSettings[] coverages;
            private int[] indices;
            internal ClientResolver(VectorSettings[] coverages)
            {
                this.coverages = coverages;
                // indices is the identity map 0..n-1, exposed through OpenPackage, so each value
                // passed to ClearPlugin selects the coverage at that position.
                indices = new int[coverages.Length];
                for(int i = 0; i < indices.Length; i++)
                {
                    indices[i] = i;
                }
            }
            internal int[] OpenPackage
            {
                get
                {
                    return indices;
                }
            }
            internal override bool ClearPlugin(ContextSerializer glyph, int value, object data)
            {
                return coverages[value].FormatConnection(glyph.IncreaseCommand);
            }
        }
        internal class TeltanexAttribute : TreeNodeHelper.PartitionContext
        {
            internal TeltanexAttribute()
            {
            }
            internal override bool ClearPlugin(ContextSerializer glyph, int value, object data)
            {
                // Matches when ExitFile's result for the item equals value; data must be a
                // StubManager, or the cast throws.
                return ((StubManager)data).ExitFile(glyph.IncreaseCommand) == value;
            }
        }
        public ConditionList()
        {
        }
        internal static ConditionList ReduceAssistant(StubInfo table)
        {
            ConditionList result = null;
            // Only the values 1, 2 and 3 produce an object, and any other value returns null. The
            // casts go through object, so a table of the wrong runtime type throws
            // InvalidCastException.
            switch(table.SelectConfig)
            {
                case 1:
                    result = new VectorStack((PathService)(object)table);
                    break;
                case 2:
                    result = new DomainType((EditorFactory)(object)table);
                    break;
                case 3:
                    result = new QueueManager((ConfigLayout)(object)table);
                    break;
            }
            return result;
        }
        protected bool DisconnectDomain(ImageCollection info, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, TeltanexFactory matchers)
        {
            // When info.UpdateTreeNode is true, matching is attempted only with no backtrack and
            // no lookahead; when it is false, matching is always attempted.
            if(info.UpdateTreeNode ? backtrackCount == 0 && lookaheadCount == 0 : true)
            {
                return TreeNodeHelper.OpenXmlFile(info, inputCount, input, inputStart, matchers.EnablePath, matchers.UpdateTreeNode);
            }
            return false;
        }
        protected bool OpenXmlFile(DiskQueue context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, TeltanexFactory matchers)
        {
            int end = context.OpenIcon.ReplaceTextFile;
            int matchLength = 0;
            // end starts at ReplaceTextFile and becomes matchLength once the input matches, or the
            // lookahead's stopping point if that stage fails. A zero matchLength also counts as
            // failure.
            if(!TreeNodeHelper.ReduceEditor(context, inputCount, input, inputStart, matchers.EnablePath, matchers.UpdateTreeNode, ref matchLength, this.optionsToken, null) || (end = matchLength) == 0 || !ReduceEditor(context, matchers, lookahead, lookaheadCount, matchLength, ref end))
            {
                context.OpenIcon.FormatView(context.OpenIcon.ReplaceTextFile, end);
                return false;
            }
            int start = context.OpenIcon.DisableStream;
            if(!UpdateTreeNode(context, matchers, backtrack, backtrackCount, ref start))
            {
                context.OpenIcon.RegisterConfig(start, end);
                return false;
            }
            // TestConnection receives the range from the backtrack start to the lookahead end
            // before OpenIcon runs the records over inputCount + 1 recorded positions.
            context.OpenIcon.TestConnection(start, end);
            OpenIcon(context, inputCount + 1, this.optionsToken, lookupRecords, matchLength);
            return true;
        }
        protected virtual TreeNodeHelper.PartitionContext ClearBitmap()
        {
            return null;
        }
        protected virtual TreeNodeHelper.PartitionContext FindContext()
        {
            return null;
        }
        protected virtual TreeNodeHelper.PartitionContext EnablePath()
        {
            return null;
        }
        /// <summary>
        /// Walks forward lookaheadCount items from offset - 1. On success end is one past the last
        /// matched item; on failure it is the position the iterator reported.
        /// </summary>
        protected bool ReduceEditor(DiskQueue context, TeltanexFactory matchers, int[] lookahead, int lookaheadCount, int offset, ref int end)
        {
            TeltanexDesigner iterator = context.ExitEditor;
            iterator.ListOutline(offset - 1);
            iterator.UpdateTreeNode(matchers.LoadPath, matchers.ListOutline);
            iterator.LoadPath(lookahead, 0);
            int[] unsafeTo = new int[1];
            for(int i = 0; i < lookaheadCount; i++)
            {
                if(!iterator.ReduceAssistant(unsafeTo))
                {
                    end = unsafeTo[0];
                    return false;
                }
            }
            end = iterator.FindContext + 1;
            return true;
        }
        /// <summary>
        /// Walks backward backtrackCount items from ReplaceServer. start becomes the earliest
        /// matched item, or the stopping position on failure.
        /// </summary>
        protected virtual bool UpdateTreeNode(DiskQueue context, TeltanexFactory matchers, int[] backtrack, int backtrackCount, ref int start)
        {
            TeltanexDesigner iterator = context.ExitEditor;
            iterator.ListOutline(context.OpenIcon.ReplaceServer);
            iterator.UpdateTreeNode(matchers.ClearBitmap, matchers.FindContext);
            iterator.LoadPath(backtrack, 0);
            int[] unsafeFrom = new int[1];
            for(int i = 0; i < backtrackCount; i++)
            {
                if(!iterator.DisconnectDomain(unsafeFrom))
                {
                    start = unsafeFrom[0];
                    return false;
                }
            }
            start = iterator.FindContext;
            return true;
        }
        /// <summary>
        /// Positions are rebased by ReplaceServer - ReplaceTextFile. For example, ReplaceServer 4,
        /// ReplaceTextFile 6 and matchLength 9 give shift -2 and end 7, which turns positions 6,7,8
        /// into 4,5,6.
        /// </summary>
        internal static void OpenIcon(DiskQueue context, int count, int[] positions, int[] lookupRecords, int matchLength)
        {
            ClientManager buffer = context.OpenIcon;
            int backtrackLength = buffer.ReplaceServer;
            int end = backtrackLength + matchLength - buffer.ReplaceTextFile;
            int shift = backtrackLength - buffer.ReplaceTextFile;
            for(int i = 0; i < count; i++)
            {
                positions[i] += shift;
            }
            for(int r = 0; r < lookupRecords.Length; r += 2)
            {
                // Each record is a pair: the low 16 bits of the first value index the recorded
                // positions, and those of the second are passed to AttachMenuItem.
                int index = lookupRecords[r] & 65535;
                if(index < count)
                {
                    int originalLength = buffer.ReplaceServer + buffer.HideStub;
                    if(positions[index] >= originalLength)
                    {
                        continue;
                    }
                    // A false ShowConfig ends all remaining records, as does growth beyond 64
                    // slots; the final ShowConfig(end) still runs.
                    if(!buffer.ShowConfig(positions[index]))
                    {
                        break;
                    }
                    if(!context.AttachMenuItem(lookupRecords[r + 1] & 65535))
                    {
                        continue;
                    }
                    // delta is how much ReplaceServer + HideStub changed during the action, and
                    // end is kept at or after the position this record used.
                    int delta = buffer.ReplaceServer + buffer.HideStub - originalLength;
                    if(delta != 0)
                    {
                        end += delta;
                        if(end < positions[index])
                        {
                            delta += positions[index] - end;
                            end = positions[index];
                        }
                        int next = index + 1;
                        if(delta > 0)
                        {
                            // With count 3, positions 4,5,6, index 0 and delta 1, the tail is
                            // copied up from the back so no entry is overwritten, and the refill
                            // below gives 4,5,6,7.
                            if(delta + count > 64)
                            {
                                break;
                            }
                            for(int j = count - next - 1; j >= 0; j--)
                            {
                                positions[next + delta + j] = positions[next + j];
                            }
                        }
                        else
                        {
                            // Shrinking removes at most the entries after index. With count 3,
                            // positions 4,5,6, index 0 and delta -1, the tail is copied down from
                            // the front and then shifted, giving 4,5.
                            delta = Math.Max(delta, next - count);
                            next -= delta;
                            for(int j = 0; j < count - next; j++)
                            {
                                positions[next + delta + j] = positions[next + j];
                            }
                        }
                        next += delta;
                        count += delta;
                        // Slots opened after index get consecutive positions, and every later
                        // entry moves by delta.
                        for(int k = index + 1; k < next; k++)
                        {
                            positions[k] = positions[k - 1] + 1;
                        }
                        for(; next < count; next++)
                        {
                            positions[next] += delta;
                        }
                    }
                }
            }
            buffer.ShowConfig(end);
        }
    }
}
