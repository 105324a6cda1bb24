/*
 * Wraps a rich media configuration dictionary. MediaType maps the /Subtype name to
 * PdfRichMediaType in both directions. Instances is built once, in the constructor, from this
 * configuration and an asset collection. For a wrapped configuration that asset collection is
 * supplied by the caller, so instances can match their /Asset entries against it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
    public class PdfRichMediaConfiguration
    {
        #region Constructors

        //---------------------------------------------------------------------------
        public PdfRichMediaConfiguration()
        {
            cosDictionary = new PdfCosDictionaryContainer();

            // A new configuration is marked with its type and defaults to the Flash subtype.
            cosDictionary[ PdfNames.Type ]      = PdfNames.RichMediaConfiguration;
            cosDictionary[ PdfNames.Subtype ]   = PdfNames.Flash;

            // The asset collection created here belongs to no content dictionary.
            instances                           = new PdfRichMediaInstanceCollection( this, new PdfRichMediaAssetCollection() );
        }

        //---------------------------------------------------------------------------
        internal PdfRichMediaConfiguration( PdfCosDictionary cosDictionary, PdfRichMediaAssetCollection assets )
        {
            this.cosDictionary      = cosDictionary;
            // The assets passed in are used to match each instance's /Asset dictionary to an
            // existing asset object.
            this.instances          = new PdfRichMediaInstanceCollection( this, assets );
        }

        #endregion

        #region Properties

        //-------------------------------------------------------------------------------
        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                // Replacing the dictionary does not rebuild Instances.
                cosDictionary       = value;
            }
        }

        //-------------------------------------------------------------------------------
        public PdfRichMediaType MediaType
        {
            get
            {
                PdfRichMediaType mediaType      = PdfRichMediaType.Unknown;

                // A missing or non-name /Subtype, or any name not listed below, gives Unknown.
                PdfCosName mediaTypeCos         = cosDictionary[ PdfNames.Subtype ] as PdfCosName;

                if ( mediaTypeCos != null )
                {
                    switch ( mediaTypeCos.Value )
                    {
                        case "/3D":
                            mediaType   = PdfRichMediaType.ThreeD;
                            break;
                        case "/Flash":
                            mediaType   = PdfRichMediaType.Flash;
                            break;
                        case "/Sound":
                            mediaType   = PdfRichMediaType.Sound;
                            break;
                        case "/Video":
                            mediaType   = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }
            set
            {
                switch ( value )
                {
                    // Unknown clears /Subtype. Any enum value not listed leaves /Subtype
                    // unchanged.
                    case PdfRichMediaType.Unknown:
                        cosDictionary[ PdfNames.Subtype ]     = null;
                        break;
                    case PdfRichMediaType.ThreeD:
                        cosDictionary[ PdfNames.Subtype ]     = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        cosDictionary[ PdfNames.Subtype ]     = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        cosDictionary[ PdfNames.Subtype ]     = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        cosDictionary[ PdfNames.Subtype ]     = PdfNames.Video;
                        break;
                }
            }
        }

        //-------------------------------------------------------------------------------
        public PdfRichMediaInstanceCollection Instances
        {
            get
            {
                return instances;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The configuration dictionary that MediaType reads and writes.
        /// </summary>
        private PdfCosDictionary                cosDictionary;
        /// <summary>
        /// Built once in a constructor and never replaced.
        /// </summary>
        private PdfRichMediaInstanceCollection  instances;

        #endregion
    }
}
