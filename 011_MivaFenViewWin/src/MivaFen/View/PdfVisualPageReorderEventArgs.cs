using System;

namespace MivaFen.View
{
	/// <summary>Event arguments for page reorder events.</summary>
	public class PdfVisualPageReorderEventArgs : EventArgs
	{
		/// <summary>
		/// The array is stored and returned by reference, so a handler that changes its elements
		/// changes the caller's array.
		/// </summary>
		private int[] _pages;
		private int _insertPosition;
		private bool _cancel;

		/// <summary>Initializes a new instance of an PdfVisualPageReorderEventArgs class.</summary>
		/// <param name="page">The page numbers to move.</param>
		/// <param name="insertPosition">The page number to move the pages before.</param>
		internal PdfVisualPageReorderEventArgs(int[] page, int insertPosition)
		{
			_pages = page;
			_insertPosition = insertPosition;
			// Reordering goes ahead unless a handler sets Cancel to true.
			_cancel = false;
		}

		/// <summary>Gets the page numbers to move.</summary>
		public int[] Pages
		{
			get
			{
				return _pages;
			}
		}

		/// <summary>Gets the page number to move the pages before.</summary>
		public int InsertPosition
		{
			get
			{
				return _insertPosition;
			}
		}

		/// <summary>Gets or sets a value indicating if the page reordering should be canceled.</summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}

			set
			{
				_cancel = value;
			}
		}
	}
}
