/*
 * Wraps a rich media settings dictionary along with its Activation and Deactivation
 * sub-dictionaries. Both constructors make sure each wrapper exists. A new dictionary gets fresh
 * ones, while a loaded one wraps the entries it finds, or creates and stores new ones where they
 * are missing or not dictionaries. The internal setters keep each cached wrapper and its
 * dictionary entry pointing at the same object.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaSettings
    {
        private PdfCosDictionary _object;

        private PdfRichMediaActivation _activation;
        private PdfRichMediaDeactivation _deactivation;

        public PdfRichMediaSettings()
        {
            _object = new PdfCosDictionaryContainer();
            _object[PdfNames.Type] = PdfNames.RichMediaSettings;
            MediaActivation = new PdfRichMediaActivation();
            MediaDeactivation = new PdfRichMediaDeactivation();
        }

        /// <summary>
        /// Entries that are found are assigned straight to the fields because they are already in
        /// the dictionary. Missing ones go through the property setters so the new objects are also
        /// written into it.
        /// </summary>
        internal PdfRichMediaSettings(PdfCosDictionary obj)
        {
            _object = obj;

            PdfCosDictionary activation = _object[PdfNames.Activation] as PdfCosDictionary;
            if (activation != null)
            {
                _activation = new PdfRichMediaActivation(activation);
            }
            else
            {
                MediaActivation = new PdfRichMediaActivation();
            }

            PdfCosDictionary deactivation = _object[PdfNames.Deactivation] as PdfCosDictionary;
            if (deactivation != null)
            {
                _deactivation = new PdfRichMediaDeactivation(deactivation);
            }
            else
            {
                MediaDeactivation = new PdfRichMediaDeactivation();
            }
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


        public PdfRichMediaActivation MediaActivation
        {
            get
            {
                return _activation;
            }
            // Assigning null stores null under the Activation key and clears the cached wrapper
            // too.
            internal set
            {
                _activation = value;
                _object[PdfNames.Activation] = _activation != null ? _activation.Object : null;
            }
        }

        public PdfRichMediaDeactivation MediaDeactivation
        {
            get
            {
                return _deactivation;
            }
            // Works in the same way as MediaActivation, but for the Deactivation key.
            internal set
            {
                _deactivation = value;
                _object[PdfNames.Deactivation] = _deactivation != null ? _deactivation.Object : null;
            }
        }
    }
}
