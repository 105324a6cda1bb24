/*
 * Wraps a rich media instance dictionary, keeping the typed parameters and asset fields in step
 * with the dictionary's Params and Asset entries. The public constructor builds a new dictionary
 * with Type and a Flash Subtype, plus a default parameters object. The internal constructor wraps
 * an existing dictionary and resolves its entries against a supplied asset collection. Each setter
 * updates both the cached field and the matching dictionary entry. MediaType is read from and
 * written to Subtype directly, with no cached copy.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media instance dictionary.
    /// </summary>
    public class PdfRichMediaInstance
    {
        private PdfCosDictionary dictionary;

        private PdfRichMediaParameters parameters;
        private PdfRichMediaAsset asset;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaInstance"/> class.
        /// </summary>
        public PdfRichMediaInstance()
        {
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaInstance;
            dictionary[PdfNames.Subtype] = PdfNames.Flash;
            // Assigning through the property rather than the field also writes the Params entry
            // into the new dictionary.
            Parameters = new PdfRichMediaParameters();
        }

        internal PdfRichMediaInstance(PdfCosDictionary dictionary, PdfRichMediaAssetCollection assets)
        {
            this.dictionary = dictionary;

            // When Params is missing or not a dictionary, parameters stays null; unlike the public
            // constructor, no default is created.
            var parametersDictionary = dictionary[PdfNames.Params] as PdfCosDictionary;

            if (parametersDictionary != null)
            {
                this.parameters = new PdfRichMediaParameters(parametersDictionary);
            }

            var assetRef = dictionary[PdfNames.Asset] as PdfCosDictionary;

            // There is no break, so if several assets match, the last one in the collection wins;
            // assets must not be null because Count is read first.
            for (int j = 0; j < assets.Count; j++)
            {
                if (assets[j].CloneDirectory.Register == assetRef)
                {
                    this.asset = assets[j];
                }
            }

            // An Asset entry with no match in the collection is wrapped in a new asset with an
            // empty first argument.
            if (this.asset == null && assetRef != null)
            {
                this.asset = new PdfRichMediaAsset("", assetRef);
            }
        }

        /// <summary>
        /// Replacing the dictionary here does not refresh the parameters or asset fields, which
        /// keep whatever they held before.
        /// </summary>
        internal PdfCosDictionary DeployDatabase
        {
            get { return dictionary; }
            set { dictionary = value; }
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
                // A missing or non-name Subtype, or any name outside the four cases, yields
                // Unknown; for example, a Subtype of Sound maps to PdfRichMediaType.Sound.
                var type = PdfRichMediaType.Unknown;

                var subtype = dictionary[PdfNames.Subtype] as PdfCosName;

                if (subtype != null)
                {
                    switch (subtype.Value)
                    {
                        case "3D":
                            type = PdfRichMediaType.ThreeD;
                            break;

                        case "Flash":
                            type = PdfRichMediaType.Flash;
                            break;

                        case "Sound":
                            type = PdfRichMediaType.Sound;
                            break;

                        case "Video":
                            type = PdfRichMediaType.Video;
                            break;

                        default:
                            break;
                    }
                }

                return type;
            }

            set
            {
                // Unknown assigns null to Subtype, while a value outside the enum's named members
                // leaves the dictionary unchanged.
                switch (value)
                {
                    case PdfRichMediaType.ThreeD:
                        dictionary[PdfNames.Subtype] = PdfNames._3D;
                        break;

                    case PdfRichMediaType.Flash:
                        dictionary[PdfNames.Subtype] = PdfNames.Flash;
                        break;

                    case PdfRichMediaType.Sound:
                        dictionary[PdfNames.Subtype] = PdfNames.Sound;
                        break;

                    case PdfRichMediaType.Video:
                        dictionary[PdfNames.Subtype] = PdfNames.Video;
                        break;

                    case PdfRichMediaType.Unknown:
                        dictionary[PdfNames.Subtype] = null;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the rich media parameters.
        /// </summary>
        /// <value>
        /// The rich media parameters.
        /// </value>
        public PdfRichMediaParameters Parameters
        {
            get
            {
                return parameters;
            }

            set
            {
                parameters = value;
                if (parameters != null)
                {
                    this.dictionary[PdfNames.Params] = parameters.CloneDirectory;
                }
                else
                {
                    this.dictionary[PdfNames.Params] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the rich media asset.
        /// </summary>
        public PdfRichMediaAsset Asset
        {
            get { return asset; }
            set
            {
                this.asset = value;

                if (asset != null)
                {
                    // The same CloneDirectory.Register value is what the internal constructor
                    // compares against, so a reloaded instance can find this asset in the
                    // collection again.
                    this.dictionary[PdfNames.Asset] = asset.CloneDirectory.Register;
                }
                else
                {
                    this.dictionary[PdfNames.Asset] = null;
                }
            }
        }
    }
}
