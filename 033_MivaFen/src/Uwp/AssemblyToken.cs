/*
 * Matches a run of items that starts with one keyed item against the candidate entries stored for
 * that key, trying entries in array order so the first match wins. CloneCommand only tests whether
 * context.JoinDomain spells out an entry exactly. CloseSolution works on the buffer's current
 * item: ActionEditor.BuildDockingPane locates the entry's followers, then FindPartition passes the
 * entry's result to InsertSelection and assigns values to the items lying between and after the
 * matched ones.
 */
using System;
using System.Linq;

namespace MivaFen.Uwp
{
    internal class AssemblyToken : PluginInvoker
    {
        /// <summary>
        /// Supplies both the key lookup (BuildControl.CloseNode) and the entry buckets
        /// (ResolveMemory) indexed by that lookup's result.
        /// </summary>
        private StoreCollection table;

        internal AssemblyToken(StoreCollection table)
        {
            this.table = table;
        }

        public override bool CloneCommand(ServerService context)
        {
            // The bucket is chosen by the item at PrintDeployment; a result of -1 means no bucket
            // exists, so nothing can match.
            int index = this.table.BuildControl.CloseNode(context.JoinDomain[context.PrintDeployment]);
            
            if (index == -1)
            {
                return false;
            }

            PartitionHelper[] entries = this.table.ResolveMemory[index];

            //
            // search all entries in array
            //

            for (int i = 0; i < entries.Length; i++)
            {
                if (this.BuildPartition(context, entries[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Exact match: ExtractDrive must equal ReduceAddin.Length + 1, and JoinDomain[1] onward
        /// must equal ReduceAddin element for element, with JoinDomain[0] never compared. E.g.
        /// ExtractDrive 3 with ReduceAddin {x, y} needs JoinDomain[1] == x and JoinDomain[2] == y.
        /// </summary>
        private bool BuildPartition(ServerService context, PartitionHelper entry)
        {
            if (context.ExtractDrive != (entry.ReduceAddin.Length + 1))
            {
                return false;
            }

            int i = 1;

            while (i < context.ExtractDrive)
            {
                if (context.JoinDomain[i] != entry.ReduceAddin[i - 1])
                {
                    return false;
                }

                i++;
            }

            return true;
        }

        public override bool CloseSolution(ResourceAttribute buffer)
        {
            // Here the bucket key is the CloneQueue value of the item at the scope's current
            // position.
            MemoryList current = buffer.DeleteMenuItem.CloneDrive();

            int index = this.table.BuildControl.CloseNode(current.CloneQueue);
            
            PartitionHelper[] entries = this.table.ResolveMemory[index];

            //
            // search all entries in array
            //

            for (int i = 0; i < entries.Length; i++)
            {
                if (this.FormatPartition(buffer, entries[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An entry with no followers needs no search: its AllocateCondition goes straight to
        /// HideClient and the match succeeds.
        /// </summary>
        private bool FormatPartition(ResourceAttribute buffer, PartitionHelper entry)
        {
            if (entry.ReduceAddin.Length == 0)
            {
                buffer.HideClient(entry.AllocateCondition);
                return true;
            }

            // FindPartition consumes component[0], end and positions as BuildDockingPane leaves
            // them.
            int[] component = new int[1];
            int end = 0;
            // FindPartition reads positions[0] through positions[count], so these 64 slots fit at
            // most 63 followers.
            int[] positions = new int[64];
            if (!ActionEditor.BuildDockingPane(buffer, entry.ReduceAddin.Length, entry.ReduceAddin, 0, new ActionEditor.ConditionToken(), null, ref end, positions, component))
            {
                // After a failed search, the range from ShowStub to end goes to UpdateClient
                // before the next entry is tried.
                buffer.DeleteMenuItem.UpdateClient(buffer.DeleteMenuItem.ShowStub, end);
                return false;
            }

            bool applied = this.FindPartition(buffer, entry.ReduceAddin.Length, positions, end, entry.AllocateCondition, component[0]);
            return true;
        }

        /// <summary>
        /// positions[0] is the first matched item and positions[i + 1] is the i-th follower.
        /// </summary>
        private bool FindPartition(ResourceAttribute buffer, int count, int[] positions, int end, int glyph, int component)
        {
            ResourceScope scope = buffer.DeleteMenuItem;
            scope.InsertDomain(scope.ShowStub, end);

            bool registered = scope.FormatPartition[positions[0]].RegisterAddin();
            bool saved = scope.FormatPartition[positions[0]].SaveEmulator();

            // A single follower that fails SaveEmulator clears both flags, which forces the
            // component path below.
            for (int i = 0; i < count; i++)
            {
                if (!scope.FormatPartition[positions[i + 1]].SaveEmulator())
                {
                    registered = false;
                    saved = false;
                    break;
                }
            }

            // True when the first item passes neither RegisterAddin nor SaveEmulator, or when any
            // follower fails SaveEmulator. It selects flag 4 and a ligature id from the low three
            // bits (0–7) of AttachSolution().
            bool useComponents = !registered && !saved;
            MemoryList info = scope.CloneDrive();
            int flags = useComponents ? 4 : 0;

            int ligatureId = useComponents ? scope.AttachSolution() & 7 : 0;

            // lastId and lastCount describe the latest matched item; totalCount sums
            // RemoveActivity over every matched item so far.
            int lastId = info.DeleteNetwork();
            int lastCount = info.RemoveActivity();
            int totalCount = lastCount;

            if (useComponents)
            {
                info.EditEditor(ligatureId, component);

                if (info.PublishProject() == 12)
                {
                    info.SearchContext(7);
                }
            }

            buffer.InsertSelection(glyph, flags);

            for (int i = 0; i < count; i++)
            {
                info = scope.CloneDrive();

                // Visits the items between two matched items. Nothing else in the body changes
                // ShowStub directly, so the loop relies on EditEditor to move it up to positions[i
                // + 1].
                while (scope.ShowStub < positions[i + 1])
                {
                    if (useComponents)
                    {
                        int current = info.IncreaseSelection();

                        // A 0 is replaced by lastCount, the highest value the clamp below keeps.
                        if (current == 0)
                        {
                            current = lastCount;
                        }

                        // Counts from earlier matched items plus the clamped own value. E.g. if
                        // the first item has count 2, current 1 gives 0 + 1 = 1. After a follower
                        // with count 3, totalCount is 5, so current 4 gives 2 + min(4, 3) = 5.
                        int value = (totalCount - lastCount) + Math.Min(current, lastCount);
                        info.OrderMethod(ligatureId, value);
                    }

                    bool advanced = scope.EditEditor();

                    info = scope.CloneDrive();
                }

                lastId = info.DeleteNetwork();
                lastCount = info.RemoveActivity();
                totalCount += lastCount;
                // Steps past the follower that the while loop stopped in front of.
                scope.ShowStub++;
            }

            // If saved is false and lastId is nonzero, the items directly after the last follower
            // that share lastId get values by the same formula. This stops at a different id, at a
            // count of 0, or at scope.FindPartition.
            if (!saved && (lastId != 0))
            {
                int position = scope.ShowStub;

                while (position < scope.FindPartition)
                {
                    if (lastId != scope.FormatPartition[position].DeleteNetwork())
                    {
                        break;
                    }

                    int current = scope.FormatPartition[position].IncreaseSelection();

                    if (current == 0)
                    {
                        break;
                    }

                    int value = (totalCount - lastCount) + Math.Min(current, lastCount);
                    scope.FormatPartition[position].OrderMethod(ligatureId, value);
                    position++;
                }
            }

            return true;
        }
    }
}
