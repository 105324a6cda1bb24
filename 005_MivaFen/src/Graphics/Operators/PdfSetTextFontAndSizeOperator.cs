using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tf operator.
    /// </summary>
    public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
    {
        private PdfFont _font;
        private bool _fontChanged;
        private PdfCosName _fontID;
        private double _fontSize;

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextFontAndSizeOperator class.
        /// </summary>
        public PdfSetTextFontAndSizeOperator()
            : base(PdfContentStreamOperatorType.SetTextFontAndSize)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextFontAndSizeOperator class.
        /// </summary>
        /// <param name="fontID">Name of the font dictionary in the Font subdictionary of the current resource dictionary.</param>
        /// <param name="fontSize">Font size.</param>
        public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize)
            : base(PdfContentStreamOperatorType.SetTextFontAndSize)
        {
            _fontID = fontID;
            _fontSize = fontSize;
        }

        /// <summary>
        /// A font passed here leaves the changed flag false, so writing will not add it to the font
        /// resources.
        /// </summary>
        internal PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize, PdfFont font)
            : this(fontID, fontSize)
        {
            _font = font;
        }

        /// <summary>
        ///     Gets or sets the name of the font dictionary.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when value is null.</exception>
        public PdfCosName FontID
        {
            get { return _fontID; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _fontID = value;
            }
        }

        /// <summary>
        ///     Gets or sets the font size.
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        /// <summary>
        ///     Gets or sets the PdfFont object for the current font.
        /// </summary>
        public PdfFont Font
        {
            get { return _font; }
            set
            {
                // Only a different instance sets the flag; assigning the same font object again
                // leaves it untouched.
                _fontChanged |= value != _font;
                _font = value;
            }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // With no font ID neither the operator nor any resource entry is written.
            if (_fontID != null)
            {
                NodeEditor.NavigateProcess(pdf, _fontID.Value);
                pdf.WriteByte((byte)' ');
                // Operands follow the order name then size, e.g. a font ID and size 12 are written
                // before the keyword.
                NodeEditor.DisconnectForm(pdf, new double[] { _fontSize });

                base.DisableConfig(pdf);

                // Registration needs a changed font, a non-null font and a context; otherwise only
                // the operator text is written.
                if (_fontChanged && _font != null && Context != null)
                {
                    var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                    // Resources and Font dictionaries are created when absent so the font entry
                    // always has a container.
                    if (resources == null)
                    {
                        resources = new PdfCosDictionary();
                        Context.ContentStreamContainer[PdfNames.Resources] = resources;
                    }

                    var fonts = resources[PdfNames.Font] as PdfCosDictionary;

                    if (fonts == null)
                    {
                        fonts = new PdfCosDictionary();
                        resources[PdfNames.Font] = fonts;
                    }

                    // The font is stored under its ID, replacing any earlier entry with that name.
                    fonts[_fontID] = _font.CosFont;
                }
            }
        }
    }
}
