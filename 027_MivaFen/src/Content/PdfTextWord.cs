using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a text word.
	/// </summary>
	public class PdfTextWord
	{
		private string text;
		private PdfTextFragmentCollection textFragments;
		private PdfPoint[] wordCorners;
		private PdfPoint[] typographicWordCorners;

		internal PdfTextWord(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// Gets a text value.
		/// </summary>
		/// <value>The text value.</value>
		public string Text
		{
			get { return text; }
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
		/// Gets the word corners in the user space.
		/// </summary>
		/// <value>The word corners in the user space.</value>
		public PdfPoint[] WordCorners
		{
			get
			{
				// Cached on first read. The corners are copies, so later fragment changes do not
				// show here.
				if (wordCorners == null)
				{
					wordCorners = new PdfPoint[4];
					wordCorners[0] = new PdfPoint(textFragments[0].FragmentCorners[0]);
					wordCorners[3] = new PdfPoint(textFragments[0].FragmentCorners[3]);
					wordCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[1]);
					wordCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[2]);
				}

				return wordCorners;
			}
		}

		public PdfPoint[] TypographicWordCorners
		{
			get
			{
				if (typographicWordCorners == null)
				{
					typographicWordCorners = new PdfPoint[4];
					typographicWordCorners[0] = new PdfPoint(textFragments[0].TypographicFragmentCorners[0]);
					typographicWordCorners[3] = new PdfPoint(textFragments[0].TypographicFragmentCorners[3]);
					typographicWordCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[1]);
					typographicWordCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[2]);
				}

				return typographicWordCorners;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this PdfTextWord.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this PdfTextWord.</returns>
		public override string ToString()
		{
			return text;
		}
	}

	public sealed class PdfTextWordCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextWord>
	{
		internal PdfTextWordCollection(IList<PdfTextWord> words) : base(words)
		{
		}
	}
}
