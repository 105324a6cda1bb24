using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents colored or mask glyph for type3 font.
    /// All coordinates in glyph space and font matrix transform it to text space.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte _charCode;
        /// <summary>
        /// The Unicode code point used for the ToUnicode CMap.
        /// </summary>
        private Int32 _codePoint;
        private PdfGraphics _graphics;
        private PdfSize _size;

        /// <summary>
        /// Initializes new instance by a specified char code and default values: Size = null, BoundingBox = null.
        /// </summary>
        /// <param name="code">Char code.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
        /// Initializes new instance by a specified char code, width and default value BoundingBox = null.
        /// </summary>
        /// <param name="code">Char code.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
        /// Initializes new instance by a specified char code, width and margins. 
        /// </summary>
        /// <param name="code">Char code.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        /// <summary>
        /// Initializes new instance by a specified char code, width and margins. 
        /// </summary>
        /// <param name="code">Char code.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : this(code, code, size, bbox, coloredGlyph)
        {
        }

        /// <summary>
        /// Initializes new instance by a specified codePoint, size and rectangle.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="codePoint"></param>
        /// <param name="size"></param>
        /// <param name="bbox"></param>
        /// <param name="coloredGlyph"></param>
        internal PdfType3Glyph(Byte code, Int32 codePoint, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : base(new PdfCosStream())
        {
            _charCode = code;

            _codePoint = codePoint;

            if (size == null)
            {
                size = new PdfSize(0, 0);
            }

            _size = size;

            if (bbox == null)
            {
                bbox = new PdfStandardRectangle();
            }

            _graphics = new PdfGraphics(this);

            _graphics.CloseConnection = contentStreamContainer as PdfCosStream;
            _graphics.CloseConnection.InternalStream = new PdfBlockStream();

            // A coloured glyph uses d0 with only the width, so its own colours apply; otherwise d1
            // with width and bounding box makes it a mask painted in the current fill colour.
            if (coloredGlyph)
            {
                PackageInvoker.GenerateIcon(_graphics.CloseConnection.InternalStream, new Double[] { size.Width, 0 });
                PackageInvoker.BatchBuildMethod(_graphics.CloseConnection.InternalStream, "d0");
            }
            else
            {
                PackageInvoker.GenerateIcon(_graphics.CloseConnection.InternalStream, new Double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                PackageInvoker.BatchBuildMethod(_graphics.CloseConnection.InternalStream, "d1");
            }

            // Starts the content with a rectangle the size of the glyph, drawn after the d0 or d1
            // operator as the PDF format requires.
            PathManager.DeletePath(_graphics.CloseConnection.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        /// <summary>
        /// Gets glyph code from internal storage.
        /// </summary>
        internal byte CharCode
        {
            get { return _charCode; }
        }

        /// <summary>
        /// Gets glyph codepoint from internal storage.
        /// </summary>
        internal Int32 CodePoint
        {
            get { return _codePoint; }
        }

        /// <summary>
        /// Gets glyph drawing graphics.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// Gets glyph width.
        /// </summary>
        public PdfSize Size
        {
            get { return _size; }
        }
    }
}
