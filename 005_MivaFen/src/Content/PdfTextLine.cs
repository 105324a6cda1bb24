using System;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable text line in a PDF Page or XObject Form.
	/// </summary>
	public class PdfTextLine
	{
		private string fText;
		private PdfTextFragmentCollection fTextFragments;
		private PdfPoint[] fLineCorners;
		private PdfPoint[] fTypographicLineCorners;

		internal PdfTextLine()
		{
		}

		/// <summary>
		/// Gets text lne.
		/// </summary>
		public string Text
		{
			get { return fText; }
		}

		/// <summary>
		/// Gets text fragments.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get { return this.fTextFragments; }
			internal set { this.fTextFragments = value; }
		}

		/// <summary>
		/// Gets corners of rectangle describing text line.
		/// Returned array can be accessed from 0 to 3 index.
		/// Corners go in clockwise order starting from the top left corner (see followin ascii schema):
		/// 0   1
		///  ___ 
		/// |   |
		/// |___|
		/// 3   2
		/// </summary>
		public PdfPoint[] LineCorners
		{
			get
			{
				// Corners are computed on first access and then cached, so later changes to the
				// fragments do not show. At least one fragment is required. The points are copies,
				// not the fragments' own instances.
				if (this.fLineCorners == null)
				{
					this.fLineCorners = new PdfPoint[4];
					this.fLineCorners[0] = new PdfPoint(this.fTextFragments[0].FragmentCorners[0]);
					this.fLineCorners[3] = new PdfPoint(this.fTextFragments[0].FragmentCorners[3]);
					this.fLineCorners[1] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].FragmentCorners[1]);
					this.fLineCorners[2] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].FragmentCorners[2]);
				}

				return fLineCorners;
			}
		}

		/// <summary>
		/// Gets line typographic corners.
		/// </summary>
		public PdfPoint[] TypographicLineCorners
		{
			get
			{
				if (this.fTypographicLineCorners == null)
				{
					this.fTypographicLineCorners = new PdfPoint[4];
					this.fTypographicLineCorners[0] = new PdfPoint(this.fTextFragments[0].TypographicFragmentCorners[0]);
					this.fTypographicLineCorners[3] = new PdfPoint(this.fTextFragments[0].TypographicFragmentCorners[3]);
					this.fTypographicLineCorners[1] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].TypographicFragmentCorners[1]);
					this.fTypographicLineCorners[2] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].TypographicFragmentCorners[2]);
				}

				return fTypographicLineCorners;
			}
		}

		/// <summary>
		/// Returns Text.
		/// </summary>
		public override string ToString()
		{
			return this.fText;
		}

		/// <summary>
		/// Text is only set here; it stays null until this runs. A space is inserted between
		/// fragments when the horizontal gap, from the previous fragment's corner 2 to the next
		/// fragment's corner 0, is larger than the next fragment's space width, unless that
		/// fragment already starts with a space.
		/// </summary>
		internal void UpdateText()
		{
			StringBuilder textBuilder = new StringBuilder();
			if (this.fTextFragments.Count > 0)
			{
                textBuilder.Append(this.fTextFragments[0].Text);
			}

			for (int i = 1; i < this.fTextFragments.Count; i++)
			{
				// For example, with a space width of 3, a gap of 5 adds a space and a gap of 2
				// does not.
				if (Math.Abs(this.fTextFragments[i].FragmentCorners[0].X - this.fTextFragments[i - 1].FragmentCorners[2].X) > this.fTextFragments[i].GetSpaceWidth())
				{
					if (this.fTextFragments[i].Text.Length == 0 || this.fTextFragments[i].Text[0] != ' ')
					{
                        textBuilder.Append(" ");
					}
				}

                textBuilder.Append(this.fTextFragments[i].Text);
			}

			this.fText = textBuilder.ToString();
		}
	}
}
