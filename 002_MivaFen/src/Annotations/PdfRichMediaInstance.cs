/*
 * Wraps a rich media instance dictionary. Its /Params entry becomes a parameters object, and its
 * /Asset entry is resolved against the asset collection passed in. An /Asset dictionary found in
 * that collection reuses the existing asset object, and an unmatched one gets a new asset named
 * "RichMediaAsset" that is not added to the collection. MediaType maps /Subtype in the same way as
 * PdfRichMediaConfiguration, and the Parameters and Asset setters write their dictionaries back
 * under /Params and /Asset.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Annotations
{
    public class PdfRichMediaInstance
    {
        #region Constructors

        //-------------------------------------------------------
        public PdfRichMediaInstance()
        {
            cosDictionary = new PdfCosDictionaryContainer();

            cosDictionary[ PdfNames.Type ]      = PdfNames.RichMediaInstance;
            // A new instance defaults to the Flash subtype.
            cosDictionary[ PdfNames.Subtype ]   = PdfNames.Flash;

            // The setter is used so /Params receives the new parameters dictionary.
            this.Parameters                     = new PdfRichMediaParameters();
        }

        //-------------------------------------------------------
        internal PdfRichMediaInstance( PdfCosDictionary cosDictionary, PdfRichMediaAssetCollection assets )
        {
            this.cosDictionary                  = cosDictionary;

            PdfCosDictionary mediaParametersCos = cosDictionary[ PdfNames.Params ] as PdfCosDictionary;

            if ( mediaParametersCos != null )
            {
                // A missing /Params leaves Parameters null, because nothing is created here.
                this.parameters      = new PdfRichMediaParameters( mediaParametersCos );
            }

            PdfCosDictionary mediaAssetCos      = cosDictionary[ PdfNames.Asset ] as PdfCosDictionary;

            // The loop does not stop at a match, so if two assets hold the same dictionary, the
            // later one is used.
            for ( int i = 0; i < assets.Count; i++ )
            {
                if ( assets[ i ].FileSpecification.Dictionary == mediaAssetCos )
                {
                    asset                         = assets[ i ];
                }
            }

            // The fallback name is fixed. With no /Asset entry, Asset stays null.
            if ( asset == null && mediaAssetCos != null )
            {
                asset         = new PdfRichMediaAsset( "RichMediaAsset", mediaAssetCos );
            }
        }

        #endregion

        #region Properties

        //--------------------------------------------------------------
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
        public PdfRichMediaType MediaType
        {
            get
            {
                PdfRichMediaType mediaType      = PdfRichMediaType.Unknown;

                // A missing or non-name /Subtype, or an unlisted name, gives Unknown.
                PdfCosName mediaTypeCos         = cosDictionary[ PdfNames.Subtype ] as PdfCosName;

                if ( mediaTypeCos != null )
                {
                    switch ( mediaTypeCos.Value )
                    {
                        case "/3D":
                            mediaType   = PdfRichMediaType.ThreeD;
                            break;
                        case "/Flash":
                            mediaType       = PdfRichMediaType.Flash;
                            break;
                        case "/Sound":
                            mediaType       = PdfRichMediaType.Sound;
                            break;
                        case "/Video":
                            mediaType       = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }
            set
            {
                switch ( value )
                {
                    // Unknown clears /Subtype, and enum values not listed leave it unchanged.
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

        //--------------------------------------------------------
        public PdfRichMediaParameters Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters      = value;

                if ( parameters != null )
                {
                    // /Params shares the parameters dictionary, so later edits to Variables appear
                    // here.
                    cosDictionary[ PdfNames.Params ]  = parameters.CosDictionary;
                }
                else
                {
                    cosDictionary[ PdfNames.Params ]  = null;
                }
            }
        }

        //--------------------------------------------------------
        public PdfRichMediaAsset Asset
        {
            get
            {
                return asset;
            }
            set
            {
                asset = value;

                if ( asset != null )
                {
                    // Only /Asset is set. The asset is not added to any asset collection.
                    cosDictionary[ PdfNames.Asset ]     = asset.FileSpecification.Dictionary;
                }
                else
                {
                    cosDictionary[ PdfNames.Asset ]     = null;
                }
            }
        }

        #endregion

        #region Fields

        private PdfCosDictionary          cosDictionary       = null;
        /// <summary>
        /// This is null for a wrapped instance that had no /Params.
        /// </summary>
        private PdfRichMediaParameters    parameters          = null;
        /// <summary>
        /// This is resolved once in the constructor and changes afterwards only through the Asset
        /// setter.
        /// </summary>
        private PdfRichMediaAsset         asset               = null;

        #endregion
    }
}
