/*
 * Attaches the current item to an earlier item in the buffer. The current item's id is looked up
 * in subtable.SortReference. The context's iterator then walks backward to find the nearest
 * accepted item, and that item is looked up in subtable.DeleteReference. A component row from
 * subtable.ListAction gives the anchor, which goes to FormTree.OpenRegistry for placement. The
 * backward scan stops at context.SortSolution and reuses the earlier hit in context.PrintToolbar
 * when no newer item qualifies.
 */
namespace MivaFen.Win;
using System;

internal class AddinToken : ToolbarManager
{
    private ServerDesigner subtable;
    internal AddinToken(ServerDesigner subtable) : base(ActivatorEditor.ConnectActivity(82612))
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int markIndex = subtable.SortReference.LoadServer(buffer.QuoteDeployment().AllocatePartition);
        // A negative index means the current item's id is not listed, so nothing is attached and
        // the buffer is left alone.
        if (markIndex < 0)
        {
            return false;
        }
        ConditionConverter iterator = context.RemoveAssistant;
        iterator.SelectDisk(8);
        // A stored scan limit beyond the current position is stale, so it is reset to 0 and the
        // remembered hit is cleared before scanning.
        if (context.SortSolution > buffer.EnableTemplate)
        {
            context.SortSolution = 0;
            context.PrintToolbar = -1;
        }
        int position = buffer.EnableTemplate;
        // Walks from the current position down to, but not below, the stored limit. The first item
        // for which OrderEditor reports 0 becomes the hit. Example: EnableTemplate 5 and
        // SortSolution 2 test positions 4 and 3 only.
        while (position > context.SortSolution)
        {
            if ((int)iterator.OrderEditor(buffer.AttachStream[position - 1]) == 0)
            {
                context.PrintToolbar = position - 1;
                break;
            }
            position--;
        }
        // Recording the current position as the new limit means the next call only tests items
        // that come after this one.
        context.SortSolution = buffer.EnableTemplate;
        if (context.PrintToolbar == -1)
        {
            // With no hit now or earlier, the range from 0 through the current item goes to
            // ResolveTextFile before failing.
            buffer.ResolveTextFile(0, buffer.EnableTemplate + 1);
            return false;
        }
        int ligaturePosition = context.PrintToolbar;
        int ligatureIndex = subtable.DeleteReference.LoadServer(buffer.AttachStream[ligaturePosition].AllocatePartition);
        if (ligatureIndex == -1)
        {
            buffer.ResolveTextFile(ligaturePosition, buffer.EnableTemplate + 1);
            return false;
        }
        int componentCount = subtable.ListAction[ligatureIndex].Length;
        if (componentCount == 0)
        {
            buffer.ResolveTextFile(ligaturePosition, buffer.EnableTemplate + 1);
            return false;
        }
        int ligatureId = buffer.AttachStream[ligaturePosition].RemoveNetwork();
        int markLigatureId = buffer.QuoteDeployment().RemoveNetwork();
        int markComponent = buffer.QuoteDeployment().ExtractBookmark();
        int componentIndex;
        // When both items share a nonzero RemoveNetwork id and the current item has a positive
        // component number, that 1-based number, capped at componentCount, picks the component.
        // Otherwise the last component is used. Example: componentCount 3 and component 5 give
        // index 2.
        if (ligatureId != 0 && ligatureId == markLigatureId && markComponent > 0)
        {
            componentIndex = Math.Min(componentCount, buffer.QuoteDeployment().ExtractBookmark()) - 1;
        }
        else
        {
            componentIndex = componentCount - 1;
        }
        RegistryAttribute markRecord = subtable.SearchDialog[markIndex];
        int markClass = markRecord.BuildStore;
        DirectoryStream ligatureAnchor = subtable.ReducePackage(ligatureIndex, componentIndex, markClass);
        // Placement and the final result come from FormTree.OpenRegistry, which fails without
        // touching the buffer when the anchor is null.
        return FormTree.OpenRegistry(context, markRecord, ligatureAnchor, subtable.EditMethod, ligaturePosition);
    }
}
