using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a PDF text search result.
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
		/// Initializes a new instance of the <see cref="PdfTextSearchResult"/> class.
		/// </summary>
		/// <param name="text">The search result text.</param>
		/// <param name="prefixText">The prefix text.</param>
		/// <param name="suffixText">The suffix text.</param>
		internal PdfTextSearchResult(string text, string prefixText, string suffixText)
		{
			this.text = text;
			this.prefixText = prefixText;
			this.suffixText = suffixText;
		}

		/// <summary>
		/// Gets the search result text.
		/// </summary>
		/// <value>The search result text.</value>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Gets the search result prefix text.
		/// </summary>
		/// <value>The search result prefix text.</value>
		public string PrefixText
		{
			get { return prefixText; }
		}

		/// <summary>
		/// Gets the search result suffix text.
		/// </summary>
		/// <value>The search result suffix text.</value>
		public string SuffixText
		{
			get { return suffixText; }
		}

		/// <summary>
		/// Gets the text fragments.
		/// </summary>
		/// <value>The text fragments.</value>
		public PdfTextFragmentCollection TextFragments
		{
			get { return textFragments; }
			internal set { textFragments = value; }
		}

		/// <summary>
		/// Gets the prefix text fragments.
		/// </summary>
		/// <value>The prefix text fragments.</value>
		public PdfTextFragmentCollection PrefixTextFragments
		{
			get { return prefixTextFragments; }
			internal set { prefixTextFragments = value; }
		}

		/// <summary>
		/// Gets the suffix text fragments.
		/// </summary>
		/// <value>The suffix text fragments.</value>
		public PdfTextFragmentCollection SuffixTextFragments
		{
			get { return suffixTextFragments; }
			internal set { suffixTextFragments = value; }
		}

		/// <summary>
		/// Gets the visual text block bounds.
		/// </summary>
		/// <value>The visual text block bounds.</value>
		public PdfVisualRectangle VisualBounds
		{
			// Not cached. It uses only the first and last fragments and throws when there are
			// none.
			get
			{
				PdfPoint p0 = textFragments[0].FragmentCorners[0];
				PdfPoint p3 = textFragments[0].FragmentCorners[3];
				PdfPoint p1 = textFragments[textFragments.Count - 1].FragmentCorners[1];
				PdfPoint p2 = textFragments[textFragments.Count - 1].FragmentCorners[2];

				double left = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
				double bottom = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
				double right = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
				double top = Math.Max(Math.Max (p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

				return new PdfVisualRectangle(left, bottom, right - left, top - bottom);
			}
		}

		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				PdfPoint p0 = textFragments[0].TypographicFragmentCorners[0];
				PdfPoint p3 = textFragments[0].TypographicFragmentCorners[3];
				PdfPoint p1 = textFragments[textFragments.Count - 1].TypographicFragmentCorners[1];
				PdfPoint p2 = textFragments[textFragments.Count - 1].TypographicFragmentCorners[2];

				double left = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
				double bottom = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
				double right = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
				double top = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

				return new PdfVisualRectangle(left, bottom, right - left, top - bottom);
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this PdfTextSearchResult.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this PdfTextSearchResult.</returns>
		public override string ToString()
		{
			return text;
		}
	}

	public sealed class PdfTextSearchResultCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextSearchResult>
	{
		internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> results) : base(results)
		{
		}
	}
}
