/*
 * Wraps one embedded file of a portfolio as a file specification that holds an embedded file
 * stream, whose parameters carry the data, MIME type and dates. Each getter of those values walks
 * fileSpecification, EmbeddedFile and Params and returns null or DateTime.MinValue when a link is
 * missing. Each setter of them first builds any missing link. The item's name is kept twice, in
 * the specification and in a separate string object. The attributes are stored under the
 * specification's CI entry.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents an item of a portfolio.
	/// </summary>
	public class PdfPortfolioItem
	{
		private PdfFileSpecification fileSpecification;

		private PdfCosString fileName;

		private PdfPortfolioItemAttributes itemAttributes;

		private PdfPortfolioFolder folder;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioItem"/> class.
		/// </summary>
		public PdfPortfolioItem()
		{
			// Builds the whole specification, stream and parameters chain up front, so the date
			// setters below write into existing parameters; both dates get the same moment.
			PdfEmbeddedFileParameters parameters = new PdfEmbeddedFileParameters();
			PdfEmbeddedFileStream embeddedFile = new PdfEmbeddedFileStream();
			embeddedFile.Params = parameters;

			this.fileSpecification = new PdfFileSpecification();
			this.fileSpecification.EmbeddedFile = embeddedFile;

			this.fileName = new PdfCosString();

			var now = DateTime.Now;
			this.CreationDate = now;
			this.ModifyDate = now;
		}

		internal PdfPortfolioItem(PdfCosDictionary dictionary)
		{
			// The name object starts empty here; the item collection that loads the item replaces
			// it with the name stored next to the specification.
			this.fileName = new PdfCosString();
			this.fileSpecification = new PdfFileSpecification(dictionary);

			// Attributes are picked up only when the CI entry is a dictionary; otherwise
			// Attributes stays null.
			var collectionItemDict = dictionary[PdfNames.CI] as PdfCosDictionary;
			if (collectionItemDict != null)
			{
				this.itemAttributes = new PdfPortfolioItemAttributes(collectionItemDict);
			}

			// A date is set to the loading time only when the parameters hold no value for it.
			var now = DateTime.Now;
			if (this.CreationDate == DateTime.MinValue)
			{
				this.CreationDate = now;
			}

			if (this.ModifyDate == DateTime.MinValue)
			{
				this.ModifyDate = now;
			}

		}

		/// <summary>
		/// Chains to the default constructor so the chain exists, then sets the data, which stamps
		/// both dates again.
		/// </summary>
		internal PdfPortfolioItem(byte[] data)
			: this()
		{
			this.Payload = data;
		}

		
		internal PdfFileSpecification FileSpecification
		{
			get { return this.fileSpecification; }
			set { this.fileSpecification = value; }
		}

		internal PdfCosString FileNameObject
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		/// <summary>
		/// Gets or sets the item's data.
		/// </summary>
		public byte[] Payload
		{
			get
			{
				byte[] payload = null;

				if ((this.fileSpecification != null) && (this.fileSpecification.EmbeddedFile != null) && (this.fileSpecification.EmbeddedFile.Params != null))
				{
					payload = this.fileSpecification.EmbeddedFile.Params.Data;
				}

				return payload;
			}

			set
			{
				// Null data is rejected, but an empty array is accepted.
				if (value == null)
				{
					throw new ArgumentNullException(Messages.PdfPortfolioItemInvalidData);
				}

				if (this.fileSpecification == null)
				{
					this.fileSpecification = new PdfFileSpecification();
				}

				if (this.fileSpecification.EmbeddedFile == null)
				{
					this.fileSpecification.EmbeddedFile = new PdfEmbeddedFileStream();
				}

				if (this.fileSpecification.EmbeddedFile.Params == null)
				{
					this.fileSpecification.EmbeddedFile.Params = new PdfEmbeddedFileParameters();
				}

				this.fileSpecification.EmbeddedFile.Params.Data = value;
				// Each new payload stamps both the creation date and the modify date with the
				// current time, overwriting any earlier values.
				this.fileSpecification.EmbeddedFile.Params.CreationDate = DateTime.Now;
				this.fileSpecification.EmbeddedFile.Params.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the name of the item.
		/// </summary>
		public string FileName
		{
			get { return this.fileSpecification.FileName; }
			set
			{
				// Writes only when the name actually changes. The separate name object is updated
				// too, because the item collection stores that object as the key beside the
				// specification.
				if (value != this.FileName)
				{
					this.fileSpecification.FileName = value;
					this.fileName.Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the MIME type of the item.
		/// </summary>
		public string MimeType
		{
			get
			{
				string subtype = null;

				if ((this.fileSpecification != null) && (this.fileSpecification.EmbeddedFile != null) && (this.fileSpecification.EmbeddedFile.Params != null))
				{
					subtype = this.fileSpecification.EmbeddedFile.Params.MimeType;
				}

				return subtype;
			}

			set
			{
				if (this.fileSpecification == null)
				{
					this.fileSpecification = new PdfFileSpecification();
				}

				if (this.fileSpecification.EmbeddedFile == null)
				{
					this.fileSpecification.EmbeddedFile = new PdfEmbeddedFileStream();
				}

				if (this.fileSpecification.EmbeddedFile.Params == null)
				{
					this.fileSpecification.EmbeddedFile.Params = new PdfEmbeddedFileParameters();
				}

				// Changing the MIME type stamps only the modify date; a null value is passed on as
				// it is.
				this.fileSpecification.EmbeddedFile.Params.MimeType = value;
				this.fileSpecification.EmbeddedFile.Params.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the description of the item.
		/// </summary>
		public string Description
		{
			get { return this.fileSpecification.Description; }
			set
			{
				this.fileSpecification.Description = value;
				// Goes through the ModifyDate setter, which creates the parameters if they are
				// missing.
				this.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the creation date of the item.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				// MinValue signals that there are no parameters; the dictionary constructor relies
				// on this to fill in the loading time.
				DateTime date = DateTime.MinValue;

				if ((this.fileSpecification != null) && (this.fileSpecification.EmbeddedFile != null) && (this.fileSpecification.EmbeddedFile.Params != null))
				{
					date = this.fileSpecification.EmbeddedFile.Params.CreationDate;
				}

				return date;
			}

			set
			{
				if (this.fileSpecification == null)
				{
					this.fileSpecification = new PdfFileSpecification();
				}

				if (this.fileSpecification.EmbeddedFile == null)
				{
					this.fileSpecification.EmbeddedFile = new PdfEmbeddedFileStream();
				}

				if (this.fileSpecification.EmbeddedFile.Params == null)
				{
					this.fileSpecification.EmbeddedFile.Params = new PdfEmbeddedFileParameters();
				}

				this.fileSpecification.EmbeddedFile.Params.CreationDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the modify date of the item.
		/// </summary>
		public DateTime ModifyDate
		{
			get
			{
				DateTime date = DateTime.MinValue;

				if ((this.fileSpecification != null) && (this.fileSpecification.EmbeddedFile != null) && (this.fileSpecification.EmbeddedFile.Params != null))
				{
					date = this.fileSpecification.EmbeddedFile.Params.ModifyDate;
				}

				return date;
			}

			set
			{
				if (this.fileSpecification == null)
				{
					this.fileSpecification = new PdfFileSpecification();
				}

				if (this.fileSpecification.EmbeddedFile == null)
				{
					this.fileSpecification.EmbeddedFile = new PdfEmbeddedFileStream();
				}

				if (this.fileSpecification.EmbeddedFile.Params == null)
				{
					this.fileSpecification.EmbeddedFile.Params = new PdfEmbeddedFileParameters();
				}

				this.fileSpecification.EmbeddedFile.Params.ModifyDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the item attributes.
		/// </summary>
		public PdfPortfolioItemAttributes Attributes
		{
			get { return this.itemAttributes; }

			set
			{
				// Compares references through object casts, so no overloaded equality on the
				// attributes type is used; assigning the same instance does nothing.
				if ((object)this.itemAttributes != (object)value)
				{
					this.itemAttributes = value;

					if (this.itemAttributes != null)
					{
						this.fileSpecification.Dictionary[PdfNames.CI] = this.itemAttributes.Dictionary;
					}
					else
					{
						this.fileSpecification.Dictionary[PdfNames.CI] = null;
					}

				}
			}
		}

		/// <summary>
		/// Gets or sets the folder containing the item, if it exists.
		/// </summary>
		public PdfPortfolioFolder Folder
		{
			// The folder is only stored here; setting it does not change any folder's
			// dictionaries.
			get { return this.folder; }
			set { this.folder = value; }
		}
	}
}
