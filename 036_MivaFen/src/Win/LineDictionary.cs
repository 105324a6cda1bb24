/*
 * Adjusts a pair of items: the current one and the next one the iterator reaches. For SearchSymbol
 * 1, it searches the current item's row of RegisterTemplate for an entry naming the second item's
 * id. It then applies that entry's values to either or both items through
 * FunctionCollection.InsertMethod.
 */
namespace MivaFen.Win;

internal class LineDictionary : ToolbarManager
{
    private ActionContext subtable;
    internal LineDictionary(ActionContext subtable) : base(ActivatorEditor.ConnectActivity(82550))
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int coverageIndex = subtable.OpenPath(buffer.QuoteDeployment().AllocatePartition);
        if (coverageIndex == -1)
        {
            return false;
        }
        if (subtable.SearchSymbol == 1)
        {
            return ApplyFormat1(context, coverageIndex);
        }
        if (subtable.SearchSymbol == 2)
        {
            return ApplyFormat2(context, coverageIndex);
        }
        return false;
    }

    private bool ApplyFormat1(ResourceResolver context, int coverageIndex)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        ConditionConverter iterator = context.RemoveAssistant;
        iterator.OpenRegistry(buffer.EnableTemplate);
        int[] failPosition = new int[1];
        // With no following item, the span up to the failing position goes to RebuildResource and
        // nothing is changed.
        if (!iterator.IncreaseSelection(failPosition))
        {
            buffer.RebuildResource(buffer.EnableTemplate, failPosition[0]);
            return false;
        }
        int secondPosition = iterator.FindTemplate;
        ClientToken[] pairSet = ((ConfigLayout)((object)subtable)).RegisterTemplate[coverageIndex];
        ClientToken pair = null;
        // Linear search; the first entry whose AllocateActivator equals the second item's id is
        // used.
        for (int index = 0; index < pairSet.Length; index++)
        {
            if (pairSet[index].AllocateActivator == buffer.AttachStream[secondPosition].AllocatePartition)
            {
                pair = pairSet[index];
                break;
            }
        }
        if (pair != null)
        {
            bool firstAdjusted = pair.ReplaceToolbar != null && FunctionCollection.InsertMethod(context, pair.ReplaceToolbar, buffer.ReplaceStream[buffer.EnableTemplate]);
            bool secondAdjusted = pair.IncreaseMenu != null && FunctionCollection.InsertMethod(context, pair.IncreaseMenu, buffer.ReplaceStream[secondPosition]);
            // If either value changed an item, the span covering both items goes to
            // RebuildResource.
            if (firstAdjusted || secondAdjusted)
            {
                buffer.RebuildResource(buffer.EnableTemplate, secondPosition + 1);
            }
            // When the entry carries a value for the second item, that item is consumed too and
            // processing resumes after the pair. Example: current 4 and second 5 give
            // EnableTemplate 6 with a second value, or 5 without.
            if (pair.IncreaseMenu != null)
            {
                secondPosition++;
                buffer.UpdatePane(buffer.EnableTemplate, secondPosition + 1);
            }
            buffer.EnableTemplate = secondPosition;
            return true;
        }
        // No entry matches this pair, so the span is reported and the call fails.
        buffer.RebuildResource(buffer.EnableTemplate, secondPosition + 1);
        return false;
    }

    private bool ApplyFormat2(ResourceResolver context, int coverageIndex)
    {
        return false;
    }
}
