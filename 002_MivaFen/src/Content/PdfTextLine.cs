using System;
using System.Linq;
using System.Text;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a textual line.
	/// </summary>
	public class PdfTextLine
	{
        #region Fields

        private String text;
        private PdfTextFragmentCollection textFragments;
        /// <summary>
        /// Order is 0 and 3 on the start edge and 1 and 2 on the end edge. The slots stay null
        /// until Build runs.
        /// </summary>
        private PdfPoint[] lineCorners;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates instance of PdfTextLine class.
        /// </summary>
        internal PdfTextLine()
        {
            this.lineCorners = new PdfPoint[4];
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Gets text of the textual line.
        /// </summary>
        public String Text => this.text;
		/// <summary>
		/// Gets fragments of the textual line.
		/// </summary>
		public PdfTextFragmentCollection TextFragments { get => this.textFragments; internal set => this.textFragments = value; }
		/// <summary>
		/// Gets the corners of the line in text units.
		/// </summary>
		public PdfPoint[] LineCorners => this.lineCorners;

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Gets the string representation of the object.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
        {
            return this.text;
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Builds the line text and corners from the fragments, which must be set first. The
        /// threshold is a fraction of the font size. With threshold 0.2 and font size 10, a gap
        /// wider than 2 units inserts a space.
        /// </summary>
        internal void Build(Double spaceCharacterTreshold)
        {
            StringBuilder sb = new StringBuilder();

            if (this.textFragments.Count > 0)
            {
                sb.Append(this.textFragments[0].Text);
            }

            for (Int32 i = 1; i < this.textFragments.Count; i++)
            {
                // Gap between this fragment's corner 0 and corner 2 of the previous one. Math.Abs
                // means right-to-left runs are measured too.
                if (Math.Abs(this.textFragments[i].FragmentCorners[0].X - this.textFragments[i - 1].FragmentCorners[2].X) > this.textFragments[i].TransformedFontSize * spaceCharacterTreshold)
                {
                    // No space is added when the next fragment already begins with one, so spaces
                    // never double. An empty fragment still gets one.
                    if (this.textFragments[i].Text.Length == 0 || this.textFragments[i].Text[0] != ' ')
                    {
                        sb.Append(" ");
                    }
                }

                sb.Append(this.textFragments[i].Text);
            }

            this.text = sb.ToString();

            // These lines run even when there are no fragments, and then throw. The line therefore
            // needs at least one fragment.
            this.lineCorners[0] = new PdfPoint(this.textFragments[0].FragmentCorners[0]);
            this.lineCorners[3] = new PdfPoint(this.textFragments[0].FragmentCorners[3]);
            // The corners come from the first and last fragments, on the assumption that the
            // fragments are in reading order.
            this.lineCorners[1] = new PdfPoint(this.textFragments[this.textFragments.Count - 1].FragmentCorners[1]);
            this.lineCorners[2] = new PdfPoint(this.textFragments[this.textFragments.Count - 1].FragmentCorners[2]);
        }

        #endregion Internal methods
	}
}
