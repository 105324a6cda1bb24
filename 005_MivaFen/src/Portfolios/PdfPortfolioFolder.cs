/*
 * Wraps a folder dictionary and builds a tree of folders through PdfPortfolioFolderCollection,
 * keeping the dictionary's entries in step with each property setter. Integer ids stored in the
 * dictionary tie folders to portfolio items: AssignIds numbers a subtree depth first,
 * FindFolderById looks one up, and GetMaxId reports the highest id present.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a folder.
	/// </summary>
	public class PdfPortfolioFolder
	{
		#region Fields

		/// <summary>
		/// Backing dictionary that Name, Description, the dates and Id read directly, while Parent,
		/// Folders, PortfolioAttributes and Thumbnail are cached in fields.
		/// </summary>
		private PdfCosDictionary folderDict;
		private PdfPortfolioFolder parent;
		private PdfPortfolioFolderCollection folders;

		private PdfPortfolioItemAttributes portfolioAttributes;
		private PdfImage thumbnail;

		#endregion

		#region Ctor

		/// <summary>
		/// Creates a new folder.
		/// </summary>
		public PdfPortfolioFolder() : this(new PdfCosDictionaryContainer())
		{
			// Runs after the dictionary constructor, so the child collection already exists; both
			// dates are set to the current local time.
			folderDict[PdfNames.Type] = PdfNames.Folder;
			CreationDate = DateTime.Now;
			ModifyDate = DateTime.Now;
		}

		/// <summary>
		/// Creates a new folder.
		/// </summary>
		/// <param name="name">A string that represents a folder name.</param>
		public PdfPortfolioFolder(string name) : this()
		{
			Name = name;
		}

		internal PdfPortfolioFolder(PdfCosDictionary folderDict)
		{
			this.folderDict = folderDict;
			// The child collection is created with this folder as its owner.
			folders = new PdfPortfolioFolderCollection(this);
		}
		#endregion

		#region Internal

		internal PdfCosDictionary CosDictionary
		{
			get { return folderDict; }
			set { folderDict = value; }
		}

		internal int Id
		{
			// Returns -1 when the dictionary holds no id under the looked-up key.
			get { return folderDict.GetIntValue(StringTable.GetString(26399), -1); }
			set { folderDict[PdfNames.ID] = new PdfCosNumber(value); }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a folder name.
		/// </summary>
		public string Name
		{ 
			get { return folderDict.GetStringValue(StringTable.GetString(24452), ""); }
			set
			{
				// Both null and empty names throw ArgumentNullException.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(StringTable.GetString(14332));
				}
				folderDict[PdfNames.Name] = new PdfCosString(value);
			}
		}
		/// <summary>
		/// Gets or sets a folder description.
		/// </summary>
		public string Description
		{
			get { return folderDict.GetStringValue(StringTable.GetString(485), ""); }
			set
			{
				if (value != null)
				{
					folderDict[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					folderDict[PdfNames.Desc] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a folder creation date.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				// A missing or empty date entry reads as DateTime.MinValue; otherwise the PDF date
				// string is parsed.
				DateTime date = DateTime.MinValue;
				string creationDateStr = folderDict.GetStringValue(StringTable.GetString(250), "");
				if (creationDateStr != "")
				{
					date = PdfDate.ParsePdfDate(creationDateStr);
				}
				return date; 
			}
			set { folderDict[PdfNames.CreationDate] = new PdfCosString(PdfDate.ToPdfDate(value)); }
		}
		/// <summary>
		/// Gets or sets folder modify date.
		/// </summary>
		public DateTime ModifyDate
		{
			get
			{
				DateTime date = DateTime.MinValue;
				string modifyDateStr = folderDict.GetStringValue(StringTable.GetString(277), "");
				if (modifyDateStr != "")
				{
					date = PdfDate.ParsePdfDate(modifyDateStr);
				}
				return date; 
			}
			set { folderDict[PdfNames.ModDate] = new PdfCosString(PdfDate.ToPdfDate(value)); }
		}
		/// <summary>
		/// Gets or sets a folder parent.
		/// </summary>
		public PdfPortfolioFolder Parent
		{
			get 
			{
				return parent; 
			}
			// Only code in this assembly sets the parent; the dictionary's Parent entry follows it
			// and is cleared for null.
			internal set
			{
				if (value != parent)
				{
					parent = value;

					if (parent != null)
					{
						folderDict[PdfNames.Parent] = parent.CosDictionary;
					}
					else
					{
						folderDict[PdfNames.Parent] = null;
					}
				}
			}
		}
		/// <summary>
		/// Gets a collection of folders.
		/// </summary>
		public PdfPortfolioFolderCollection Folders
		{
			get { return folders; }
		}
		/// <summary>
		/// Gets or sets a folder information.
		/// </summary>
		public PdfPortfolioItemAttributes PortfolioAttributes
		{
			get { return portfolioAttributes; }
			set
			{
				// Reassigning the same object does nothing, and null clears the dictionary entry;
				// Thumbnail follows the same pattern.
				if (portfolioAttributes != value)
				{
					portfolioAttributes = value;
					if (portfolioAttributes != null)
					{
						folderDict[PdfNames.CI] = portfolioAttributes.CosDictionary;
					}
					else
					{
						folderDict[PdfNames.CI] = null;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a folder thumbnail.
		/// </summary>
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
						folderDict[PdfNames.Thumb] = thumbnail.ImageStream;
					}
					else
					{
						folderDict[PdfNames.Thumb] = null;
					}
				}
			}
		}

		#endregion

		#region Methods

		internal int GetMaxId()
		{
			// Starts at -1, so a subtree with no ids yields -1; otherwise the result is the
			// largest id of this folder and all descendants, so ids 0, 4 and 2 give 4.
			int maxId = -1;
			if (maxId < Id)
			{
				maxId = Id;
			}
			for (int i = 0; i < folders.Count; i++)
			{
				int id = folders[i].GetMaxId();
				if (maxId < id)
				{
					maxId = id;
				}
			}
			return maxId;
		}

		internal void AssignIds(ref int id)
		{
			// Numbering is preorder: this folder takes id, then each child subtree follows in
			// order. On return, id is one past the last number used, so a folder with two
			// childless children starting at 0 uses 0, 1 and 2 and leaves id at 3.
			Id = id;
			id++;
			for (int i = 0; i < folders.Count; i++)
			{
				folders[i].AssignIds(ref id);
			}
		}

		internal PdfPortfolioFolder FindFolderById(int id)
		{
			PdfPortfolioFolder folder = null;
			// The depth-first search checks this folder before its children and returns the first
			// match, or null when no folder has the id.
			if (Id == id)
			{
				folder = this;
			}
			else
			{
				for (int i = 0; i < folders.Count; i++)
				{
					folder = folders[i].FindFolderById(id);
					if (folder != null)
					{
						break;
					}
				}
			}
			return folder;
		}
		#endregion
	}
}
