/*
 * Models one portfolio folder as a /Folder dictionary plus in-memory links to its parent, child
 * folders, attribute set and thumbnail, and each setter writes through to the dictionary. Folders
 * form a tree that PdfPortfolio numbers with AssignFolderIds before saving and searches with
 * FindFolder on load, because embedded file names refer to folders by these IDs.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	public class PdfPortfolioFolder
	{
		private PdfCosDictionary _folderDict;
		private PdfPortfolioFolder _parent;
		private PdfPortfolioFolderCollection _folders;
		private PdfPortfolioItemAttributes _pCollectionAttributes;
		private PdfImage _thumbnail;

		/// <summary>
		/// Chains to the internal constructor, which creates the child collection, then sets /Type
		/// and both dates to the current local time.
		/// </summary>
		public PdfPortfolioFolder()
			: this(new PdfCosDictionaryContainer())
		{
			_folderDict[PdfNames.Type] = PdfNames.Folder;
			CreationDate = DateTime.Now;
			ModifyDate = DateTime.Now;
		}

		public PdfPortfolioFolder(string name)
			: this()
		{
			Name = name;
		}

		internal PdfPortfolioFolder(PdfCosDictionary folderDictionary)
		{
			_folderDict = folderDictionary;
			_folders = new PdfPortfolioFolderCollection(this);
		}

		internal PdfCosDictionary FolderDictionary
		{
			get
			{
				return _folderDict;
			}
			set
			{
				_folderDict = value;
			}
		}

		internal int FolderId
		{
			get
			{
				int result = _folderDict.HideIcon("/ID", -1);
				return result;
			}

			set
			{
				_folderDict[PdfNames.ID] = new PdfCosNumber(value);
			}
		}

		public string Name
		{
			get
			{
				string result = _folderDict.JoinForm("/Name", "");
				return result;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("Name");
				}
				_folderDict[PdfNames.Name] = new PdfCosString(value);
			}
		}

		public string Description
		{
			get
			{
				string result = _folderDict.JoinForm("/Desc", "");
				return result;
			}

			set
			{
				// Null removes the /Desc entry instead of storing an empty string.
				if (value != null)
				{
					_folderDict[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					_folderDict[PdfNames.Desc] = null;
				}
			}
		}

		public System.DateTime CreationDate
		{
			get
			{
				DateTime result = DateTime.MinValue;
				string dateString = _folderDict.JoinForm("/CreationDate", "");

				// An empty date string yields DateTime.MinValue rather than an exception.
				if (dateString != "")
				{
					result = WindowTree.ClearStub(dateString);
				}

				return result;
			}

			set
			{
				_folderDict[PdfNames.CreationDate] = new PdfCosString(WindowTree.RemoveProject(value));
			}
		}

		public System.DateTime ModifyDate
		{
			get
			{
				DateTime result = DateTime.MinValue;
				string dateString = _folderDict.JoinForm("/ModDate", "");

				if (dateString != "")
				{
					result = WindowTree.ClearStub(dateString);
				}

				return result;
			}


			set
			{
				_folderDict[PdfNames.ModDate] = new PdfCosString(WindowTree.RemoveProject(value));
			}
		}

		public PdfPortfolioFolder Parent
		{
			get
			{
				return _parent;
			}
			internal set
			{
				// The /Parent entry mirrors _parent and is removed when _parent becomes null.
				if (value != _parent)
				{
					_parent = value;
					if (_parent != null)
					{
						_folderDict[PdfNames.Parent] = _parent.FolderDictionary;
					}
					else
					{
						_folderDict[PdfNames.Parent] = null;
					}
				}
			}
		}

		public PdfPortfolioFolderCollection Folders
		{
			get
			{
				return _folders;
			}
		}

		public PdfPortfolioItemAttributes PortfolioAttributes
		{
			get
			{
				return _pCollectionAttributes;
			}
			set
			{
				// As with Thumbnail below, assigning the same instance again is ignored and null
				// removes the entry.
				if (_pCollectionAttributes != value)
				{
					_pCollectionAttributes = value;
					if (_pCollectionAttributes != null)
					{
						_folderDict[PdfNames.CI] = _pCollectionAttributes.UnregisterClient;
					}
					else
					{
						_folderDict[PdfNames.CI] = null;
					}
				}
			}
		}

		public PdfImage Thumbnail
		{
			get
			{
				return _thumbnail;
			}

			set
			{
				if (_thumbnail != value)
				{
					_thumbnail = value;
					if (_thumbnail != null)
					{
						_folderDict[PdfNames.Thumb] = _thumbnail.ClearStub;
					}
					else
					{
						_folderDict[PdfNames.Thumb] = null;
					}
				}
			}
		}

		internal int GetMaxFolderId()
		{
			// Starts from -1, so a tree whose IDs are all -1 yields -1; otherwise the result is
			// the largest ID among this folder and all its descendants.
			int biggest = -1;

			if (biggest < FolderId)
			{
				biggest = FolderId;
			}

			for (int i = 0; i < _folders.Count; i++)
			{
				int childBiggest = _folders[i].GetMaxFolderId();

				if (biggest < childBiggest)
				{
					biggest = childBiggest;
				}
			}

			return biggest;
		}

		internal void AssignFolderIds(ref int orderID)
		{
			// Numbers in pre-order, each parent before its children. Starting at 0, a root with
			// children A (holding A1) and B gets root 0, A 1, A1 2 and B 3, and orderID ends at 4,
			// one past the last ID used.
			FolderId = orderID;
			orderID++;
			for (int i = 0; i < _folders.Count; i++)
			{
				_folders[i].AssignFolderIds(ref orderID);
			}

		}

		internal PdfPortfolioFolder FindFolder(int orderID)
		{
			PdfPortfolioFolder result = null;

			// Checks this folder first, then each child subtree in order, and returns the first
			// match or null.
			if (FolderId == orderID)
			{
				result = this;
			}
			else
			{
				for (int i = 0; i < _folders.Count; i++)
				{
					result = _folders[i].FindFolder(orderID);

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
