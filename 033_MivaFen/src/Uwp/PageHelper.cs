/*
 * Handles the rule sets of format 1. The current item's coverage index selects a list of rules,
 * and the first rule whose input, backtrack and lookahead all match through CopyDevice is applied.
 */
namespace MivaFen.Uwp
{
	class PageHelper : DomainInvoker
	{
		DeploymentFactory subtable;

		internal PageHelper(DeploymentFactory subtable)
		{
			this.subtable = subtable;
		}

		public override bool GenerateServer(DiskTree context)
		{
			int ruleSetIndex = subtable.ShowComponent.CopyComponent(context.EnableControl.ConnectPage().DeleteGroup);
			if (ruleSetIndex == -1)
			{
				return false;
			}
			DatabaseFactory.MenuFactory matcher = new DatabaseFactory.MenuFactory();
			// One MenuFactory matcher serves backtrack, input and lookahead, each with null data.
			ReferenceService matchers = new ReferenceService(matcher, null, matcher, null, matcher, null);
			// An index with no rule set fails the lookup.
			if (ruleSetIndex >= subtable.SplitMemory.Length)
			{
				return false;
			}
			VectorLayout[] rules = subtable.SplitMemory[ruleSetIndex];
			return ApplyRuleSet(rules, context, matchers);
		}

		private bool ApplyRuleSet(VectorLayout[] rules, DiskTree context, ReferenceService matchers)
		{
			for (int i = 0; i < rules.Length; i++)
			{
				if (CopyDevice(context, rules[i].BatchBuildDatabase.Length, rules[i].BatchBuildDatabase, 0, rules[i].HideDirectory, rules[i].HideDirectory.Length, rules[i].ProcessEmulator, rules[i].ProcessEmulator.Length, rules[i].ExitPlugin, matchers))
				{
					return true;
				}
			}
			return false;
		}
	}
}
