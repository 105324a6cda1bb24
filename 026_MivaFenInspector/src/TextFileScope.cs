/*
 * Keeps a Collection of DialogEventArgs and a SolutionList in step. Each insert, replace, remove
 * and clear runs on the base collection first and is then repeated on the list, using the item's
 * AddinHelper, so both keep the same index order. The internal constructor wraps a list it is
 * given rather than creating an empty one.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
	public class TextFileScope : Collection<DialogEventArgs>
	{
		private SolutionList lineAvailable;

		public TextFileScope()
		{
			lineAvailable = new SolutionList();
		}

		internal TextFileScope(SolutionList lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal OptionsConverter NavigateXmlFile
		{
			get
			{
				return lineAvailable;
			}
		}

		protected override void InsertItem(int index, DialogEventArgs newItem)
		{
			base.InsertItem(index, newItem);
			lineAvailable.AddAspect(index, newItem.NavigateXmlFile);
		}

		protected override void SetItem(int index, DialogEventArgs newItem)
		{
			base.SetItem(index, newItem);
			lineAvailable[index] = newItem.NavigateXmlFile;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			lineAvailable.TestSelection(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			lineAvailable.DeployNode();
		}
	}

}
