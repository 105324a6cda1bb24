using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents pdf portfolio folder.
	/// </summary>
	public class PdfPortfolioFolder
	{
		//folder dictionary
		private MivaFen.Core.Cos.PdfCosDictionary folderDictionary;
		//backing store for Parent property
		private PdfPortfolioFolder parent;
		//collection of nested folders
		private PdfPortfolioFolderCollection folders;
		//backing store for PortfolioAttributes property
		private PdfPortfolioItemAttributes portfolioAttributes;
		//backing store for Thumbnail property
		private PdfImage thumbnail;

		/// <summary>
		/// Initializes new instance of PdfPortfolioFolder class.
		/// </summary>
		public PdfPortfolioFolder()
			: this(new PdfCosDictionaryContainer())
		{
			//set type
			this.folderDictionary[PdfNames.Type] = PdfNames.Folder;
			// Two separate clock reads, so the creation and modification times can differ by a few
			// ticks.
			CreationDate = DateTime.Now;
			ModifyDate = DateTime.Now;
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolioFolder class with a specified name.
		/// </summary>
		/// <param name="name">The name of a new folder.</param>
		public PdfPortfolioFolder(string name)
			: this()
		{
			//set name
			Name = name;
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolioFolder class.
		/// </summary>
		/// <param name="folderDictionary">Folder dictionary.</param>
		internal PdfPortfolioFolder(MivaFen.Core.Cos.PdfCosDictionary folderDictionary)
		{
			// Used when loading. An existing dictionary is wrapped without setting Type or dates.
			this.folderDictionary = folderDictionary;
			//create collection of nested folders
			this.folders = new PdfPortfolioFolderCollection(this);
		}

		/// <summary>
		/// Gets or sets the dictionary of the folder.
		/// </summary>
		internal MivaFen.Core.Cos.PdfCosDictionary ExtractDisk
		{
			get
			{
				return this.folderDictionary;
			}
			set
			{
				this.folderDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets unique identifier of the folder.
		/// </summary>
		internal int EnableMenu
		{
			get
			{
				// Returns -1 when the folder has no ID entry.
				return folderDictionary.PublishPartition(FunctionResolver.OpenNode(25746), -1);
			}
			set
			{
				folderDictionary[PdfNames.ID] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets display name of the folder.
		/// </summary>
		/// <exception cref="ArgumentNullException">Value assigned to the property can not be null or empty string.</exception>
		public string Name
		{
			get
			{
				return folderDictionary.NavigateControl(FunctionResolver.OpenNode(23799), "");
			}
			set
			{
				// Null and empty names are both rejected, so Name is never set to an empty string
				// here.
				if (string.IsNullOrEmpty(value)) throw new ArgumentNullException(FunctionResolver.OpenNode(14715));
				folderDictionary[PdfNames.Name] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the description of the documents included in the folder.
		/// Can be null.
		/// </summary>
		public string Description
		{
			get
			{
				return folderDictionary.NavigateControl(FunctionResolver.OpenNode(485), "");
			}
			set
			{
				// Null removes the entry, and the getter then returns an empty string.
				if (value != null)
					folderDictionary[PdfNames.Desc] = new PdfCosString(value);
				else
					folderDictionary[PdfNames.Desc] = null;
			}
		}

		/// <summary>
		/// Gets or sets date and time when folder was created.
		/// If not set, returns DateTime.MinValue.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				DateTime creationDate = DateTime.MinValue;
				string val = folderDictionary.NavigateControl(FunctionResolver.OpenNode(250), "");
				// An empty string means the entry is absent, so DateTime.MinValue is returned.
				if (val != "")
				{
					creationDate = DirectoryInvoker.AttachDatabase(val);
				}
				return creationDate;
			}
			set
			{
				folderDictionary[PdfNames.CreationDate] = new PdfCosString(DirectoryInvoker.SplitTextFile(value));
			}
		}

		/// <summary>
		/// Gets or sets date and time when folder was modified.
		/// If not set, returns DateTime.MinValue.
		/// </summary>
		public DateTime ModifyDate
		{
			get
			{
				DateTime dt = DateTime.MinValue;
				string val = folderDictionary.NavigateControl(FunctionResolver.OpenNode(277), "");
				if (val != "")
				{
					dt = DirectoryInvoker.AttachDatabase(val);
				}
				return dt;
			}
			set
			{
				folderDictionary[PdfNames.ModDate] = new PdfCosString(DirectoryInvoker.SplitTextFile(value));
			}
		}

		/// <summary>
		/// Gets or sets parent folder of the folder.
		/// The value can be null, which means that this is the root (top level) folder.
		/// </summary>
		public PdfPortfolioFolder Parent
		{
			get
			{
				return parent;
			}
			internal set
			{
				// The parent's dictionary object itself is stored, not a copy of its entries. Null
				// removes the Parent entry.
				if (parent != value)
				{
					parent = value;
					if (parent != null)
					{
						folderDictionary[PdfNames.Parent] = parent.ExtractDisk;
					}
					else
					{
						folderDictionary[PdfNames.Parent] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets collection of nested folders contained by this folder.
		/// </summary>
		public PdfPortfolioFolderCollection Folders
		{
			get
			{
				return folders;
			}
		}

		/// <summary>
		/// Gets or sets folder specific portfolio attributes.
		/// </summary>
		public PdfPortfolioItemAttributes PortfolioAttributes
		{
			get
			{
				return portfolioAttributes;
			}
			set
			{
				if (portfolioAttributes != value)
				{
					portfolioAttributes = value;
					if (portfolioAttributes != null)
					{
						// The attribute dictionary is stored by reference, so later changes to it
						// are saved.
						folderDictionary[PdfNames.CI] = portfolioAttributes.OpenNode;
					}
					else
					{
						folderDictionary[PdfNames.CI] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets optional thumbnail image associated with this folder.
		/// </summary>
		public PdfImage Thumbnail
		{
			get
			{
				return thumbnail;
			}
			set
			{
				if (thumbnail != value)
				{
					thumbnail = value;
					if (thumbnail != null)
					{
						// The image object is stored by reference. Null removes the Thumb entry.
						folderDictionary[PdfNames.Thumb] = thumbnail.PrintCommand;
					}
					else
					{
						folderDictionary[PdfNames.Thumb] = null;
					}
				}
			}
		}

		//recursively search for the highest folder id
		internal Int32 RebuildToolbar()
		{
			// Returns -1 when no folder in the subtree has an ID.
			Int32 maxId = -1;
			if (maxId < this.EnableMenu) maxId = this.EnableMenu;

			for (int i = 0; i < folders.Count; i++)
			{
				int folderId = folders[i].RebuildToolbar();
				if (maxId < folderId) maxId = folderId;
			}
			return maxId;
		}

		//recursively assigns sequential ids to this folder and its nested folders
		internal void NavigateRegistry(ref Int32 nextId)
		{
			// Depth-first numbering: this folder takes nextId and then its children follow. The
			// ref parameter carries the counter across siblings. For example, starting at 0, a
			// root with children A(A1) and B gives root 0, A 1, A1 2, B 3.
			this.EnableMenu = nextId++;

			for (int i = 0; i < folders.Count; i++)
			{
				folders[i].NavigateRegistry(ref nextId);
			}
		}

		//recursively search folders collection
		internal PdfPortfolioFolder RemoveStream(Int32 id)
		{
			PdfPortfolioFolder res = null;
			// Pre-order search that returns the first folder with the id, or null when none
			// matches.
			if (this.EnableMenu == id)
			{
				res = this;
			}
			else
			{
				for (int i = 0; i < folders.Count; i++)
				{
					res = folders[i].RemoveStream(id);
					if (res != null)
						break;
				}
			}
			return res;
		}
	}
}
