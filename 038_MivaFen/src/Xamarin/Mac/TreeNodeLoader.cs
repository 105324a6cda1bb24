namespace MivaFen.Xamarin.Mac
{
	internal class TreeNodeLoader : ToolbarManager
	{
		private SelectionEditor editor;

		internal TreeNodeLoader(SelectionEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// Finds the lookup index for the current item's ExtractAssistant and returns false when it
		/// is -1 or outside FreeDrive; otherwise the entries at that index are tried in turn.
		/// </summary>
		public override bool RemoveLine(IconSet iconSet)
		{
			int index = editor.AttachGroup.PrintPackage(iconSet.UpdateStore.ToggleMethod().ExtractAssistant);
			if (index == -1)
			{
				return false;
			}
			EmulatorHelper.ServerQueue queue = new EmulatorHelper.ServerQueue();
			// The same ServerQueue fills all three list slots, each with a null state.
			MemoryFactory factory = new MemoryFactory(queue, null, queue, null, queue, null);
			if (index >= editor.FreeDrive.Length)
			{
				return false;
			}
			EmulatorAttribute[] entries = editor.FreeDrive[index];
			return UpdateStore(entries, iconSet, factory);
		}

		private bool UpdateStore(EmulatorAttribute[] entries, IconSet iconSet, MemoryFactory factory)
		{
			// Returns true at the first entry for which RebuildIcon succeeds, passing its
			// ClearIcon, Navigate and SortXmlFile arrays with their lengths; an empty entry array
			// gives false.
			for (int i = 0; i < entries.Length; i++)
			{
				if (RebuildIcon(iconSet, entries[i].ClearIcon.Length, entries[i].ClearIcon, 0, entries[i].Navigate, entries[i].Navigate.Length, entries[i].SortXmlFile, entries[i].SortXmlFile.Length, entries[i].AttachCondition, factory))
				{
					return true;
				}
			}
			return false;
		}
	}
}
