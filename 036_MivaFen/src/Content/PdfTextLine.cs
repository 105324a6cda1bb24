using System;
using System.Text;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Win;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a single line in the PDF file.
	/// </summary>
	public class PdfTextLine
	{
		/// <summary>
		/// A unicode characters that visually correspond to the line.
		/// </summary>
		private string text;

		/// <summary>
		/// List of PdfTextFragment objects on the line.
		/// </summary>
		private PdfTextFragmentCollection textFragments;

		/// <summary>
		/// Cached corners array.
		/// </summary>
		private PdfPoint[] lineCorners = null;

		/// <summary>
		/// Cached typographic corners array.
		/// </summary>
		private PdfPoint[] typographicLineCorners = null;

		/// <summary>
		/// Initializes a new instance of the PdfTextLine class.
		/// </summary>
		internal PdfTextLine()
		{
		}

		/// <summary>
		/// Gets the text string represented by the line.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
		}

		/// <summary>
		/// Represents list of text fragments in the line.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get
			{
				return textFragments;
			}
			internal set
			{
				textFragments = value;
			}
		}

		/// <summary>
		/// Gets the four coordinates defining the exact position of the line on the page.
		/// </summary>
		public PdfPoint[] LineCorners
		{
			get
			{
				if (lineCorners == null)
				{
					lineCorners = new PdfPoint[4];

					// The left corners come from the first fragment and the right corners from the
					// last, so the line needs at least one fragment.
					lineCorners[0] = new PdfPoint(textFragments[0].FragmentCorners[0]);
					lineCorners[3] = new PdfPoint(textFragments[0].FragmentCorners[3]);

					// The result is cached on first read, so later changes to TextFragments do not
					// update it.
					lineCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[1]);
					lineCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[2]);
				}
				return lineCorners;
			}
		}

		/// <summary>
		/// Gets the four coordinates defining the exact typographic position of the line on the page.
		/// </summary>
		public PdfPoint[] TypographicLineCorners
		{
			get
			{
				if (typographicLineCorners == null)
				{
					typographicLineCorners = new PdfPoint[4];

					// Same rule as LineCorners, using the typographic corners; also cached on
					// first read.
					typographicLineCorners[0] = new PdfPoint(textFragments[0].TypographicFragmentCorners[0]);
					typographicLineCorners[3] = new PdfPoint(textFragments[0].TypographicFragmentCorners[3]);

					typographicLineCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[1]);
					typographicLineCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[2]);
				}
				return typographicLineCorners;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="PdfTextLine"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="PdfTextLine"/>.</returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Computes text string represented by the <see cref="PdfTextLine"/>.
		/// </summary>
		internal void SelectSolution()
		{
			StringBuilder textBuffer = new StringBuilder();

			int maxIndex = textFragments.Count;
			if (maxIndex > 0)
			{
				// An empty fragment list leaves the text empty rather than null.
				textBuffer.Append(textFragments[0].Text);

				for (int i = 1; i < maxIndex; i++)
				{
					// A gap between the previous fragment's corner and this fragment's start that
					// is wider than one space width counts as a word break.
					if (Math.Abs(textFragments[i].FragmentCorners[0].X - textFragments[i - 1].FragmentCorners[2].X) > textFragments[i].GetSpaceWidth())
					{
						// The separator is skipped when the fragment already begins with a space,
						// so no double space appears.
						if (textFragments[i].Text.Length == 0 || textFragments[i].Text[0] != ' ')
						{
							textBuffer.Append(ActivatorEditor.ConnectActivity(18305));
						}
					}
					textBuffer.Append(textFragments[i].Text);
				}
			}
			text = textBuffer.ToString();
		}
	}
}
