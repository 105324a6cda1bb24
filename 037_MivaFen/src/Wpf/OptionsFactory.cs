/*
 * Serves as the base for context-style subtable appliers. RemoveTemplate builds the concrete
 * applier from a subtable's format. IncreaseNode matches the input through
 * ConditionInvoker.SplitResource, recording positions in childNode. It then checks backtrack with
 * SplitResource and lookahead with NavigateSelection. RebuildCondition finally runs the nested
 * lookups at those positions. The 64-slot childNode array is reused by every call on the same
 * instance.
 */
using System;
using System.Linq;

namespace MivaFen.Wpf
{
    internal class OptionsFactory : NetworkTree
    {
        /// <summary>
        /// Represents reference factory type.
        /// </summary>
        private enum ReferenceFactory
        {
            /// <summary>
            /// Previous reference.
            /// </summary>
            Previous = 0,
            /// <summary>
            /// Current reference.
            /// </summary>
            Current = 1,
            /// <summary>
            /// Next reference.
            /// </summary>
            Next = 2
        }

        /// <summary>
        /// RebuildCondition stops applying nested lookups when the position list would grow past
        /// these 64 slots.
        /// </summary>
        protected int[] childNode = new int[64];

        public OptionsFactory() { }

        internal static OptionsFactory RemoveTemplate(AspectEditor subtable)
        {
            OptionsFactory result = null;
            // Any other format yields null, and TreeNodeDesigner's loops skip null appliers.
            switch (subtable.ListMenuItem)
            {
                case 1:
                    result = new ReferenceEventArgs((MethodHelper)subtable); break;
                case 2:
                    result = new MemoryTree((XmlFileConverter)subtable); break;
                case 3:
                    result = new DiskInvoker((DockingPaneContext)subtable); break;
            }
            return result;
        }

        protected bool EditPath(MethodInfo context, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, PaneSettings rule)
        {
            // When context.NavigateSelection is set, only rules with no backtrack and no lookahead
            // are tested. Otherwise every rule is tested.
            if (context.NavigateSelection ? backtrackCount == 0 && lookaheadCount == 0 : true)
            {
                return ConditionInvoker.IncreaseNode(context, inputCount, input,
                    inputStart, rule.TestGroup, rule.NavigateSelection);
            }
            return false;
        }

        protected bool IncreaseNode(PartitionSet context, int inputCount, int[] input, int inputStart, int[] lookahead, int lookaheadCount, int[] backtrack, int backtrackCount, int[] lookupRecords, PaneSettings rule)
        {
            int unsafeEnd = context.RebuildCondition.BatchBuildSymbol;
            int matchEnd = 0;
            // The short-circuit order decides the reported end. A failed input match keeps the
            // current position. A matchEnd of 0 is copied into unsafeEnd. A failed backtrack check
            // stores its stop position there.
            if (!ConditionInvoker.SplitResource(context, inputCount, input,
                    inputStart, rule.TestGroup, rule.NavigateSelection, ref matchEnd, this.childNode, null) ||
                (unsafeEnd = matchEnd) == 0 || !SplitResource(context, rule,
                        backtrack, backtrackCount, matchEnd, ref unsafeEnd))
            {
                context.RebuildCondition.AllocateServer(context.RebuildCondition.BatchBuildSymbol,
                        unsafeEnd);
                return false;
            }
            // Lookahead matching starts from SearchDisk, not from the end of the input match.
            int lookaheadEnd = context.RebuildCondition.SearchDisk;
            if (!NavigateSelection(context, rule, lookahead, lookaheadCount, ref lookaheadEnd))
            {
                // Failure and success pass the same two bounds, to DisposeRegistry and SelectDisk
                // respectively.
                context.RebuildCondition.DisposeRegistry(lookaheadEnd, unsafeEnd);
                return false;
            }
            context.RebuildCondition.SelectDisk(lookaheadEnd, unsafeEnd);
            RebuildCondition(context, inputCount + 1, this.childNode, lookupRecords, matchEnd);
            return true;
        }

        protected virtual ConditionInvoker.ControlEditor NavigateDialog()
        {
            return null;
        }

        protected virtual ConditionInvoker.ControlEditor ChangeDialog()
        {
            return null;
        }

        protected virtual ConditionInvoker.ControlEditor TestGroup()
        {
            return null;
        }

        protected bool SplitResource(PartitionSet context, PaneSettings rule,
            int[] backtrack, int count, int start, ref int end)
        {
            ProcessType iterator = context.ChangeStream;
            // The iterator starts one position before the matched input, with the rule's filter
            // and the backtrack values set as its data.
            iterator.GenerateRegistry(start - 1);
            iterator.NavigateSelection(rule.JoinGroup, rule.GenerateRegistry);
            iterator.JoinGroup(backtrack, 0);
            int[] stop = new int[1];
            for (int i = 0; i < count; i++)
            {
                if (!iterator.RemoveTemplate(stop))
                {
                    end = stop[0];
                    return false;
                }
            }
            // The end is one past the last glyph the iterator reached.
            end = iterator.ChangeDialog + 1;
            return true;
        }

