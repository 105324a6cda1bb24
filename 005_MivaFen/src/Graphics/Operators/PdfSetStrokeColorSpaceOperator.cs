/*
 * Models an operator that selects a color space by resource name and can also register a
 * PdfColorSpace under that name. DisableConfig passes the name to NodeEditor.NavigateProcess,
 * writes a space and calls the base class. Only after that, and only if the ColorSpace setter
 * marked a change and a Context is present, does it store the color space's EnableForm value in
 * the Resources/ColorSpace dictionary of the context's content stream container.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF CS(cs) operator.
    /// </summary>
    public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
    {
        private PdfColorSpace _colorSpace;
        /// <summary>
        /// Only the ColorSpace setter sets this flag and nothing clears it, so the registration is
        /// repeated on every DisableConfig call.
        /// </summary>
        private bool _colorSpaceChanged;
        private PdfCosName _colorSpaceID;

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorSpaceOperator class.
        /// </summary>
        public PdfSetStrokeColorSpaceOperator()
            : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorSpaceOperator class.
        /// </summary>
        /// <param name="colorSpaceID">ID of the color space.</param>
        public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID)
            : base(PdfContentStreamOperatorType.SetStrokeColorSpace)
        {
            _colorSpaceID = colorSpaceID;
        }

        internal PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
            : this(colorSpaceID)
        {
            // Stores the color space without raising _colorSpaceChanged, so a space given here is
            // not registered unless ColorSpace is later set to a different value.
            _colorSpace = colorSpace;
        }

        /// <summary>
        ///     Gets or sets the name of the color space resource.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when value is null.</exception>
        public PdfCosName ColorSpaceID
        {
            get { return _colorSpaceID; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _colorSpaceID = value;
            }
        }

        /// <summary>
        ///     Gets or sets the PdfColorSpace object for current color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return _colorSpace; }
            set
            {
                // Once raised, the flag stays raised: constructed with space A, then set to B and
                // back to A, it is still true. Assigning the value it already holds leaves it as
                // it was.
                _colorSpaceChanged = _colorSpaceChanged || value != _colorSpace;
                _colorSpace = value;
            }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // A null name writes nothing and skips registration.
            if (_colorSpaceID != null)
            {
                NodeEditor.NavigateProcess(pdf, _colorSpaceID.Value);
                pdf.WriteByte((byte)' ');
                base.DisableConfig(pdf);

                if (_colorSpaceChanged && _colorSpace != null)
                {
                    if (Context != null)
                    {
                        var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                        // A missing Resources entry, or one that is not a dictionary, is replaced
                        // by a new empty dictionary.
                        if (resources == null)
                        {
                            resources = new PdfCosDictionary();
                            Context.ContentStreamContainer[PdfNames.Resources] = resources;
                        }

                        var colorSpaceDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;

                        if (colorSpaceDictionary == null)
                        {
                            colorSpaceDictionary = new PdfCosDictionary();
                            resources[PdfNames.ColorSpace] = colorSpaceDictionary;
                        }

                        // Overwrites any earlier entry under the same name.
                        colorSpaceDictionary[_colorSpaceID] = _colorSpace.EnableForm;
                    }
                }
            }
        }
    }
}
