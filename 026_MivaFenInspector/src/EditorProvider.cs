/*
 * Sets up a SolutionOptions over a SolutionList with fixed labels and hands out ToolboxLoader
 * objects bound to itself.
 */
namespace MivaFen.Inspector
{
	public class EditorProvider : SolutionOptions
	{
		private MenuItemTree managerEnabled;

		public EditorProvider(MenuItemTree lineAvailable)
		:base(new SolutionList())
		{
			this.managerEnabled = lineAvailable;
			this.addressAvailable = PaneLoader.categoryEnabled;
			this.lastPropStore = "Tool box";
			this.childVariable = "Component gallery";
			// Only this constructor feeds the two SelectionLoader values into the list; the
			// internal one skips this step and leaves managerEnabled null.
			this.TestOutline.ExtractOutline(SelectionLoader.versionHeader);
			this.TestOutline.ExtractOutline(SelectionLoader.categoryPosition);
		}

		internal EditorProvider(SolutionList lineAvailable)
		:base(lineAvailable)
		{
			this.addressAvailable = PaneLoader.categoryEnabled;
			this.lastPropStore = "Tool box";
			this.childVariable = "Component gallery";
		}

		internal SolutionList TestOutline
		{
			get
			{
				return this.CloneMenuItem as SolutionList;
			}
		}

		public MenuItemTree ExtractOutline
		{
			get
			{
				return this.managerEnabled;
			}
		}

		internal override MenuType DisposeGroup(double[] lineAvailable)
		{
			// The argument is ignored; each call returns a new loader over this provider.
			return new ToolboxLoader(this);
		}
	}
}
