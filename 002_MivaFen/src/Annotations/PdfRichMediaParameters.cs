/*
 * Wraps a rich media parameters dictionary and exposes its /FlashVars string as Variables. A new
 * instance is given a type, a /Binding of /Background and an empty /FlashVars, while a wrapped
 * instance keeps its dictionary unchanged.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
    public class PdfRichMediaParameters
    {
        #region Constructors

        //---------------------------------------------------------
        public PdfRichMediaParameters()
        {
            cosDictionary = new PdfCosDictionaryContainer();

            cosDictionary[ PdfNames.Type ]          = PdfNames.RichMediaParams;
            cosDictionary[ PdfNames.Binding ]       = PdfNames.Background;
            cosDictionary[ PdfNames.FlashVars ]     = new PdfCosString( "" );
        }

        //----------------------------------------------------------
        internal PdfRichMediaParameters( PdfCosDictionary cosDictionary)
        {
            // No defaults are added, so keys missing here stay missing.
            this.cosDictionary = cosDictionary;
        }

        #endregion

        #region Properties

        //--------------------------------------------------------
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

        //-------------------------------------------------------------
        public string Variables
        {
            get
            {
                // A missing /FlashVars reads as "".
                return cosDictionary.GetKeyValueAsString( "/FlashVars", "" );
            }
            set
            {
                // null is stored as "", so reading it back gives "".
                cosDictionary[PdfNames.FlashVars]       = new PdfCosString( value ?? "" );
            }
        }

        #endregion

        #region Fields

        private PdfCosDictionary    cosDictionary;

        #endregion
    }
}
