using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;
using System;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of attribute <see cref="System.String"/> names.
	/// </summary>
	public class PdfAttributeClassCollection : Collection<string>
	{
		PdfCosArray _cosArray;
		PdfCosName _cosName;

		/// <summary>
		/// Creates an instance of <see cref="PdfAttributeClassCollection"/>.
		/// </summary>
		public PdfAttributeClassCollection()
		{
			_cosArray = new PdfCosArray();
		}

		/// <summary>
		/// Non-name entries become null items so that collection indices keep matching array
		/// indices.
		/// </summary>
		internal PdfAttributeClassCollection(PdfCosArray cosArray)
		{
			_cosArray = cosArray;

			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosName itemToInsert = cosArray[i] as PdfCosName;
				if (itemToInsert != null)
				{
					base.InsertItem(i, itemToInsert.Value);
				}
				else
				{
					base.InsertItem(i, null);
				}
			}
		}

		/// <summary>
		/// A single name is kept as is until the first edit, when EnsureCosArray turns it into an
		/// array.
		/// </summary>
		internal PdfAttributeClassCollection(PdfCosName cosName)
		{
			_cosName = cosName;
			base.InsertItem(0, cosName.Value);
		}

		/// <summary>
		/// Returns whichever form currently backs the collection, the single name or the array.
		/// </summary>
		internal PdfCosObject Header
		{
			get
			{
				if (_cosArray == null)
				{
					return _cosName;
				}
				else
				{
					return _cosArray;
				}
			}
		}

		void EnsureCosArray()
		{
			if (_cosArray == null && _cosName != null)
			{
				_cosArray = new PdfCosArray();
				_cosArray.Add(_cosName);
				_cosName = null;
			}
		}

		/// <summary>
		/// Inserts a new attribute name into the collection.
		/// </summary>
		/// <param name="index">Zero-based index where to insert new item.</param>
		/// <param name="newItem">New item to insert into the collection.</param>
		protected override void InsertItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException("value");
			}

			// The same conversion as EnsureCosArray; it has to run before _cosArray is written
			// below.
			if (_cosArray == null && _cosName != null)
			{
				_cosArray = new PdfCosArray();
				_cosArray.Add(_cosName);
				_cosName = null;
			}

			newItem = newItem.Trim();
			// The collection keeps the trimmed text without a slash, while the array stores the
			// slashed name form.
			base.InsertItem(index, newItem);

			if (!newItem.StartsWith(Symbols.Slash))
			{
				newItem = Symbols.Slash + newItem;
			}

			newItem = DocumentInfrastructure.Current.MapPathSeparators(newItem, true);
			_cosArray.Insert(index, new PdfCosName(newItem));
		}

		/// <summary>
		/// Sets a given value to the given location.
		/// </summary>
		/// <param name="index">Zero-based index where to set the item.</param>
		/// <param name="newItem">New item to set.</param>
		protected override void SetItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException("value");
			}

			EnsureCosArray();

			newItem = newItem.Trim();
			base.SetItem(index, newItem);

			if (!newItem.StartsWith(Symbols.Slash))
			{
				newItem = Symbols.Slash + newItem;
			}

			newItem = DocumentInfrastructure.Current.MapPathSeparators(newItem, true);
			_cosArray[index] = new PdfCosName(newItem);
		}

		/// <summary>
		/// Removes an item with a given index from the collection.
		/// </summary>
		/// <param name="index">Zero-based index of item to remove.</param>
		protected override void RemoveItem(int index)
		{
			EnsureCosArray();

			base.RemoveItem(index);

			_cosArray.RemoveAt(index);
		}

		/// <summary>
		/// Removes items in the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Converting first makes Header return the cleared array rather than the old single
			// name.
			EnsureCosArray();

			base.ClearItems();
			_cosArray.Clear();
		}
	}
}
