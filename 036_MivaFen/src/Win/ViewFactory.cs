/*
 * Runs the single rule held directly in the subtable, where each sequence position has its own set
 * tested by a DiskStack. DisconnectMemory and SelectSolution both use BatchBuildDirectory for
 * input, RegisterDisk for backtrack and RemoveStub for lookahead. The three overrides build the
 * same matchers for callers in the base class.
 */
namespace MivaFen.Win;

internal class ViewFactory : ConfigType
{
    private AssistantDictionary subtable;
    internal ViewFactory(AssistantDictionary subtable)
    {
        this.subtable = subtable;
    }

    public override bool DisconnectMemory(CommandAttribute command)
    {
        ConfigType.DiskStack input = new ConfigType.DiskStack(subtable.BatchBuildDirectory);
        ServerAttribute matchers = new ServerAttribute(new ConfigType.DiskStack(subtable.RegisterDisk), null, input, null, new ConfigType.DiskStack(subtable.RemoveStub), null);
        // With command.FindComponent set, this matches only when RegisterDisk and RemoveStub are
        // both empty.
        return ConnectMemory(command, subtable.BatchBuildDirectory.Length - 1, input.OrderDockingPane, 1, subtable.RegisterDisk.Length, subtable.RemoveStub.Length, subtable.ExitPartition, matchers);
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        if (!subtable.EnableTreeNode(context.DisposeSymbol.QuoteDeployment().AllocatePartition))
        {
            return false;
        }
        // The current item is screened by EnableTreeNode above, so input matching starts at slot 1
        // and covers the remaining Length - 1 slots.
        ConfigType.DiskStack input = new ConfigType.DiskStack(subtable.BatchBuildDirectory);
        ConfigType.DiskStack backtrack = new ConfigType.DiskStack(subtable.RegisterDisk);
        ConfigType.DiskStack lookahead = new ConfigType.DiskStack(subtable.RemoveStub);
        ServerAttribute matchers = new ServerAttribute(backtrack, null, input, null, lookahead, null);
        return ChangePlugin(context, subtable.BatchBuildDirectory.Length - 1, input.OrderDockingPane, 1, backtrack.OrderDockingPane, subtable.RegisterDisk.Length, lookahead.OrderDockingPane, subtable.RemoveStub.Length, subtable.ExitPartition, matchers);
    }

    protected override ActivatorCollection.SolutionQueue GenerateToolbar()
    {
        return new ConfigType.DiskStack(subtable.BatchBuildDirectory);
    }

    protected override ActivatorCollection.SolutionQueue FindTemplate()
    {
        return new ConfigType.DiskStack(subtable.RemoveStub);
    }

    protected override ActivatorCollection.SolutionQueue SelectDisk()
    {
        return new ConfigType.DiskStack(subtable.RegisterDisk);
    }
}
