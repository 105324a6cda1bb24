using System;

using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Representation of a result of searching text using a search predicate.
    /// </summary>
    public class PdfTextSearchResult
    {
        internal PdfTextSearchResult(string text, string prefixText, string suffixText)
        {
            m_text = text;
            m_prefixText = prefixText;
            m_suffixText = suffixText;
        }

        /// <summary>
        /// Gets PDF text string representing a text search result.
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Gets PDF text string representing a prefix of a text search result. This field can be used to provide context to a result found.
        /// </summary>
        public string PrefixText
        {
            get
            {
                return m_prefixText;
            }
        }

        /// <summary>
        /// Gets PDF text string representing a suffix of a text search result. This field can be used to provide context to a result found.
        /// </summary>
        public string SuffixText
        {
            get
            {
                return m_suffixText;
            }
        }

        /// <summary>
        /// Gets a collection of text fragments that made up this PDF text search result.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return m_textFragments;
            }
            internal set
            {
                m_textFragments = value;
            }
        }

        /// <summary>
        /// Gets a collection of text fragments that made up a prefix PDF text of this PDF text search result.
        /// </summary>
        public PdfTextFragmentCollection PrefixTextFragments
        {
            get
            {
                return m_prefixTextFragments;
            }
            internal set
            {
                m_prefixTextFragments = value;
            }
        }

        /// <summary>
        /// Gets a collection of text fragments that made up a suffix PDF text of this PDF text search result.
        /// </summary>
        public PdfTextFragmentCollection SuffixTextFragments
        {
            get
            {
                return m_suffixTextFragments;
            }
            internal set
            {
                m_suffixTextFragments = value;
            }
        }

        /// <summary>
        /// Gets the text search result visual bounds.
        /// </summary>
        public PdfVisualRectangle VisualBounds
        {
            get
            {
                // Requires at least one fragment; corners come from the first and last fragments
                // only, so a result spanning lines may get a box that misses middle fragments.
                PdfPoint topLeft = m_textFragments[0].FragmentCorners[0];
                PdfPoint bottomRight = m_textFragments[0].FragmentCorners[3];
                PdfPoint topRight = m_textFragments[m_textFragments.Count - 1].FragmentCorners[1];
                PdfPoint bottomLeft = m_textFragments[m_textFragments.Count - 1].FragmentCorners[2];

                double minX = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
                double minY = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));
                double maxX = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
                double maxY = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));

                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Gets the typographic text search result visual bounds.
        /// </summary>
        public PdfVisualRectangle TypographicVisualBounds
        {
            get
            {
                // Same first and last fragment rule as VisualBounds, using typographic corners.
                PdfPoint topLeft = m_textFragments[0].TypographicFragmentCorners[0];
                PdfPoint bottomRight = m_textFragments[0].TypographicFragmentCorners[3];
                PdfPoint topRight = m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[1];
                PdfPoint bottomLeft = m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[2];

                double minX = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
                double minY = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));
                double maxX = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
                double maxY = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));

                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Returns PDF text string.
        /// </summary>
        /// <returns>Returns PDF text.</returns>
        public override string ToString()
        {
            return m_text;
        }

        private string m_text;
        private string m_prefixText;
        private string m_suffixText;
        private PdfTextFragmentCollection m_textFragments;
        private PdfTextFragmentCollection m_prefixTextFragments;
        private PdfTextFragmentCollection m_suffixTextFragments;
    }
}
