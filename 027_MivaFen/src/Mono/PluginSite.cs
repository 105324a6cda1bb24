/*
 * Applies a rule-set context rule: the current glyph's coverage index selects a set of rules, and
 * the first rule whose sequences match through CloseDisk succeeds.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class PluginSite : LineTree
	{
		private AssistantAttribute subtable;

		internal PluginSite(AssistantAttribute subtable)
		{
			this.subtable = subtable;
		}

		public override bool ClearSymbol(RegistryStream context)
		{
			int coverageIndex = subtable.ViewMemory.CloseAddin(context.JoinContext.BatchBuildActivity().AttachMethod);
			if (coverageIndex == -1)
			{
				return false;
			}

			StoreResolver.StubManager matcher = new StoreResolver.StubManager();
			// One StubManager serves as backtrack, input and lookahead matcher alike.
			MemoryType matchers = new MemoryType(matcher, null, matcher, null, matcher, null);

			// A coverage index with no matching rule set fails rather than throwing.
			if (coverageIndex >= subtable.AddAspect.Length)
			{
				return false;
			}
			NodeSerializer[] ruleSet = subtable.AddAspect[coverageIndex];
			return AllocateTextFile(ruleSet, context, matchers);
		}

		private bool AllocateTextFile(NodeSerializer[] rules, RegistryStream context, MemoryType matchers)
		{
			for (int i = 0; i < rules.Length; i++)
			{
				// Unlike MethodType, input matching here starts at index 0 with the rule's full
				// input length.
				if (CloseDisk(context, rules[i].FindAssistant.Length, rules[i].FindAssistant, 0, rules[i].ResolveAssistant, rules[i].ResolveAssistant.Length, rules[i].DeleteNode, rules[i].DeleteNode.Length, rules[i].ListPlugin, matchers))
				{
					return true;
				}
			}
			return false;
		}
	}
}
