using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a word.
	/// </summary>
	public class PdfTextWord
	{
        #region Fields

        private String text;
        private PdfTextFragmentCollection textFragments;
        private PdfPoint[] wordCorners;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates instance of PdfTextWord object.
        /// </summary>
        /// <param name="text">Text that represents word.</param>
        internal PdfTextWord(String text)
        {
            this.text = text;
            // All slots stay null until TextFragments is assigned.
            this.wordCorners = new PdfPoint[4];
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Gets text of the textual word.
        /// </summary>
        public String Text => this.text;
        /// <summary>
        /// Gets fragments of the textual word.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
		{
            get => this.textFragments;
			// Assigning fragments also recomputes the corners from the first and last fragment. An
			// empty collection throws here, and a null one fails with a null reference.
			internal set
			{
                this.textFragments = value;

                // A new PdfPoint is made from each corner, so the word's corners are separate
                // point objects from the fragment's.
                this.wordCorners[0] = new PdfPoint(this.textFragments[0].FragmentCorners[0]);
                this.wordCorners[3] = new PdfPoint(this.textFragments[0].FragmentCorners[3]);
                this.wordCorners[1] = new PdfPoint(this.textFragments[this.textFragments.Count - 1].FragmentCorners[1]);
                this.wordCorners[2] = new PdfPoint(this.textFragments[this.textFragments.Count - 1].FragmentCorners[2]);
            }
		}
        /// <summary>
        /// Gets the corners of the word in text units.
        /// </summary>
        public PdfPoint[] WordCorners => this.wordCorners;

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
	}
}
