/*
 * Keeps a list of cross-section wrappers and the SA array of the owning dictionary in step, with
 * each override changing both at the same index. The constructor fills the list from existing SA
 * entries, skipping any that are not dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Collection of Pdf3DCrossSection instances.
	/// </summary>
	public class Pdf3DCrossSectionCollection : Collection<Pdf3DCrossSection>
	{
		PdfCosDictionary m_dictionary;

		internal Pdf3DCrossSectionCollection(PdfCosDictionary dictionary)
		{
			m_dictionary = dictionary;
			PdfCosArray array = m_dictionary.GetArrayOrNull(PdfNames.SA);

			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosDictionary elementDict = array[i] as PdfCosDictionary;

					if (elementDict != null)
					{
						Pdf3DCrossSection addItem = new Pdf3DCrossSection(elementDict);

						Items.Add(addItem);
					}
				}
			}
		}

		protected override void InsertItem(int index, Pdf3DCrossSection newItem)
		{
			PdfCosArray array = m_dictionary.GetArrayOrNull(PdfNames.SA);

			if (array == null)
			{
				// The array is created only on the first insert.
				array = new PdfCosArray();
				m_dictionary[PdfNames.SA] = array;
			}

			// An item whose dictionary is already in the array is ignored, so adding the same
			// cross section twice keeps one entry.
			if (array.IndexOf(newItem.Dictionary) == -1)
			{
				base.InsertItem(index, newItem);
				array.Insert(index, newItem.Dictionary);
			}
		}

		protected override void SetItem(int index, Pdf3DCrossSection newItem)
		{
			PdfCosArray array = m_dictionary.GetArrayOrNull(PdfNames.SA);

			if (array == null)
			{
				array = new PdfCosArray();
				m_dictionary[PdfNames.SA] = array;
			}

			base.SetItem(index, newItem);
			array[index] = newItem.Dictionary;
		}

		protected override void RemoveItem(int index)
		{
			// The item is read before removal, because afterwards the index holds the next item.
			Pdf3DCrossSection removedItem = this[index];

			base.RemoveItem(index);

			PdfCosArray array = m_dictionary[PdfNames.SA] as PdfCosArray;

			if (array != null)
			{
				array.Remove(removedItem.Dictionary);

				// The SA entry is set to null once the last cross section is removed, rather than
				// leaving an empty array.
				if (array.Length == 0)
				{
					m_dictionary[PdfNames.SA] = null;
				}
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			m_dictionary[PdfNames.SA] = null;
		}
	}
}
