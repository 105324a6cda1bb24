using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines a Type 3 character glyph.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        #region Fields

        private byte glyphCode;
        private int glyphCodePoint;
        private PdfGraphics graphics;
        private PdfSize glyphSize;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Glyph"/> class with specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Glyph"/> class with specified code and size.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="size">The size.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Glyph"/> class with specified code, size and bounding box.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="size">The size.</param>
        /// <param name="bbox">The BBOX.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Glyph"/> class with specified code, size, bounding box and coloredGlyph flag.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="size">The size.</param>
        /// <param name="bbox">The BBOX.</param>
        /// <param name="coloredGlyph">if set to <c>true</c> [colored glyph].</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : this(code, code, size, bbox, coloredGlyph)
        {
        }

        internal PdfType3Glyph(byte charCode, int codePoint, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            glyphCode = charCode;
            glyphCodePoint = codePoint;

            if (size == null)
            {
                size = new PdfSize(0, 0);
            }

            glyphSize = size;

            if (bbox == null)
            {
                bbox = new PdfStandardRectangle();
            }

            graphics = new PdfGraphics(this);
            // The drawing target is this container's own stream, so anything drawn with Graphics
            // becomes the glyph's procedure.
            graphics.SelectTreeNode = contentStreamContainer as PdfCosStream;
            graphics.SelectTreeNode.InternalStream = new PdfBlockStream();

            // Coloured glyphs write only the advance width, so the glyph can set its own colours.
            // Other glyphs write the width and the bounding box, and then take their fill colour
            // from the text state.
            if (coloredGlyph)
            {
                BookmarkInvoker.Register(graphics.SelectTreeNode.InternalStream, new double[] { size.Width });
                BookmarkInvoker.CloneDirectory(graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(70134));
            }
            else
            {
                BookmarkInvoker.Register(graphics.SelectTreeNode.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                BookmarkInvoker.CloneDirectory(graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(70147));
            }

            // Writes the glyph's advance and size rectangle at the start of the stream, before any
            // drawing from outside is added.
            VectorLoader.UncheckGroup(graphics.SelectTreeNode.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        #endregion

        #region Internal Properties

        internal byte ViewDomain
        {
            get
            {
                return glyphCode;
            }
        }

        internal int FindDeployment
        {
            get
            {
                return glyphCodePoint;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the glyph <see cref="PdfGraphics"/> for drawing.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return graphics;
            }
        }

        /// <summary>
        /// Gets the glyph size.
        /// </summary>
        public PdfSize Size
        {
            get
            {
                return glyphSize;
            }
        }
        #endregion
    }
}
