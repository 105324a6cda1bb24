using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// One Type 3 glyph procedure; the stream starts with the d0 or d1 operator required first in a
    /// glyph stream.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        #region Private Fields
        private byte code;
        private int codePoint;
        private PdfGraphics graphics;
        private PdfSize size;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates instance of PdfType3Font class with specified glyph code, bounding box equal to Rectangle.Empty and zero size.
        /// </summary>
        /// <param name="code">byte character code.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
        /// Creates instance of PdfType3Font class with specified glyph code, bounding box equal to Rectangle.Empty and size.
        /// </summary>
        /// <param name="code">byte character code.</param>
        /// <param name="size">size of the type 3 font glyph.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
        /// Creates instance of PdfType3Font class with specified glyph code, bounding box and size.
        /// </summary>
        /// <param name="code">byte character code.</param>
        /// <param name="size">size of the type 3 font glyph.</param>
        /// <param name="bbox">bounding box</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        /// <summary>
        /// Creates instance of PdfType3Font class with specified glyph code, bounding box and size.
        /// </summary>
        /// <param name="code">byte character code.</param>
        /// <param name="size">size of the type 3 font glyph.</param>
        /// <param name="bbox">bounding box</param>
        /// <param name="coloredGlyph">true if glyph drawn with colors.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : this(code, (int)code, size, bbox, coloredGlyph)
        {
        }

        /// <summary>
        /// A coloured glyph uses d0 (width only) so it may set its own colours; otherwise d1 with
        /// the bounding box, where colour comes from the text.
        /// </summary>
        internal PdfType3Glyph(byte code, int codePoint, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            this.code = code;
            this.codePoint = codePoint;

            // Null size or box counts as zero, so the operators always get numbers.
            if (size == null)
            {
                size = new PdfSize(0, 0);
            }
            this.size = size;

            if (bbox == null)
            {
                bbox = new PdfStandardRectangle();
            }

            this.graphics = new PdfGraphics(this);
            this.graphics.Allocate = this.contentStreamContainer as PdfCosStream;
            this.graphics.Allocate.InternalStream = new PdfBlockStream();

            if (coloredGlyph)
            {
                ControlFactory.EnableClient(this.graphics.Allocate.InternalStream, new double[]
                {
                    size.Width
                });
                ControlFactory.UnregisterClient(this.graphics.Allocate.InternalStream, " 0 d0\n");
            }
            else
            {
                ControlFactory.EnableClient(this.graphics.Allocate.InternalStream, new double[]
                {
                    size.Width,
                    0,
                    bbox.LLX,
                    bbox.LLY,
                    bbox.URX,
                    bbox.URY
                });
                ControlFactory.UnregisterClient(this.graphics.Allocate.InternalStream, " d1\n");
            }

            // Emitted right after the d0 or d1 operator, before any caller drawing.
            SolutionCollection.BatchBuildDrive(this.graphics.Allocate.InternalStream, 0, 0, size.Width, size.Height, 0);
        }
        #endregion

        #region Public Properties
        internal byte ProcessDirectory
        {
            get
            {
                return code;
            }
        }

        internal int SaveConfig
        {
            get
            {
                return codePoint;
            }
        }

        /// <summary>
        /// Gets content stream object for drawing into Type3 font glyph.
        /// </summary>
        public PdfGraphics Graphics
        {
            get
            {
                return graphics;
            }
        }

        /// <summary>
        /// Gets specified size of Type3 font glyph.
        /// </summary>
        public PdfSize Size
        {
            get
            {
                return size;
            }
        }
        #endregion
    }
}
