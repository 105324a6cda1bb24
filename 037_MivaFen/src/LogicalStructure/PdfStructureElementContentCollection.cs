using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of the IPdfStructureElementContent objects.
	/// </summary>
	public class PdfStructureElementContentCollection : System.Collections.ObjectModel.Collection<IPdfStructureElementContent>, IPdfStructureElement, IPdfStructureElementContent
	{
		/// <summary>
		/// Mirrors the element's K array; entries may be child elements or other content objects.
		/// </summary>
		private PdfCosArray m_cArray;

		private PdfStructureElement m_parent;

		/// <summary>
		/// Creates a new instance of the PdfStructureElementContentCollection.
		/// </summary>
		public PdfStructureElementContentCollection()
		{
			m_cArray = new PdfCosArray();
		}

		/// <summary>
		/// Entries that ToggleAspect cannot turn into content are removed from the array, so
		/// managed indexes match array indexes.
		/// </summary>
		internal PdfStructureElementContentCollection(PdfStructureElement parent, PdfCosArray cArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> mcidMap)
		{
			m_parent = parent;

			m_cArray = cArray;

			for (int i = 0; i < cArray.Length; i++)
			{
				IPdfStructureElementContent newItem = PdfStructureElement.ToggleAspect(parent, cArray[i], document, mcidMap);

				if (newItem != null)
				{
					base.InsertItem(i, newItem);
				}
				else
				{
					cArray.RemoveAt(i--);
				}
			}
		}

		#region Internal Properties

		internal PdfStructureElement Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
			}
		}

		#endregion

		#region IPdfStructureElement Members

		public PdfCosObject CosContent
		{
			get
			{
				return m_cArray;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// This method calls base InsertItem and also add corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be inserted.</param>
		/// <param name="newItem">The item to insert into the collection. The new item cannot be null</param>
		protected override void InsertItem(int index, IPdfStructureElementContent newItem)
		{
			// A nested content collection is rejected because its array would be stored inside
			// this array as a single entry.
			if (newItem is PdfStructureElementContentCollection)
			{
				throw new ArgumentOutOfRangeException("newItem cannot be PdfStructureElementContentCollection"); 
			}

			base.InsertItem(index, newItem);

			m_cArray.Insert(index, newItem.CosContent);

			PdfStructureElement newStructureElement = newItem as PdfStructureElement;

			// Only structure-element entries get the parent link; other content has no parent to
			// update.
			if (newStructureElement != null)
			{
				newStructureElement.Parent = m_parent;
			}
		}

		/// <summary>
		/// This method calls base SetItem and also modify corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be placed.</param>
		/// <param name="newItem">The item to assign. The new item cannot be null</param>
		protected override void SetItem(int index, IPdfStructureElementContent newItem)
		{
			base.SetItem(index, newItem);

			m_cArray[index] = newItem.CosContent;

			PdfStructureElement newStructureElement = newItem as PdfStructureElement;

			if (newStructureElement != null)
			{
				newStructureElement.Parent = m_parent;
			}
		}

		/// <summary>
		/// This method calls base RemoveItem and also remove corresponding member from the internal cos object.
		/// </summary>
		/// <param name="index">Index of the item to be removed.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			m_cArray.RemoveAt(index);
		}

		/// <summary>
		/// This method calls base ClearItems and also clears internal cos object.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			m_cArray.Clear();
		}

		#endregion
	}
}
