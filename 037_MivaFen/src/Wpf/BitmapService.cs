/*
 * Finds the current glyph's ListCondition in subtable.EditPackage and uses the returned index to
 * pick a FormCollection array from AttachMemory. It tries each rule in order through the inherited
 * CleanContext and stops at the first that applies. A -1 index, or one past AttachMemory, returns
 * false.
 */
namespace MivaFen.Wpf
{
	class BitmapService : QueueToken
	{
		SelectionEditor subtable;

		internal BitmapService(SelectionEditor subtable)
			: base()
		{
			this.subtable = subtable;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			int coverageIndex = this.subtable.EditPackage.RegisterSolution(context.CleanBuilder.ListStream().ListCondition);

			if (coverageIndex == -1)
				return false;

			DriveTree.TextFileResolver matcher = new DriveTree.TextFileResolver();

			TemplateCollection matchers = new TemplateCollection(matcher, null, matcher, null, matcher, null);

			if (coverageIndex >= this.subtable.AttachMemory.Length)
				return false;

			FormCollection[] rules = this.subtable.AttachMemory[coverageIndex];

			return this.ApplyRuleSet(rules, context, matchers);
		}

		private bool ApplyRuleSet(FormCollection[] rules, RegistryEventArgs context, TemplateCollection matchers)
		{
			for (int i = 0; i < rules.Length; i++)
			{
				// Rule i supplies ShowTemplate as the input, starting at offset 0, ClosePage as
				// backtrack, ReduceMemory as lookahead and ExitCommand as the lookup records, in
				// the parameter order of QueueToken.CleanContext.
				if (CleanContext(context, rules[i].ShowTemplate.Length, rules[i].ShowTemplate, 0, rules[i].ClosePage, rules[i].ClosePage.Length, rules[i].ReduceMemory, rules[i].ReduceMemory.Length, rules[i].ExitCommand, matchers))
				{
					return true;
				}
			}

			return false;
		}
	}
}
