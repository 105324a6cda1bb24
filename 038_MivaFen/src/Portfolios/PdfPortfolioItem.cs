using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a portfolio item.
	/// </summary>
	public class PdfPortfolioItem
	{
		private PdfEmbeddedFile embeddedFile;
		private PdfCosString key;
		private PdfPortfolioItemAttributes attributes;
		private PdfPortfolioFolder folder;

		/// <summary>
		/// Initializes a new instance of the PdfPortfolioItem class.
		/// </summary>
		public PdfPortfolioItem()
		{
			PdfStream embeddedFileStream = new PdfStream();
			PdfFileSpecification fileSpecification = new PdfFileSpecification();
			fileSpecification.EmbeddedFileStream = embeddedFileStream;

			embeddedFile = new PdfEmbeddedFile();
			embeddedFile.Node = fileSpecification;

			key = new PdfCosString();

			DateTime now = DateTime.Now;
			CreationDate = now;
			ModifyDate = now;
		}

		/// <summary>
		/// Always starts with an empty key; the item collection sets the real key from the names
		/// array.
		/// </summary>
		internal PdfPortfolioItem(PdfCosDictionary fileNode)
		{
			this.key = new PdfCosString();
			this.embeddedFile = new PdfEmbeddedFile(fileNode);

			PdfCosDictionary ciNode = fileNode[PdfNames.CI] as PdfCosDictionary;
			if (ciNode != null)
			{
				attributes = new PdfPortfolioItemAttributes(ciNode);
			}

			// Loading an item keeps its stored creation and modify dates; a missing date is set
			// to the current time.
			DateTime now = DateTime.Now;
			if (CreationDate == DateTime.MinValue)
				CreationDate = now;
			if (ModifyDate == DateTime.MinValue)
				ModifyDate = now;
		}

		/// <summary>
		/// Initializes a new instance of the PdfPortfolioItem class.
		/// </summary>
		/// <param name="data">Byte array that represents a file.</param>
		internal PdfPortfolioItem(Byte[] data)
			: this()
		{
			Payload = data;
		}
		
		internal PdfEmbeddedFile EmbeddedFile
		{
			get
			{
				return embeddedFile;
			}
			set
			{
				embeddedFile = value;
			}
		}
		
		internal PdfCosString Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
		
		/// <summary>
		/// Gets or sets item's data. It can be any type of file.
		/// </summary>
		public Byte[] Payload
		{
			get
			{
				Byte[] data = null;
				if (embeddedFile != null && embeddedFile.Node != null)
				{
					if (embeddedFile.Node.EmbeddedFileStream != null)
					{
						data = embeddedFile.Node.EmbeddedFileStream.Data;
					}
				}

				return data;
			}
			set
			{
				// Null is rejected; an empty array is accepted and stored.
				if(value == null)
					throw new ArgumentNullException(PdfResourceProvider.DefaultProvider.ResolveString(ErrorMessages.ArgumentCannotBeNull, "value"));

				// The specification and stream are created on demand so the data can be set even
				// when the item was read without them.
				if (embeddedFile == null)
				{
					embeddedFile = new PdfEmbeddedFile();
				}

				if (embeddedFile.Node == null)
				{
					embeddedFile.Node = new PdfFileSpecification();
				}

				if (embeddedFile.Node.EmbeddedFileStream == null)
				{
					embeddedFile.Node.EmbeddedFileStream = new PdfStream();
				}

				embeddedFile.Node.EmbeddedFileStream.Data = value;
				// Replacing the data resets both stream dates to the current time.
				embeddedFile.Node.EmbeddedFileStream.CreationDate = DateTime.Now;
				embeddedFile.Node.EmbeddedFileStream.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets file name of the item.
		/// </summary>
		public string FileName
		{
			get
			{
				// Has no null check, unlike the date and type getters, so it needs an embedded
				// file.
				return embeddedFile.FileName;
			}
			set
			{
				// Keeps the names-array key equal to the file name; setting the same name again
				// leaves the key untouched.
				if (value != FileName)
				{
					embeddedFile.FileName = value;
					key.Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets MIME type of the file specified. For example for a .png file the MIME type would be image/png.
		/// </summary>
		public string MimeType
		{
			get
			{
				string mimeType = null;

				if (embeddedFile != null)
				{
					if (embeddedFile.Node != null)
					{
						if (embeddedFile.Node.EmbeddedFileStream != null)
						{
							mimeType = embeddedFile.Node.EmbeddedFileStream.SubType;
						}
					}
				}

				return mimeType;
			}
			set
			{
				if (embeddedFile == null)
				{
					embeddedFile = new PdfEmbeddedFile();
				}

				if (embeddedFile.Node == null)
				{
					embeddedFile.Node = new PdfFileSpecification();
				}

				if (embeddedFile.Node.EmbeddedFileStream == null)
				{
					embeddedFile.Node.EmbeddedFileStream = new PdfStream();
				}

				embeddedFile.Node.EmbeddedFileStream.SubType = value;
				// Changing the type also updates the modify date.
				embeddedFile.Node.EmbeddedFileStream.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets description of the item.
		/// </summary>
		public string Description
		{
			get
			{
				return embeddedFile.Description;
			}
			set
			{
				embeddedFile.Description = value;
				// Changing the description also updates the modify date.
				ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets item creation date.
		/// </summary>
		public DateTime CreationDate
		{

			// Returns DateTime.MinValue when there is no stream to read a date from.
			get
			{
				DateTime creationDate = DateTime.MinValue;
				if (embeddedFile != null)
				{
					if (embeddedFile.Node != null)
					{
						if (embeddedFile.Node.EmbeddedFileStream != null)
						{
							creationDate = embeddedFile.Node.EmbeddedFileStream.CreationDate;
						}
					}
				}

				return creationDate;
			}
			// The setters for both dates create the file specification and stream when they are
			// missing, like the Payload setter.
			set
			{
				if (embeddedFile == null)
				{
					embeddedFile = new PdfEmbeddedFile();
				}

				if (embeddedFile.Node == null)
				{
					embeddedFile.Node = new PdfFileSpecification();
				}

				if (embeddedFile.Node.EmbeddedFileStream == null)
				{
					embeddedFile.Node.EmbeddedFileStream = new PdfStream();
				}

				embeddedFile.Node.EmbeddedFileStream.CreationDate = value;
			}
		}

		/// <summary>
		/// Gets or sets last modification date.
		/// </summary>
		public DateTime ModifyDate
		{

			get
			{
				DateTime modifyDate = DateTime.MinValue;
				if (embeddedFile != null)
				{
					if (embeddedFile.Node != null)
					{
						if (embeddedFile.Node.EmbeddedFileStream != null)
						{
							modifyDate = embeddedFile.Node.EmbeddedFileStream.ModifyDate;
						}
					}
				}

				return modifyDate;
			}
			set
			{
				if (embeddedFile == null)
				{
					embeddedFile = new PdfEmbeddedFile();
				}

				if (embeddedFile.Node == null)
				{
					embeddedFile.Node = new PdfFileSpecification();
				}

				if (embeddedFile.Node.EmbeddedFileStream == null)
				{
					embeddedFile.Node.EmbeddedFileStream = new PdfStream();
				}

				embeddedFile.Node.EmbeddedFileStream.ModifyDate = value;
			}

		}

		/// <summary>
		/// Gets or sets populated attribute values for this item.
		/// </summary>
		public PdfPortfolioItemAttributes Attributes
		{
			get
			{
				return attributes;
			}
			set
			{
				// The attributes are stored as the CI entry of the file dictionary; null removes
				// that entry.
				if (attributes != value)
				{
					attributes = value;

					if (attributes != null)
					{
						embeddedFile.Dictionary[PdfNames.CI] = attributes.Node;
					}
					else
					{
						embeddedFile.Dictionary[PdfNames.CI] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets parent folder.
		/// </summary>
		public PdfPortfolioFolder Folder
		{
			// Only kept in memory; setting it does not add the item to the folder.
			get
			{
				return folder;
			}
			set
			{
				folder = value;
			}
		}
	}
}
