using MivaFen.Graphics;
using System;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a text search result in a PDF document.
	/// </summary>
	public class PdfTextSearchResult
	{
		private string text;
		private string prefixText;
		private string suffixText;
		private PdfTextFragmentCollection textFragments;
		private PdfTextFragmentCollection prefixTextFragments;
		private PdfTextFragmentCollection suffixTextFragments;

		/// <summary>
		/// The three strings are stored as given.
		/// </summary>
		internal PdfTextSearchResult(string text, string prefixText, string suffixText)
		{
			this.text = text;
			this.prefixText = prefixText;
			this.suffixText = suffixText;
		}

		/// <summary>
		/// Gets the text that was matched to the search query.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Gets up to the 50 characters of text that came prior to the matched text in this PdfTextSearchResult object.
		/// </summary>
		public string PrefixText
		{
			get { return prefixText; }
		}

		/// <summary>
		/// Gets up to the 50 characters of text that came directly after the matched text in this PdfTextSearchResult object.
		/// </summary>
		public string SuffixText
		{
			get { return suffixText; }
		}

		/// <summary>
		/// Gets the text fragments that contain the matched text.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get { return textFragments; }
			internal set { textFragments = value; }
		}

		/// <summary>
		/// Gets up to the 50 text fragments that contain the prefix text.
		/// </summary>
		public PdfTextFragmentCollection PrefixTextFragments
		{
			get { return prefixTextFragments; }
			internal set { prefixTextFragments = value; }
		}

		/// <summary>
		/// Gets up to the 50 text fragments that contain the suffix text.
		/// </summary>
		public PdfTextFragmentCollection SuffixTextFragments
		{
			get { return suffixTextFragments; }
			internal set { suffixTextFragments = value; }
		}

		/// <summary>
		/// Gets a PdfVisualRectangle object that represents the bounds of the text in this search result as it appears on the page.
		/// The bounds are calculated using a rectilinear path that surrounds the matched text in the search result.
		/// </summary>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				// The box uses the left corners of the first fragment and the right corners of the
				// last one, so TextFragments must hold at least one fragment. Unlike the
				// fragment's VisualBounds, this never returns null.
				PdfPoint first = textFragments[0].FragmentCorners[0];
				PdfPoint fourth = textFragments[0].FragmentCorners[3];

				PdfPoint second = textFragments[textFragments.Count - 1].FragmentCorners[1];
				PdfPoint third = textFragments[textFragments.Count - 1].FragmentCorners[2];

				double minX = Math.Min(Math.Min(first.X, second.X), Math.Min(third.X, fourth.X));
				double minY = Math.Min(Math.Min(first.Y, second.Y), Math.Min(third.Y, fourth.Y));
				double maxX = Math.Max(Math.Max(first.X, second.X), Math.Max(third.X, fourth.X));
				double maxY = Math.Max(Math.Max(first.Y, second.Y), Math.Max(third.Y, fourth.Y));

				return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
			}
		}

		/// <summary>
		/// Gets a PdfVisualRectangle object that represents the bounds of the text in this search result as it appears on the page using the typographic corners values, if they are available.
		/// The bounds are calculated using a rectilinear path that surrounds the matched text in the search result.
		/// </summary>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				// Same construction as VisualBounds, built from the typographic corners.
				PdfPoint first = textFragments[0].TypographicFragmentCorners[0];
				PdfPoint fourth = textFragments[0].TypographicFragmentCorners[3];

				PdfPoint second = textFragments[textFragments.Count - 1].TypographicFragmentCorners[1];
				PdfPoint third = textFragments[textFragments.Count - 1].TypographicFragmentCorners[2];

				double minX = Math.Min(Math.Min(first.X, second.X), Math.Min(third.X, fourth.X));
				double minY = Math.Min(Math.Min(first.Y, second.Y), Math.Min(third.Y, fourth.Y));
				double maxX = Math.Max(Math.Max(first.X, second.X), Math.Max(third.X, fourth.X));
				double maxY = Math.Max(Math.Max(first.Y, second.Y), Math.Max(third.Y, fourth.Y));

				return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
			}
		}

		/// <summary>
		/// Returns the text associated with this search result.
		/// </summary>
		/// <returns>Text in this search result.</returns>
		public override string ToString()
		{
			return text;
		}
	}
}
