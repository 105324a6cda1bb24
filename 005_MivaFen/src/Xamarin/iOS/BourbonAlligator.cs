/*
 * Two helpers live here. MethodDictionary checks whether a selection's first entry and one chosen
 * component can be matched, and if so hands both to ActivityConverter.ReduceOptions. Every failure
 * after the factory step calls ReplaceClient and returns false. DockingPaneLoader is a
 * fixed-capacity stack of integer pairs: EnableDialog pushes, SaveMenu pops, and RemoveProject
 * reads by offset from the top.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class MethodDictionary : FunctionCollection
	{
		/// <summary>
		/// Shared PackageSet that supplies both index lookups, the context table and the picture
		/// allocation.
		/// </summary>
		PackageSet versionAvailable;

		internal MethodDictionary(PackageSet versionAvailable)
			: base(ActivatorSettings.TestAction(82508))
		{
			this.versionAvailable = versionAvailable;
		}

		public override bool RemoveProject(DirectorySet versionAvailable)
		{
			SelectionToken selection = versionAvailable.UncheckPlugin;
			// RebuildVector returns -1 when the first entry cannot be resolved, so nothing has
			// changed yet and false is returned directly.
			int firstIndex = this.versionAvailable.EditStream.RebuildVector(selection.ConnectDockingPane().ResolveLine);
			if (firstIndex == -1)
				return (false);
			PaneFactory factory = versionAvailable.DeleteForm;
			factory.ReduceOptions(selection.UnregisterDialog);
			// The mask -15 clears bits 1 to 3 of CopyFile, so 15 becomes 1 and 16 stays 16.
			factory.ChangeIcon(versionAvailable.CopyFile & -15);
			int[] failedIndex = new int[1];
			// On failure, UnregisterBitmap writes into failedIndex[0] the index that ReplaceClient
			// then uses.
			if (!factory.UnregisterBitmap(failedIndex))
			{
				selection.ReplaceClient(failedIndex[0], selection.UnregisterDialog + 1);
				return (false);
			}
			if (!selection.GenerateMenuItem[factory.EnableComponent].OpenProject())
			{
				selection.ReplaceClient(factory.EnableComponent, selection.UnregisterDialog + 1);
				return (false);
			}
			int componentIndex = factory.EnableComponent;
			int firstCount = selection.ConnectDockingPane().ExtractPlugin();
			int secondCount = selection.GenerateMenuItem[componentIndex].ExtractPlugin();
			int firstSize = selection.ConnectDockingPane().UpdateImage();
			int secondSize = selection.GenerateMenuItem[componentIndex].UpdateImage();
			bool compatible = false;
			// The pair is compatible when both counts are zero, or when the counts and sizes are
			// equal. With differing counts, it is compatible only if a side with a positive count
			// has size zero, for example counts 2 and 3 with sizes 0 and 8.
			if (firstCount == secondCount)
			{
				if (firstCount == 0)
					compatible = true;
				else if (firstSize == secondSize)
					compatible = true;
			}
			else
			{
				if ((firstCount > 0 && firstSize == 0) || (secondCount > 0 && secondSize == 0))
					compatible = true;
			}
			if (!compatible)
			{
				selection.ReplaceClient(factory.EnableComponent, selection.UnregisterDialog + 1);
				return (false);
			}
			int secondIndex = this.versionAvailable.AllocateMemory.RebuildVector(selection.GenerateMenuItem[componentIndex].ResolveLine);
			if (secondIndex == -1)
			{
				selection.ReplaceClient(factory.EnableComponent, selection.UnregisterDialog + 1);
				return (false);
			}
			DockingPaneContext context = this.versionAvailable.UnregisterEmulator[firstIndex];
			int viewIndex = context.PublishView;
			TeltanexType picture = this.versionAvailable.AllocateLine(secondIndex, viewIndex);
			// The first index selects the context, and the second index plus the context's view
			// index build the picture.
			return (ActivityConverter.ReduceOptions(versionAvailable, context, picture, this.versionAvailable.DisposeConnection[0].Length, componentIndex));
		}
	}

	internal class DockingPaneLoader
	{
		MenuItemAttribute[] versionAvailable;
		/// <summary>
		/// Number of pairs currently stored, from 0 to 63.
		/// </summary>
		int previousCancel;

		internal DockingPaneLoader()
		{
			versionAvailable = new MenuItemAttribute[63];
			previousCancel = 0;
		}

		/// <summary>
		/// Returns 1 after storing the pair, or 0 when all 63 slots are full. An existing slot
		/// object is reused rather than replaced.
		/// </summary>
		internal int EnableDialog(int versionAvailable, int previousCancel)
		{
			if (this.previousCancel < 63)
			{
				if (this.versionAvailable[this.previousCancel] == null)
					this.versionAvailable[this.previousCancel] = new MenuItemAttribute();
				this.versionAvailable[this.previousCancel].EnableDialog = versionAvailable;
				this.versionAvailable[this.previousCancel].SaveMenu = previousCancel;
				this.previousCancel++;
				return (1);
			}
			return (0);
		}

		/// <summary>
		/// Removes the given number of entries, clamping at zero, so popping 5 from 3 leaves 0.
		/// </summary>
		internal void SaveMenu(int versionAvailable)
		{
			if (previousCancel > versionAvailable)
				previousCancel = previousCancel - versionAvailable;
			else
				previousCancel = 0;
		}

		/// <summary>
		/// The offset counts back from the count, so with 3 entries an offset of 1 reads slot 2,
		/// the most recent push. Returns 0 when the offset exceeds the count.
		/// </summary>
		internal int RemoveProject(ref MenuItemAttribute versionAvailable, int previousCancel)
		{
			int index = this.previousCancel - previousCancel;
			if (index >= 0)
			{
				versionAvailable = this.versionAvailable[index];
				return (1);
			}
			return (0);
		}
	}
}
