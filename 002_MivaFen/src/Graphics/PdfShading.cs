/*
 * Wraps a shading dictionary so that its color space and anti-aliasing flag can be read and set,
 * with both setters writing straight into that dictionary. CreateShading reads the shading type
 * number and builds the matching subclass, or this base class for any other value. The color space
 * is parsed once by the constructor and cached in a field.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the shading being painted.
    /// </summary>
    public class PdfShading
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the PdfShading class.
        /// </summary>
        internal PdfShading()
        {
            // The dictionary must exist before the ColorSpace setter below runs, because that
            // setter writes /ColorSpace into it.
            this._dictionary = new PdfCosDictionaryContainer();
            this.ColorSpace = new PdfRgbColorSpace();
        }

        /// <summary>
        /// Initializes a new instance of the PdfShading class.
        /// </summary>
        internal PdfShading(PdfCosDictionary dictionary)
        {
            this._dictionary = dictionary;
            var cosValue = dictionary[PdfNames.ColorSpace];
            if (cosValue != null)
            {
                // Without a /ColorSpace entry the field stays null, so the ColorSpace getter
                // returns null for such shadings.
                this._colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosValue);
            }
        }

        #endregion

        #region Properties

        internal PdfCosDictionary CosDictionary
        {
            get { return this._dictionary; }
        }

        /// <summary>
        /// Gets or sets the color space used with the shading.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return this._colorSpace; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ColorSpace", "ColorSpace cannot be null.");
                }
                this._colorSpace = value;
                // Mirrors the new value into the dictionary so that the cached field and the
                // stored entry stay in step.
                this._dictionary["/ColorSpace"] = this._colorSpace.InternalCosObject;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shading should apply anti aliasing.
        /// </summary>
        public bool AntiAlias
        {
            // A missing /AntiAlias entry reads as false.
            get { return this._dictionary.GetKeyValueAsBool("/AntiAlias", false); }
            set { this._dictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value); }
        }

        #endregion

        #region Methods

        internal static PdfShading CreateShading(PdfCosDictionary dictionary)
        {
            PdfShading query = null;

            // A missing ShadingType reads as 0, and the cast truncates fractions, so 2.7 becomes
            // 2. Any value left unmatched falls to the default branch.
            var shadingType = (int)dictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0d);

            switch (shadingType)
            {
                case (int)PdfShadingType.Function:
                    query = new PdfFunctionShading(dictionary);
                    break;
                case (int)PdfShadingType.Axial:
                    query = new PdfAxialShading(dictionary);
                    break;
                case (int)PdfShadingType.Radial:
                    query = new PdfRadialShading(dictionary);
                    break;
                default:
                    query = new PdfShading(dictionary);
                    break;
            }

            return query;
        }
        /// <summary>
        /// Does nothing in the base class, so a shading type without an override is left unchanged.
        /// </summary>
        virtual internal void ConvertToGray()
        {
        }

        #endregion

        #region Instance data
        private PdfCosDictionary _dictionary;
        private PdfColorSpace _colorSpace = null;
        #endregion
    }
}
