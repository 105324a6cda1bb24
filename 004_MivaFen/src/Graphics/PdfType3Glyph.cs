using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

#region MivaFen.Graphics.PdfType3GlyphCollection

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Type3 glyph collection.
    /// </summary>
    public class PdfType3GlyphCollection : System.Collections.ObjectModel.Collection<PdfType3Glyph>
    {
        /// <summary>
        /// This dictionary is captured once. If the font's CharProcs entry is later replaced, this
        /// collection does not see it.
        /// </summary>
        private PdfType3Font parent;
        private PdfCosDictionary charProcsDictionary;


        internal PdfType3GlyphCollection(PdfType3Font parent)
        {
            this.parent = parent;
            this.charProcsDictionary = parent.CosFont[PdfNames.CharProcs] as PdfCosDictionary;
        }

		/// <summary>
		/// Inserts an element into the <see cref="T:System.Collections.ObjectModel.Collection`1"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero.
		/// -or-
		/// <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
		/// </exception>
		protected override void InsertItem(int index, PdfType3Glyph newItem)
        {
            base.InsertItem(index, newItem);
            // The key is C plus two hex digits of the code; for example, code 65 becomes /C41.
            // Glyphs with the same code share one key.
            string resName = string.Format("/C{0:X2}", newItem.Code);
            charProcsDictionary[resName] = newItem.ContentStreamContainer;
        }

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero.
		/// -or-
		/// <paramref name="index"/> is greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
		/// </exception>
		protected override void SetItem(int index, PdfType3Glyph newItem)
        {
            base.SetItem(index, newItem);
            string resName = string.Format("/C{0:X2}", newItem.Code);
            charProcsDictionary[resName] = newItem.ContentStreamContainer;
        }

		/// <summary>
		/// Removes the element at the specified index of the <see cref="T:System.Collections.ObjectModel.Collection`1"/>.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="index"/> is less than zero.
		/// -or-
		/// <paramref name="index"/> is equal to or greater than <see cref="P:System.Collections.ObjectModel.Collection`1.Count"/>.
		/// </exception>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
        {
            // The glyph is read before removal, because afterwards the index points at the next
            // item.
            PdfType3Glyph glyph = this[index];
            base.RemoveItem(index);
            string resName = string.Format("/C{0:X2}", glyph.Code);
            charProcsDictionary.EnableSymbol(resName);
        }

		/// <summary>
		/// Removes all elements from the <see cref="T:System.Collections.ObjectModel.Collection`1"/>.
		/// </summary>
		protected override void ClearItems()
        {
            base.ClearItems();
            // This empties the whole CharProcs dictionary, including entries not added through
            // this collection.
            charProcsDictionary.RebuildDatabase.Clear();
        }
    }
}
#endregion

#region MivaFen.Graphics.PdfType3Glyph

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Type3 font glyph.
    /// </summary>
    public class PdfType3Glyph : PdfContentStreamContainer
    {
        private byte code; // character code
        private int charCode;
        private PdfGraphics graphics;
        private PdfSize size;


        /// <summary>
		/// Creates new instance of the <see cref="PdfType3Glyph"/> class.
		/// </summary>
		/// <param name="code">Character code that will be used in text-show operation.</param>
        public PdfType3Glyph(byte code)
            : this(code, null)
        {
        }

        /// <summary>
		/// Creates new instance of the <see cref="PdfType3Glyph"/> class.
		/// </summary>
		/// <param name="code">Character code that will be used in text-show operation.</param>
		/// <param name="size">Width and height of glyph in text space units.</param>
        public PdfType3Glyph(byte code, PdfSize size)
            : this(code, size, null)
        {
        }

        /// <summary>
		/// Creates new instance of the <see cref="PdfType3Glyph"/> class.
		/// </summary>
		/// <param name="code">Character code that will be used in text-show operation.</param>
		/// <param name="size">Width and height of glyph in text space units.</param>
		/// <param name="bbox">Glyph's bounding box in glyph space units.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox)
            : this(code, size, bbox, false)
        {
        }

        /// <summary>
		/// Creates new instance of the <see cref="PdfType3Glyph"/> class.
		/// </summary>
		/// <param name="code">Character code that will be used in text-show operation.</param>
		/// <param name="size">Width and height of glyph in text space units.</param>
		/// <param name="bbox">Glyph's bounding box in glyph space units.</param>
        /// <param name="coloredGlyph">Specifies whether the glyph specifies colour information or is considered as mask.</param>
        public PdfType3Glyph(byte code, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph)
            : this(code, (int)code, size, bbox, coloredGlyph)
        {
        }

        /// <summary>
        /// CharCode is the Unicode value written to the ToUnicode map. The public constructors set
        /// it equal to code.
        /// </summary>
        internal PdfType3Glyph(byte code, int charCode, PdfSize size, PdfStandardRectangle bbox, bool coloredGlyph) 
            : base(new PdfCosStream())
        {
            this.code = code;
            this.charCode = charCode;
            // A null size is treated as zero width and height. A null bbox becomes a default
            // rectangle, whose numbers go into d1.
            if (size == null) size = new PdfSize(0, 0);
            this.size = size;
            if (bbox == null) bbox = new PdfStandardRectangle();
            graphics = new PdfGraphics(this);
            // The glyph draws into its own fresh stream, so d0 or d1 is written first, before any
            // drawing operator.
            graphics.NavigateRegistry = contentStreamContainer as PdfCosStream;
            graphics.NavigateRegistry.InternalStream = new PdfBlockStream();
            // With d0 the glyph sets its own colours. With d1 it declares a bounding box and acts
            // as a mask painted in the text's fill colour.
            if (coloredGlyph)
            {
                ActionDictionary.NavigateMenuItem((Stream)graphics.NavigateRegistry.InternalStream, new double[] { size.Width, 0 });
                ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "d0");
            }
            else
            {
                // The operands are width, 0, then the bbox corners: lower-left x and y,
                // upper-right x and y.
                ActionDictionary.NavigateMenuItem((Stream)graphics.NavigateRegistry.InternalStream, new double[] { size.Width, 0, bbox.LLX, bbox.LLY, bbox.URX, bbox.URY });
                ActionDictionary.OpenNode(graphics.NavigateRegistry.InternalStream, "d1");
            }
            ActivityContext.OpenReference(graphics.NavigateRegistry.InternalStream, 0, 0, size.Width, size.Height, 0);
        }


        internal byte Code
        {
            get { return code; }
        }

        internal int CharCode
        {
            get { return charCode; }
        }

        /// <summary>
        /// Gets glyph graphics that allows you to draw the glyph.
        /// </summary>
        public PdfGraphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// Gets glyph width and height in text space units.
        /// </summary>
        public PdfSize Size
        {
            get { return size; }
        }
    }
}
#endregion
