using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the configuration of the rich media.
    /// </summary>
    public class PdfRichMediaConfiguration
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;

        /// <summary>
        /// The instances share the asset collection they were built with, so instance assets
        /// resolve against it.
        /// </summary>
        private PdfRichMediaInstanceCollection _instanceCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaConfiguration" /> class.
        /// </summary>
        public PdfRichMediaConfiguration()
        {
            _containerDictionary = new PdfCosDictionaryContainer();
            // A new configuration defaults to the Flash subtype.
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaConfiguration;
            _containerDictionary[PdfNames.Subtype] = PdfNames.Flash;
            // The public constructor passes a detached, empty asset collection, so existing
            // instances cannot match any content asset.
            _instanceCollection = new PdfRichMediaInstanceCollection(this, new PdfRichMediaAssetCollection());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaConfiguration"/> instance.
        /// </summary>
        /// <param name="dictionary">The rich media configuration dictionary.</param>
        /// <param name="assetCollection">The collection of the rich media asset.</param>
        internal PdfRichMediaConfiguration(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assetCollection)
        {
            _containerDictionary = dictionary;
            _instanceCollection = new PdfRichMediaInstanceCollection(this, assetCollection);
        }

        /// <summary>
        /// Gets or sets the rich media configuration dictionary.
        /// </summary>
        internal PdfCosDictionary Dictionary
        {
            get => _containerDictionary;
            set => _containerDictionary = value;
        }

        /// <summary>
        /// Gets or sets the type of the media.
        /// </summary>
        /// <value>
        /// The type of the media.
        /// </value>
        public PdfRichMediaType MediaType
        {
            get
            {
                var type = PdfRichMediaType.Unknown;
                var mediaType = _containerDictionary[PdfNames.Subtype] as PdfCosName;
                if (mediaType != null)
                {
                    // The match is against the name value including its leading slash; any other
                    // subtype reads as Unknown.
                    switch (mediaType.Value)
                    {
                        case "/3D":
                            type = PdfRichMediaType.ThreeD;
                            break;

                        case "/Flash":
                            type = PdfRichMediaType.Flash;
                            break;

                        case "/Sound":
                            type = PdfRichMediaType.Sound;
                            break;

                        case "/Video":
                            type = PdfRichMediaType.Video;
                            break;
                    }
                }
                return type;
            }

            set
            {
                if (value == PdfRichMediaType.Unknown)
                {
                    // Unknown removes /Subtype rather than writing any name into the entry.
                    _containerDictionary[PdfNames.Subtype] = null;
                    return;
                }

                switch (value)
                {
                    case PdfRichMediaType.ThreeD:
                        _containerDictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;

                    case PdfRichMediaType.Flash:
                        _containerDictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;

                    case PdfRichMediaType.Sound:
                        _containerDictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;

                    case PdfRichMediaType.Video:
                        _containerDictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the instances.
        /// </summary>
        public PdfRichMediaInstanceCollection Instances => _instanceCollection;
    }
}
