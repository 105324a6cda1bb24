using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media that is associated with a rich media annotation.
    /// </summary>
    public class PdfRichMediaContent
    {
        /// <summary>
        /// The dictionary of the rich media content.
        /// </summary>
        private PdfCosDictionary _containerDictionary;
        private PdfRichMediaConfigurationCollection _configurations;
        private PdfRichMediaAssetCollection _assets;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaContent" /> class.
        /// </summary>
        public PdfRichMediaContent()
        {
            _containerDictionary = new PdfCosDictionaryContainer();
            // The Assets setter is used, not the field, so the new asset dictionary is also stored
            // under /Assets.
            _containerDictionary[PdfNames.Type] = PdfNames.RichMediaContent;
            Assets = new PdfRichMediaAssetCollection();
            // Configurations are built after the assets, because each instance looks up its asset
            // in this collection.
            _configurations = new PdfRichMediaConfigurationCollection(this, _assets);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaContent"/> instance.
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary" /> object.</param>
        internal PdfRichMediaContent(PdfCosDictionary dictionary)
        {
            _containerDictionary = dictionary;
            // When /Assets already holds a dictionary, it is wrapped directly and the entry itself
            // is left as it is.
            var assetDictionay = _containerDictionary[PdfNames.Assets] as PdfCosDictionary;
            if (assetDictionay != null)
            {
                _assets = new PdfRichMediaAssetCollection(assetDictionay);
            }
            else
            {
                // When /Assets is missing or not a dictionary, an empty one replaces the entry
                // through the setter.
                Assets = new PdfRichMediaAssetCollection();
            }
            _configurations = new PdfRichMediaConfigurationCollection(this, _assets);
        }

        /// <summary>
        /// Gets or sets the content dictionary.
        /// </summary>
        internal PdfCosDictionary Dictionary
        {
            get => _containerDictionary;
            set => _containerDictionary = value;
        }

        /// <summary>
        /// Gets the configurations.
        /// </summary>
        public PdfRichMediaConfigurationCollection Configurations => _configurations;

        /// <summary>
        /// Gets the assets.
        /// </summary>
        public PdfRichMediaAssetCollection Assets
        {
            get => _assets;
            internal set
            {
                _assets = value;
                if (_assets != null)
                {
                    _containerDictionary[PdfNames.Assets] = _assets.Dictionary;
                }
                else
                {
                    // A null collection removes /Assets, and the configurations keep the
                    // collection they were built with.
                    _containerDictionary[PdfNames.Assets] = null;
                }

            }
        }
    }
}
