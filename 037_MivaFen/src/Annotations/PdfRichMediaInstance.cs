#region Using Directives

using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
#if LOGGING
using MivaFen.Logging;
#endif
#endregion

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents rich media instance associated with pdf document.
    /// </summary>
    public class PdfRichMediaInstance
    {
        PdfCosDictionary instanceDictionary;
        PdfRichMediaParameters parameters;
        PdfRichMediaAsset asset;

        /// <summary>
        /// Creates new instance of <code>PdfRichMediaInstance</code> class.
        /// </summary>
        public PdfRichMediaInstance()
        {
            this.instanceDictionary = new PdfCosDictionaryContainer();
            this.instanceDictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            this.instanceDictionary[PdfNames.Subtype] = PdfNames.Flash;

            this.Parameters = new PdfRichMediaParameters();
        }

        internal PdfRichMediaInstance(PdfCosDictionary instanceDictionary, PdfRichMediaAssetCollection richMediaAssets)
        {
            this.instanceDictionary = instanceDictionary;
            PdfCosDictionary paramsDictionary = this.instanceDictionary[PdfNames.Params] as PdfCosDictionary;
            if (paramsDictionary != null)
            {
                this.parameters = new PdfRichMediaParameters(paramsDictionary);
            }

            PdfCosDictionary assetDictionary = this.instanceDictionary[PdfNames.Asset] as PdfCosDictionary;
            for (int allAssets = 0; allAssets < richMediaAssets.Count; allAssets++)
            {
                if (richMediaAssets[allAssets].BatchBuildMethod.GenerateIcon == assetDictionary)
                {
                    this.asset = richMediaAssets[allAssets];
                }
            }
            if (this.asset == null && assetDictionary != null)
            { 
                this.asset = new PdfRichMediaAsset("Box_60x20.png", assetDictionary);
            }
        }

        internal PdfCosDictionary AttachEmulator
        {
            get { return this.instanceDictionary; }
            set { this.instanceDictionary = value; }
        }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>PdfRichMediaType. The default value is <code>PdfRichMediaType.Unknown</code>.</value>
        /// <remarks>If the type does not match the asset content, unexpected rendering can occur between viewers.</remarks>
        public PdfRichMediaType MediaType
        {
            get
            {
                PdfRichMediaType mediaType = PdfRichMediaType.Unknown;
                PdfCosName subType = this.instanceDictionary[PdfNames.Subtype] as PdfCosName;
                if (subType != null)
                {
                    switch (subType.Value)
                    {
                        case "3D":
                            mediaType = PdfRichMediaType.ThreeD;
                            break;
                        case "Flash":
                            mediaType = PdfRichMediaType.Flash;
                            break;
                        case "Sound":
                            mediaType = PdfRichMediaType.Sound;
                            break;
                        case "Video":
                            mediaType = PdfRichMediaType.Video;
                            break;
                    }
                }

                return mediaType;
            }
            set
            {
                switch (value)
                {
                    case PdfRichMediaType.ThreeD:
                        this.instanceDictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;
                    case PdfRichMediaType.Flash:
                        this.instanceDictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;
                    case PdfRichMediaType.Sound:
                        this.instanceDictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;
                    case PdfRichMediaType.Video:
                        this.instanceDictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;
                    case PdfRichMediaType.Unknown:
                        this.instanceDictionary[PdfNames.Subtype] = null;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameters that affect the runtime behavior of the media player.
        /// </summary>
        /// <value>PdfRichMediaParameters.</value>
        public PdfRichMediaParameters Parameters
        {
            get { return this.parameters; }
            set
            {
                this.parameters = value;
                if (this.parameters != null)
                {
                    this.instanceDictionary[PdfNames.Params] = this.parameters.BatchBuildMethod;
                }
                else
                {
                    this.instanceDictionary[PdfNames.Params] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the asset content of the media.
        /// </summary>
        /// <value>PdfRichMediaAsset</value>
        public PdfRichMediaAsset Asset
        {
            get
            {
                return this.asset;
            }
            set
            {
                this.asset = value;
                if (this.asset != null)
                {
                    this.instanceDictionary[PdfNames.Asset] = this.asset.BatchBuildMethod.GenerateIcon;
                }
                else
                {
                    this.instanceDictionary[PdfNames.Asset] = null;
                }
            }
        }
    }
}
