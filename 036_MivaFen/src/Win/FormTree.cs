/*
 * Attaches the current item to the nearest earlier item accepted as a base, then stores the offset
 * between the two anchors. SelectSolution uses the same limited backward scan as AddinToken, with
 * an extra filter on which items count. The static OpenRegistry does the placement for AddinToken
 * and SolutionSet as well.
 */
namespace MivaFen.Win;
using System;

internal class FormTree : ToolbarManager
{
    private ProcessResolver subtable;
    internal FormTree(ProcessResolver subtable) : base(ActivatorEditor.ConnectActivity(82468))
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        // A negative index means the current item's id is not listed.
        int markIndex = subtable.SortReference.LoadServer(buffer.QuoteDeployment().AllocatePartition);
        if (markIndex < 0)
        {
            return false;
        }
        ConditionConverter iterator = context.RemoveAssistant;
        iterator.SelectDisk(8);
        int position;
        if (context.SortSolution > buffer.EnableTemplate)
        {
            context.SortSolution = 0;
            context.PrintToolbar = -1;
        }
        ConditionConverter.ReferenceDesigner match;
        // Scans down to the stored limit. An item the iterator accepts counts as a hit only if
        // IsBaseCandidate approves it or its id is found in CloneActivity.
        for (position = buffer.EnableTemplate; position > context.SortSolution; position--)
        {
            match = iterator.OrderEditor(buffer.AttachStream[position - 1]);
            if ((int)match == 0 && !IsBaseCandidate(buffer, position - 1))
            {
                if (-1 == subtable.CloneActivity.LoadServer(buffer.AttachStream[position - 1].AllocatePartition))
                {
                    match = ConditionConverter.ReferenceDesigner.wrapperCount;
                }
            }
            if ((int)match == 0)
            {
                context.PrintToolbar = position - 1;
                break;
            }
        }
        // Later calls only test items past this position.
        context.SortSolution = buffer.EnableTemplate;
        if (context.PrintToolbar == -1)
        {
            buffer.ResolveTextFile(0, buffer.EnableTemplate + 1);
            return false;
        }
        int basePosition = context.PrintToolbar;
        int baseIndex = subtable.CloneActivity.LoadServer(buffer.AttachStream[basePosition].AllocatePartition);
        if (baseIndex == -1)
        {
            buffer.ResolveTextFile(basePosition, buffer.EnableTemplate + 1);
            return false;
        }
        RegistryAttribute markRecord = subtable.SearchDialog[markIndex];
        int markClass = markRecord.BuildStore;
        DirectoryStream baseAnchor = subtable.ExtractIcon(baseIndex, markClass);
        return OpenRegistry(context, markRecord, baseAnchor, subtable.EditMethod, basePosition);
    }

    /// <summary>
    /// Returns false only when the item and its predecessor both report QuoteDeployment and share a
    /// RemoveNetwork id. The item's nonzero component number must also be exactly one above the
    /// predecessor's, and the predecessor's DeleteOptions must be false. Position 0 always returns
    /// true.
    /// </summary>
    private bool IsBaseCandidate(ConfigCollection buffer, int position)
    {
        if (buffer.AttachStream[position].QuoteDeployment() && buffer.AttachStream[position].ExtractBookmark() != 0 && position != 0 && !buffer.AttachStream[position - 1].DeleteOptions() && buffer.AttachStream[position - 1].QuoteDeployment() && buffer.AttachStream[position].RemoveNetwork() == buffer.AttachStream[position - 1].RemoveNetwork() && buffer.AttachStream[position].ExtractBookmark() == buffer.AttachStream[position - 1].ExtractBookmark() + 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Computes the offset as base anchor point minus mark anchor point, each coordinate rounded,
    /// and stores how far back the base sits. Example: base (120.4, 30) and mark (20, 10) give 100
    /// and 20; a base at 3 with current position 5 stores -2.
    /// </summary>
    internal static bool OpenRegistry(ResourceResolver context, RegistryAttribute markRecord, DirectoryStream baseAnchor, int classCount, int basePosition)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int markClass = markRecord.BuildStore;
        DirectoryStream markAnchor = markRecord.RebuildBookmark;
        // A null anchor fails before anything in the buffer changes.
        if (baseAnchor == null)
        {
            return false;
        }
        // UpdatePane runs over the span from the base through the current item before the offsets
        // are written.
        buffer.UpdatePane(basePosition, buffer.EnableTemplate + 1);
        double markX;
        double markY;
        markAnchor.QuoteAssembly(context.UpdateTemplate, out markX, out markY);
        double baseX;
        double baseY;
        baseAnchor.QuoteAssembly(context.UpdateTemplate, out baseX, out baseY);
        MethodCollection placement = buffer.ChangeMenu();
        placement.ReduceGroup = (int)Math.Round(baseX - markX);
        placement.BatchBuildDatabase = (int)Math.Round(baseY - markY);
        placement.DisconnectFile = 1;
        placement.OpenRegistry = (short)(basePosition - buffer.EnableTemplate);
        buffer.sessionPosition |= 8;
        ConfigCollection target = buffer;
        int current = buffer.EnableTemplate;
        // Moving EnableTemplate past the current item lets processing continue with the next one.
        target.EnableTemplate = current + 1;
        return true;
    }
}
