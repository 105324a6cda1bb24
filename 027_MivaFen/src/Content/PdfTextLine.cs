using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Content
{
	public class PdfTextLine
	{
		private string text;
		private PdfTextFragmentCollection textFragments;
		private PdfPoint[] lineCorners;
		private PdfPoint[] typographicLineCorners;

		/// <summary>
		/// Text stays null until AddOutline runs.
		/// </summary>
		internal PdfTextLine()
		{
		}

		/// <summary>
		/// Gets the text within the text line.
		/// </summary>
		/// <value>The text within the text line.</value>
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
		/// Gets the line corners in the user space.
		/// </summary>
		/// <value>The line corners in the user space.</value>
		public PdfPoint[] LineCorners
		{
			get
			{
				// Built and cached on first read from the first and last fragments. An empty
				// collection throws.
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

		public PdfPoint[] TypographicLineCorners
		{
			get
			{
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
		/// Returns a <see cref="System.String"/> that represents this PdfTextLine.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this PdfTextLine.</returns>
		public override string ToString()
		{
			return text;
		}

		internal void AddOutline()
		{
			System.Text.StringBuilder content = new StringBuilder();
			if (textFragments.Count > 0)
			{
				content.Append(textFragments[0].Text);
			}

			for (int i = 1; i < textFragments.Count; i++)
			{
				// A space is inserted when the gap from the previous fragment's corner 2 exceeds
				// this fragment's space width, unless this fragment already starts with ' '.
				if (Math.Abs(textFragments[i].FragmentCorners[0].X - textFragments[i - 1].FragmentCorners[2].X) > textFragments[i].GetSpaceWidth())
				{
					if (textFragments[i].Text.Length == 0 || textFragments[i].Text[0] != ' ')
					{
						content.Append(ClientSettings.CloneDirectory(18831));
					}
				}

				content.Append(textFragments[i].Text);
			}

			text = content.ToString();
		}
	}

	public sealed class PdfTextLineCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextLine>
	{
		internal PdfTextLineCollection(IList<PdfTextLine> lines) : base(lines)
		{
		}
	}
}
