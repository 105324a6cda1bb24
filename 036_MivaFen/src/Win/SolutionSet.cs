/*
 * Attaches the current item to the preceding item when both ids are listed, placing it through
 * FormTree.OpenRegistry. The iterator starts at the current position with bits 2, 4 and 8 of
 * context.SortControl cleared. The item it reaches must report DeleteOptions true.
 */
namespace MivaFen.Win;
internal class SolutionSet : ToolbarManager
{
    private DockingPaneProvider subtable;
    internal SolutionSet(DockingPaneProvider subtable) : base(ActivatorEditor.ConnectActivity(82509))
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        ConfigCollection buffer = context.DisposeSymbol;
        int firstMarkIndex = subtable.ViewMenu.LoadServer(buffer.QuoteDeployment().AllocatePartition);
        if (firstMarkIndex == -1)
        {
            return false;
        }
        ConditionConverter iterator = context.RemoveAssistant;
        iterator.OpenRegistry(buffer.EnableTemplate);
        iterator.SelectDisk(context.SortControl & ~14);
        int[] failPosition = new int[1];
        if (!iterator.ConnectMemory(failPosition))
        {
            buffer.ResolveTextFile(failPosition[0], buffer.EnableTemplate + 1);
            return false;
        }
        if (!buffer.AttachStream[iterator.FindTemplate].DeleteOptions())
        {
            buffer.ResolveTextFile(iterator.FindTemplate, buffer.EnableTemplate + 1);
            return false;
        }
        int previousPosition = iterator.FindTemplate;
        int currentLigature = buffer.QuoteDeployment().RemoveNetwork();
        int previousLigature = buffer.AttachStream[previousPosition].RemoveNetwork();
        int currentComponent = buffer.QuoteDeployment().ExtractBookmark();
        int previousComponent = buffer.AttachStream[previousPosition].ExtractBookmark();
        bool attachable = false;
        // The two items may be joined when neither has a RemoveNetwork id, or when they share one
        // and the same component number. They may also be joined when the ids differ and either
        // item has an id with component 0. Example: ids 7 and 7 with components 1 and 2 are
        // rejected.
        if (currentLigature == previousLigature)
        {
            if (currentLigature == 0)
            {
                attachable = true;
            }
            else if (currentComponent == previousComponent)
            {
                attachable = true;
            }
        }
        else if ((currentLigature > 0 && currentComponent == 0) || (previousLigature > 0 && previousComponent == 0))
        {
            attachable = true;
        }
        // Each failure passes the span from the previous position through the current item to
        // ResolveTextFile.
        if (!attachable)
        {
            buffer.ResolveTextFile(iterator.FindTemplate, buffer.EnableTemplate + 1);
            return false;
        }
        int secondMarkIndex = subtable.FindAssembly.LoadServer(buffer.AttachStream[previousPosition].AllocatePartition);
        if (secondMarkIndex == -1)
        {
            buffer.ResolveTextFile(iterator.FindTemplate, buffer.EnableTemplate + 1);
            return false;
        }
        RegistryAttribute markRecord = subtable.ListAddin[firstMarkIndex];
        int markClass = markRecord.BuildStore;
        DirectoryStream secondMarkAnchor = subtable.FindWindow(secondMarkIndex, markClass);
        // The length of the first SplitPackage row is passed as the class count, and the previous
        // position becomes the base.
        return FormTree.OpenRegistry(context, markRecord, secondMarkAnchor, subtable.SplitPackage[0].Length, previousPosition);
    }
}
