using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a PDF RichMedia asset.
	/// </summary>
	public class PdfRichMediaAsset
	{
		private FileSpecification assetObject;

		/// <summary>
		/// Initializes a new instance of the PdfRichMediaAsset class.
		/// </summary>
		public PdfRichMediaAsset()
		{
			// A new asset gets an empty file specification with an embedded stream ready for data
			// and MIME type.
			assetObject = new FileSpecification();
			assetObject.EmbeddedFiles = new EmbeddedFileDictionary();
			assetObject.EmbeddedFiles.File = new EmbeddedFileStream();
		}

		/// <summary>
		/// Initializes a new instance of the PdfRichMediaAsset class with the specified name and data.
		/// </summary>
		/// <param name="assetName">Name str of the asset.</param>
		/// <param name="assetData">Data of the asset.</param>
		public PdfRichMediaAsset(string assetName, byte[] assetData)
			: this()
		{
			AssetName = assetName;
			AssetData = assetData;
		}

		/// <summary>
		/// Wraps a dictionary read from the document; its name comes from the enclosing name tree,
		/// not from the dictionary.
		/// </summary>
		internal PdfRichMediaAsset(string assetName, PdfCosDictionary assetDictionary)
		{
			this.assetObject = new FileSpecification(assetDictionary);
			AssetName = assetName;
		}

		internal FileSpecification FileSpecification
		{
			get
			{
				return assetObject;
			}
			set
			{
				assetObject = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the asset.
		/// </summary>
		public string AssetName
		{
			get
			{
				return assetObject.FileName;
			}
			set
			{
				// Null and empty names are refused, so every asset keeps a name it can be looked
				// up by.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("AssetName cannot be empty.");
				}
				assetObject.FileName = value;
			}
		}

		/// <summary>
		/// Gets or sets the data of the asset.
		/// </summary>
		public byte[] AssetData
		{
			get
			{
				return assetObject.EmbeddedFiles.File.Data;
			}
			set
			{
				// A null array is refused; an empty array is accepted as zero-length data.
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				assetObject.EmbeddedFiles.File.Data = value;
			}
		}

		/// <summary>
		/// Gets or sets the MIME type (Internet Media Type) of the asset.
		/// </summary>
		public string MimeType
		{
			get
			{
				return assetObject.EmbeddedFiles.File.MimeType;
			}
			set
			{
				// Null and empty MIME types are refused, so a set MIME type is never blank.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
				}
				assetObject.EmbeddedFiles.File.MimeType = value;
			}
		}
	}
}
