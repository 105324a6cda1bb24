using System;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.FormattedContent
{
	/// <summary>
	/// Represents a collection of PdfFormattedParagraph objects.
	/// </summary>
	public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
	{
		/// <summary>
		/// Only this library creates the collection, and callers add to it through the Add
		/// overloads.
		/// </summary>
		internal PdfFormattedParagraphCollection()
		{
		}

		/// <summary>
		/// Creates a paragraph from the specified string and adds it to the end of the PdfFormattedParagraphCollection.
		/// </summary>
		public PdfFormattedParagraph Add(string content)
		{
			if (content == null)
				throw new ArgumentNullException("content");

			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
			base.Add(paragraph);

			return paragraph;
		}

		/// <summary>
		/// Creates a paragraph from the specified formatted blocks and adds it to the end of the PdfFormattedParagraphCollection.
		/// </summary>
		public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
		{
			if (blocks == null)
				throw new ArgumentNullException("blocks");

			// Null entries in blocks are skipped by the paragraph constructor, so an all-null
			// array gives an empty paragraph.
			PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
			base.Add(paragraph);

			return paragraph;
		}
	}
}
