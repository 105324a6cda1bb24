/*
 * Links the current item to the earlier item the iterator steps back to, using an entry anchor for
 * the current item and an exit anchor for the earlier one, read from slots 2*i and 2*i+1 of the
 * same DeployNode array. It first adjusts two position fields on each item for the direction. Then
 * ReverseMinorOffset turns around any chain already on the child, and the child gets a relative
 * link and an offset to its parent.
 */
using System;
using MivaFen.GraphicsModel;
namespace MivaFen.Mono
{
    internal class BitmapConverter : ConfigTable
    {
        private MenuItemContext subtable;
        internal BitmapConverter(MenuItemContext subtable) : base(EmulatorEventArgs.EditComponent(82075))
        {
            this.subtable = subtable;
        }
        /// <summary>
        /// Returns false when the current item has no entry anchor, the backward step fails, or the
        /// earlier item has no exit anchor. On success it advances ReplaceTextFile by one.
        /// </summary>
        public override bool FormatActivity(DiskQueue context)
        {
            ClientManager buffer = context.OpenIcon;
            int thisIndex = subtable.GenerateEditor.SortPage(buffer.NavigateDomain().IncreaseCommand);
            if (thisIndex == -1 || 2 * thisIndex >= subtable.DeployNode.Length || subtable.DeployNode[2 * thisIndex] == null)
            {
                return false;
            }
            VectorDictionary entryAnchor = subtable.DeployNode[2 * thisIndex];
            TeltanexDesigner iterator = context.HideSymbol;
            iterator.RemoveFunction(buffer.ReplaceTextFile);
            int[] unsafeFrom = new int[1];
            if (!iterator.DisconnectDomain(unsafeFrom))
            {
                // The failed step reports in unsafeFrom[0] where it stopped, and RegisterConfig
                // receives that position through one past the current item.
                buffer.RegisterConfig(unsafeFrom[0], buffer.ReplaceTextFile + 1);
                return false;
            }
            int prevIndex = subtable.GenerateEditor.SortPage(buffer.ConnectAddin[iterator.FindContext].IncreaseCommand);
            if (prevIndex == -1 || 2 * prevIndex + 1 >= subtable.DeployNode.Length || subtable.DeployNode[2 * prevIndex + 1] == null)
            {
                buffer.RegisterConfig(iterator.FindContext, buffer.ReplaceTextFile + 1);
                return false;
            }
            VectorDictionary exitAnchor = subtable.DeployNode[2 * prevIndex + 1];
            int prev = iterator.FindContext;
            int current = buffer.ReplaceTextFile;
            buffer.InsertPage(prev, current + 1);
            double entryX;
            double entryY;
            double exitX;
            double exitY;
            exitAnchor.FreeRegistry(context.FreeStore, out exitX, out exitY);
            entryAnchor.FreeRegistry(context.FreeStore, out entryX, out entryY);
            OptionsOptions[] positions = buffer.ClearAssistant;
            int delta;
            int child;
            int parent;
            int offsetX;
            int offsetY;
            PluginInfo direction = context.EditXmlFile;
            switch (direction)
            {
                case PluginInfo.generatorHandle:
                    // For example, exitX 10.4 rounds to 10, so with prev.LoadPath 3,
                    // prev.EnablePath becomes 13; current then has its rounded entryX plus its own
                    // LoadPath subtracted from both of its fields.
                    positions[prev].EnablePath = (int)Math.Round(exitX) + positions[prev].LoadPath;
                    delta = (int)Math.Round(entryX) + positions[current].LoadPath;
                    positions[current].EnablePath -= delta;
                    positions[current].LoadPath -= delta;
                    break;
                case PluginInfo.filterList:
                    delta = (int)Math.Round(exitX) + positions[prev].LoadPath;
                    positions[prev].EnablePath -= delta;
                    positions[prev].LoadPath -= delta;
                    positions[current].EnablePath = (int)Math.Round(entryX) + positions[current].LoadPath;
                    break;
                case PluginInfo.optionsToken:
                    positions[prev].UpdateTreeNode = (int)Math.Round(exitY) + positions[prev].ListOutline;
                    delta = (int)Math.Round(entryY) + positions[current].ListOutline;
                    positions[current].UpdateTreeNode -= delta;
                    positions[current].ListOutline -= delta;
                    break;
                case PluginInfo.uriMap:
                    delta = (int)Math.Round(exitY) + positions[prev].ListOutline;
                    positions[prev].UpdateTreeNode -= delta;
                    positions[prev].ListOutline -= delta;
                    positions[current].UpdateTreeNode = (int)Math.Round(entryY);
                    break;
                case PluginInfo.activeUserData:
                    break;
            }
            child = prev;
            parent = current;
            // Offsets are rounded after subtracting, so entryX 7.0 and exitX 2.0 give offsetX 5,
            // which becomes -5 if the roles are swapped below.
            offsetX = (int)Math.Round(entryX - exitX);
            offsetY = (int)Math.Round(entryY - exitY);
            // When bit 0 of DisableStream is clear, the current item becomes the child instead,
            // and the offsets are negated so they still measure the child against its parent.
            if ((context.DisableStream & 1) == 0)
            {
                int swap = child;
                child = parent;
                parent = swap;
                offsetX = -offsetX;
                offsetY = -offsetY;
            }
            // This must run before the new link is written, because it reverses the chain the
            // child already heads.
            ReverseMinorOffset(positions, child, context.EditXmlFile, parent);
            positions[child].ExtractTemplate = 2;
            positions[child].RemoveFunction = (short)(parent - child);
            buffer.dataInitialized |= 8;
            if (OptionsTree.LoadPath(context.EditXmlFile))
            {
                positions[child].ListOutline = offsetY;
            }
            else
            {
                positions[child].LoadPath = offsetX;
            }
            // If the parent already links straight back to the child, that link and its offset on
            // the same axis are cleared so the two entries do not point at each other.
            if (positions[parent].RemoveFunction == -positions[child].RemoveFunction)
            {
                positions[parent].RemoveFunction = 0;
                if (OptionsTree.LoadPath(context.EditXmlFile))
                {
                    positions[parent].ListOutline = 0;
                }
                else
                {
                    positions[parent].LoadPath = 0;
                }
            }
            buffer.ReplaceTextFile++;
            return true;
        }
        /// <summary>
        /// Reverses the chain of links starting at index until it reaches newParent, leaving index
        /// unlinked. For example, with 5 linking +2 to 7 and 7 linking +1 to 8, entry 8 ends up
        /// linking -1 to 7 and 7 links -2 to 5, each taking the negated offset of the entry it now
        /// points to.
        /// </summary>
        private void ReverseMinorOffset(OptionsOptions[] positions, int index, PluginInfo direction, int newParent)
        {
            int chain = positions[index].RemoveFunction;
            int type = positions[index].ExtractTemplate;
            // An entry with no link, or without bit 2 in ExtractTemplate, ends the walk.
            if (chain == 0 || (type & 2) == 0)
            {
                return;
            }
            positions[index].RemoveFunction = 0;
            int next = index + chain;
            if (next == newParent)
            {
                return;
            }
            // Recursing first lets the deeper call read next's current offset before this call
            // overwrites it.
            ReverseMinorOffset(positions, next, direction, newParent);
            if (OptionsTree.LoadPath(direction))
            {
                positions[next].ListOutline = -positions[index].ListOutline;
            }
            else
            {
                positions[next].LoadPath = -positions[index].LoadPath;
            }
            positions[next].RemoveFunction = (short)(-chain);
            positions[next].ExtractTemplate = (byte)type;
        }
    }
}
