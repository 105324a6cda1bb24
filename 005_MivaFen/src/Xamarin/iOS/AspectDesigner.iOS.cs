/*
 * Walks a position forward or backward through item arrays held in the options, asking a
 * MenuItemOptions state object to classify each item until one matches or the range ends. TestPage
 * must run first, because it stores the options, sets count and builds the state that every other
 * method uses. An optional levels array supplies a value to each check. A match advances its
 * index, and FormatPackage steps it back.
 */
using System;


namespace MivaFen.Xamarin.iOS
{
	
	internal class AspectDesigner
	{
		private BuilderOptions options;
		private MenuItemOptions state;
		private int[] levels;
		private int levelIndex;
		private int count;
		private int position;

		public AspectDesigner()
		{
		}
		/// <summary>
		/// The flag overrides several option values: it forces ExtractTreeNode on, turns
		/// ClearDockingPane on when OpenAssistant is set, and passes -1 to JoinToolbar instead of
		/// EnableDatabase.
		/// </summary>
		internal void TestPage(BuilderOptions options, bool flag)
		{
			this.options = options;
			this.count = this.options.RegisterActivity.EnableDatabase;
			// Levels are dropped on each setup, so ExtractTreeNode must be called again afterwards
			// to restore them.
			this.levels = null;

			this.state = new MenuItemOptions();
			this.state.ClearClient(null, null);
			this.state.SplitControl(this.options.CopyForm);
			this.state.ClearDockingPane((this.options.SaveSelection == 1) || (flag && this.options.OpenAssistant));
			this.state.ExtractTreeNode(flag || this.options.ReplaceVector);
			this.state.JoinToolbar((flag ? -1 : this.options.EnableDatabase));
			this.state.FormatPackage((this.options.SaveSelection == 0) && this.options.AddMenuItem);
			this.state.BatchBuildVector(0);
		}

		internal int JoinMenu
		{
			get
			{
				return this.position;
			}
		}
		internal void AddMemory(int value)
		{
			this.state.SplitControl (value);
		}

		internal void ClearDockingPane(MenuItemOptions.PluginLayout layout, object data)
		{
			this.state.ClearClient (layout, data);
		}

		internal void ExtractTreeNode(int[] values, int index)
		{
			this.levels = values;
			this.levelIndex = index;
		}

		/// <summary>
		/// Also reloads count. The tree node's byte goes to the state only when position equals
		/// AddMenuItem, otherwise zero.
		/// </summary>
		internal void SplitControl(int position)
		{
			this.position = position;
			this.count = this.options.RegisterActivity.EnableDatabase;
			this.state.BatchBuildVector(((position == this.options.RegisterActivity.AddMenuItem) ? this.options.RegisterActivity.RegisterTreeNode().RegisterActivity : (byte)0));
		}

		internal void JoinToolbar(int position)
		{
			this.position = position;
		}

		internal void FormatPackage()
		{
			this.RegisterActivity();
		}

		internal MenuItemOptions.SymbolStack BatchBuildVector(ProjectService item)
		{
			return this.state.PublishProject (this.options, item);
		}

		/// <summary>
		/// Combines the two state results into one step outcome. A syncObjectCollection status
		/// skips the item. A syncObjectCollection deploy result, or urlCount with a wrapperHeader
		/// status, is a match. Otherwise a wrapperHeader status stops the scan, and anything else
		/// skips.
		/// </summary>
		internal ViewInfo ClearClient(ProjectService item)
		{
			var status = this.state.PublishProject (this.options, item);
			if (status == MenuItemOptions.SymbolStack.syncObjectCollection)
			{
				return ViewInfo.urlCount;
			}
			var result = this.state.DeployToolbar(item, this.PublishTemplate());
			if ((result == MenuItemOptions.LineLoader.syncObjectCollection) || ((result == MenuItemOptions.LineLoader.urlCount) && (status == MenuItemOptions.SymbolStack.wrapperHeader)))
			{
				return ViewInfo.wrapperHeader;
			}
			return (status == MenuItemOptions.SymbolStack.wrapperHeader) ? ViewInfo.syncObjectCollection : ViewInfo.urlCount;
		}

		internal bool DeployToolbar(int[] result)
		{
			// Visits the positions after the current one up to count - 1. For example, position 2
			// with count 5 checks 3 and 4, and if neither stops the scan, result[0] becomes 5.
			int last = this.count - 1;
			while (this.position < last)
			{
				this.position++;
				switch (this.ClearClient(this.options.RegisterActivity.ListEditor[this.position]))
				{
				case ViewInfo.wrapperHeader:
					this.CloseMenuItem();
					return true;
				case ViewInfo.syncObjectCollection:
					if (result != null)
					{
						// Reports the index just after the stopping item, and position stays on
						// that item.
						result[0] = this.position + 1;
					}
					return false;
				case ViewInfo.urlCount:break;
				}
			}
			if (result != null)
			{
				result[0] = this.count;
			}
			return false;
		}

		internal bool PublishProject(int[] result)
		{
			const int first = 0;
			
			while (this.position > first)
			{
				this.position--;
				switch (this.ClearClient(this.options.RegisterActivity.OpenAssistant[this.position]))
				{
				case ViewInfo.wrapperHeader:

					this.CloseMenuItem();
					return true;
				case ViewInfo.syncObjectCollection:
					if (result != null)
					{
						// Writes the index before the stopping item, clamped at zero: stopping at
						// position 2 gives 1, and stopping at 0 gives 0.
						result[0] = Math.Max(1, this.position) - 1;
					}
					return false;
				case ViewInfo.urlCount:break;
				}
			}
			if (result != null)
			{
				result[0] = 0;
			}
			return false;
		}

		internal int PublishTemplate()
		{
			if (this.levels != null)
			{
				// Without levels every check uses 0. With levels, the current entry is read at
				// levelIndex, which matches move forward.
				return levels[this.levelIndex];
			}
			return 0;
		}

		internal void CloseMenuItem()
		{
			if (this.levels != null)
			{
				this.levelIndex++;
			}
		}

		internal void RegisterActivity()
		{
			if (this.levels != null)
			{
				this.levelIndex--;
			}
		}

		internal enum ViewInfo
		{
			wrapperHeader,
			syncObjectCollection,
			urlCount,
		}
	}
}
