/*
 * Keeps a list of class-name strings in step with the PDF object that stores them, either one name
 * or an array of names. The list holds trimmed strings without the prefix, while each Collection
 * override edits the same index in the COS array, where it stores a prefixed name passed through
 * ComponentTable.ListPage. When built from a single name, no array exists until the first insert,
 * set, remove or clear. That first change promotes the name into a new one-element array, and
 * Register then reports the array instead of the name.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.LogicalStructure
{
	public class PdfAttributeClassCollection : Collection<string> 
	{
		private PdfCosArray classArray;
		private PdfCosName className;

		public PdfAttributeClassCollection()
		{
			classArray = new PdfCosArray();
		}


		internal PdfAttributeClassCollection(PdfCosArray classArray)
		{
			this.classArray = classArray;

			for(int i = 0; i < classArray.Length; i++)
			{
				PdfCosName name = classArray[i] as PdfCosName;

				if(name != null)
				{
					// Calls the base method directly so loading skips the override, which would
					// insert into classArray a second time and reject nulls. Entries that are not
					// names become null items at the same index.
					base.InsertItem(i, name.Value);
				}
				else
				{
					base.InsertItem(i, null);
				}
			}
		}


		internal PdfAttributeClassCollection(PdfCosName className)
		{
			this.className = className;
			base.InsertItem(0, className.Value);
		}


		internal PdfCosObject Register
		{
			get
			{
				if(classArray == null)
				{
					return className;
				}

				return classArray;
			}
		}


		protected override void InsertItem(int index, string newItem)
		{
			if(string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14764));
			}

			// Promotes the single name to an array before the first change, so array indexes match
			// list indexes. Afterwards className is null, and this step does not run again.
			if(classArray == null && className != null)
			{
				classArray = new PdfCosArray();
				classArray.Add(className);
				className = null;
			}

			newItem = newItem.Trim();
			// The list receives the trimmed text before the prefix is added, so readers see the
			// plain name while the array holds the prefixed form.
			base.InsertItem(index, newItem);

			if(!newItem.StartsWith(ClientSettings.CloneDirectory(131)))
			{
				newItem = ClientSettings.CloneDirectory(131) + newItem;
			}

			newItem = ComponentTable.ListPage(newItem, true);

			classArray.Insert(index, new PdfCosName(newItem));
		}


		protected override void SetItem(int index, string newItem)
		{
			if(string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14764));
			}

			if(classArray == null && className != null)
			{
				classArray = new PdfCosArray();
				classArray.Add(className);
				className = null;
			}

			newItem = newItem.Trim();
			base.SetItem(index, newItem);

			if(!newItem.StartsWith(ClientSettings.CloneDirectory(131)))
			{
				newItem = ClientSettings.CloneDirectory(131) + newItem;
			}

			newItem = ComponentTable.ListPage(newItem, true);

			classArray[index] = new PdfCosName(newItem);
		}


		protected override void RemoveItem(int index)
		{
			if(classArray == null && className != null)
			{
				classArray = new PdfCosArray();
				classArray.Add(className);
				className = null;
			}

			base.RemoveItem(index);
			classArray.RemoveAt(index);
		}


		protected override void ClearItems()
		{
			if(classArray == null && className != null)
			{
				classArray = new PdfCosArray();
				classArray.Add(className);
				className = null;
			}

			base.ClearItems();
			classArray.Clear();
		}
	}
}
