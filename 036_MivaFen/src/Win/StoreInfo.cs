/*
 * Runs class-based rules. The current item's class from ExtractConfig picks a rule set from
 * OrderSolution. ContextSerializer then compares each sequence position by class, using LoadAddin,
 * ExtractConfig and DeleteRegistry as the class sources for the three sequences.
 */
namespace MivaFen.Win;

internal class StoreInfo : ConfigType
{
    private SolutionCollection subtable;
    internal StoreInfo(SolutionCollection subtable)
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        // Items outside the subtable's EnableTreeNode set are rejected before any class is looked
        // up.
        if (!subtable.EnableTreeNode(context.DisposeSymbol.QuoteDeployment().AllocatePartition))
        {
            return false;
        }
        ConfigType.ContextSerializer matcher = new ConfigType.ContextSerializer();
        ServerAttribute matchers = new ServerAttribute(matcher, subtable.LoadAddin, matcher, subtable.ExtractConfig, matcher, subtable.DeleteRegistry);
        int classIndex = subtable.ExtractConfig.ExtractAspect(context.DisposeSymbol.QuoteDeployment().AllocatePartition);
        // A class number past the end of OrderSolution fails rather than throwing.
        if (classIndex >= subtable.OrderSolution.Length)
        {
            return false;
        }
        Aspect[] rules = subtable.OrderSolution[classIndex];
        return ApplyRules(rules, context, matchers);
    }

    /// <summary>
    /// The first matching rule wins, and later rules in the set are not tried.
    /// </summary>
    private bool ApplyRules(Aspect[] rules, ResourceResolver context, ServerAttribute matchers)
    {
        for (int index = 0; index < rules.Length; index++)
        {
            if (ChangePlugin(context, rules[index].BatchBuildNetwork.Length, rules[index].BatchBuildNetwork, 0, rules[index].SaveForm, rules[index].SaveForm.Length, rules[index].UnregisterTextFile, rules[index].UnregisterTextFile.Length, rules[index].ExitPartition, matchers))
            {
                return true;
            }
        }
        return false;
    }
}
