/*
 * Groups text fragments into a line. CompleteTextLine must run after TextFragments is set, because
 * Text stays null until then. It joins the fragment texts and inserts a space wherever the
 * horizontal gap between neighbours exceeds the later fragment's space width. Line corners are
 * taken lazily from the outer corners of the first and last fragment.
 */
using System;
using System.Text;

using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents a line of PDF text.
    /// </summary>
    public class PdfTextLine
    {
        internal PdfTextLine()
        {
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
        /// Gets a collection of text fragments that made up this PDF text line.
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
        /// Gets text line corners.
        /// </summary>
        public PdfPoint[] LineCorners
        {
            get
            {
                // Built once on first read from fragment 0's corners 0 and 3 and the last
                // fragment's corners 1 and 2. The result is kept even if TextFragments is replaced
                // later, and at least one fragment is required.
                if (m_lineCorners == null)
                {
                    m_lineCorners = new PdfPoint[4];

                    m_lineCorners[0] = new PdfPoint(m_textFragments[0].FragmentCorners[0]);
                    m_lineCorners[3] = new PdfPoint(m_textFragments[0].FragmentCorners[3]);

                    m_lineCorners[1] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].FragmentCorners[1]);
                    m_lineCorners[2] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].FragmentCorners[2]);
                }

                return m_lineCorners;
            }
        }

        /// <summary>
        /// Gets typographic text line corners.
        /// </summary>
        public PdfPoint[] TypographicLineCorners
        {
            get
            {
                // Same construction as LineCorners, using the typographic fragment corners and a
                // separate cache.
                if (m_typographicLineCorners == null)
                {
                    m_typographicLineCorners = new PdfPoint[4];

                    m_typographicLineCorners[0] = new PdfPoint(m_textFragments[0].TypographicFragmentCorners[0]);
                    m_typographicLineCorners[3] = new PdfPoint(m_textFragments[0].TypographicFragmentCorners[3]);

                    m_typographicLineCorners[1] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[1]);
                    m_typographicLineCorners[2] = new PdfPoint(m_textFragments[m_textFragments.Count - 1].TypographicFragmentCorners[2]);
                }

                return m_typographicLineCorners;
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

        internal void CompleteTextLine()
        {
            StringBuilder textBuilder = new StringBuilder();

            if (m_textFragments.Count > 0)
            {
                textBuilder.Append(m_textFragments[0].Text);
            }

            for (int index = 1; index < m_textFragments.Count; index++)
            {
                // The gap is measured along x, from the previous fragment's corner 2 to this
                // fragment's corner 0. Example: positions 100 and 104 with a space width of 3 give
                // a gap of 4, so a space is added unless the next text already begins with one.
                // Because the absolute value is used, a backward jump of the same size also
                // counts.
                if (Math.Abs(m_textFragments[index].FragmentCorners[0].X - m_textFragments[index - 1].FragmentCorners[2].X) > m_textFragments[index].GetSpaceWidth())
                {
                    if (m_textFragments[index].Text.Length == 0 || m_textFragments[index].Text[0] != ' ')
                    {
                        textBuilder.Append(" ");
                    }
                }

                textBuilder.Append(m_textFragments[index].Text);
            }

            m_text = textBuilder.ToString();
        }

        private string m_text;
        private PdfTextFragmentCollection m_textFragments;
        private PdfPoint[] m_lineCorners;
        private PdfPoint[] m_typographicLineCorners;
    }
}
