using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Portfolios
{

	/// <summary>
	/// Represents a folder in the folder hierarchy.
	/// </summary>
	public class PdfPortfolioFolder
	{

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioFolder"/> class.
        /// </summary>
        public PdfPortfolioFolder()
            : this(new PdfCosDictionaryContainer())
        {
            // Only a folder built from scratch gets a Type and fresh dates; one read from an
            // existing dictionary keeps whatever it holds.
            dictionary[PdfNames.Type] = PdfNames.Folder;
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPortfolioFolder"/> class.
        /// </summary>
        /// <param name="name">Folder name.</param>
        public PdfPortfolioFolder(string name)
            : this()
        {
            Name = name;
        }

		internal PdfPortfolioFolder(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			// Reading the child chain here means every loaded folder builds its whole subtree
			// immediately.
			folders = new PdfPortfolioFolderCollection(this);
		}

		#region Private members

		PdfCosDictionary dictionary;
		PdfPortfolioFolder parent;
		PdfPortfolioFolderCollection folders;
		PdfPortfolioItemAttributes attributes;
		PdfImage thumbnail;

		#endregion

		internal PdfCosDictionary CosDictionary
		{
			get { return dictionary; }
			set
			{
				dictionary = value;
			}
		}

		internal int FolderId
		{
			// Returns -1 when no ID is stored, which GetMaxFolderId treats as lower than any assigned
			// number.
			get { return dictionary.GetKeyValueAsInteger("/ID", -1); }
			set
			{
				dictionary[PdfNames.ID] = new PdfCosNumber(value);
			}
		}

        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
		{
			get { return dictionary.GetKeyValueAsString("/Name", string.Empty); }
			set
			{
				// Rejects both null and empty, because a folder must have a name.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("Name");
				}
				dictionary[PdfNames.Name] = new PdfCosString(value);
			}
		}

        /// <summary>
        /// Gets or sets the description string.
        /// </summary>
        /// <value>
        /// The description string.
        /// </value>
        public string Description
		{
			get { return dictionary.GetKeyValueAsString("/Desc", string.Empty); }
			set
			{
				if (value != null)
				{
					dictionary[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					dictionary[PdfNames.Desc] = null;
				}
			}
		}

		/// <summary>
		/// Gets the creation date.
		/// </summary>
		/// <value>
		/// The creation date.
		/// </value>
		public DateTime CreationDate
		{
			get 
			{
				DateTime result = DateTime.MinValue;

				string value = dictionary.GetKeyValueAsString("/CreationDate", string.Empty);
				// A missing date reads as DateTime.MinValue rather than throwing.
				if (value != string.Empty)
				{
					result = PdfStreamLiteralValue.ParsePdfDate(value);
				}
				return result;
			}
			set 
			{
				dictionary[PdfNames.CreationDate] =
						new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
			}
		}

		/// <summary>
		/// Gets the modify date.
		/// </summary>
		/// <value>
		/// The modify date.
		/// </value>
		public DateTime ModifyDate
		{
			get
			{
				DateTime result = DateTime.MinValue;

				string value = dictionary.GetKeyValueAsString("/ModDate", string.Empty);
				if (value != string.Empty)
				{
					result = PdfStreamLiteralValue.ParsePdfDate(value);
				}
				return result;
			}
			set
			{
				dictionary[PdfNames.ModDate] =
						new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(value));
			}
		}

        /// <summary>
        /// Gets the parent folder.
        /// </summary>
        /// <value>
        /// The parent folder.
        /// </value>
        public PdfPortfolioFolder Parent
		{
			get { return parent; }
			internal set
			{
				// Parent is written into the dictionary only when it changes, keeping the object
				// link and the stored Parent entry in step.
				if (value != parent)
				{
					parent = value;
					if (parent != null)
					{
						dictionary[PdfNames.Parent] = parent.CosDictionary;
					}
					else
					{
						dictionary[PdfNames.Parent] = null;
					}
				}
			}
		}

        /// <summary>
        /// Gets the child folders.
        /// </summary>
        /// <value>
        /// The child folders.
        /// </value>
        public PdfPortfolioFolderCollection Folders
		{
			get { return folders; }
		}

        /// <summary>
        /// Gets or sets the attributes associated with the folder.
        /// May contain metadata about the folder or application-private data.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        public PdfPortfolioItemAttributes PortfolioAttributes
		{
			get { return attributes; }
			set
			{
				if (attributes != value)
				{
					attributes = value;
					if (attributes != null)
					{
						dictionary[PdfNames.CI] = attributes.CosDictionary;
					}
					else
					{
						dictionary[PdfNames.CI] = null;
					}
				}
			}
		}

        /// <summary>
        /// Gets or sets the thumbnail image.
        /// </summary>
        /// <value>
        /// The thumbnail image.
        /// </value>
        public PdfImage Thumbnail
		{
			get { return thumbnail; }
			set
			{
				if (thumbnail != value)
				{
					thumbnail = value;
					if (thumbnail != null)
					{
						dictionary[PdfNames.Thumb] = thumbnail.ImageStream;
					}
					else
					{
						dictionary[PdfNames.Thumb] = null;
					}
				}
			}
		}

        /// <summary>
        /// Returns the highest ID in this subtree, or -1 if none is set; for IDs 2, 5 and 3 it
        /// returns 5.
        /// </summary>
        internal int GetMaxFolderId()
        {
            int index = -1;
            if (index < FolderId)
            {
                index = FolderId;
            }

            for (int i = 0; i < folders.Count; i++)
            {
                int childIndex = folders[i].GetMaxFolderId();
                if (index < childIndex)
                {
                    index = childIndex;
                }

            }

            return index;
        }

        /// <summary>
        /// Numbers this folder and its subtree depth-first from nextId; a parent with two leaf
        /// children starting at 0 gets 0 and its children 1 and 2, leaving nextId at 3.
        /// </summary>
        internal void AssignFolderIds(ref int nextId)
        {
            FolderId = nextId;
            nextId++;

            for (int i = 0; i < folders.Count; i++)
            {
                folders[i].AssignFolderIds(ref nextId);
            }

        }

        /// <summary>
        /// Depth-first search that returns the first folder whose ID matches, or null when none
        /// does.
        /// </summary>
        internal PdfPortfolioFolder FindFolder(int id)
        {
            PdfPortfolioFolder result = null;
            if (FolderId == id)
            {
                result = this;
            }
            else
            {
                for (int i = 0; i < folders.Count; i++)
                {
                    result = folders[i].FindFolder(id);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
