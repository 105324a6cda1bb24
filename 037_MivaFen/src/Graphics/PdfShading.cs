/*
 * Base shading type that owns the PDF shading dictionary and its color space. It also holds a
 * factory that turns a parsed dictionary into the matching subclass by its ShadingType number.
 * Subclasses build on Dictionary and ColorSpace, and setting ColorSpace also writes that space's
 * dictionary into the shading dictionary. ConvertToGray does nothing here, so subclasses supply
 * the real conversion.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    public class PdfShading
    {
        #region Fields
        private PdfCosDictionary m_dictionary;
        private PdfColorSpace m_colorSpace;
        #endregion

        #region Internal Constructors

        internal PdfShading()
        {
            // The dictionary must exist before ColorSpace is set, because the setter writes into
            // it; new shadings start in RGB.
            m_dictionary = new PdfCosDictionaryContainer();
            this.ColorSpace = PdfRgbColorSpace.Instance;
        }

        internal PdfShading(PdfCosDictionary dictionary)
        {
            m_dictionary = dictionary;

            PdfCosObject colorSpace = dictionary[PdfNames.ColorSpace];
            // Without a ColorSpace entry the field stays null, so ColorSpace can return null for
            // parsed shadings.
            if (colorSpace != null)
            {
                m_colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
            }
        }

        #endregion

        #region Internal Properties

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return m_dictionary;
            }
        }

        #endregion

        #region Properties

        public PdfColorSpace ColorSpace
        {
            get
            {
                return m_colorSpace;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Color space cannot be null.");
                }

                m_colorSpace = value;
                m_dictionary["ColorSpace"] = m_colorSpace.Dictionary;
            }
        }

        public bool AntiAlias
        {
            get
            {
                // A missing AntiAlias entry reads as false.
                return m_dictionary.GetValueAt(PdfNames.AntiAlias, false);
            }
            set
            {
                m_dictionary[PdfNames.AntiAlias] = new PdfCosBoolean(value);
            }
        }
        #endregion

        #region Internal Methods

        internal static PdfShading CreateShadingFromType(PdfCosDictionary shadingDictionary)
        {
            PdfShading shading = null;

            // A missing ShadingType reads as 0. Like any unlisted number such as 4, it falls to
            // the plain PdfShading case.
            int type = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

            switch (type)
            {
                case 1:
                    shading = new PdfFunctionShading(shadingDictionary);
                    break;
                case 2:
                    shading = new PdfAxialShading(shadingDictionary);
                    break;
                case 3:
                    shading = new PdfRadialShading(shadingDictionary);
                    break;
                default:
                    shading = new PdfShading(shadingDictionary);
                    break;
            }

            return shading;
        }

        internal virtual void ConvertToGray()
        {
        }
        #endregion
    }
}
