using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a text word.
    /// </summary>
    public class PdfTextWord
    {
        private string _text;
        private PdfTextFragmentCollection _wordFragments;
        private PdfPoint[] _wordCorners;
        private PdfPoint[] _typographicWordCorners;

        internal PdfTextWord(string text)
        {
            this._text = text;
        }

        /// <summary>
        /// Gets word text.
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
        }

        /// <summary>
        /// Gets collection of text fragments that make up the word.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return this._wordFragments;
            }
            internal set
            {
                this._wordFragments = value;
            }
        }

        /// <summary>
        /// Gets the location of the word in current page coordinates.
        /// </summary>
        public PdfPoint[] WordCorners
        {
            get
            {
                // The corners are built once on first access and then cached. If TextFragments is
                // replaced afterwards, the cached corners no longer follow the new fragments.
                if (this._wordCorners == null)
                {
                    this._wordCorners = new PdfPoint[4];
                    // Corners 0 and 3 come from the first fragment and corners 1 and 2 from the
                    // last. New points are created so that the word's corners are separate objects
                    // from the fragment's corners.
                    this._wordCorners[0] = new PdfPoint(this._wordFragments[0].FragmentCorners[0]);
                    this._wordCorners[3] = new PdfPoint(this._wordFragments[0].FragmentCorners[3]);
                    this._wordCorners[1] = new PdfPoint(this._wordFragments[this._wordFragments.Count - 1].FragmentCorners[1]);
                    this._wordCorners[2] = new PdfPoint(this._wordFragments[this._wordFragments.Count - 1].FragmentCorners[2]);
                }
                // The cached array itself is returned, so a caller that writes into it changes
                // what every later call sees.
                return this._wordCorners;
            }
        }

        /// <summary>
        /// Gets the location of the typographic word in current page coordinates.
        /// </summary>
        public PdfPoint[] TypographicWordCorners
        {
            get
            {
                // This is built and cached lazily in the same way as WordCorners, but from the
                // typographic fragment corners.
                if (this._typographicWordCorners == null)
                {
                    this._typographicWordCorners = new PdfPoint[4];
                    this._typographicWordCorners[0] = new PdfPoint(this._wordFragments[0].TypographicFragmentCorners[0]);
                    this._typographicWordCorners[3] = new PdfPoint(this._wordFragments[0].TypographicFragmentCorners[3]);
                    this._typographicWordCorners[1] = new PdfPoint(this._wordFragments[this._wordFragments.Count - 1].TypographicFragmentCorners[1]);
                    this._typographicWordCorners[2] = new PdfPoint(this._wordFragments[this._wordFragments.Count - 1].TypographicFragmentCorners[2]);
                }
                return this._typographicWordCorners;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this._text;
        }
    }

}
