/*
 * Wraps a rich media parameters dictionary and exposes its FlashVars entry as a plain string.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaParameters
    {
        private PdfCosDictionary _object;

        /// <summary>
        /// A new dictionary starts with its Type, a Background binding and an empty FlashVars
        /// string.
        /// </summary>
        public PdfRichMediaParameters()
        {
            _object = new PdfCosDictionaryContainer();
            _object[PdfNames.Type] = PdfNames.RichMediaParams;
            _object[PdfNames.Binding] = PdfNames.Background;
            _object[PdfNames.FlashVars] = new PdfCosString("");
        }

        internal PdfRichMediaParameters(PdfCosDictionary obj)
        {
            _object = obj;
        }
        internal PdfCosDictionary Object
        {
            get
            {
                return _object;
            }
            set
            {
                _object = value;
            }
        }


        /// <summary>
        /// A read returns an empty string when FlashVars is absent, and assigning null stores an
        /// empty string, so this property always writes a string object.
        /// </summary>
        public string Variables
        {
            get
            {
                return _object.GetStringValue(PdfNames.FlashVars, "");
            }
            set
            {
                _object[PdfNames.FlashVars] = new PdfCosString(value != null ? value : "");
            }
        }
    }
}
