/*
 * Writes the font name and size operands for a text font operator. When a font object has been
 * assigned through the Font property, it also records that font's dictionary under the same name
 * in the container's Resources/Font dictionary. Write creates the Resources and Font dictionaries
 * when they are missing. Registration needs the changed flag to be set, a non-null font and a
 * non-null Context.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System;
    using System.IO;

    // Sets the text state parameters Tf (text font) and Tfs (text font size)
    public class PdfSetTextFontAndSizeOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosName fontID;
        private double fontSize;

        /// <summary>
        /// Set only by the Font setter; Write never clears it, so every later Write repeats the
        /// registration under fontID.
        /// </summary>
        private bool fontChanged;
        private PdfFont font;

        #endregion

        #region Public Constructors

        public PdfSetTextFontAndSizeOperator()
            : base(PdfContentStreamOperatorType.SetTextFontAndSize)
        {
        }

        public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize)
            : base(PdfContentStreamOperatorType.SetTextFontAndSize)
        {
            this.fontID = fontID;
            this.fontSize = fontSize;
        }

        #endregion

        #region Internal Constructors

        internal PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize, PdfFont font)
            : this(fontID, fontSize)
        {
            // Assigns the field directly and bypasses the Font setter, so fontChanged stays false
            // and Write registers nothing unless Font is later set to a different instance.
            this.font = font;
        }

        #endregion

        #region Public Properties

        public PdfCosName FontID
        {
            get { return fontID; }

            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FontID");
                }

                fontID = value;
            }
        }

        public double FontSize
        {
            get { return fontSize; }

            set
            {
                fontSize = value;
            }
        }

        public PdfFont Font
        {
            get { return font; }

            set
            {
                // Reference inequality only; setting the same instance again keeps the flag.
                fontChanged |= value != font;
                font = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // A null fontID writes nothing at all, not even the operator. The public constructors
            // accept null, but the FontID setter rejects it.
            if (fontID != null)
            {
                ContentStreamWriter.WriteText(stream, fontID.Value);
                stream.WriteByte((byte)' ');
                ContentStreamWriter.WriteNumbers(stream, fontSize);
                base.Write(stream);

                if (fontChanged && font != null)
                {
                    if (Context != null)
                    {
                        PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                        if (resources == null)
                        {
                            resources = new PdfCosDictionary();
                            Context.ContentStreamContainer[PdfNames.Resources] = resources;
                        }

                        PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
                        if (fonts == null)
                        {
                            fonts = new PdfCosDictionary();
                            resources[PdfNames.Font] = fonts;
                        }

                        // Overwrites any existing entry under the same name, so the last font
                        // registered for that name wins.
                        fonts[fontID] = font.FontDictionary;
                    }
                }
            }
        }

        #endregion
    }
}
