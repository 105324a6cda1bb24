/*
 * Attaches the current glyph to a glyph found by an iterator. It pairs an anchor of the current
 * glyph with an anchor of the found glyph and links their position records. SortBookmark looks
 * both glyphs up in subtable, adjusts advances and offsets in the buffer's position array
 * according to the context's direction, and then records a relative link from a child record to a
 * parent record. Before a new link is written, ReverseCursiveChain turns around any chain the
 * child already heads. On success the buffer cursor UncheckTextFile moves one past the current
 * glyph.
 */
namespace MivaFen.Wpf
{
    using System;

    internal class EditorHelper : DockingPaneSite
    {
        private DriveProvider subtable;

        internal EditorHelper(DriveProvider subtable)
            : base(CommanselneNoer.TestPartition(82232))
        {
            this.subtable = subtable;
        }

        public override bool SortBookmark(PaneTree context)
        {
            ConnectionLayout buffer = context.BatchBuildServer;
            int currentIndex = this.subtable.ReplaceConfig.ResolveDirectory(buffer.CloseBuilder().FormatRegistry);
            // ClearDockingPane stores two anchors per lookup index: slot 2*n serves the current
            // glyph and slot 2*n+1 serves the found glyph. A missing index, a slot past the array
            // end or a null slot means there is nothing to attach; for example, index 3 needs a
            // Length above 6.
            if (currentIndex == -1 || (2 * currentIndex >= this.subtable.ClearDockingPane.Length || this.subtable.ClearDockingPane[2 * currentIndex] == null))
                return false;

            SolutionConverter entryAnchor = this.subtable.ClearDockingPane[2 * currentIndex];
            MenuItemTree iterator = context.ResolveMemory;
            // Starts the iterator at the current glyph; when NavigateActivity succeeds, the
            // iterator's DisconnectPage holds the index of the glyph it found.
            iterator.ChangeDialog(buffer.UncheckTextFile);
            // NavigateActivity reports through this one-element array; on failure its value starts
            // the range handed to ClearTemplate, which ends just past the current glyph.
            int[] unsafeFrom = new int[1];
            if (!iterator.NavigateActivity(unsafeFrom))
            {
                buffer.ClearTemplate(unsafeFrom[0], buffer.UncheckTextFile + 1);
                return false;
            }

            int previousIndex = this.subtable.ReplaceConfig.ResolveDirectory(buffer.ClearTeltanex[iterator.DisconnectPage].FormatRegistry);
            if (previousIndex == -1 || 2 * previousIndex + 1 >= this.subtable.ClearDockingPane.Length || this.subtable.ClearDockingPane[2 * previousIndex + 1] == null)
            {
                buffer.ClearTemplate(iterator.DisconnectPage, buffer.UncheckTextFile + 1);
                return false;
            }

            SolutionConverter exitAnchor = this.subtable.ClearDockingPane[2 * previousIndex + 1];
            int i = iterator.DisconnectPage;
            int j = buffer.UncheckTextFile;
            buffer.ResolveLine(i, j + 1);

            double exitX, exitY;
            exitAnchor.CleanConfig(context.JoinConfig, out exitX, out exitY);
            double entryX, entryY;
            entryAnchor.CleanConfig(context.JoinConfig, out entryX, out entryY);

            OutlineDictionary[] pos = buffer.FormatStub;
            DirectoryFactory direction = context.ProcessNetwork;
            int delta;
            // Each direction case rewrites either the horizontal fields (AllocateStub,
            // QuoteMethod) or the vertical ones (UncheckPlugin, AllocateProject). One glyph's
            // advance is set to reach its anchor, and the other glyph's advance and offset both
            // drop by the same delta. For example, in the first case exitX 500.4 and
            // pos[i].QuoteMethod 10 set pos[i].AllocateStub to 510; the urlList case changes
            // nothing.
            switch (direction)
            {
                case DirectoryFactory.colorHeader:
                    pos[i].AllocateStub = (int)Math.Round(exitX) + pos[i].QuoteMethod;
                    delta = (int)Math.Round(entryX) + pos[j].QuoteMethod;
                    pos[j].AllocateStub -= delta;
                    pos[j].QuoteMethod -= delta;
                    break;
                case DirectoryFactory.propStoreAvailable:
                    delta = (int)Math.Round(exitX) + pos[i].QuoteMethod;
                    pos[i].AllocateStub -= delta;
                    pos[i].QuoteMethod -= delta;
                    pos[j].AllocateStub = (int)Math.Round(entryX) + pos[j].QuoteMethod;
                    break;
                case DirectoryFactory.nodeCount:
                    pos[i].UncheckPlugin = (int)Math.Round(exitY) + pos[i].AllocateProject;
                    delta = (int)Math.Round(entryY) + pos[j].AllocateProject;
                    pos[j].UncheckPlugin -= delta;
                    pos[j].AllocateProject -= delta;
                    break;
                case DirectoryFactory.activeVersion:
                    delta = (int)Math.Round(exitY) + pos[i].AllocateProject;
                    pos[i].UncheckPlugin -= delta;
                    pos[i].AllocateProject -= delta;
                    pos[j].UncheckPlugin = (int)Math.Round(entryY);
                    break;
                case DirectoryFactory.urlList:
                    break;
            }

            int child = i;
            int parent = j;
            // The offsets are entry minus exit, rounded; an entry anchor at (300, 40) and an exit
            // anchor at (280, 10) give xOffset 20 and yOffset 30.
            int xOffset = (int)Math.Round(entryX - exitX);
            int yOffset = (int)Math.Round(entryY - exitY);
            // When bit 0 of the context's DetachDevice is clear, the roles swap: the current glyph
            // becomes the child and the found glyph the parent, and both offsets change sign.
            if ((context.DetachDevice & +1) == 0)
            {
                int swap = child; child = parent; parent = swap;
                xOffset = -xOffset;
                yOffset = -yOffset;
            }

            // Reverses the child's existing chain first, so the child ends up linked only to
            // parent.
            ReverseCursiveChain(pos, child, context.ProcessNetwork, parent);
            // Type 2 is the bit that ReverseCursiveChain tests. ChangeDialog stores the distance
            // to the parent relative to the child; child 5 with parent 3 stores -2.
            pos[child].EditRegistry = +2;
            pos[child].ChangeDialog = (short)(parent - child);
            buffer.outputAvailable |= 8;
            // Only one axis offset is written to the child: the vertical one when
            // MenuToken.QuoteMethod accepts the direction, and the horizontal one otherwise.
            if (MenuToken.QuoteMethod(context.ProcessNetwork))
            {
                pos[child].AllocateProject = yOffset;
            }
            else
            {
                pos[child].QuoteMethod = xOffset;
            }
            // If the parent already pointed back at the child, the two records would link to each
            // other, so the parent's link and its offset on the same axis are cleared.
            if (pos[parent].ChangeDialog == -pos[child].ChangeDialog)
            {
                pos[parent].ChangeDialog = 0;
                if (MenuToken.QuoteMethod(context.ProcessNetwork))
                {
                    pos[parent].AllocateProject = 0;
                }
                else
                {
                    pos[parent].QuoteMethod = 0;
                }
            }

            ConnectionLayout target = buffer;
            int position = buffer.UncheckTextFile;
            target.UncheckTextFile = position + 1;
            return true;
        }

        /// <summary>
        /// Follows the link from index to its parent recursively and then reverses each link on the
        /// way back, so every parent points at its former child with negated distance and offset.
        /// It stops at a record with distance 0 or with bit 2 clear, or when the next parent is
        /// newParent. Example: if 4 links to 6 and 6 links to 7, afterwards 7 links to 6 (-1) and 6
        /// links to 4 (-2).
        /// </summary>
        private void ReverseCursiveChain(OutlineDictionary[] pos, int index, DirectoryFactory direction, int newParent)
        {
            int chain = pos[index].ChangeDialog;
            int type = pos[index].EditRegistry;

            if (chain == 0 || (type & +2) == 0)
                return;

            pos[index].ChangeDialog = 0;
            int parent = index + chain;
            if (parent == newParent)
                return;

            ReverseCursiveChain(pos, parent, direction, newParent);

            if (MenuToken.QuoteMethod(direction))
            {
                pos[parent].AllocateProject = -pos[index].AllocateProject;
            }
            else
            {
                pos[parent].QuoteMethod = -pos[index].QuoteMethod;
            }

            pos[parent].ChangeDialog = (short)(-chain);
            pos[parent].EditRegistry = (byte)(type);
        }
    }
}
