/*
 * Applies one value to the current item through FunctionCollection.InsertMethod and moves past it.
 * SearchSymbol 1 uses the single LoadDrive value for every covered item, and SearchSymbol 2 picks
 * from DetachVector by coverage index. Any other SearchSymbol, or an id not covered, changes
 * nothing.
 */
namespace MivaFen.Win;

internal class MenuCollection : ToolbarManager
{
    private PageDictionary subtable;
    internal MenuCollection(PageDictionary subtable) : base(ActivatorEditor.ConnectActivity(82579))
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int coverageIndex = subtable.CheckAssistant.LoadServer(buffer.QuoteDeployment().AllocatePartition);
        if (coverageIndex == -1)
        {
            return false;
        }
        if (subtable.SearchSymbol == 1)
        {
            return ApplyFormat1(context);
        }
        if (subtable.SearchSymbol == 2)
        {
            return ApplyFormat2(context, coverageIndex);
        }
        return false;
    }

    private bool ApplyFormat1(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        TemplateDictionary value = ((DockingPaneTable)((object)subtable)).LoadDrive;
        bool adjusted = FunctionCollection.InsertMethod(context, value, buffer.ReplaceStream[buffer.EnableTemplate]);
        // Succeeds and advances whether or not InsertMethod reported an adjustment.
        buffer.EnableTemplate++;
        return true;
    }

    private bool ApplyFormat2(ResourceResolver context, int coverageIndex)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        MemoryLayout format = (MemoryLayout)((object)subtable);
        // An index past the end of DetachVector fails instead of throwing.
        if (coverageIndex >= format.DetachVector.Length)
        {
            return false;
        }
        TemplateDictionary value = format.DetachVector[coverageIndex];
        bool adjusted = FunctionCollection.InsertMethod(context, value, buffer.ReplaceStream[buffer.EnableTemplate]);
        buffer.EnableTemplate++;
        return true;
    }
}
