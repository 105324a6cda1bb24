using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents an collection of PDF RichMedia instance objects.
	/// </summary>
	public class PdfRichMediaInstanceCollection : Collection<PdfRichMediaInstance>
	{
		private PdfRichMediaConfiguration configuration;

		internal PdfRichMediaInstanceCollection(PdfRichMediaConfiguration configuration, PdfRichMediaAssetCollection assets)
		{
			this.configuration = configuration;

			// Creates the Instances array when absent, so the configuration always has one after
			// the collection is built.
			PdfCosArray instanceArray = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;
			if (instanceArray == null)
			{
				instanceArray = new PdfCosArray();
				configuration.CosDictionary[PdfNames.Instances] = instanceArray;
			}

			int count = 0;
			// Entries that are not dictionaries are skipped, so collection indexes can differ from
			// array indexes when such entries exist.
			for (int i = 0; i < instanceArray.Length; ++i)
			{
				PdfCosDictionary instanceDictionary = instanceArray[i] as PdfCosDictionary;
				if (instanceDictionary != null)
				{
					PdfRichMediaInstance instance = new PdfRichMediaInstance(instanceDictionary, assets);
					// Calls the base insert directly so loading does not append each dictionary to
					// the array a second time.
					base.InsertItem(count, instance);
					++count;
				}
			}
		}

		/// <summary>
		/// Inserts an element into the RichMediaInstanceCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted. </param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, PdfRichMediaInstance newItem)
		{
			// An instance already in the collection is ignored rather than added twice.
			if (IndexOf(newItem) == -1)
			{
				PdfCosArray instances = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;
				if (instances == null)
				{
					instances = new PdfCosArray();
					configuration.CosDictionary[PdfNames.Instances] = instances;
				}

				base.InsertItem(index, newItem);
				// The dictionary is appended at the end of the array whatever index was given, so
				// array order follows insertion order only for appends.
				instances.Add(newItem.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace. </param>
		/// <param name="newItem">The new value for the element at the specified index. </param>
		protected override void SetItem(int index, PdfRichMediaInstance newItem)
		{
			var oldItem = Items[index];
			base.SetItem(index, newItem);

			PdfCosArray instances = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;
			if (instances == null)
			{
				instances = new PdfCosArray();
				configuration.CosDictionary[PdfNames.Instances] = instances;
			}

			// Finds the replaced dictionary in the array, since array indexes can differ from collection indexes.
			int arrayIndex = instances.IndexOf(oldItem.CosDictionary);
			if (arrayIndex >= 0)
			{
				instances[arrayIndex] = newItem.CosDictionary;
			}
			else
			{
				instances.Add(newItem.CosDictionary);
			}
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove. </param>
		protected override void RemoveItem(int index)
		{
			var oldItem = Items[index];
			base.RemoveItem(index);

			PdfCosArray instances = configuration.CosDictionary[PdfNames.Instances] as PdfCosArray;
			int arrayIndex = instances.IndexOf(oldItem.CosDictionary);
			if (arrayIndex >= 0)
			{
				instances.RemoveAt(arrayIndex);
			}
		}

		/// <summary>
		/// Removes all elements from the RichMediaInstanceCollection.
		/// </summary>
		protected override void ClearItems()
		{
			// Drops the whole Instances entry; it is created again on the next insert.
			configuration.CosDictionary[PdfNames.Instances] = null;
			base.ClearItems();
		}
	}
}
