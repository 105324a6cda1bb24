/*
 * Event data for a text selection, built on the content-select base. It carries the page, the
 * selected text as one string and a text fragment collection, all fixed at construction. The
 * constructor takes the fragments before the text.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Content;

namespace MivaFen.View
{
    public class PdfTextSelectEventArgs : PdfContentSelectEventArgs
    {
        private PdfVisualPage m_Page;
        private string m_Text;
        private PdfTextFragmentCollection m_TextFragments;

        internal PdfTextSelectEventArgs(PdfVisualPage page, PdfTextFragmentCollection textFragments, string text)
        {
            m_Page = page;
            m_Text = text;
            m_TextFragments = textFragments;
        }

        public PdfVisualPage Page
        {
            get { return m_Page; }
        }

        public string Text
        {
            get { return m_Text; }
        }

        public PdfTextFragmentCollection TextFragments
        {
            get { return m_TextFragments; }
        }
    }
}
