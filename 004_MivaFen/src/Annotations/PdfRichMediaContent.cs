/*
 * Wraps a rich media content dictionary and holds its two child collections, the assets and the
 * configurations. Both constructors settle the asset collection before building the configuration
 * collection. This order matters because every configuration and instance receives that asset
 * collection, and the configuration collection edits the Configurations array inside this object's
 * dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    public class PdfRichMediaContent
    {
        private PdfCosDictionary versionCache;
        private PdfRichMediaConfigurationCollection rootContainer;
        private PdfRichMediaAssetCollection containerCache;

        // create new, initialize new
        public PdfRichMediaContent()
        {
            versionCache = new PdfCosDictionaryContainer();
            versionCache[PdfNames.Type] = PdfNames.RichMediaContent;

            // Assigning through the property also stores the asset dictionary under the Assets
            // key. containerCache must be set here before the next line passes it on.
            this.Assets = new PdfRichMediaAssetCollection();
            rootContainer = new PdfRichMediaConfigurationCollection(this, this.containerCache);
        }

        // create for existing, from version cache
        internal PdfRichMediaContent(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;

            // check for embedded files
            PdfCosDictionary assetsPresentationDictionary = versionCache[PdfNames.Assets] as PdfCosDictionary;
            if (assetsPresentationDictionary != null)
            {
                // The existing Assets dictionary is wrapped through the field rather than the
                // property, because it is already stored under that key.
                this.containerCache = new PdfRichMediaAssetCollection(assetsPresentationDictionary);
            }
            else
            {
                // With no Assets dictionary present, a new empty collection is created and the
                // setter writes its dictionary into this content.
                this.Assets = new PdfRichMediaAssetCollection();
            }

            // Every configuration built from the document shares this single asset collection.
            this.rootContainer = new PdfRichMediaConfigurationCollection(this, this.containerCache);
        }

        internal PdfCosDictionary OrderMenuItem
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        public PdfRichMediaConfigurationCollection Configurations
        {
            get { return rootContainer; }
        }

        public PdfRichMediaAssetCollection Assets
        {
            get
            {
                return containerCache;
            }
            // A null value writes null under the Assets key; otherwise the collection's OpenNode
            // dictionary is stored there.
            internal set
            {
                // save object in cache of object, save version in version cache as reference
                this.containerCache = value;
                if (containerCache != null)
                {
                    this.versionCache[PdfNames.Assets] = this.containerCache.OpenNode;
                }
                else
                {
                    this.versionCache[PdfNames.Assets] = null;
                }
            }
        }
    }
}
