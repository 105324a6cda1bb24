/*
 * Keeps the owning field's Opt array in step with the item list. Inserts, replacements and
 * removals write [Value, Name] pairs at the same index in Opt unless sync is suspended through
 * DisconnectForm, which PopulateField does while it loads items that are already in Opt.
 * ResolveServer returns the index of the first item with the given Value, or -1.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public class PdfListItemCollection : Collection<PdfListItem>
	{
		private PdfListField owner;
        private bool suspendSync;

        internal PdfListItemCollection(PdfListField owner)
		{
			this.owner = owner;
		}

		internal bool DisconnectForm
		{
			get => suspendSync;
			set => suspendSync = value;
		}

		protected override void InsertItem(int index, PdfListItem newItem)
		{
			if (!suspendSync)
			{
				// The owner's Opt entry must already be an array; both PdfListBoxField
				// constructors set one before any items are added.
				var options = owner.OrderForm[PdfNames.Opt] as PdfCosArray;
				var option = new PdfCosArray();
				option.Add(new PdfCosString(newItem.Value));
				option.Add(new PdfCosString(newItem.Name));
				options.Insert(index, option);
			}

			base.InsertItem(index, newItem);
		}

		protected override void SetItem(int index, PdfListItem newItem)
		{
			if (!suspendSync)
			{
				var options = owner.OrderForm[PdfNames.Opt] as PdfCosArray;
				var option = new PdfCosArray();
				option.Add(new PdfCosString(newItem.Value));
				option.Add(new PdfCosString(newItem.Name));
				options[index] = option;
			}

			base.SetItem(index, newItem);
		}

		protected override void RemoveItem(int index)
		{
			if (!suspendSync)
			{
				var options = owner.OrderForm[PdfNames.Opt] as PdfCosArray;
				options.RemoveAt(index);
			}

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// Unlike the other overrides, this ignores suspendSync and always empties Opt.
			var options = owner.OrderForm[PdfNames.Opt] as PdfCosArray;
			options.Clear();

			base.ClearItems();
		}

		internal int ResolveServer(string value)
		{
			for (var i = 0; i < Count; i++)
			{
				if (this[i].Value == value)
				{
					return i;
				}
			}

			return -1;
		}
	}
}
