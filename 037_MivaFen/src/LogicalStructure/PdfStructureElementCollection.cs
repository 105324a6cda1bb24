using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of the PdfStructureElement objects.
	/// </summary>
	public class PdfStructureElementCollection : System.Collections.ObjectModel.Collection<PdfStructureElement>, IPdfStructureElement
	{
		/// <summary>
		/// Holds the array written under the tree root's K key, so changes to this collection show
		/// up directly in the saved tree.
		/// </summary>
		private PdfCosArray m_cArray = null;
		private PdfCosObject m_parent = null;

		/// <summary>
		/// Creates a new instance of the PdfStructureElementCollection.
		/// </summary>
		public PdfStructureElementCollection()
		{
			m_cArray = new PdfCosArray();
		}

		/// <summary>
		/// Loads each array entry as a structure element and records it in mcidMap before its
		/// children are read, so later entries that point back to it can be resolved.
		/// </summary>
		internal PdfStructureElementCollection(PdfCosArray cArray, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> mcidMap)
		{
			m_cArray = cArray;

			for (int i = 0; i < cArray.Length; i++)
			{
				// A non-dictionary entry gives a null cast here, and the element is built from
				// that null.
				PdfStructureElement structureElement = new PdfStructureElement(cArray[i] as PdfCosDictionary);

				mcidMap[cArray[i]] = structureElement;

				structureElement.SaveQueue(document, mcidMap);

				// The base insert is called so the array that came from the file is not written to
				// again.
				base.InsertItem(i, structureElement);
			}
		}

		#region Internal Properties

		internal PdfCosObject CosArray
		{
			get
			{
				return m_cArray;
			}
		}

		internal PdfCosObject Parent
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

		public PdfCosObject Content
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
		protected override void InsertItem(int index, PdfStructureElement newItem)
		{
			base.InsertItem(index, newItem);

			// Parent is set only once the collection is attached to the tree root; items added
			// before that get their OpenDevice from the StructureElements setter.
			if (m_parent != null)
			{
				newItem.OpenDevice = m_parent;
			}

			m_cArray.Insert(index, newItem.CosDictionary);
		}

		/// <summary>
		/// This method calls base SetItem and also modify corresponding member to the internal cos object.
		/// </summary>
		/// <param name="index">Zero-based index at which the item should be placed.</param>
		/// <param name="newItem">The item to assign. The new item cannot be null</param>
		protected override void SetItem(int index, PdfStructureElement newItem)
		{
			base.SetItem(index, newItem);

			if (m_parent != null)
			{
				newItem.OpenDevice = m_parent;
			}

			m_cArray[index] = newItem.CosDictionary;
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
