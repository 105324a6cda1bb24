using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a collection of <see cref="MivaFen.Spatial.PdfViewport"/> instances.
	/// </summary>
	public class PdfViewportCollection : Collection<PdfViewport>
	{
		#region private fields
		private PdfCosArray cosArray = null;
		#endregion

		#region .ctor
		/// <summary>
		/// Creates new PdfViewportCollection
		/// </summary>
		public PdfViewportCollection()
		{
			// The list and this array are kept in step by the overrides below.
			this.cosArray = new PdfCosArray();
		}

		internal PdfViewportCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;

			// Entries that are not dictionaries are skipped, so after such an entry the list index
			// and the array index no longer line up.
			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosDictionary dictionary = cosArray[i] as PdfCosDictionary;

				if (dictionary != null)
				{
					PdfViewport viewport = new PdfViewport(dictionary);

					// Calls the base method so that parsed items are not added to cosArray a
					// second time.
					base.InsertItem(this.Count, viewport);
				}
			}
		}
		#endregion

		#region internal properties
		internal PdfCosArray CosArray
		{
			get
			{
				return this.cosArray;
			}
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Inserts item in underlying list and adds viewport's underlying dictionary to underlying PDF array.
		/// </summary>
		/// <param name="index">Item index.</param>
		/// <param name="newViewport">PdfViewport object.</param>
		protected override void InsertItem(int index, PdfViewport newViewport)
		{
			base.InsertItem(index, newViewport);

			// Guards against inserting a dictionary twice when it is already in the array, for
			// example when added again after parsing.
			if (this.cosArray.IndexOf(newViewport.CosDictionary) == -1)
			{
				this.cosArray.Insert(index, newViewport.CosDictionary);
			}
		}

		/// <summary>
		/// Replaces item in underlying list.
		/// </summary>
		/// <param name="index">Item index.</param>
		/// <param name="viewport">PdfViewport object.</param>
		protected override void SetItem(int index, PdfViewport viewport)
		{
			PdfViewport oldViewport = base[index];

			base.SetItem(index, viewport);

			// The old dictionary is replaced in cosArray by the new one at the same position.
			int cosIndex = this.cosArray.IndexOf(oldViewport.CosDictionary);
			if (cosIndex == -1)
			{
				this.cosArray.Add(viewport.CosDictionary);
			}
			else
			{
				this.cosArray[cosIndex] = viewport.CosDictionary;
			}
		}

		/// <summary>
		/// Removes item from underlying list and removes viewport's underlying dictionary from underlying PDF array.
		/// </summary>
		/// <param name="index">Item index</param>
		protected override void RemoveItem(int index)
		{
			PdfViewport viewport = base[index];

			base.RemoveItem(index);

			// Removed by identity rather than by index, because the two indices can differ.
			this.cosArray.Remove(viewport.CosDictionary);
		}

		/// <summary>
		/// Clears underlying list and PDF array.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();

			this.cosArray.Clear();
		}
		#endregion
	}
}
