/*
 * Keeps the field's item list and the Opt array of its dictionary in step. Each insert,
 * replacement or removal is mirrored at the same index, and each item is written as a two-element
 * array of its export value followed by its name. The flag exposed as ExtractWindow turns this
 * mirroring off; PdfListField sets it while loading items from an Opt array that already holds
 * them. JoinPlugin maps an export value to an item index.
 */
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    public class PdfListItemCollection : Collection<PdfListItem>
    {
        private PdfListField field;
	    private bool suspendSync;

        internal PdfListItemCollection(PdfListField field)
		{
			this.field = field;
		}

        internal bool ExtractWindow
        {
			get
			{
				return suspendSync;
			}
			set
			{
				suspendSync = value;
			}
		}

        protected override void InsertItem(int index, PdfListItem newItem)
        {
        	if (!suspendSync)
        	{
                // The dictionary must already hold an Opt array here; both PdfListBoxField
                // constructors ensure that it does.
                PdfCosArray options = field.AllocateResource[Pdf.Core.PdfNames.Opt] as PdfCosArray;

                PdfCosArray option = new PdfCosArray();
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
                PdfCosArray options = field.AllocateResource[Pdf.Core.PdfNames.Opt] as PdfCosArray;

                PdfCosArray option = new PdfCosArray();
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
                PdfCosArray options = field.AllocateResource[Pdf.Core.PdfNames.Opt] as PdfCosArray;
                options.RemoveAt(index);
        	}

            base.RemoveItem(index);
        }

		protected override void ClearItems()
        {
			// Clearing empties the Opt array whether or not sync is suspended.
			PdfCosArray options = field.AllocateResource[Pdf.Core.PdfNames.Opt] as PdfCosArray;
            options.Clear();
            base.ClearItems();
        }
		
        /// <summary>
        /// Returns the index of the first item whose export value equals the given text, or -1;
        /// when values are duplicated, later items are never found.
        /// </summary>
        internal int JoinPlugin(string value)
        {
            for (int i = 0; i < Count; i++)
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
