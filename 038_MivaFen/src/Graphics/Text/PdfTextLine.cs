using System.IO;

namespace MivaFen.Graphics.Text
{
    /// <summary> A base PDF fragment. </summary>
    public abstract class PdfTextLine
    {
        /// <summary>
        /// This rectangle can be null; the line classes built from item lists pass null and
        /// override the members that read it.
        /// </summary>
        private PdfVisualRectangle rectangle;

        /// <summary> Constructor. </summary>
        ///
        /// <param name="rectangle"> The rectangle. </param>
        internal PdfTextLine(PdfVisualRectangle rectangle)
        {
            this.rectangle = rectangle;
        }

        /// <summary> Gets the text contained in this text block object. For embedded object block, it
        /// returns an empty string. </summary>
        ///
        /// <value> The text. </value>
        public virtual string Text
        {
            get
            {
                // The base line has no text; the subclasses that collect items rebuild their text
                // from them.
                return "";
            }
        }

        /// <summary> Gets the bounding rectangle, for embedded object text, or the left-top and the
        /// end point of the block, for pure text. </summary>
        ///
        /// <value> The text block bounding rectangle. </value>
        public PdfVisualRectangle Rectangle
        {
            get
            {
                return this.rectangle;
            }

            internal set
            {
                this.rectangle = value;
            }
        }

        /// <summary> Gets the width of the block. </summary>
        internal virtual double ChangeNode
        {
            get
            {
                // This and the next width property read the rectangle, so they must be overridden
                // by any subclass that passes a null rectangle.
                return rectangle.Width;
            }
        }

        internal virtual bool PrintServer
        {
            get
            {
                return true;
            }
        }

        internal virtual double ConnectActivity
        {
            get
            {
                return rectangle.Width;
            }
        }

        internal virtual bool ProcessLine
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The base line writes nothing to the content stream.
        /// </summary>
        internal virtual void BuildActivity(Stream stream, byte[] buffer, byte[] numberBuffer, double justifyWidth) { }
        /// <summary> Get the display text. </summary>
        ///
        /// <returns> A copy of the text. </returns>
        public override string ToString()
        {
            return this.Text;
        }
    }
}
