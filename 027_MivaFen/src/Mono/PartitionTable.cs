/*
 * Finds an earlier item for the current covered item to attach to, picks one of that item's
 * components, and passes the matching anchor to PathCollection.RemoveFunction. The backward search
 * is cached in context: ConnectAddin marks how far items have been scanned and SortDomain holds
 * the last item found, so repeated calls scan only items added since.
 */
using System;
namespace MivaFen.Mono
{
    internal class PartitionTable : ConfigTable
    {
        private Control subtable;
        internal PartitionTable(Control subtable) : base(EmulatorEventArgs.EditComponent(82254))
        {
            this.subtable = subtable;
        }
        public override bool FormatActivity(DiskQueue context)
        {
            ClientManager buffer = context.OpenIcon;
            int markIndex = subtable.SortResource.SortPage(buffer.NavigateDomain().IncreaseCommand);
            if (markIndex < 0)
            {
                return false;
            }
            TeltanexDesigner iterator = context.HideSymbol;
            iterator.EnablePath(8);
            // A cached scan end beyond the current item is out of date, so the cache is reset and
            // the scan covers every earlier item.
            if (context.ConnectAddin > buffer.ReplaceTextFile)
            {
                context.ConnectAddin = 0;
                context.SortDomain = -1;
            }
            int index = buffer.ReplaceTextFile;
            while (index > context.ConnectAddin)
            {
                // Only items for which ToggleAspect returns 0 qualify. If none of the newly
                // scanned items qualifies, SortDomain keeps its earlier value.
                if ((int)iterator.ToggleAspect(buffer.ConnectAddin[index - 1]) == 0)
                {
                    context.SortDomain = index - 1;
                    break;
                }
                index--;
            }
            context.ConnectAddin = buffer.ReplaceTextFile;
            if (context.SortDomain == -1)
            {
                // With no qualifying item at all, RegisterConfig receives the range from 0 through
                // one past the current item.
                buffer.RegisterConfig(0, buffer.ReplaceTextFile + 1);
                return false;
            }
            int baseIndex = context.SortDomain;
            int ligatureIndex = subtable.FreeWindow.SortPage(buffer.ConnectAddin[baseIndex].IncreaseCommand);
            if (ligatureIndex == -1)
            {
                buffer.RegisterConfig(baseIndex, buffer.ReplaceTextFile + 1);
                return false;
            }
            int componentCount = subtable.FindForm[ligatureIndex].Length;
            if (componentCount == 0)
            {
                buffer.RegisterConfig(baseIndex, buffer.ReplaceTextFile + 1);
                return false;
            }
            int componentIndex;
            int baseLigatureId = buffer.ConnectAddin[baseIndex].UncheckTreeNode();
            int markLigatureId = buffer.NavigateDomain().UncheckTreeNode();
            int markComponent = buffer.NavigateDomain().ShowConfig();
            // The mark's own component is used only when both items share a nonzero id. For
            // example, with 3 components, component 2 gives index 1 and component 5 is capped to
            // index 2; otherwise the last component, index 2, is used.
            if (baseLigatureId != 0 && baseLigatureId == markLigatureId && markComponent > 0)
            {
                componentIndex = Math.Min(componentCount, buffer.NavigateDomain().ShowConfig()) - 1;
            }
            else
            {
                componentIndex = componentCount - 1;
            }
            ControlFactory markRecord = subtable.ResolveBitmap[markIndex];
            int markClass = markRecord.CloneTemplate;
            VectorDictionary ligatureAnchor = subtable.FindAssembly(ligatureIndex, componentIndex, markClass);
            return PathCollection.RemoveFunction(context, markRecord, ligatureAnchor, subtable.InsertSolution, baseIndex);
        }
    }
}
