/*
 * Replaces the matched current item with the sequence stored at its coverage index in OrderConfig.
 */
namespace MivaFen.Uwp
{
	class OptionsLayout : MenuItemProvider
	{
		ProjectLayout subtable;

		internal OptionsLayout(ProjectLayout subtable)
		{
			this.subtable = subtable;
		}

		public override bool ExitAssembly(DialogSite context)
		{
			// Only a one-item context whose item is covered is accepted.
			if (context.PrintActivity == 1)
			{
				return subtable.ShowComponent.EditDatabase(context.PublishFile[0]);
			}
			return false;
		}

		public override bool GenerateServer(DiskTree context)
		{
			int coverageIndex = subtable.ShowComponent.CopyComponent(context.EnableControl.ConnectPage().DeleteGroup);
			if (coverageIndex == -1)
			{
				return false;
			}
			return ApplySequence(context, subtable.OrderConfig[coverageIndex]);
		}

		private bool ApplySequence(DiskTree context, int[] substitutes)
		{
			int count = substitutes.Length;
			// One substitute replaces the item in place and none removes it through CheckAction;
			// longer sequences are written item by item.
			if (count == 1)
			{
				context.FreeSymbol(substitutes[0]);
				return true;
			}
			if (count == 0)
			{
				context.EnableControl.CheckAction();
				return true;
			}
			// Each output gets flags 2 when CloseOptions holds, and is numbered by OrderTreeNode
			// unless ExtractIcon is already nonzero.
			int flags = context.EnableControl.ConnectPage().CloseOptions() ? 2 : 0;
			int ligatureId = context.EnableControl.ConnectPage().ExtractIcon();
			for (int i = 0; i < count; i++)
			{
				if (ligatureId == 0)
				{
					context.EnableControl.ConnectPage().OrderTreeNode(i);
				}
				context.DeleteQueue(substitutes[i], flags);
			}
			context.EnableControl.ViewAddin();
			return true;
		}
	}
}
