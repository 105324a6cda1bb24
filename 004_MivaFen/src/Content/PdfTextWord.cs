using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a word of text in a PdfTextFragmentCollection that is found in a PDF document.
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
		/// Gets the text in this PdfTextWord.
		/// </summary>
		public string Text
		{
			get { return text; }
		}

		/// <summary>
		/// Gets the text fragments for the text in this PdfTextWord.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
			get { return textFragments; }
			internal set { textFragments = value; }
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextWord object as it appears on the page. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] WordCorners
		{
			get
			{
				// Corners are built on first read and cached, from the first fragment's corners 0
				// and 3 and the last fragment's corners 1 and 2. Fragments changed later are not
				// reflected.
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

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextWord object as it appears on the page, using the typographic values. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] TypographicWordCorners
		{
			get
			{
				// Built and cached the same way as WordCorners, from the typographic corners.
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
		/// Returns the text associated with this word.
		/// </summary>
		/// <returns>Text in this word.</returns>
		public override string ToString()
		{
			return text;
		}
	}
}
