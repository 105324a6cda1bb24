/*
 * Wraps one embedded-file entry of a portfolio as a chain of three objects: an ActivityStack, its
 * HideRegistry (an OutlineProvider) and that object's ToggleView (an EditorDesigner), which holds
 * the bytes, MIME type and both dates. Getters walk the chain and return null or DateTime.MinValue
 * as soon as a link is missing. Setters build any missing link before writing, so an item loaded
 * without a full chain gains one on its first write. The name string is kept apart from the chain,
 * and the FileName setter keeps both in step.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents an item in a collection of embedded files in a PDF portfolio.
	/// </summary>
	public class PdfPortfolioItem
	{
		/// <summary>
		/// Root of the chain that every property reads through; the internal HideRegistry property
		/// can swap it for a whole other chain.
		/// </summary>
		private ActivityStack embeddedFileStream;
		/// <summary>
		/// Key string paired with this item's dictionary; the FileName setter writes the same text
		/// into its Value.
		/// </summary>
		private PdfCosString name;
		private PdfPortfolioItemAttributes itemAttributes;
		private PdfPortfolioFolder folder;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPortfolioItem"/> class.
		/// </summary>
		public PdfPortfolioItem()
		{
			// Embedded File Parameter Dictionary.
			EditorDesigner parameterDictionary = new EditorDesigner();

			// Embedded File Dictionary.
			OutlineProvider embeddedFileDictionary = new OutlineProvider();
			// Links the parameter object below the file object; the date assignments below rely on
			// this link already existing.
			embeddedFileDictionary.ToggleView = parameterDictionary;

			// Embedded File Stream.
			this.embeddedFileStream = new ActivityStack();
			this.embeddedFileStream.HideRegistry = embeddedFileDictionary;
			this.name = new PdfCosString();
			// One captured time, so a new item starts with equal creation and modification dates.
			DateTime date = DateTime.Now;
			this.CreationDate = date;
			this.ModifyDate = date;
		}

		/// <summary>
		/// Loading path: wraps an existing specification dictionary, and the name starts empty
		/// until a caller assigns the stored key.
		/// </summary>
		internal PdfPortfolioItem(PdfCosDictionary cosFileSpecificationDictionary)
		{
			this.name = new PdfCosString();

			this.embeddedFileStream = new ActivityStack(cosFileSpecificationDictionary);

			// Attributes stay null unless the CI entry is a dictionary.
			PdfCosDictionary cosAttributes = cosFileSpecificationDictionary[PdfNames.CI] as PdfCosDictionary;
			if (cosAttributes != null)
			{
				this.itemAttributes = new PdfPortfolioItemAttributes(cosAttributes);
			}

			// These setters fill in the current time only where the loaded parameter dictionary
			// holds no date.
			DateTime date = DateTime.Now;
			// The getter returns MinValue whenever any link of the chain is missing, so this
			// branch also makes the setter build that chain.
			if (this.CreationDate == DateTime.MinValue)
			{
				this.CreationDate = date;
			}
			if (this.ModifyDate == DateTime.MinValue)
			{
				this.ModifyDate = date;
			}
		}

		/// <summary>
		/// Chains to the public constructor so the full chain exists before Payload writes into it.
		/// </summary>
		internal PdfPortfolioItem(byte[] data) : this()
		{
			this.Payload = data;
		}

		internal ActivityStack HideRegistry
		{
			get
			{
				return this.embeddedFileStream;
			}
			set
			{
				this.embeddedFileStream = value;
			}
		}

		internal PdfCosString RebuildActivity
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets embedded file bytes.
		/// </summary>
		public byte[] Payload
		{
			get
			{
				byte[] payloadData = null;
				// Nested checks make a partial chain read as null instead of throwing.
				if (this.embeddedFileStream != null)
				{
					if (this.embeddedFileStream.HideRegistry != null)
					{
						if (this.embeddedFileStream.HideRegistry.ToggleView != null)
						{
							payloadData = this.embeddedFileStream.HideRegistry.ToggleView.EnableClient;
						}
					}
				}

				return payloadData;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Data");
				}

				// Builds only the missing links and keeps any that already exist.
				if (this.embeddedFileStream == null)
				{
					this.embeddedFileStream = new ActivityStack();
				}

				if (this.embeddedFileStream.HideRegistry == null)
				{
					this.embeddedFileStream.HideRegistry = new OutlineProvider();
				}

				if (this.embeddedFileStream.HideRegistry.ToggleView == null)
				{
					this.embeddedFileStream.HideRegistry.ToggleView = new EditorDesigner();
				}

				this.embeddedFileStream.HideRegistry.ToggleView.EnableClient = value;
				// Storing new bytes resets both the creation and modification dates to the current
				// time, each read from a separate clock call.
				this.embeddedFileStream.HideRegistry.ToggleView.CloseConnection = DateTime.Now;
				this.embeddedFileStream.HideRegistry.ToggleView.HideRegistry = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.embeddedFileStream.ToggleView;
			}
			set
			{
				// Skips the writes when the name is unchanged, so the key is not rewritten.
				if (value != this.FileName)
				{
					this.embeddedFileStream.ToggleView = value;
					this.name.Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets file MIME type.
		/// </summary>
		public string MimeType
		{
			get
			{
				string mimeType = null;
				if (this.embeddedFileStream != null)
				{
					if (this.embeddedFileStream.HideRegistry != null)
					{
						if (this.embeddedFileStream.HideRegistry.ToggleView != null)
						{
							mimeType = this.embeddedFileStream.HideRegistry.ToggleView.ToggleView;
						}
					}
				}
				return mimeType;
			}
			set
			{
				if (this.embeddedFileStream == null)
				{
					this.embeddedFileStream = new ActivityStack();
				}

				if (this.embeddedFileStream.HideRegistry == null)
				{
					this.embeddedFileStream.HideRegistry = new OutlineProvider();
				}

				if (this.embeddedFileStream.HideRegistry.ToggleView == null)
				{
					this.embeddedFileStream.HideRegistry.ToggleView = new EditorDesigner();
				}

				// Changing the MIME type stamps only the modification date.
				this.embeddedFileStream.HideRegistry.ToggleView.ToggleView = value;
				this.embeddedFileStream.HideRegistry.ToggleView.HideRegistry = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the description of this item.
		/// </summary>
		public string Description
		{
			get
			{
				return this.embeddedFileStream.CloseConnection;
			}
			set
			{
				// Description lives on the root object itself, not in the parameter object, yet
				// setting it still goes through ModifyDate and may build the chain.
				this.embeddedFileStream.CloseConnection = value;
				this.ModifyDate = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets embedded file creation date.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				DateTime creationDate = DateTime.MinValue;
				if (this.embeddedFileStream != null)
				{
					if (this.embeddedFileStream.HideRegistry != null)
					{
						if (this.embeddedFileStream.HideRegistry.ToggleView != null)
						{
							creationDate = this.embeddedFileStream.HideRegistry.ToggleView.CloseConnection;
						}
					}
				}
				return creationDate;
			}
			set
			{
				if (this.embeddedFileStream == null)
				{
					this.embeddedFileStream = new ActivityStack();
				}

				if (this.embeddedFileStream.HideRegistry == null)
				{
					this.embeddedFileStream.HideRegistry = new OutlineProvider();
				}

				if (this.embeddedFileStream.HideRegistry.ToggleView == null)
				{
					this.embeddedFileStream.HideRegistry.ToggleView = new EditorDesigner();
				}

				// Leaves the modification date untouched.
				this.embeddedFileStream.HideRegistry.ToggleView.CloseConnection = value;
			}
		}

		/// <summary>
		/// Gets or sets embedded file modification date.
		/// </summary>
		public DateTime ModifyDate
		{
			get
			{
				DateTime modifyDate = DateTime.MinValue;
				if (this.embeddedFileStream != null)
				{
					if (this.embeddedFileStream.HideRegistry != null)
					{
						if (this.embeddedFileStream.HideRegistry.ToggleView != null)
						{
							modifyDate = this.embeddedFileStream.HideRegistry.ToggleView.HideRegistry;
						}
					}
				}
				return modifyDate;
			}
			set
			{
				if (this.embeddedFileStream == null)
				{
					this.embeddedFileStream = new ActivityStack();
				}

				if (this.embeddedFileStream.HideRegistry == null)
				{
					this.embeddedFileStream.HideRegistry = new OutlineProvider();
				}

				if (this.embeddedFileStream.HideRegistry.ToggleView == null)
				{
					this.embeddedFileStream.HideRegistry.ToggleView = new EditorDesigner();
				}

				this.embeddedFileStream.HideRegistry.ToggleView.HideRegistry = value;
			}
		}

		/// <summary>
		/// Gets or sets a collection of item attributes.
		/// </summary>
		public PdfPortfolioItemAttributes Attributes
		{
			get
			{
				return this.itemAttributes;
			}
			set
			{
				// Compares references, so assigning the same instance again writes nothing.
				if (this.itemAttributes != value)
				{
					this.itemAttributes = value;

					if (this.itemAttributes != null)
					{
						// Points the CI entry at the attributes' own dictionary.
						this.embeddedFileStream.EnableClient[PdfNames.CI] = this.itemAttributes.UnregisterClient;
					}
					else
					{
						this.embeddedFileStream.EnableClient[PdfNames.CI] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets parent folder of this item.
		/// </summary>
		public PdfPortfolioFolder Folder
		{
			get
			{
				return this.folder;
			}
			set
			{
				// Only this field changes; no folder or collection is updated.
				this.folder = value;
			}
		}
	}
}
