/*
 * Decides whether a context matches rules held in a DatabaseType table. QuoteTemplate first tests
 * the context's DisconnectFunction value with BatchBuildStub. It then uses ShowDomain.EnablePane
 * on the same value to choose one row of CloneFunction, and OpenContext tries that row's
 * CommandLoader rules in order. Every DisposeStub call gets a ToolbarContext that pairs one
 * QueueResolver with the table's SaveAction, ShowDomain and FormatMenu.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
	internal class ControlOptions : AssemblyService {
		
		private DatabaseType table;
		
		internal ControlOptions(DatabaseType table) {
			this.table = table;
		}
		
		public override bool QuoteTemplate(BookmarkOptions context) {
			DockingPaneConverter.ToolboxSerializer resolver;
			object firstValue;
			DockingPaneConverter.ToolboxSerializer second;
			object secondValue;
			DockingPaneConverter.ToolboxSerializer third;
			object thirdValue;
			ToolbarContext toolbarContext;
			int index;
			CommandLoader[] rules;
			bool result;
			if ((this.table.BatchBuildStub(context.ListAssistant.CloneQueue().DisconnectFunction) == false)) {
				return false;
			}
			resolver = new AssemblyService.QueueResolver();
			firstValue = this.table.SaveAction;
			second = resolver;
			secondValue = this.table.ShowDomain;
			third = resolver;
			thirdValue = this.table.FormatMenu;
			toolbarContext = new MivaFen.Xamarin.iOS.ToolbarContext((resolver), firstValue, second, secondValue, third, thirdValue );
			index = this.table.ShowDomain.EnablePane(context.ListAssistant.CloneQueue().DisconnectFunction);
			// An index at or past the end of CloneFunction means there is no row for this value,
			// so the match fails instead of throwing.
			if ((index >= this.table.CloneFunction.Length)) {
				return false;
			}
			rules = this.table.CloneFunction[index];
			result = this.OpenContext(rules, context, toolbarContext);
			return result;
		}
		
		private bool OpenContext(CommandLoader[] rules, BookmarkOptions context, ToolbarContext toolbarContext) {
			// The first rule whose DisposeStub call returns true wins and later rules are not
			// tried; an empty row returns false.
			for (int i = 0; (i < rules.Length); i = (i + 1)) {
				CommandLoader rule = rules[i];
				bool matched = this.DisposeStub(context, rule.CloseAssistant.Length, rule.CloseAssistant, 0, rule.ChangeContext, rule.ChangeContext.Length, rule.PublishToolbar, rule.PublishToolbar.Length, rule.ChangePath, toolbarContext);
				if (matched) {
					return true;
				}
			}
			return false;
		}
    }
}
