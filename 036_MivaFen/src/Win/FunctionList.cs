/*
 * Runs the rule set chosen by the current item's coverage index and tries rules in order until one
 * matches through ConfigType.ChangePlugin. A single ReferenceDictionary instance serves as the
 * matcher for all three sequences, with no extra data.
 */
namespace MivaFen.Win;

internal class FunctionList : ConfigType
{
    private ControlStack subtable;
    internal FunctionList(ControlStack subtable)
    {
        this.subtable = subtable;
    }

    public override bool SelectSolution(ResourceResolver context)
    {
        int coverageIndex = subtable.CheckAssistant.LoadServer(context.DisposeSymbol.QuoteDeployment().AllocatePartition);
        if (coverageIndex == -1)
        {
            return false;
        }
        ActivatorCollection.ReferenceDictionary matcher = new ActivatorCollection.ReferenceDictionary();
        ServerAttribute matchers = new ServerAttribute(matcher, null, matcher, null, matcher, null);
        // A coverage index past the end of ConnectCondition yields no match instead of an
        // exception.
        if (coverageIndex >= subtable.ConnectCondition.Length)
        {
            return false;
        }
        ResourceTable[] rules = subtable.ConnectCondition[coverageIndex];
        return ApplyRules(rules, context, matchers);
    }

    /// <summary>
    /// The first matching rule wins, and the rest are not tried. Input matching starts at index 0
    /// of each rule's BatchBuildNetwork.
    /// </summary>
    private bool ApplyRules(ResourceTable[] rules, ResourceResolver context, ServerAttribute matchers)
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
