using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents folder within portfolio collection.
    /// </summary>
    public class PdfPortfolioFolder
    {
        #region Public

        /// <summary>
        /// Initializes new instance of PdfPortfolioFolder class.
        /// </summary>
        public PdfPortfolioFolder()
            : this(new PdfCosDictionaryContainer())
        {
            // The public constructor marks the dictionary as a folder and stamps both dates with
            // the same moment; the internal constructor used for loading leaves an existing
            // dictionary's keys as they are.
            _dictionary[PdfNames.Type] = PdfNames.Folder;
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolioFolder class.
        /// </summary>
        /// <param name="name">Name of the folder.</param>
        public PdfPortfolioFolder(string name)
            : this()
        {
            // Runs after the default constructor, so a null or empty name throws only after the
            // dictionary and dates have been set up.
            Name = name;
        }

        /// <summary>
        /// Gets or sets name of the folder.
        /// </summary>
        public string Name
        {
            get { return _dictionary.GetString(PdfNames.Name, ""); }
            set
            {
                // An empty string is rejected like null, so a folder that has a name always has a
                // non-empty one; the getter still returns "" when no name is stored.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                _dictionary[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets description of the folder.
        /// </summary>
        public string Description
        {
            get { return _dictionary.GetString(PdfNames.Desc, ""); }
            set
            {
                if (value != null)
                {
                    _dictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    // Assigning null stores null under the key, so clearing the description goes
                    // through the same indexer as setting it.
                    _dictionary[PdfNames.Desc] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets date and time when the folder was created.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {

                // DateTime.MinValue stands for "no date stored"; a missing or empty date string
                // never reaches the parser.
                DateTime returnValue = DateTime.MinValue;
                string creationDate = _dictionary.GetString(PdfNames.CreationDate, "");

                if (creationDate != "")
                {
                    returnValue = Format.Date(creationDate);
                }

                return returnValue;
            }
            set
            {
                _dictionary[PdfNames.CreationDate] = new PdfCosString(Format.Date(value));
            }
        }

        /// <summary>
        /// Gets or sets date and time when the folder was last modified.
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                // As with CreationDate, an absent or empty string yields DateTime.MinValue instead
                // of a parse.
                DateTime returnValue = DateTime.MinValue;
                string modifyDate = _dictionary.GetString(PdfNames.ModDate, "");

                if (modifyDate != "")
                {
                    returnValue = Format.Date(modifyDate);
                }

                return returnValue;
            }
            set
            {
                _dictionary[PdfNames.ModDate] = new PdfCosString(Format.Date(value));
            }
        }

        /// <summary>
        /// Gets the parent folder.
        /// </summary>
        public PdfPortfolioFolder Parent
        {
            get { return _parent; }
            internal set
            {
                // The dictionary is written only when the reference changes, so giving the same
                // parent again leaves the stored link untouched.
                if (!ReferenceEquals(value, _parent))
                {
                    _parent = value;
                    if (_parent != null)
                    {
                        // The child dictionary points straight at the parent's dictionary object,
                        // so both sides of the link share the same instance.
                        _dictionary[PdfNames.Parent] = _parent._dictionary;
                    }
                    else
                    {
                        _dictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a collection of child folders.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get { return _folders; }
        }

        /// <summary>
        /// Gets or sets attributes associated with the folder.
        /// </summary>
        public PdfPortfolioItemAttributes PortfolioAttributes
        {
            get { return _portfolioAttributes; }
            set
            {
                if (!ReferenceEquals(_portfolioAttributes, value))
                {
                    _portfolioAttributes = value;
                    if (_portfolioAttributes != null)
                    {
                        // The attributes object and the CI entry share one dictionary, so changes
                        // made through the attributes show up in the folder without assigning it
                        // again.
                        _dictionary[PdfNames.CI] = _portfolioAttributes.Dictionary;
                    }
                    else
                    {
                        _dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets folder thumbnail which is shown by the viewer application.
        /// </summary>
        public PdfImage Thumbnail
        {
            get { return _thumbnail; }
            set
            {
                if (!ReferenceEquals(_thumbnail, value))
                {
                    _thumbnail = value;
                    if (_thumbnail != null)
                    {
                        // The image's reference is stored, not a copy of its data, so the image
                        // has to stay part of the same document.
                        _dictionary[PdfNames.Thumb] = _thumbnail.Reference;
                    }
                    else
                    {
                        _dictionary[PdfNames.Thumb] = null;
                    }
                }
            }
        }

        #endregion

        #region Internal

        //folder dictionary
        private PdfCosDictionary _dictionary;

        //parent folder
        private PdfPortfolioFolder _parent;

        //child folders
        private PdfPortfolioFolderCollection _folders;

        //portfolio attributes
        private PdfPortfolioItemAttributes _portfolioAttributes;

        //folder thumbnail
        private PdfImage _thumbnail;

        //gets or sets the folder dictionary
        internal PdfCosDictionary Dictionary
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        //gets or sets the folder identifier
        internal int ID
        {
            get
            {
                // -1 means no ID has been assigned yet.
                return _dictionary.GetInt(PdfNames.ID, -1);
            }
            set
            {
                _dictionary[PdfNames.ID] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Returns the largest ID in this subtree, or -1 when nothing is numbered. Despite the name
        /// it does not add one, so the caller has to add one before using the result as a new ID.
        /// </summary>
        internal int GetNextFolderID()
        {
            int result = -1;
            if (result < this.ID)
                result = this.ID;

            foreach (PdfPortfolioFolder folder in this.Folders)
            {
                int folderID = folder.GetNextFolderID();
                if (result < folderID)
                    result = folderID;
            }

            return result;
        }

        
        /// <summary>
        /// Numbers the subtree depth first in pre-order: this folder, then each child's whole
        /// subtree in order. With nextID = 5 and a root with children A (with child A1) and B, the
        /// IDs are root 5, A 6, A1 7, B 8, and nextID ends at 9.
        /// </summary>
        internal void BuildIDTree(ref int nextID)
        {
            this.ID = nextID;
            nextID++;

            foreach (PdfPortfolioFolder childFolder in this.Folders)
            {
                childFolder.BuildIDTree(ref nextID);
            }
        }

        /// <summary>
        /// Depth-first search by ID that returns the first match, or null if none is found. If IDs
        /// repeat, the one met first in pre-order wins.
        /// </summary>
        internal PdfPortfolioFolder GetFolder(int id)
        {
            PdfPortfolioFolder result = null;
            if (this.ID == id)
            {
                result = this;
            }
            else
            {
                foreach (PdfPortfolioFolder child in this.Folders)
                {
                    result = child.GetFolder(id);
                    if (result != null)
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolioFolder class.
        /// </summary>
        /// <param name="folderDictionary">PDF COS dictionary which represents folder.</param>
        internal PdfPortfolioFolder(PdfCosDictionary folderDictionary)
        {
            // The child collection is built at this point and reads the Child/Next chain right
            // away, so the dictionary has to be assigned before it.
            _dictionary = folderDictionary;
            _folders = new PdfPortfolioFolderCollection(this);
        }

        #endregion
    }
}
