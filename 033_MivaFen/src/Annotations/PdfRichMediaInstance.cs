using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents an instance of a rich media.
    /// </summary>
    public class PdfRichMediaInstance
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;
        private PdfRichMediaParameters _parameters;
        private PdfRichMediaAsset _asset;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaInstance" /> class.
        /// </summary>
        public PdfRichMediaInstance()
        {
            // Defaults are type RichMediaInstance, subtype Flash, and a fresh parameters object
            // written under /Params.
            _containerDictionary = new PdfCosDictionaryContainer();
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            _containerDictionary[PdfNames.Subtype] = PdfNames.Flash;
            Parameters = new PdfRichMediaParameters();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaInstance" /> instance.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary" /> object.</param>
        /// <param name="assetCollection">The <see cref="PdfRichMediaAssetCollection" /> object.</param>
        internal PdfRichMediaInstance(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assetCollection)
        {
            _containerDictionary = dictionary;
            // If /Params is missing or not a dictionary, Parameters stays null and the dictionary
            // is left unchanged.
            var paramsDictionary = _containerDictionary[PdfNames.Params] as PdfCosDictionary;
            if (paramsDictionary != null)
            {
                _parameters = new PdfRichMediaParameters(paramsDictionary);
            }
            var asset = _containerDictionary[PdfNames.Asset] as PdfCosDictionary;

            // The asset is matched by the identity of its dictionary, not by name; if several
            // assets match, the last one wins.
            for (int i = 0; i < assetCollection.Count; i++)
            {
                if (assetCollection[i].Dictionary.Dictionary == asset)
                {
                    this._asset = assetCollection[i];
                }
            }

            // An asset dictionary that is not in the shared collection gets its own wrapper, which
            // is not added to the collection.
            if (_asset == null && asset != null)
            {
                // This fixed name is used only when the asset dictionary has no name of its own.
                this._asset = new PdfRichMediaAsset("RichMediaAsset", asset);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PdfCosDictionary" /> object associated with the instance.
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
                    // The subtype mapping matches the one in the configuration; both must change
                    // together to stay consistent.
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
        /// Gets or sets the parameters of the media.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public PdfRichMediaParameters Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                if (_parameters != null)
                {
                    // The wrapper and the dictionary entry are updated together, so the getter and
                    // the PDF object agree.
                    _containerDictionary[PdfNames.Params] = _parameters.Dictionary;
                }
                else
                {
                    _containerDictionary[PdfNames.Params] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the asset of the media.
        /// </summary>
        /// <value>
        /// The asset.
        /// </value>
        public PdfRichMediaAsset Asset
        {
            get => _asset;
            set
            {
                _asset = value;
                if (_asset != null)
                {
                    // Only the asset dictionary is referenced here; the asset collection is not
                    // updated.
                    _containerDictionary[PdfNames.Asset] = _asset.Dictionary.Dictionary;
                }
                else
                {
                    _containerDictionary[PdfNames.Asset] = null;
                }
            }
        }
    }
}
