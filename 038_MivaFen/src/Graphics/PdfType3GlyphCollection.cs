using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents type 3 font's glyph collection.
	/// </summary>
	public class PdfType3GlyphCollection : Collection< PdfType3Glyph >
	{
		private PdfType3Font font;
		private PdfCosDictionary glyphs;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfType3GlyphCollection class.
		/// </summary>
		/// <param name="font">Type 3 font.</param>
		internal PdfType3GlyphCollection( PdfType3Font font ) {
			this.font = font;
			// The collection writes into the font's CharProcs dictionary, so that entry must exist
			// before the collection is constructed.
			glyphs = font.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
		}

		#endregion


		#region Protected Methods

		/// <summary>
		/// Inserts an element into the Collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		protected override void InsertItem( int index, PdfType3Glyph newItem ) {
			// The list is updated first and the CharProcs entry second. The key is "g" plus the
			// decimal character code, so a second glyph with the same code replaces the stored
			// stream.
			base.InsertItem( index, newItem );

			string gn = string.Format( "g{0}", newItem.CharCode );
			glyphs[gn] = newItem.ContentStreamContainer;
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		protected override void SetItem( int index, PdfType3Glyph newItem ) {
			base.SetItem( index, newItem );

			string gn = string.Format( "g{0}", newItem.CharCode );
			glyphs[gn] = newItem.ContentStreamContainer;
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem( int index ) {
			// The glyph is fetched before removal because the index no longer refers to it
			// afterwards.
			PdfType3Glyph itm = this[ index ];

			base.RemoveItem( index );

			string gn = string.Format( "g{0}", itm.CharCode );
			glyphs.DeleteData( gn );
		}

		/// <summary>
		/// Removes all elements from the Collection.
		/// </summary>
		protected override void ClearItems() {
			base.ClearItems();

			// This empties the whole CharProcs dictionary, including entries not added through
			// this collection.
			glyphs.Items.Clear();
		}

		#endregion

	}
}
