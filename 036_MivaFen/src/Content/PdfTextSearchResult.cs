using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents result of text search within PDF content stream.
    /// </summary>
    public class PdfTextSearchResult
    {
        private string _searchText;
        private string _prefixText;
        private string _suffixText;
        private PdfTextFragmentCollection _textFragments;
        private PdfTextFragmentCollection _prefixTextFragments;
        private PdfTextFragmentCollection _suffixTextFragments;

        /// <summary>
        /// The fragment collections stay null until the internal setters assign them.
        /// </summary>
        internal PdfTextSearchResult(string searchText, string prefixText, string suffixText)
        {
            this._searchText = searchText;
            this._prefixText = prefixText;
            this._suffixText = suffixText;
        }

        /// <summary>
        /// Gets the text found.
        /// </summary>
        public string Text
        {
            get
            {
                return this._searchText;
            }
        }

        /// <summary>
        /// Gets the prefix text before the text found.
        /// </summary>
        public string PrefixText
        {
            get
            {
                return this._prefixText;
            }
        }

        /// <summary>
        /// Gets the suffix text after text found.
        /// </summary>
        public string SuffixText
        {
            get
            {
                return this._suffixText;
            }
        }

        /// <summary>
        /// Gets text fragments of the search result.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return this._textFragments;
            }
            internal set
            {
                this._textFragments = value;
            }
        }

        /// <summary>
        /// Gets text fragments of the prefix text of the search result.
        /// </summary>
        public PdfTextFragmentCollection PrefixTextFragments
        {
            get
            {
                return this._prefixTextFragments;
            }
            internal set
            {
                this._prefixTextFragments = value;
            }
        }

        /// <summary>
        /// Gets text fragments of the suffix text of the search result.
        /// </summary>
        public PdfTextFragmentCollection SuffixTextFragments
        {
            get
            {
                return this._suffixTextFragments;
            }
            internal set
            {
                this._suffixTextFragments = value;
            }
        }

        /// <summary>
        /// Gets the visual bounds (can be skew and rotated) that encompasses the search result.
        /// </summary>
        public PdfVisualRectangle VisualBounds
        {
            // The box is recomputed on every call and is not cached.
            get
            {
                // Corners 0 and 3 are taken from the first fragment and corners 1 and 2 from the
                // last, so the search result is treated as one run of fragments going from the
                // first to the last.
                PdfPoint p0 = this._textFragments[0].FragmentCorners[0];
                PdfPoint p1 = this._textFragments[0].FragmentCorners[3];

                // With one fragment, all four corners come from that fragment. With no fragments,
                // or with TextFragments not yet set, the indexing throws.
                PdfPoint p2 = this._textFragments[this._textFragments.Count - 1].FragmentCorners[1];
                PdfPoint p3 = this._textFragments[this._textFragments.Count - 1].FragmentCorners[2];

                // The bounds are the axis-aligned box around those four points. For example,
                // corners (10,20), (10,30), (50,22) and (50,32) give x 10, y 20, width 40 and
                // height 12.
                double x = System.Math.Min(System.Math.Min(p0.X, p2.X), System.Math.Min(p3.X, p1.X));
                double y = System.Math.Min(System.Math.Min(p0.Y, p2.Y), System.Math.Min(p3.Y, p1.Y));

                double width = System.Math.Max(System.Math.Max(p0.X, p2.X), System.Math.Max(p3.X, p1.X)) - x;
                double height = System.Math.Max(System.Math.Max(p0.Y, p2.Y), System.Math.Max(p3.Y, p1.Y)) - y;
                
                return new PdfVisualRectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Gets the visual bounds (can be skew and rotated) that encompasses the typographic of the search result.
        /// </summary>
        public PdfVisualRectangle TypographicVisualBounds
        {
            get
            {
                // This works the same way as VisualBounds, but it reads the typographic corners.
                PdfPoint p0 = this._textFragments[0].TypographicFragmentCorners[0];
                PdfPoint p1 = this._textFragments[0].TypographicFragmentCorners[3];

                PdfPoint p2 = this._textFragments[this._textFragments.Count - 1].TypographicFragmentCorners[1];
                PdfPoint p3 = this._textFragments[this._textFragments.Count - 1].TypographicFragmentCorners[2];

                double x = System.Math.Min(System.Math.Min(p0.X, p2.X), System.Math.Min(p3.X, p1.X));
                double y = System.Math.Min(System.Math.Min(p0.Y, p2.Y), System.Math.Min(p3.Y, p1.Y));

                double width = System.Math.Max(System.Math.Max(p0.X, p2.X), System.Math.Max(p3.X, p1.X)) - x;
                double height = System.Math.Max(System.Math.Max(p0.Y, p2.Y), System.Math.Max(p3.Y, p1.Y)) - y;

                return new PdfVisualRectangle(x, y, width, height);
            }
        }

        /// <summary>
        /// Returns a string the represents current object.
        /// </summary>
        /// <returns>A string that represents current object.</returns>
        public override string ToString()
        {
            return this._searchText;
        }
    }
}
