/*
 * Base for providers that look up a concrete subclass through FindDirectory and apply matches
 * through SavePage. SavePage runs three checks in order: a match through
 * PartitionDictionary.RemoveTeltanex, then TestDeployment, then HideGroup. Only when all three
 * pass does it commit through the editor and call RemoveTeltanex. That call shifts the recorded
 * positions by however much the editor's range changed. The instance's 64-entry buffer carries
 * matched positions from the first step to the last, so one instance must not run SavePage from
 * two threads at once.
 */
using System;
using MivaFen.FormAction;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
namespace MivaFen.Win
{
    internal class StubProvider : EmulatorSerializer
    {
        /// <summary>
        /// Filled with matched positions by PartitionDictionary.RemoveTeltanex and later adjusted
        /// by RemoveTeltanex. Its 64 slots are the limit checked when positions are inserted.
        /// </summary>
        protected int[] nextLog = new int[64];
        public StubProvider()
        {
        }
        internal static StubProvider FindDirectory(PathList nodeDisposed)
        {
            StubProvider provider = null;
            // Values other than 1, 2 or 3 return null. For the listed values, the argument must
            // really be of the matching type, or the cast throws InvalidCastException.
            switch(nodeDisposed.BuildCondition)
            {
                case 1:
                    provider = new ConditionOptions((PartitionResolver)((object)nodeDisposed));
                    break;
                case 2:
                    provider = new FormEventArgs((BitmapService)((object)nodeDisposed));
                    break;
                case 3:
                    provider = new DomainSettings((DeploymentService)((object)nodeDisposed));
                    break;
            }
            return provider;
        }
        protected bool ConnectActivator(ResourceLayout nodeDisposed, int rootVariable, int[] lockEnabled, int nextLog, int childGenerator, int variableCount, int[] captionCache, ConnectionSite firstFont)
        {
            // When HideGroup is true, both counts must be zero to proceed; when it is false, the
            // counts are ignored. Any other outcome returns false without calling the matcher.
            if(nodeDisposed.HideGroup?childGenerator == 0 && variableCount == 0:true)
            {
                return PartitionDictionary.TestDeployment(nodeDisposed, rootVariable, lockEnabled, nextLog, firstFont.EnableNetwork, firstFont.HideGroup);
            }
            return false;
        }
        protected bool SavePage(CommandSettings nodeDisposed, int rootVariable, int[] lockEnabled, int nextLog, int[] childGenerator, int variableCount, int[] captionCache, int firstFont, int[] logCollection, ConnectionSite lineDisposed)
        {
            int extent = nodeDisposed.UnregisterEditor.SplitPartition;
            int matched = 0;
            // There are three ways to fail. If the match fails, extent keeps its SplitPartition
            // value; if zero items match, extent becomes 0; if TestDeployment fails, extent is the
            // position it reported. Each is passed to BatchBuildResource before returning false.
            if(!PartitionDictionary.RemoveTeltanex(nodeDisposed, rootVariable, lockEnabled, nextLog, lineDisposed.EnableNetwork, lineDisposed.HideGroup, ref matched, this.nextLog, null) || ((extent = matched) == 0 || !TestDeployment(nodeDisposed, lineDisposed, captionCache, firstFont, matched, ref extent)))
            {
                nodeDisposed.UnregisterEditor.BatchBuildResource(nodeDisposed.UnregisterEditor.SplitPartition, extent);
                return false;
            }
            // HideGroup starts its check from TogglePlugin and, on failure, reports through start
            // the position where it stopped.
            int start = nodeDisposed.UnregisterEditor.TogglePlugin;
            if(!HideGroup(nodeDisposed, lineDisposed, childGenerator, variableCount, ref start))
            {
                nodeDisposed.UnregisterEditor.BatchBuildDockingPane(start, extent);
                return false;
            }
            // The change is committed only after all three checks pass. The positions are then
            // shifted, with a count one more than the incoming one.
            nodeDisposed.UnregisterEditor.ClearToolbar(start, extent);
            RemoveTeltanex(nodeDisposed, rootVariable + 1, this.nextLog, logCollection, matched);
            return true;
        }
        /// <summary>
        /// Returns null by default; subclasses may override it, as they may the next two methods,
        /// to supply their own invoker.
        /// </summary>
        protected virtual PartitionDictionary.AssistantInvoker HideTreeNode()
        {
            return null;
        }
        protected virtual PartitionDictionary.AssistantInvoker DisconnectSolution()
        {
            return null;
        }
        protected virtual PartitionDictionary.AssistantInvoker EnableNetwork()
        {
            return null;
        }
        protected bool TestDeployment(CommandSettings nodeDisposed, ConnectionSite rootVariable, int[] lockEnabled, int nextLog, int childGenerator, ref int variableCount)
        {
            ToolbarLayout layout = nodeDisposed.ResolveResource;
            // The layout begins one before the given position and is read with rootVariable's
            // ResolveMenu and ConnectComponent settings against the items in lockEnabled from
            // index 0.
            layout.ConnectComponent(childGenerator - 1);
            layout.HideGroup(rootVariable.ResolveMenu, rootVariable.ConnectComponent);
            layout.ResolveMenu(lockEnabled, 0);
            int[] result = new int[1];
            // Each of the nextLog items must be found in turn. On the first miss, the layout's
            // reported value goes back through variableCount and the method returns false.
            for(int index = 0; index < nextLog; index++)
            {
                if(!layout.FindDirectory(result))
                {
                    variableCount = result[0];
                    return false;
                }
            }
            // On success, the reported end is one past the layout's last position.
            variableCount = layout.DisconnectSolution + 1;
            return true;
        }
        protected virtual bool HideGroup(CommandSettings nodeDisposed, ConnectionSite rootVariable, int[] lockEnabled, int nextLog, ref int childGenerator)
        {
            ToolbarLayout layout = nodeDisposed.ResolveResource;
            // Unlike TestDeployment, this starts at the editor's FindControl, uses
            // ConnectActivator for each step and reports the final position without adding one.
            layout.ConnectComponent(nodeDisposed.UnregisterEditor.FindControl);
            layout.HideGroup(rootVariable.HideTreeNode, rootVariable.DisconnectSolution);
            layout.ResolveMenu(lockEnabled, 0);
            int[] result = new int[1];
            for(int index = 0; index < nextLog; index++)
            {
                if(!layout.ConnectActivator(result))
                {
                    childGenerator = result[0];
                    return false;
                }
            }
            childGenerator = layout.DisconnectSolution;
            return true;
        }
        internal static void RemoveTeltanex(CommandSettings nodeDisposed, int rootVariable, int[] lockEnabled, int[] nextLog, int childGenerator)
        {
            TreeNodeConverter editor = nodeDisposed.UnregisterEditor;
            // shift moves the incoming positions so they are measured from FindControl instead of
            // SplitPartition, and end is the given end moved by the same shift.
            int origin = editor.FindControl;
            int end = origin + childGenerator - editor.SplitPartition;
            int shift = origin - editor.SplitPartition;
            for(int index = 0; index < rootVariable; index++)
            {
                lockEnabled[index] += shift;
            }
            // nextLog holds pairs. The low 16 bits of the first value pick a slot in lockEnabled,
            // and the low 16 bits of the second are passed to FindOptions. Pairs whose slot is not
            // below the current count are skipped.
            for(int pair = 0; pair < nextLog.Length; pair += 2)
            {
                int slot = nextLog[pair] & 65535;
                if(slot < rootVariable)
                {
                    int limit = editor.FindControl + editor.GenerateView;
                    // Only slots before the editor's current limit (FindControl plus GenerateView)
                    // are processed, and a failed Join stops the loop.
                    if(lockEnabled[slot] < limit)
                    {
                        if(!editor.Join(lockEnabled[slot]))
                        {
                            break;
                        }
                        if(nodeDisposed.FindOptions(nextLog[pair + 1] & 65535))
                        {
                            // delta is how much FindOptions moved the editor's limit; zero leaves
                            // the positions as they are.
                            int delta = editor.FindControl + editor.GenerateView - limit;
                            if(delta != 0)
                            {
                                end += delta;
                                // If end now falls before this slot's position, end moves up to
                                // that position and delta grows to match.
                                if(end < lockEnabled[slot])
                                {
                                    delta += lockEnabled[slot] - end;
                                    end = lockEnabled[slot];
                                }
                                int first = slot + 1;
                                if(delta > 0)
                                {
                                    // Growing beyond the 64 slots stops all further processing.
                                    if(delta + rootVariable > 64)
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // A shrink removes at most the entries after the slot, because
                                    // delta is clamped to first minus the count.
                                    delta = Math.Max(delta, first - rootVariable);
                                    first -= delta;
                                }
                                for(int offset = rootVariable - first - 1; offset >= 0; offset--)
                                {
                                    // Entries after the slot move by delta, and iterating from the
                                    // end keeps growth from overwriting entries not yet moved. For
                                    // example, positions [10,11,12] with slot 0 become
                                    // [10,11,12,13,14] for delta 2, and [10,11] for delta -1.
                                    lockEnabled[first + delta + offset] = lockEnabled[first + offset];
                                }
                                first += delta;
                                rootVariable += delta;
                                for(int next = slot + 1; next < first; next++)
                                {
                                    // New slots get consecutive positions after the slot, and the
                                    // remaining tail entries are then shifted by delta.
                                    lockEnabled[next] = lockEnabled[next - 1] + 1;
                                }
                                for(; first < rootVariable; first++)
                                {
                                    lockEnabled[first] += delta;
                                }
                            }
                        }
                    }
                }
            }
            // Finally, the editor is joined at the adjusted end.
            editor.Join(end);
        }
        /// <summary>
        /// Invoker backed by a DeploymentLoader array. BuildProcess starts as the identity map
        /// 0..n-1, and SaveOptions tests the loader at the given index against the context's
        /// CheckContext value.
        /// </summary>
        internal class DriveTable : PartitionDictionary.AssistantInvoker
        {
            private DeploymentLoader[] nodeDisposed;
            private int[] rootVariable;
            internal DriveTable(DeploymentLoader[] nodeDisposed)
            {
                this.nodeDisposed = nodeDisposed;
                rootVariable = new int[nodeDisposed.Length];
                for(int index = 0; index < rootVariable.Length; index++)
                {
                    rootVariable[index] = index;
                }
            }
            internal int[] BuildProcess
            {
                get
                {
                    return rootVariable;
                }
            }
            internal override bool SaveOptions(ConditionHelper nodeDisposed, int rootVariable, object lockEnabled)
            {
                return this.nodeDisposed[rootVariable].SaveClient(nodeDisposed.CheckContext);
            }
        }
        internal class EditorDictionary : PartitionDictionary.AssistantInvoker
        {
            internal EditorDictionary()
            {
            }
            /// <summary>
            /// lockEnabled must be a MenuItemConverter, or the cast throws. The result is true when
            /// CloseNode on the context value equals rootVariable.
            /// </summary>
            internal override bool SaveOptions(ConditionHelper nodeDisposed, int rootVariable, object lockEnabled)
            {
                return((MenuItemConverter)lockEnabled).CloseNode(nodeDisposed.CheckContext) == rootVariable;
            }
        }
        private enum Component
        {
            nodeDisposed,
            rootVariable,
            lockEnabled
        }
    }
}
