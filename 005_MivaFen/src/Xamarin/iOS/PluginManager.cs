namespace MivaFen.Xamarin.iOS
{
	internal class PluginManager : ComponentToken
	{
		private ConnectionList filterInitialized;

        internal PluginManager(ConnectionList sessionCount)
        {
            this.filterInitialized = sessionCount;
        }

        public override bool DisposeDialog(MenuItemInfo sessionCount)
        {
            // Looks up the group for the item at the current position; -1 means no candidate
            // sequences exist for it.
            int hashCode = this.filterInitialized.ShowVector.FormatGroup(sessionCount.BatchBuildAction[sessionCount.LoadDialog]);
            if (hashCode == -1)
            {
                return false;
            }
            DiskHelper[] array = this.filterInitialized.InsertProject[hashCode];
            for (int i = 0; i < array.Length; i++)
            {
                if (this.EditDevice(sessionCount, array[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private bool EditDevice(MenuItemInfo sessionCount, DiskHelper activePath)
		{
			// A candidate matches only if its component count plus the leading item equals the
			// input length.
			if (sessionCount.FindClient != activePath.CheckDockingPane.Length + 1)
			{
				return false;
			}
			int i = 1;
			while (i < sessionCount.FindClient)
			{
				// Input index i is compared with candidate index i - 1, because input slot 0 holds
				// the leading item.
				if (sessionCount.BatchBuildAction[i] != activePath.CheckDockingPane[i - 1])
				{
					return false;
				}
				i++;
			}
			return true;
		}
		public override bool EnableToolbar(AssistantConverter sessionCount)
		{
			SelectionList selection = sessionCount.EnableAction.ReplaceWindow();
			int hashCode = filterInitialized.ShowVector.FormatGroup(selection.NavigateEditor);
			DiskHelper[] array = filterInitialized.InsertProject[hashCode];
			for (int i = 0; i < array.Length; i++)
			{
				if (this.BuildSymbol(sessionCount, array[i]))
				{
					return true;
				}
			}
			return false;
		}
		private bool BuildSymbol(AssistantConverter sessionCount, DiskHelper activePath)
		{
			// An empty component list needs no matching, so the entry is replaced directly and
			// counts as applied.
			if (activePath.CheckDockingPane.Length == 0)
			{
				sessionCount.ClearPackage(activePath.FormatXmlFile);
				return true;
			}
			// Receives one extra value from the matcher; it is passed on to RebuildSelection as
			// parentFilter.
			int[] array = new int[1];
			int num = 0;
			// Position buffer for matched entries, with room for 64 slots; slot 0 is the first
			// entry and slot i + 1 the i-th component.
			int[] array2 = new int[64];
			if (!DialogConverter.BatchBuildReference(sessionCount, activePath.CheckDockingPane.Length, activePath.CheckDockingPane, 0, new DialogConverter.OutlineSite(), null, ref num, array2, array))
			{
				// When matching fails, num is still passed to PublishEditor along with the current
				// position.
				sessionCount.EnableAction.PublishEditor(sessionCount.EnableAction.NavigateToolbar, num);
				return false;
			}
			bool result = this.RebuildSelection(sessionCount, activePath.CheckDockingPane.Length, array2, num, activePath.FormatXmlFile, array[0]);
			return true;
		}
		private bool RebuildSelection(AssistantConverter sessionCount, int activePath, int[] filterInitialized, int parentQuery, int optionsCollection, int parentFilter)
		{
			SymbolLayout layout = sessionCount.EnableAction;
			layout.TestBookmark(layout.NavigateToolbar, parentQuery);
			bool flag = layout.BuildSymbol[filterInitialized[0]].SaveTextFile();
			bool flag2 = layout.BuildSymbol[filterInitialized[0]].DisconnectDialog();
			for (int i = 0; i < activePath; i++)
			{
				if (!layout.BuildSymbol[filterInitialized[i + 1]].DisconnectDialog())
				{
					flag = false;
					flag2 = false;
					break;
				}
			}
			// flag3 is set only when the loop found a component whose DisconnectDialog was false,
			// or when both checks on the first entry were already false.
			bool flag3 = !flag && !flag2;
			SelectionList selectionList = layout.ReplaceWindow();
			int num = flag3 ? 4 : 0;
			// Only the low three bits are kept, giving a value from 0 to 7.
			int num2 = flag3 ? (layout.DisconnectView() & 7) : 0;
			int num3 = selectionList.QuoteDeployment();
			int num4 = selectionList.ReplaceFile();
			int num5 = num4;
			if (flag3)
			{
				selectionList.HideActivity(num2, parentFilter);
				if (selectionList.CopyToolbox() == 12)
				{
					selectionList.CheckFunction(7);
				}
			}
			sessionCount.DetachMethod(optionsCollection, num);
			for (int j = 0; j < activePath; j++)
			{
				selectionList = layout.ReplaceWindow();
				// Advances past entries lying between matched components until the next matched
				// position is reached.
				while (layout.NavigateToolbar < filterInitialized[j + 1])
				{
					if (flag3)
					{
						int num6 = selectionList.NavigateDrive();
						if (num6 == 0)
						{
							num6 = num4;
						}
						// Example: with num5 = 10, num4 = 3 and num6 = 5, the result is 10 - 3 + 3
						// = 10; Min keeps the offset within the current entry's span.
						int num7 = num5 - num4 + System.Math.Min(num6, num4);
						selectionList.RemovePackage(num2, num7);
					}
					bool flag4 = layout.HideActivity();
					selectionList = layout.ReplaceWindow();
				}
				num3 = selectionList.QuoteDeployment();
				num4 = selectionList.ReplaceFile();
				num5 += num4;
				layout.NavigateToolbar++;
			}
			if (!flag2 && num3 != 0)
			{
				// Carries the updated attachment data forward to the entries that follow, stopping
				// at the first one with a different value or a zero offset.
				for (int k = layout.NavigateToolbar; k < layout.RebuildSelection; k++)
				{
					if (num3 != layout.BuildSymbol[k].QuoteDeployment())
					{
						break;
					}
					int num8 = layout.BuildSymbol[k].NavigateDrive();
					if (num8 == 0)
					{
						break;
					}
					int num9 = num5 - num4 + System.Math.Min(num8, num4);
					layout.BuildSymbol[k].RemovePackage(num2, num9);
				}
			}
			return true;
		}
	}
}
