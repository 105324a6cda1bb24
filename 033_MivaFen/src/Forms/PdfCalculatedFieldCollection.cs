/*
 * Keeps a list of fields in step with the form's CO array, so that each position in the collection
 * matches the same position in that array. Every insert, replace and remove is applied first to
 * the base list and then to the array at the same index, using the field's SortImage as the array
 * entry. The array is created on demand whenever it is missing, and clearing drops it from the
 * form entirely.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a collection of fields containing values that are calculated from other fields in the document.
	/// </summary>
	public class PdfCalculatedFieldCollection : Collection<PdfField>
	{
		private PdfForm form;

		internal PdfCalculatedFieldCollection(PdfForm form)
		{
			this.form = form;
			if (form != null)
			{
				// The CO array is created up front so later edits always find one to mirror into.
				PdfCosArray cosArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;

				if (cosArray == null)
				{
					cosArray = new PdfCosArray();
					form.CosDictionary[PdfNames.CO] = cosArray;
				}
			}
		}

		/// <summary>
		/// Inserts item to the specified position calculation order.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem(int index, PdfField newItem)
		{
			// A field already in the collection is silently ignored, so each field appears once
			// and the two lists never diverge by a duplicate.
			if (base.IndexOf(newItem) == -1)
			{
				PdfCosArray cosArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;

				if (cosArray == null)
				{
					cosArray = new PdfCosArray();
					form.CosDictionary[PdfNames.CO] = cosArray;
				}

				base.InsertItem(index, newItem);
				// Inserting at the same index as the base list keeps both orders aligned; for
				// example, inserting at 0 shifts every existing entry in both by one.
				cosArray.Insert(index, newItem.SortImage);
			}
		}

		/// <summary>
		/// Replaces the item at the specified position calculation order.
		/// </summary>
		/// <param name="index">The zero-based index of the item to replace.</param>
		/// <param name="newItem">The new value for the item at the specified index.</param>
		protected override void SetItem(int index, PdfField newItem)
		{
			base.SetItem(index, newItem);
			PdfCosArray cosArray = form.CosDictionary[PdfNames.CO] as PdfCosArray;

			if (cosArray == null)
			{
				cosArray = new PdfCosArray();
				form.CosDictionary[PdfNames.CO] = cosArray;
			}

			cosArray[index] = newItem.SortImage;
		}

		/// <summary>
		/// Removes the item at the specified index of the calculation order.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			(form.CosDictionary[PdfNames.CO] as PdfCosArray).RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements calculation order.
		/// </summary>
		protected override void ClearItems()
		{
			// Dropping the key instead of emptying the array means the next InsertItem creates a
			// fresh one.
			form.CosDictionary[PdfNames.CO] = null;
			base.ClearItems();
		}
	}
}
