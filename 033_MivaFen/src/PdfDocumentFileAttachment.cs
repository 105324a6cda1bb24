using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen
{
	/// <summary>
	/// Represents file attachment.
	/// </summary>
	public class PdfDocumentFileAttachment
	{
		#region Members

		/// <summary>
		/// The file specification holding the embedded stream and attributes.
		/// </summary>
		private PdfCosFileSpec fileSpec;
		/// <summary>
		/// The name-tree key for this attachment. It is separate from the file name and starts out
		/// empty.
		/// </summary>
		private PdfCosString fileName;

		#endregion

		/// <summary>
		/// Creates file attachment instance.
		/// </summary>
		public PdfDocumentFileAttachment()
		{
			// New attachments are built with an embedded file stream already in place, and both
			// dates set to the same moment.
			PdfCosEmbeddedFileStream embeddedFileStream = new PdfCosEmbeddedFileStream();
			PdfCosEmbeddedFiles embeddedFiles = new PdfCosEmbeddedFiles();
			embeddedFiles.Stream = embeddedFileStream;

			fileSpec = new PdfCosFileSpec();
			fileSpec.EmbeddedFiles = embeddedFiles;
			RelationshipToOwner = PdfFileAttachmentRelationship.Unspecified;

			fileName = new PdfCosString();

			DateTime now = DateTime.Now;
			this.CreationDate = now;
			this.ModifyDate = now;
		}

		/// <summary>
		/// Creates file attachment instance from PDF objects.
		/// </summary>
		internal PdfDocumentFileAttachment(PdfCosDictionary dictionary)
		{
			// Loaded attachments get an empty key here; the collection sets the real key
			// afterwards.
			fileName = new PdfCosString();
			this.fileSpec = new PdfCosFileSpec(dictionary);
		}

    /// <summary>
    /// Creates a file attachment instance.
    /// </summary>
    /// <param name="fileData">File data.</param>
    public PdfDocumentFileAttachment(byte[] fileData) :
      this()
    {
      this.Payload = fileData;
    }

    #region Internal Members

    internal PdfCosFileSpec FileSpec
		{
			get
			{
				return fileSpec;
			}

			set
			{
				fileSpec = value;
			}
		}

		/// <summary>
		/// The key used in the embedded files name tree.
		/// </summary>
		internal PdfCosString Value
		{
			get
			{
				return fileName;
			}

			set
			{
				fileName = value;
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets relationship of the file attachment to the document it is attached to.
		/// </summary>
		/// <remarks>Default value is PdfFileAttachmentRelationship.Unspecified.</remarks>
		public PdfFileAttachmentRelationship RelationshipToOwner
		{
			get
			{
				PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;

				// A missing or unknown /AFRelationship value reads as Unspecified.
				string keyValue = fileSpec.CosObject.GetStringValue("/AFRelationship", "/" + PdfFileAttachmentRelationship.Unspecified.ToString());
				if (keyValue == "/" + PdfFileAttachmentRelationship.Source.ToString())
				{
					relationship = PdfFileAttachmentRelationship.Source;
				}
				else if (keyValue == "/" + PdfFileAttachmentRelationship.Data.ToString())
				{
					relationship = PdfFileAttachmentRelationship.Data;
				}
				else if (keyValue == "/" + PdfFileAttachmentRelationship.Alternative.ToString())
				{
					relationship = PdfFileAttachmentRelationship.Alternative;
				}
				else if (keyValue == "/" + PdfFileAttachmentRelationship.Supplement.ToString())
				{
					relationship = PdfFileAttachmentRelationship.Supplement;
				}

				return relationship;
			}

			set
			{
				// Writes the enum member name as a PDF name, for example /Source.
				fileSpec.CosObject["/AFRelationship"] = new PdfCosName("/" + value.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the raw file attachment data.
		/// </summary>
		public byte[] Payload
		{
			get
			{
				byte[] data = null;

				if (fileSpec != null)
				{
					if (fileSpec.EmbeddedFiles != null)
					{
						if (fileSpec.EmbeddedFiles.Stream != null)
						{
							data = fileSpec.EmbeddedFiles.Stream.Payload;
						}
					}
				}

				return data;
			}

			set
			{
				// Null is rejected; use an empty array for an empty file.
				if (value == null)
				{
					throw new System.ArgumentNullException("Data");
				}

				// Creates any missing file spec, embedded files or stream before storing the data.
				if (fileSpec == null)
				{
					fileSpec = new PdfCosFileSpec();
				}

				if (fileSpec.EmbeddedFiles == null)
				{
					fileSpec.EmbeddedFiles = new PdfCosEmbeddedFiles();
				}

				if (fileSpec.EmbeddedFiles.Stream == null)
				{
					fileSpec.EmbeddedFiles.Stream = new PdfCosEmbeddedFileStream();
				}

				fileSpec.EmbeddedFiles.Stream.Payload = value;
				// Replacing the data sets both the creation and the modification date to now.
				fileSpec.EmbeddedFiles.Stream.ModifyDate = DateTime.Now;
				fileSpec.EmbeddedFiles.Stream.CreationDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return fileSpec.File;
			}

			set
			{
				// Setting the same name again leaves both the spec and the key untouched.
				if (value != this.FileName)
				{
					fileSpec.File = value;
					// The key follows the file name, so the name-tree entry matches the visible
					// name.
					fileName.Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets file attachment MIME type.
		/// </summary>
		public string MimeType
		{
			get
			{
				string mimetype = null;

				if (fileSpec != null)
				{
					if (fileSpec.EmbeddedFiles != null)
					{
						if (fileSpec.EmbeddedFiles.Stream != null)
						{
							mimetype = fileSpec.EmbeddedFiles.Stream.MimeType;
						}
					}
				}

				return mimetype;
			}

			set
			{
				if (fileSpec == null)
				{
					fileSpec = new PdfCosFileSpec();
				}

				if (fileSpec.EmbeddedFiles == null)
				{
					fileSpec.EmbeddedFiles = new PdfCosEmbeddedFiles();
				}

				if (fileSpec.EmbeddedFiles.Stream == null)
				{
					fileSpec.EmbeddedFiles.Stream = new PdfCosEmbeddedFileStream();
				}

				fileSpec.EmbeddedFiles.Stream.MimeType = value;
				fileSpec.EmbeddedFiles.Stream.ModifyDate = DateTime.Now;
			}
		}

    /// <summary>
    /// Gets or sets file attachment description.
    /// </summary>
    public string Description
    {
      get
      {
        return fileSpec.Description;
      }

      set
      {
        fileSpec.Description = value;
        // The description change is recorded as a modification of the embedded file.
        this.ModifyDate = DateTime.Now;
      }
    }

    /// <summary>
    /// Gets or sets the date and time when the embedded file content was created in its original form.
    /// </summary>
    public DateTime CreationDate
		{
			get
			{
				// MinValue means no embedded stream or date.
				DateTime date = DateTime.MinValue;

				if (fileSpec != null)
				{
					if (fileSpec.EmbeddedFiles != null)
					{
						if (fileSpec.EmbeddedFiles.Stream != null)
						{
							date = fileSpec.EmbeddedFiles.Stream.CreationDate;
						}
					}
				}

				return date;
			}

			set
			{
				if (fileSpec == null)
				{
					fileSpec = new PdfCosFileSpec();
				}

				if (fileSpec.EmbeddedFiles == null)
				{
					fileSpec.EmbeddedFiles = new PdfCosEmbeddedFiles();
				}

				if (fileSpec.EmbeddedFiles.Stream == null)
				{
					fileSpec.EmbeddedFiles.Stream = new PdfCosEmbeddedFileStream();
				}

				fileSpec.EmbeddedFiles.Stream.CreationDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the date and time (see 7.9.4, "Dates") when the embedded file content was last modified from its original form.
		/// </summary>
		public DateTime ModifyDate
		{
			get
			{
				DateTime date = DateTime.MinValue;

				if (fileSpec != null)
				{
					if (fileSpec.EmbeddedFiles != null)
					{
						if (fileSpec.EmbeddedFiles.Stream != null)
						{
							date = fileSpec.EmbeddedFiles.Stream.ModifyDate;
						}
					}
				}

				return date;
			}

			set
			{
				if (fileSpec == null)
				{
					fileSpec = new PdfCosFileSpec();
				}

				if (fileSpec.EmbeddedFiles == null)
				{
					fileSpec.EmbeddedFiles = new PdfCosEmbeddedFiles();
				}

				if (fileSpec.EmbeddedFiles.Stream == null)
				{
					fileSpec.EmbeddedFiles.Stream = new PdfCosEmbeddedFileStream();
				}

				fileSpec.EmbeddedFiles.Stream.ModifyDate = value;
			}
		}

		/// <summary>
		/// Gets stream positioned to the beginning of the attachment raw data.
		/// </summary>
		/// <returns>Stream corresponding to the file attachment raw data.</returns>
		public Stream GetPayloadStream()
		{
			Stream stream = null;

			if (fileSpec != null)
			{
				if (fileSpec.EmbeddedFiles != null && fileSpec.EmbeddedFiles.Stream != null)
				{
					// Returns the decoded data, or null when no embedded stream exists.
					stream = fileSpec.EmbeddedFiles.Stream.PdfCosObject.DecodedStream;
				}
			}

			return stream;
		}

		#endregion
	}
}
