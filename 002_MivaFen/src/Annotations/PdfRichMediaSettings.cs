/*
 * Wraps a rich media settings dictionary and holds its activation and deactivation objects. Each
 * is wrapped from an existing /Activation or /Deactivation dictionary. When one is missing, a new
 * default object is assigned through its setter, which also writes that object's dictionary into
 * the settings. Wrapping an existing settings dictionary can therefore add entries to it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
namespace MivaFen.Annotations
{
    public class PdfRichMediaSettings
    {
        #region Constructors

        //------------------------------------------
        public PdfRichMediaSettings()
        {
            cosDictionary                           = new PdfCosDictionaryContainer();

            cosDictionary[ PdfNames.Type ]          = PdfNames.RichMediaSettings;

            // The setters are used so the new dictionaries are stored under /Activation and
            // /Deactivation.
            this.MediaActivation                    = new PdfRichMediaActivation();

            this.MediaDeactivation                  = new PdfRichMediaDeactivation();
        }

        //------------------------------------------
        internal PdfRichMediaSettings( PdfCosDictionary cosDictionary )
        {
            this.cosDictionary              = cosDictionary;

            PdfCosDictionary activationCos  = cosDictionary[ PdfNames.Activation ] as PdfCosDictionary;

            if ( activationCos != null )
            {
                // The field is assigned directly because /Activation already holds this
                // dictionary.
                activation = new PdfRichMediaActivation( activationCos );
            }
            else
            {
                // A missing /Activation is created and written into the wrapped dictionary.
                this.MediaActivation        = new PdfRichMediaActivation();
            }

            PdfCosDictionary deactivationCos = cosDictionary[ PdfNames.Deactivation ] as PdfCosDictionary;

            if ( deactivationCos != null )
            {
                deactivation = new PdfRichMediaDeactivation( deactivationCos );
            }
            else
            {
                // A missing /Deactivation is likewise created and written back.
                this.MediaDeactivation      = new PdfRichMediaDeactivation();
            }
        }

        #endregion

        #region Properties

        //-------------------------------------------------
        internal PdfCosDictionary CosDictionary
        {
            get 
            {
                return cosDictionary;
            }
            set 
            {
                cosDictionary = value;
            }
        }

        //-------------------------------------------------
        public PdfRichMediaActivation MediaActivation
        {
            get
            {
                return activation;
            }
            internal set
            {
                activation                                  = value;

                // null clears /Activation, and otherwise the key shares the object's dictionary.
                cosDictionary[ PdfNames.Activation ]        = activation != null ? activation.CosDictionary : null;
            }
        }

        //-------------------------------------------------
        public PdfRichMediaDeactivation MediaDeactivation
        {
            get
            {
                return deactivation;
            }
            internal set
            {
                deactivation                                = value;

                // null clears /Deactivation, and otherwise the key shares the object's dictionary.
                cosDictionary[ PdfNames.Deactivation ]      = deactivation != null ? deactivation.CosDictionary : null;
            }
        }

        #endregion

        #region Fields

        private PdfCosDictionary                    cosDictionary   = null;
        /// <summary>
        /// Always set after either constructor, because a default is created when /Activation is
        /// missing.
        /// </summary>
        private PdfRichMediaActivation              activation      = null;
        private PdfRichMediaDeactivation            deactivation    = null;

        #endregion
    }
}
