/*
 * Attaches the current item to a neighbouring item found by an iterator by lining up an entry
 * anchor with an exit anchor, then records the link in the shared positions array. GeneratePane
 * looks both anchors up through the SelectionStack, adjusts position fields on one axis chosen by
 * the direction, decides which item becomes the child, and stores a relative link and offset on
 * it. TestProcess first reverses any chain already hanging off the child, so the new link replaces
 * it rather than branching.
 */
using System;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Graphics.Contexts;

namespace MivaFen.Win
{
    /// <summary>
    /// A FileOptions that attaches items using anchors from the SelectionStack given at
    /// construction.
    /// </summary>
    internal class File : FileOptions
    {
        internal File(SelectionStack path) : base(ImageEditor.HideConnection(82433))
        {
            this.path = path;
        }

        /// <summary>
        /// Returns false without advancing when an anchor is missing or the iterator finds nothing;
        /// on success it links the pair and advances IncreaseReference by one.
        /// </summary>
        public override bool GeneratePane(FormList item)
        {
            DomainType value = item.DisconnectIcon;
            int coverageIndex = this.path.CloneTemplate.OrderMethod(value.RegisterWindow().UpdateBitmap);
            // Anchors are stored in pairs, entry at slot 2*i and exit at 2*i+1 for coverage index
            // i, so the bounds check uses the doubled index; index 3 reads slot 6 here and slot 7
            // below.
            if (coverageIndex == -1 || 2 * coverageIndex >= this.path.ReplaceTreeNode.Length || this.path.ReplaceTreeNode[2 * coverageIndex] == null)
            {
                return false;
            }
            ImageSerializer entryAnchor = this.path.ReplaceTreeNode[2 * coverageIndex];
            FunctionOptions iterator = item.SaveSolution;
            iterator.ViewFunction(value.IncreaseReference);
            int[] unsafeTo = new int[1];
            // On failure BuildPage is applied from the index reported in unsafeTo[0] to just past
            // the current item.
            if (!iterator.PrintToolbar(unsafeTo))
            {
                value.BuildPage(unsafeTo[0], value.IncreaseReference + 1);
                return false;
            }
            int otherCoverageIndex = this.path.CloneTemplate.OrderMethod(value.ChangeAddin[iterator.ExtractOutline].UpdateBitmap);
            if (otherCoverageIndex == -1 || 2 * otherCoverageIndex + 1 >= this.path.ReplaceTreeNode.Length || this.path.ReplaceTreeNode[2 * otherCoverageIndex + 1] == null)
            {
                value.BuildPage(iterator.ExtractOutline, value.IncreaseReference + 1);
                return false;
            }
            ImageSerializer exitAnchor = this.path.ReplaceTreeNode[2 * otherCoverageIndex + 1];
            int otherIndex = iterator.ExtractOutline;
            int currentIndex = value.IncreaseReference;
            value.FormatWindow(otherIndex, currentIndex + 1);
            double exitX;
            double exitY;
            exitAnchor.RebuildAspect(item.ListMethod, out exitX, out exitY);
            double entryX;
            double entryY;
            entryAnchor.RebuildAspect(item.ListMethod, out entryX, out entryY);
            LineDictionary[] positions = value.OpenPackage;
            TeltanexToken direction = item.AttachForm;
            int delta;
            // Each case fixes one axis: the found item ends at its exit point and the current item
            // is shifted back by its entry point. With nextReason, entryX 30 and current
            // TestProcess 5 give delta 35, so that TestProcess becomes -30.
            switch (direction)
            {
            case TeltanexToken.nextReason:
                positions[otherIndex].ConnectToolbox = (int) Math.Round(exitX) + positions[otherIndex].TestProcess;
                delta = (int) Math.Round(entryX) + positions[currentIndex].TestProcess;
                positions[currentIndex].ConnectToolbox -= delta;
                positions[currentIndex].TestProcess -= delta;
                break;
            case TeltanexToken.activeLock:
                delta = (int) Math.Round(exitX) + positions[otherIndex].TestProcess;
                positions[otherIndex].ConnectToolbox -= delta;
                positions[otherIndex].TestProcess -= delta;
                positions[currentIndex].ConnectToolbox = (int) Math.Round(entryX) + positions[currentIndex].TestProcess;
                break;
            case TeltanexToken.caption:
                positions[otherIndex].DisconnectControl = (int) Math.Round(exitY) + positions[otherIndex].ExitStub;
                delta = (int) Math.Round(entryY) + positions[currentIndex].ExitStub;
                positions[currentIndex].DisconnectControl -= delta;
                positions[currentIndex].ExitStub -= delta;
                break;
            case TeltanexToken.colorAvailable:
                delta = (int) Math.Round(exitY) + positions[otherIndex].ExitStub;
                positions[otherIndex].DisconnectControl -= delta;
                positions[otherIndex].ExitStub -= delta;
                positions[currentIndex].DisconnectControl = (int) Math.Round(entryY);
                break;
            }
            int child = otherIndex;
            int parent = currentIndex;
            int offsetX = (int) Math.Round(entryX - exitX);
            int offsetY = (int) Math.Round(entryY - exitY);
            // With bit 0 of BatchBuildAction clear the current item becomes the child and the
            // offsets flip sign: entryY 40, exitY 10 gives offsetY 30, or -30 after the swap.
            if ((item.BatchBuildAction & 1) == 0)
            {
                int temp = child;
                child = parent;
                parent = temp;
                offsetX = -offsetX;
                offsetY = -offsetY;
            }
            // Must run before the link below is written, or the child's old chain would be left
            // pointing elsewhere.
            this.TestProcess(positions, child, item.AttachForm, parent);
            positions[child].ProcessTeltanex = 2;
            // Relative link that must fit in a short: child 3, parent 4 stores 1.
            positions[child].ViewFunction = (short) (parent - child);
            value.urlHandle |= 8U;
            if (AssemblyAttribute.DisconnectControl(item.AttachForm))
            {
                positions[child].ExitStub = offsetY;
            }
            else
            {
                positions[child].TestProcess = offsetX;
            }
            // A parent pointing straight back at the child would form a loop, so its link and
            // offset on that axis are cleared.
            if (positions[parent].ViewFunction == -positions[child].ViewFunction)
            {
                positions[parent].ViewFunction = 0;
                if (AssemblyAttribute.DisconnectControl(item.AttachForm))
                {
                    positions[parent].ExitStub = 0;
                }
                else
                {
                    positions[parent].TestProcess = 0;
                }
            }
            value.IncreaseReference = value.IncreaseReference + 1;
            return true;
        }

        /// <summary>
        /// Recurses to the end of the chain first, then makes each next item point back at the one
        /// before, negating link and offset. Index 2 with link +1 leaves item 3 with -1. Stops at
        /// stopIndex or an unlinked item.
        /// </summary>
        private void TestProcess(LineDictionary[] positions, int index, TeltanexToken direction, int stopIndex)
        {
            int chain = positions[index].ViewFunction;
            int attachType = positions[index].ProcessTeltanex;
            if (chain == 0 || (attachType & 2) == 0)
            {
                return;
            }
            positions[index].ViewFunction = 0;
            int next = index + chain;
            if (next == stopIndex)
            {
                return;
            }
            this.TestProcess(positions, next, direction, stopIndex);
            if (AssemblyAttribute.DisconnectControl(direction))
            {
                positions[next].ExitStub = -positions[index].ExitStub;
            }
            else
            {
                positions[next].TestProcess = -positions[index].TestProcess;
            }
            positions[next].ViewFunction = (short) (-chain);
            positions[next].ProcessTeltanex = (byte) attachType;
        }

        /// <summary>
        /// Supplies the coverage lookup (CloneTemplate) and the interleaved anchor array
        /// (ReplaceTreeNode).
        /// </summary>
        private SelectionStack path;
    }
}
