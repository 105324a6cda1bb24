using System;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a rich media asset.
    /// </summary>
    public class PdfRichMediaAsset
    {
        /// <summary>
        /// The container pdf asset cos dictionary.
        /// </summary>
        private PdfRichMediaAssetDictionary _dictionaryContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAsset" /> class.
        /// </summary>
        public PdfRichMediaAsset()
        {
            // A new asset always has an embedded file object, so the AssetData and MimeType
            // accessors can reach the file without null checks.
            _dictionaryContainer = new PdfRichMediaAssetDictionary();
            _dictionaryContainer.EmbeddedFiles = new PdfRichMediaEmbeddedFiles();
            _dictionaryContainer.EmbeddedFiles.File = new PdfRichMediaEmbeddedFile();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAsset" /> class.
        /// </summary>
        /// <param name="assetName">Name of the pdf asset.</param>
        /// <param name="assetData">The data of the pdf asset.</param>
        public PdfRichMediaAsset(string assetName, byte[] assetData) : this()
        {
            // The setters run here, so a null or empty name or null data throws during
            // construction.
            AssetName = assetName;
            AssetData = assetData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAsset" /> class.
        /// </summary>
        /// <param name="name">The name of the pdf asset.</param>
        /// <param name="dictionary">The dictionary of the pdf asset.</param>
        internal PdfRichMediaAsset(string name, PdfCosDictionary dictionary)
        {
            // The wrapper is built over the existing dictionary, and no embedded file object is
            // created for it.
            _dictionaryContainer = new PdfRichMediaAssetDictionary(dictionary);
            // The name already stored in the dictionary wins; the name passed in is used only when
            // that one is null or empty.
            if (string.IsNullOrEmpty(AssetName))
            {
                AssetName = name;
            }
        }

        /// <summary>
        ///     Gets or sets the wrapped asset dictionary.
        /// </summary>
        internal PdfRichMediaAssetDictionary Dictionary
        {
            get => _dictionaryContainer;
            set => _dictionaryContainer = value;
        }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>
        /// The name of the asset.
        /// </value>
        public string AssetName
        {
            get => _dictionaryContainer.Name;
            set
            {
                // Null and empty names are both rejected, and in either case the text is passed as
                // the parameter name of the exception.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("AssetName cannot be empty.");
                }

                _dictionaryContainer.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the asset data.
        /// </summary>
        /// <value>
        /// The asset data.
        /// </value>
        /// <exception cref="ArgumentNullException">AssetData cannot be null.</exception>
        public byte[] AssetData
        {
            get => _dictionaryContainer.EmbeddedFiles.File.Data;
            set
            {
                // An empty array is accepted; only null is rejected.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _dictionaryContainer.EmbeddedFiles.File.Data = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the MIME.
        /// </summary>
        /// <value>
        /// The type of the MIME.
        /// </value>
        public string MimeType
        {
            get => _dictionaryContainer.EmbeddedFiles.File.MimeType;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
                }

                _dictionaryContainer.EmbeddedFiles.File.MimeType = value;
            }
        }
    }
}
