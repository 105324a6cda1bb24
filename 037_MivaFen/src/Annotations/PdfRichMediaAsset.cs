using System;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a named asset of rich media content.
    /// </summary>
    public class PdfRichMediaAsset
    {
        private ReferenceSerializer fileSpecification;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAsset"/> class.
        /// </summary>
        public PdfRichMediaAsset()
        {
            // A new asset builds the nested objects whose members the AssetData and MimeType
            // accessors reach through.
            fileSpecification = new ReferenceSerializer();
            fileSpecification.ConnectPath = new SolutionFactory();
            fileSpecification.ConnectPath.AttachEmulator = new ComponentStream();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRichMediaAsset"/> class.
        /// </summary>
        /// <param name="assetName">The name of the asset.</param>
        /// <param name="assetData">The data associated with the asset.</param>
        public PdfRichMediaAsset(string assetName, byte[] assetData) : this()
        {
            // Both setters throw on a null value, and AssetName also throws on an empty one, so
            // this constructor rejects missing input.
            AssetName = assetName;
            AssetData = assetData;
        }

        internal PdfRichMediaAsset(string name, PdfCosDictionary dictionary)
        {
            this.fileSpecification = new ReferenceSerializer(dictionary);
            // The name from the name tree is used only when the wrapped dictionary has no name of
            // its own.
            if (string.IsNullOrEmpty(AssetName))
            {
                AssetName = name;
            }
        }

        internal ReferenceSerializer FileSpecification
        {
            get
            {
                return fileSpecification;
            }

            set
            {
                fileSpecification = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that uniquely identifies the asset.
        /// </summary>
        public string AssetName
        {
            get
            {
                return fileSpecification.AttachEmulator;
            }

            set
            {
                // Throws on an empty name as well as on null, even though the exception type names
                // only null.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(643524));
                }
                fileSpecification.AttachEmulator = value;
            }
        }

        /// <summary>
        /// Gets or sets the data associated with the asset.
        /// </summary>
        public byte[] AssetData
        {
            get
            {
                return fileSpecification.ConnectPath.AttachEmulator.GenerateIcon;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                fileSpecification.ConnectPath.AttachEmulator.GenerateIcon = value;
            }
        }

        /// <summary>
        /// Gets or sets the content-type, denoted by 'MIME types' and is required for PDF asset data.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The value can not be null or empty.</exception>
        public string MimeType
        {
            get
            {
                return fileSpecification.ConnectPath.AttachEmulator.AttachEmulator;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(625274), MemoryInfo.BatchBuildMethod(625291));
                }
                fileSpecification.ConnectPath.AttachEmulator.AttachEmulator = value;
            }
        }
    }
}