        protected virtual bool NavigateSelection(PartitionSet context,
            PaneSettings rule, int[] lookahead, int count, ref int end)
        {
            ProcessType iterator = context.ChangeStream;
            // Lookahead matching starts at LoadResource, and its end, unlike backtrack's, takes no
            // + 1.
            iterator.GenerateRegistry(context.RebuildCondition.LoadResource);
            iterator.NavigateSelection(rule.NavigateDialog, rule.ChangeDialog);
            iterator.JoinGroup(lookahead, 0);
            int[] stop = new int[1];
            for (int i = 0; i < count; i++)
            {
                if (!iterator.EditPath(stop))
                {
                    end = stop[0];
                    return false;
                }
            }
            end = iterator.ChangeDialog;
            return true;
        }

        /// <summary>
        /// Rebases the matched positions by LoadResource - BatchBuildSymbol, then applies each
        /// lookup record at its position. For example, with BatchBuildSymbol 10, LoadResource 7 and
        /// matchLength 13, end is 10 and positions 10, 11, 12 become 7, 8, 9.
        /// </summary>
        internal static void RebuildCondition(PartitionSet context, int count, int[] positions,
            int[] lookupRecords, int matchLength)
        {
            EditorEditor buffer = context.RebuildCondition;
            int start = buffer.LoadResource;
            int end = start + matchLength - buffer.BatchBuildSymbol;
            int shift = start - buffer.BatchBuildSymbol;
            for (int d = 0; d < count; d++)
                positions[d] += shift;
            for (int i = 0; i < lookupRecords.Length; i += 2)
            {
                // Sequence indexes at or beyond the current count are ignored.
                int index = lookupRecords[i] & 65535;
                if (index < count)
                {
                    // The buffer length is taken before the nested lookup runs, so delta measures
                    // how many glyphs that lookup added or removed.
                    int oldLength = buffer.LoadResource + buffer.ConnectToolbox;
                    if (positions[index] < oldLength)
                    {
                        // If the buffer cannot move to the position, all remaining records are
                        // skipped, but the final ConnectSymbol(end) still runs.
                        if (!buffer.ConnectSymbol(positions[index]))
                            break;
                        if (context.AllocateTeltanex(lookupRecords[i + 1] & 65535))
                        {
                            int delta = buffer.LoadResource + buffer.ConnectToolbox - oldLength;
                            if (delta != 0)
                            {
                                end += delta;
                                // The end is never allowed to fall before the position just
                                // processed.
                                if (end < positions[index])
                                {
                                    delta += positions[index] - end;
                                    end = positions[index];
                                }
                                int next = index + 1;
                                if (delta > 0)
                                {
                                    if (delta + count > 64)
                                        break;
                                }
                                else
                                {
                                    // A shrink cannot remove more positions than follow index.
                                    delta = Math.Max(delta, next - count);
                                    next -= delta;
                                }
                                // Shifts the positions after index by delta. For example, with
                                // count 3, positions [7, 8, 9], index 0 and delta 2, the result is
                                // [7, 8, 9, 10, 11] and count is 5.
                                Array.Copy(positions, next, positions, next + delta, count - next);
                                next += delta;
                                count += delta;
                                // New slots take consecutive positions after positions[index].
                                for (int r = index + 1; r < next; r++)
                                    positions[r] = positions[r - 1] + 1;
                                for (; next < count; next++)
                                    positions[next] += delta;
                            }
                        }
                    }
                }
            }
            // The buffer ends at the adjusted match end.
            buffer.ConnectSymbol(end);
        }

        /// <summary>
        /// Tests each position's glyph against its own coverage table. The indices are simply 0
        /// through n-1.
        /// </summary>
        internal class NodeDictionary : ConditionInvoker.ControlEditor
        {
            XmlFileSerializer[] mCoverages;
            int[] mIndices;

            internal NodeDictionary(XmlFileSerializer[] coverages)
            {
                mCoverages = coverages;
                mIndices = new int[coverages.Length];
                for (int i = 0; i < mIndices.Length; i++)
                    mIndices[i] = i;
            }

            internal int[] PublishStub
            {
                get { return mIndices; }
            }

            internal override bool HideAddin(EmulatorQueue info, int index, object data)
            {
                return mCoverages[index].ListPlugin(info.ShowIcon);
            }
        }

        /// <summary>
        /// Matches when the data, which must be an AddinInvoker, maps the glyph through CleanSymbol
        /// to the index being tested.
        /// </summary>
        internal class AssistantEventArgs : ConditionInvoker.ControlEditor
        {
            internal AssistantEventArgs() { }

            internal override bool HideAddin(EmulatorQueue info, int index, object data)
            {
                return ((AddinInvoker)data).CleanSymbol(info.ShowIcon) == index;
            }
        }
    }
}
