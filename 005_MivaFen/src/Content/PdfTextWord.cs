using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable text word in a PDF Page or XObject Form.
	/// </summary>
	public class PdfTextWord
	{
		private string fText;
		private PdfTextFragmentCollection fTextFragments;
		private PdfPoint[] fWordCorners;
		private PdfPoint[] fTypographicWordCorners;

		internal PdfTextWord(string text)
		{
			this.fText = text;
		}

		/// <summary>
		/// Gets text word.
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
		/// Gets corners of rectangle describing text word.
		/// Returned array can be accessed from 0 to 3 index.
		/// Corners go in clockwise order starting from the top left corner (see followin ascii schema):
		/// 0   1
		///  ___ 
		/// |   |
		/// |___|
		/// 3   2
		/// </summary>
		public PdfPoint[] WordCorners
		{
			// Computed from the first and last fragments on first access and then cached. At least
			// one fragment is required.
			get
			{
				if (this.fWordCorners == null)
				{
					this.fWordCorners = new PdfPoint[4];
					this.fWordCorners[0] = new PdfPoint(this.fTextFragments[0].FragmentCorners[0]);
					this.fWordCorners[3] = new PdfPoint(this.fTextFragments[0].FragmentCorners[3]);
					this.fWordCorners[1] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].FragmentCorners[1]);
					this.fWordCorners[2] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].FragmentCorners[2]);
				}

				return this.fWordCorners;
			}
		}

		/// <summary>
		/// Gets word typographic corners.
		/// </summary>
		public PdfPoint[] TypographicWordCorners
		{
			get
			{
				if (this.fTypographicWordCorners == null)
				{
					this.fTypographicWordCorners = new PdfPoint[4];
					this.fTypographicWordCorners[0] = new PdfPoint(this.fTextFragments[0].TypographicFragmentCorners[0]);
					this.fTypographicWordCorners[3] = new PdfPoint(this.fTextFragments[0].TypographicFragmentCorners[3]);
					this.fTypographicWordCorners[1] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].TypographicFragmentCorners[1]);
					this.fTypographicWordCorners[2] = new PdfPoint(this.fTextFragments[this.fTextFragments.Count - 1].TypographicFragmentCorners[2]);
				}

				return this.fTypographicWordCorners;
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
