/*
 * Holds one search match as three strings fixed at construction (the match and the text before and
 * after it) plus three fragment collections that internal code assigns later. VisualBounds and
 * TypographicVisualBounds build an axis-aligned box from only the first and last fragment of
 * TextFragments. TextFragments must therefore be set and non-empty before either is read.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable search result in a PDF Page or XObject Form.
	/// </summary>
	public class PdfTextSearchResult
	{
		private string fText;
		private string fPrefixText;
		private string fSuffixText;
		private PdfTextFragmentCollection fTextFragments;
		/// <summary>
		/// Backs PrefixTextFragments; like the other two collections, it stays null until assigned.
		/// </summary>
		private PdfTextFragmentCollection fPreffixTextFragments;
		private PdfTextFragmentCollection fSuffixTextFragments;

		internal PdfTextSearchResult(string text, string prefixText, string suffixText)
		{
			this.fText = text;
			this.fPrefixText = prefixText;
			this.fSuffixText = suffixText;
		}

		/// <summary>
		/// Gets text result.
		/// </summary>
		public string Text
		{
			get { return this.fText; }
		}

		/// <summary>
		/// Gets prefix text result.
		/// </summary>
		public string PrefixText
		{
			get { return this.fPrefixText; }
		}

		/// <summary>
		/// Gets suffix text result.
		/// </summary>
		public string SuffixText
		{
			get { return this.fSuffixText; }
		}

		/// <summary>
		/// Gets text fragments coresponding to the current text.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get { return this.fTextFragments; }
			internal set { this.fTextFragments = value; }
		}

		/// <summary>
		/// Gets prefix text fragments.
		/// </summary>
		public PdfTextFragmentCollection PrefixTextFragments
		{
			get { return this.fPreffixTextFragments; }
			internal set { this.fPreffixTextFragments = value; }
		}

		/// <summary>
		/// Gets suffix text fragments.
		/// </summary>
		public PdfTextFragmentCollection SuffixTextFragments
		{
			get { return this.fSuffixTextFragments; }
			internal set { this.fSuffixTextFragments = value; }
		}

		/// <summary>
		/// Gets visual bounding boundingRectangle of search result.
		/// </summary>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				double visualLeft;
				double visualRight;
				double visualTop;
				double visualBottom;

				// Only the first and last fragments are read: corners 0 and 3 come from the first
				// and corners 1 and 2 from the last, so fragments in between add nothing to the
				// box. With a single fragment, both refer to the same one.
				PdfPoint[] firstFragmentCorners = this.fTextFragments[0].FragmentCorners;
				PdfPoint[] lastFragmentCorners = this.fTextFragments[this.fTextFragments.Count - 1].FragmentCorners;

				// With first-fragment corners 0 at (10,20) and 3 at (10,30), and last-fragment
				// corners 1 at (50,20) and 2 at (50,30), the box has left 10, top 20, width 40 and
				// height 10. Top is the smallest Y.
				visualLeft = Math.Min(Math.Min(firstFragmentCorners[0].X, lastFragmentCorners[1].X), Math.Min(lastFragmentCorners[2].X, firstFragmentCorners[3].X));
				visualTop = Math.Min(Math.Min(firstFragmentCorners[0].Y, lastFragmentCorners[1].Y), Math.Min(lastFragmentCorners[2].Y, firstFragmentCorners[3].Y));
				visualRight = Math.Max(Math.Max(firstFragmentCorners[0].X, lastFragmentCorners[1].X), Math.Max(lastFragmentCorners[2].X, firstFragmentCorners[3].X));
				visualBottom = Math.Max(Math.Max(firstFragmentCorners[0].Y, lastFragmentCorners[1].Y), Math.Max(lastFragmentCorners[2].Y, firstFragmentCorners[3].Y));

				return new PdfVisualRectangle(visualLeft, visualTop, visualRight - visualLeft, visualBottom - visualTop);
			}
		}

		/// <summary>
		/// Gets visual typographic bounding boundingRectangle of search result.
		/// </summary>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				double visualLeft;
				double visualRight;
				double visualTop;
				double visualBottom;

				// Same box calculation as VisualBounds, using the typographic corners of the first
				// and last fragments.
				PdfPoint[] firstFragmentCorners = this.fTextFragments[0].TypographicFragmentCorners;
				PdfPoint[] lastFragmentCorners = this.fTextFragments[this.fTextFragments.Count - 1].TypographicFragmentCorners;

				visualLeft = Math.Min(Math.Min(firstFragmentCorners[0].X, lastFragmentCorners[1].X), Math.Min(lastFragmentCorners[2].X, firstFragmentCorners[3].X));
				visualTop = Math.Min(Math.Min(firstFragmentCorners[0].Y, lastFragmentCorners[1].Y), Math.Min(lastFragmentCorners[2].Y, firstFragmentCorners[3].Y));
				visualRight = Math.Max(Math.Max(firstFragmentCorners[0].X, lastFragmentCorners[1].X), Math.Max(lastFragmentCorners[2].X, firstFragmentCorners[3].X));
				visualBottom = Math.Max(Math.Max(firstFragmentCorners[0].Y, lastFragmentCorners[1].Y), Math.Max(lastFragmentCorners[2].Y, firstFragmentCorners[3].Y));

				return new PdfVisualRectangle(visualLeft, visualTop, visualRight - visualLeft, visualBottom - visualTop);
			}
		}

		/// <summary>
		/// Returns Text.
		/// </summary>
		public override string ToString()
		{
			return this.fText;
		}
	}
}
