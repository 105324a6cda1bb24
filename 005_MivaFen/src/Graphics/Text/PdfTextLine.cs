/*
 * Base type for one laid-out line of text. It holds an enclosing rectangle and a set of
 * overridable defaults: an empty Text, widths read from the rectangle, a true BuildPage, a false
 * ReplaceFile and a drawing hook that writes nothing. ToString returns Text, so a subclass that
 * overrides Text also changes what ToString shows. NodeList passes a null rectangle and overrides
 * both width members.
 */
using System.IO;
using MivaFen.Graphics.Text;

namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Text line.
    /// </summary>
    public abstract class PdfTextLine
    {
        PdfVisualRectangle m_rectangle;

        internal PdfTextLine(PdfVisualRectangle rectangle)
        {
            m_rectangle = rectangle;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>Text.</value>
        public virtual string Text
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the enclosing rectangle (box).
        /// </summary>
        /// <value>Enclosing rectangle.</value>
        public PdfVisualRectangle Rectangle
        {
            get
            {
                return m_rectangle;
            }
            internal set
            {
                m_rectangle = value;
            }
        }

        /// <summary>
        /// Both width defaults read the rectangle, so they throw if it is still null when called.
        /// </summary>
        internal virtual double DeleteAddin
        {
            get
            {
                return m_rectangle.Width;
            }
        }

        internal virtual bool BuildPage
        {
            get
            {
                return true;
            }
        }

        internal virtual double SplitBookmark
        {
            get
            {
                return m_rectangle.Width;
            }
        }

        internal virtual bool ReplaceFile
        {
            get
            {
                return false;
            }
        }

        internal virtual void BatchBuildTreeNode(Stream contentStream, byte[] hexTable, byte[] chunkBuffer, double wordSpacing)
        {
            return;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <returns>Text.</returns>
        public override string ToString()
        {
            return Text;
        }
    }
}
