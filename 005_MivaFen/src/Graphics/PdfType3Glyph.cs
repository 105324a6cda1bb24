using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Type 3 font glyph.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte glyphCode;
        private int unicodeCodePoint;
        private PdfGraphics graphics;
        private PdfSize glyphSize;

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Glyph"/> glyph.
        /// </summary>
        /// <param name="code">The glyph code.</param>
        public PdfType3Glyph(byte code) : this(code, null)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Glyph"/> glyph.
        /// </summary>
        /// <param name="code">The glyph code.</param>
        /// <param name="size">The glyph size.</param>
        public PdfType3Glyph(byte code, PdfSize size) : this(code, size, null)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Glyph"/> glyph.
        /// </summary>
        /// <param name="code">The glyph code.</param>
        /// <param name="size">The glyph size.</param>
        /// <param name="bbox">The glyph bounding box.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox) : this(code, size, bbox, false)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Glyph"/> glyph.
        /// </summary>
        /// <param name="code">The glyph code.</param>
        /// <param name="size">The glyph size.</param>
        /// <param name="bbox">The glyph bounding box.</param>
        /// <param name="coloredGlyph">If true PDF viewer will not apply user color on this glyph.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph) : this(code, (int)code, size, bbox, coloredGlyph)
        {
        }

        internal PdfType3Glyph(byte code, int codePoint, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph) : base(new PdfCosStream())
        {
            glyphCode = code;
            unicodeCodePoint = codePoint;

            if (size == null)
            {
                size = new PdfSize(0, 0);
            }

            glyphSize = size;

            if (bbox == null)
            {
                bbox = new PdfStandardRectangle(); // 0,0,0,0
            }
            
            graphics = new PdfGraphics(this);
            graphics.ReplaceFile = contentStreamContainer as PdfCosStream;
            graphics.ReplaceFile.InternalStream = new PdfBlockStream();

            if (coloredGlyph)
            {
                // Coloured glyphs declare only the advance width, so the viewer keeps the glyph's
                // own colours. Other glyphs also declare a box and take the current fill colour.
                NodeEditor.DisconnectForm(graphics.ReplaceFile.InternalStream, new double[] { size.Width });
                NodeEditor.NavigateProcess(graphics.ReplaceFile.InternalStream, "/d1/");
            }
            else
            {
                NodeEditor.DisconnectForm(graphics.ReplaceFile.InternalStream, new double[] { size.Width, 0.0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                NodeEditor.NavigateProcess(graphics.ReplaceFile.InternalStream, "/d0/");
            }

            // This runs before any caller drawing, so the glyph header always comes first in the
            // stream.
            FileManager.BuildFile(graphics.ReplaceFile.InternalStream, 0, 0, size.Width, size.Height, 0);
        }

        internal byte ResolveAssistant
        {
            get
            {
                return glyphCode;
            }
        }

        internal int RegisterLine
        {
            get
            {
                return unicodeCodePoint;
            }
        }
        
        /// <summary>
        /// Gets the glyph graphics.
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
    }

    /// <summary>
    /// Type 3 font glyph collection.
    /// </summary>
    public class PdfType3GlyphCollection : Collection<PdfType3Glyph>
    {
        private PdfType3Font font;
        private PdfCosDictionary charProcs;

        internal PdfType3GlyphCollection(PdfType3Font font)
        {
            this.font = font;
            charProcs = font.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
        }

        protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);
            // The key is /g plus the decimal code, for example /g65. A second glyph with the same
            // code replaces the first one's procedure.
            string key = string.Format("/g{0}", newItem.ResolveAssistant);
            charProcs[key] = newItem.ContentStreamContainer;
        }

        protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);
            string key = string.Format("/g{0}", newItem.ResolveAssistant);
            charProcs[key] = newItem.ContentStreamContainer;
        }

        protected override void RemoveItem(int index)
        {
            PdfType3Glyph glyph = this[index];
            base.RemoveItem(index);
            string key = string.Format("/g{0}", glyph.ResolveAssistant);
            // The entry is removed by code, which also drops the procedure that another glyph with
            // the same code may still be relying on.
            charProcs.RegisterLine(key);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            charProcs.UpdateVector.Clear();
        }
    }
}
