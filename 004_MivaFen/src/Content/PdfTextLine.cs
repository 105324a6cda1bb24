using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
using System;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a line of text in a PdfTextFragmentCollection in a PDF document.
	/// </summary>
	public class PdfTextLine
	{
		private string text;
		private PdfTextFragmentCollection textFragments;
		private PdfPoint[] lineCorners;
		private PdfPoint[] typographicLineCorners;

		internal PdfTextLine()
		{
		}

		/// <summary>
		/// Gets the text associated with this text line.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Gets the text fragments for the text in this line.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get { return textFragments; }
			internal set { textFragments = value; }
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextLine object as it appears on the page. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] LineCorners
		{
			get
			{
				// Corners are built on first read and cached. Fragments changed later are not
				// reflected. Corners 0 and 3 come from the first fragment, and 1 and 2 from the
				// last.
				if (lineCorners == null)
				{
					lineCorners = new PdfPoint[4];
					lineCorners[0] = new PdfPoint(textFragments[0].FragmentCorners[0]);
					lineCorners[3] = new PdfPoint(textFragments[0].FragmentCorners[3]);

					lineCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[1]);
					lineCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].FragmentCorners[2]);
				}

				return lineCorners;
			}
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextLine object as it appears on the page, using the typographic values. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] TypographicLineCorners
		{
			get
			{
				// Built and cached the same way as LineCorners, from the typographic corners.
				if (typographicLineCorners == null)
				{
					typographicLineCorners = new PdfPoint[4];
					typographicLineCorners[0] = new PdfPoint(textFragments[0].TypographicFragmentCorners[0]);
					typographicLineCorners[3] = new PdfPoint(textFragments[0].TypographicFragmentCorners[3]);

					typographicLineCorners[1] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[1]);
					typographicLineCorners[2] = new PdfPoint(textFragments[textFragments.Count - 1].TypographicFragmentCorners[2]);
				}

				return typographicLineCorners;
			}
		}

		/// <summary>
		/// Returns the text associated with this text line.
		/// </summary>
		/// <returns>Text in this text line.</returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Rebuilds Text by joining the fragment texts and inserting a separator where fragments
		/// stand apart.
		/// </summary>
		internal void QuoteSolution()
		{
			System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();

			if (textFragments.Count > 0)
			{
				textBuilder.Append(textFragments[0].Text);
			}

			for (int i = 1; i < textFragments.Count; i++)
			{
				// The gap is measured along X only, from corner 2 of the previous fragment to
				// corner 0 of this one. For example, 104 - 100 = 4 exceeds a space width of 3, so
				// a separator is added. With a space width of 0, any gap at all adds one.
				if (Math.Abs(textFragments[i].FragmentCorners[0].X - textFragments[i - 1].FragmentCorners[2].X) > textFragments[i].GetSpaceWidth())
				{
					// No separator is added when the next fragment already starts with a space.
					// The length check keeps empty texts from being indexed.
					if (textFragments[i].Text.Length == 0 || textFragments[i].Text[0] != 0x20)
					{
						textBuilder.Append(FunctionResolver.OpenNode(18305));
					}
				}

				textBuilder.Append(textFragments[i].Text);
			}

			text = textBuilder.ToString();
		}
	}
}
