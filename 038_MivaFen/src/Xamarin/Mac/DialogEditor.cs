/*
 * Tries the rule lists of a LineEventArgs for the current element, stopping at the first rule that
 * applies. The element must first pass AllocateStore. Its class under SortTeltanex then picks one
 * list from OrderGroup. One CommandCollection matcher is paired with three tables in
 * DirectorySettings. CloseResource hands each rule's four arrays to the inherited EnableMemory.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class DialogEditor : ViewResolver
	{
		LineEventArgs currentCategory;

		internal DialogEditor(LineEventArgs addressInstance)
		{
			currentCategory = addressInstance;
		}

		public override bool PrintDockingPane(PageCollection addressInstance)
		{
			if (!currentCategory.AllocateStore(addressInstance.NavigateConnection.ShowAspect().TestStub))
			{
				return false;
			}

			// A single CommandCollection is shared by all three slots, because it keeps no state
			// and takes its table from the context.
			CommandCollection selector = new CommandCollection();

			DirectorySettings cache = 
				new DirectorySettings(selector, currentCategory.ChangeDatabase, 
				selector, currentCategory.SortTeltanex, 
				selector, currentCategory.SaveIcon);

			int index = currentCategory.SortTeltanex.ViewTemplate(addressInstance.NavigateConnection.ShowAspect().TestStub);

			// A class value at or past OrderGroup's length has no rules, so the element is
			// declined.
			if (index >= currentCategory.OrderGroup.Length)
			{
				return false;
			}

			ProcessAttribute[] queries = currentCategory.OrderGroup[index];

			return CloseResource(queries, addressInstance, cache);
		}

		private bool CloseResource(ProcessAttribute[] addressInstance, PageCollection queryHeader, DirectorySettings currentCategory)
		{
			for (int y = 0; y < addressInstance.Length; y++)
			{
				if (EnableMemory(queryHeader, addressInstance[y].ClearProcess.Length,
					addressInstance[y].ClearProcess, 0, addressInstance[y].AllocateMemory,
					addressInstance[y].AllocateMemory.Length, addressInstance[y].QuoteRegistry,
					addressInstance[y].QuoteRegistry.Length, addressInstance[y].BatchBuildMemory,
					currentCategory))
				{
					return true;
				}
			}
			return false;
		}
	}
}
