using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media content.
    /// </summary>
    public class PdfRichMediaContent
    {
        private PdfCosDictionary dictionary;
        private PdfRichMediaConfigurationCollection configurations;
        private PdfRichMediaAssetCollection assets;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaContent"/> class.
        /// </summary>
        public PdfRichMediaContent()
        {
            // The asset collection is created before the configurations so that the configurations
            // can be given the shared assets.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.Type] = PdfNames.RichMediaContent;
            // Setting this through the property also stores the assets dictionary in the content
            // dictionary.
            Assets = new PdfRichMediaAssetCollection();
            configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }

        internal PdfRichMediaContent(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // An existing assets dictionary is wrapped directly and is not assigned again, so the
            // content dictionary keeps its original entry.
            PdfCosDictionary assetsDictionary = dictionary[PdfNames.Assets] as PdfCosDictionary;
            if (assetsDictionary != null)
            {
                assets = new PdfRichMediaAssetCollection(assetsDictionary);
            }
            else
            {
                Assets = new PdfRichMediaAssetCollection();
            }
            // Configurations must be built after the assets field is set, because they capture the
            // asset collection.
            configurations = new PdfRichMediaConfigurationCollection(this, assets);
        }

        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }

            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets a collection of configurations that will be used to pass as parameters to the player.
        /// </summary>
        public PdfRichMediaConfigurationCollection Configurations
        {
            get
            {
                return configurations;
            }
        }

        /// <summary>
        /// Gets a collection of name-tree mapping names associated with the content files.
        /// </summary>
        public PdfRichMediaAssetCollection Assets
        {
            get
            {
                return assets;
            }
            internal set
            {
                assets = value;
                // A null value clears the entry so that the dictionary never points to a stale
                // assets dictionary.
                if (assets != null)
                {
                    dictionary[PdfNames.Assets] = assets.Dictionary;
                }
                else
                {
                    dictionary[PdfNames.Assets] = null;
                }
            }
        }
    }
}
