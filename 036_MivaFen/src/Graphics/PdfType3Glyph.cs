using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an glyph in Type3 font.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte characterCode;
        private int codePoint;

        private PdfGraphics graphics;
        private PdfSize glyphSize;

        /// <summary>
        /// Initializes a new instance of the PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The character code of glyph inside Type3 font.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The character code of glyph inside Type3 font.</param>
        /// <param name="size">The glyph size.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The character code of glyph inside Type3 font.</param>
        /// <param name="size">The glyph size.</param>
        /// <param name="bbox">The glyph boundaries.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfType3Glyph class.
        /// </summary>
        /// <param name="code">The character code of glyph inside Type3 font.</param>
        /// <param name="size">The glyph size.</param>
        /// <param name="bbox">The boundaries of glyph.</param>
        /// <param name="coloredGlyph">Glyph is colored.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : this(code, (int)code, size, bbox, coloredGlyph)
        {

        }

        internal PdfType3Glyph(byte symbol, int glyphId, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            // The public constructors pass the character code itself as the code point, so
            // ToUnicode maps such glyphs to their own code.
            this.characterCode = symbol;
            this.codePoint = glyphId;

            // A null size becomes 0 x 0, and a null bbox becomes a default rectangle, so the
            // operators below can always be written.
            if (size == null)
            {
                size = new PdfSize(0, 0);
            }
            this.glyphSize = size;

            if (bbox == null)
            {
                bbox = new PdfStandardRectangle();
            }
            this.graphics = new PdfGraphics(this);
            this.graphics.SelectDisk = this.contentStreamContainer as PdfCosStream;
            this.graphics.SelectDisk.InternalStream = new PdfBlockStream();
            // A coloured glyph declares only its advance width, so colours set inside it take
            // effect; otherwise it declares the width and bbox and takes its colour from the text
            // state.
            if (coloredGlyph)
            {
                MivaFen.Win.DirectoryInvoker.RegisterClient(this.graphics.SelectDisk.InternalStream, new double[] { size.Width, 0 });
                MivaFen.Win.DirectoryInvoker.ConnectActivity(this.graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(73592));
            }
            else
            {
                MivaFen.Win.DirectoryInvoker.RegisterClient(this.graphics.SelectDisk.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                MivaFen.Win.DirectoryInvoker.ConnectActivity(this.graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(73605));
            }
            // Written after the glyph operator, which has to come first in a Type3 glyph stream.
            MivaFen.Win.PluginFactory.AllocatePartition(this.graphics.SelectDisk.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        internal byte ListCondition
        {
            get
            {
                return this.characterCode;
            }
        }

        internal int UpdatePane
        {
            get
            {
                return this.codePoint;
            }
        }

        /// <summary>
        /// Gets a Graphics object, which is used to create pdf operators in the PdfType3Glyph object.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return this.graphics;
            }
        }

        /// <summary>
        /// Gets the glyph size.
        /// </summary>
        public PdfSize Size
        {
            get
            {
                return this.glyphSize;
            }
        }
    }
}
