/*
 * Builds one PartitionHelper for each entry of the FunctionQueue's BuildDrive array, choosing the
 * concrete class by the entry's ReplaceResource. It then answers queries by trying those helpers
 * in array order until one reports success. SortAddin passes a RegistryEventArgs to each
 * ProcessSelection. ProcessSelection(NetworkTable) first needs a non-empty context whose first
 * ProcessAssistant value passes CopyAddin, and then asks each ShowCondition.
 */
namespace MivaFen.Wpf
{
	class BookmarkTree : MenuItem
	{
		PartitionHelper[] subtables;

		public BookmarkTree(FunctionQueue lookup)
			: base()
		{
			this.managerInitialized = lookup;
			this.subtables = new PartitionHelper[lookup.BuildDrive.Length];

			for (int i = 0; i < this.subtables.Length; i++)
			{
				switch (lookup.BuildDrive[i].ReplaceResource)
				{
					case 1:
						this.subtables[i] = new DialogStream((AspectService)lookup.BuildDrive[i]);
						break;
					case 2:
						this.subtables[i] = new ControlLoader((DirectoryEditor)lookup.BuildDrive[i]);
						break;
					case 3:
						this.subtables[i] = new ContextQueue((ConnectionDesigner)lookup.BuildDrive[i]);
						break;
					case 4:
						this.subtables[i] = new ProcessStack((RegistryOptions)lookup.BuildDrive[i]);
						break;
					case 5:
						this.subtables[i] = new MethodDictionary((ViewResolver)lookup.BuildDrive[i]);
						break;
					case 6:
						// QueueToken.UpdateWindow picks BitmapService, DomainLayout or
						// ConnectionQueue from the entry's ReduceLine, and returns null for any
						// other value.
						this.subtables[i] = QueueToken.UpdateWindow((DatabaseHelper)lookup.BuildDrive[i]);
						break;
				}
			}
		}

		internal override bool SortAddin(RegistryEventArgs context)
		{
			bool applied = false;

			for (int i = 0; i < this.subtables.Length; i++)
			{
				applied = this.subtables[i].ProcessSelection(context);
				if (applied)
				{
					break;
				}
			}

			return applied;
		}

		internal override bool ProcessSelection(NetworkTable context)
		{
			bool applies = false;

			// A zero BatchBuildPage means there is no ProcessAssistant[0] to test, so the context
			// is rejected before that index is read.
			if (context.BatchBuildPage == 0)
				return false;

			if (!this.CopyAddin(context.ProcessAssistant[0]))
			{
				return false;
			}

			for (int i = 0; i < this.subtables.Length; i++)
			{
				applies = this.subtables[i].ShowCondition(context);
				if (applies)
				{
					break;
				}
			}

			return applies;
		}

		internal override bool CopyAddin(int glyphId)
		{
			// Delegates to the FunctionQueue that the constructor stored in the base field
			// managerInitialized.
			return this.managerInitialized.CloneTextFile(glyphId);
		}
	}
}
