using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents an collection of PDF RichMedia configuration objects.
	/// </summary>
	public class PdfRichMediaConfigurationCollection : Collection<PdfRichMediaConfiguration>
	{
		private PdfRichMediaContent content;

		internal PdfRichMediaConfigurationCollection(PdfRichMediaContent content, PdfRichMediaAssetCollection assets)
		{
			this.content = content;

			// Creates the Configurations array when absent, so the content always has one after
			// the collection is built.
			PdfCosArray configurations = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;
			if (configurations == null)
			{
				configurations = new PdfCosArray();
				content.CosDictionary[PdfNames.Configurations] = configurations;
			}

			int count = 0;
			// Entries that are not dictionaries are skipped, so collection indexes can differ from
			// array indexes when such entries exist.
			for (int i = 0; i < configurations.Length; ++i)
			{
				PdfCosDictionary configDictionary = configurations[i] as PdfCosDictionary;
				if (configDictionary != null)
				{
					PdfRichMediaConfiguration config = new PdfRichMediaConfiguration(configDictionary, assets);
					// Calls the base insert directly so loading does not append each dictionary to
					// the array a second time.
					base.InsertItem(count, config);
					++count;
				}
			}
		}

		/// <summary>
		/// Inserts an element into the RichMediaConfigurationCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. </param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, PdfRichMediaConfiguration newItem)
		{
			// A configuration already in the collection is ignored rather than added twice.
			if (IndexOf(newItem) == -1)
			{
				PdfCosArray configurations = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;
				if (configurations == null)
				{
					configurations = new PdfCosArray();
					content.CosDictionary[PdfNames.Configurations] = configurations;
				}

				base.InsertItem(index, newItem);
				// The dictionary is appended at the end of the array whatever index was given, so
				// array order follows insertion order only for appends.
				configurations.Add(newItem.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace. </param>
		/// <param name="newItem">The new value for the element at the specified index. </param>
		protected override void SetItem(int index, PdfRichMediaConfiguration newItem)
		{
			var oldItem = Items[index];
			base.SetItem(index, newItem);

			PdfCosArray configurations = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;
			if (configurations == null)
			{
				configurations = new PdfCosArray();
				content.CosDictionary[PdfNames.Configurations] = configurations;
			}

			// Locates the replaced dictionary in the array, since array indexes can differ from collection indexes.
			int arrayIndex = configurations.IndexOf(oldItem.CosDictionary);
			if (arrayIndex >= 0)
				configurations[arrayIndex] = newItem.CosDictionary;
			else
				configurations.Add(newItem.CosDictionary);
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove. </param>
		protected override void RemoveItem(int index)
		{
			var oldItem = Items[index];
			base.RemoveItem(index);

			PdfCosArray configurations = content.CosDictionary[PdfNames.Configurations] as PdfCosArray;
			int arrayIndex = configurations.IndexOf(oldItem.CosDictionary);
			if (arrayIndex >= 0)
				configurations.RemoveAt(arrayIndex);
		}

		/// <summary>
		/// Removes all elements from the RichMediaConfigurationCollection.
		/// </summary>
		protected override void ClearItems()
		{
			// Drops the whole Configurations entry; it is created again on the next insert.
			content.CosDictionary[PdfNames.Configurations] = null;
			base.ClearItems();
		}
	}
}
