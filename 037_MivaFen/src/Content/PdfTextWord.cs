/*
 * Holds one word. Its text is supplied at construction rather than built from its fragments, and
 * its corners are derived lazily from the first and last fragment. Slots 0 and 3 come from the
 * first fragment and slots 1 and 2 from the last, each wrapped in a new PdfPoint.
 */
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a word of PDF text.
    /// </summary>
    public class PdfTextWord
    {
        internal PdfTextWord(string text)
        {
            // The word's text is taken as given and is not checked against the text of its
            // fragments.
            m_text = text;
        }

        /// <summary>
        /// Gets PDF text string.
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
        }

        /// <summary>
        /// Gets a collection of text fragments that made up this PDF text word.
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
        /// Gets PDF text word corners.
        /// </summary>
        public PdfPoint[] WordCorners
        {
            get
            {
                // Computed on first read and cached. TextFragments must hold at least one fragment
                // by then, and replacing the fragments later does not refresh the cached corners.
                if (m_wordCorners == null)
                {
                    m_wordCorners = new PdfPoint[4];

                    m_wordCorners[0] = new PdfPoint(m_textFragments[0].FragmentCorners[0]);
                    m_wordCorners[3] = new PdfPoint(m_textFragments[0].FragmentCorners[3]);

                    m_wordCorners[1] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].FragmentCorners[1]);
                    m_wordCorners[2] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].FragmentCorners[2]);
                }

                return m_wordCorners;
            }
        }

        /// <summary>
        /// Gets typographic text word corners.
        /// </summary>
        public PdfPoint[] TypographicWordCorners
        {
            get
            {
                // Same lazy construction as WordCorners, over the typographic fragment corners,
                // with its own cache.
                if (m_typographicWordCorners == null)
                {
                    m_typographicWordCorners = new PdfPoint[4];

                    m_typographicWordCorners[0] = new PdfPoint(m_textFragments[0].TypographicFragmentCorners[0]);
                    m_typographicWordCorners[3] = new PdfPoint(m_textFragments[0].TypographicFragmentCorners[3]);

                    m_typographicWordCorners[1] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[1]);
                    m_typographicWordCorners[2] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[2]);
                }

                return m_typographicWordCorners;
            }
        }

        /// <summary>
        /// Returns PDF text script.
        /// </summary>
        /// <returns>Returns PDF text string.</returns>
        public override string ToString()
        {
            return m_text;
        }

        private string m_text;
        private PdfTextFragmentCollection m_textFragments;
        private PdfPoint[] m_wordCorners;
        private PdfPoint[] m_typographicWordCorners;
    }
}
