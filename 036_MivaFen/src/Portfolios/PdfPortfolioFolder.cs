/*
 * Wraps one folder dictionary in a portfolio's folder tree and exposes its name, description,
 * dates, parent link, custom attributes and thumbnail as properties that read and write that
 * dictionary directly. Each folder owns a PdfPortfolioFolderCollection of children. Three
 * recursive methods walk the tree: SelectDisk assigns integer IDs in depth-first order,
 * FindComponent looks a folder up by ID, and FindTemplate reports the largest ID in use.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Portfolio folder implementation.
    /// </summary>
    public class PdfPortfolioFolder
    {
        /// <summary>
        /// Backs every property; DisconnectMemory lets it be swapped for another dictionary.
        /// </summary>
        PdfCosDictionary dictionary;
        PdfPortfolioFolder parent;
        PdfPortfolioFolderCollection folders;
        PdfPortfolioItemAttributes portfolioAttributes;
        /// <summary>
        /// The image object is cached here, while the dictionary holds only its OrderEditor.
        /// </summary>
        PdfImage thumbnail;

        /// <summary>
        /// Create new instance of portfolio folder.
        /// </summary>
        public PdfPortfolioFolder()
            : this(new PdfCosDictionaryContainer())
        {
            // Type is set only for folders created here; the internal constructor wraps a
            // dictionary as it is.
            this.dictionary[PdfNames.Type] = (PdfCosObject)PdfNames.Folder;

            // The two dates are set by separate DateTime.Now calls, so they can differ slightly.
            this.CreationDate = DateTime.Now;
            this.ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Create new instance of portfolio folder.
        /// </summary>
        /// <param name="name">Name of folder.</param>
        public PdfPortfolioFolder(string name)
            : this()
        {
            this.Name = name;
        }

        internal PdfPortfolioFolder(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            // The child collection is created with this folder as its owner.
            this.folders = new PdfPortfolioFolderCollection(this);
        }

        internal PdfCosDictionary DisconnectMemory
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Integer ID of the folder, read with a default of -1 when none is stored; the setter
        /// writes the ID entry.
        /// </summary>
        internal int GenerateToolbar
        {
            get
            {
                return dictionary.SplitCommand(ActivatorEditor.ConnectActivity(24757), -1);
            }
            set
            {
                dictionary[PdfNames.ID] = (PdfCosObject)new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Represents the name of the folder. This field may not be null or empty string.
        /// </summary>
        public string Name
        {
            get
            {
                return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(23799), "");
            }
            set
            {
                // An empty string is rejected with ArgumentNullException too, not just null.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(1155));
                }

                dictionary[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Represents the description of the folder. This field may be null.
        /// </summary>
        public string Description
        {
            get
            {
                return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(1144), "");
            }
            set
            {
                // Null removes the description by assigning null to Desc.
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
        /// Gets or sets the date that folder was created.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // DateTime.MinValue is returned when no date is stored.
                DateTime date = DateTime.MinValue;

                string pdfDate = dictionary.ClearEditor(ActivatorEditor.ConnectActivity(914), "");

                if (pdfDate != "")
                {
                    date = RegistryCollection.BatchBuildDatabase(pdfDate);
                }

                return date;
            }
            set
            {
                dictionary[PdfNames.CreationDate] = new PdfCosString(RegistryCollection.ReduceGroup(value));
            }
        }

        /// <summary>
        /// Gets or sets the date that folder was last time modified.
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                DateTime date = DateTime.MinValue;

                string pdfDate = dictionary.ClearEditor(ActivatorEditor.ConnectActivity(941), "");

                if (pdfDate != "")
                {
                    date = RegistryCollection.BatchBuildDatabase(pdfDate);
                }

                return date;
            }
            set
            {
                dictionary[PdfNames.ModDate] = new PdfCosString(RegistryCollection.ReduceGroup(value));
            }
        }

        /// <summary>
        /// Gets parent folder.
        /// </summary>
        public PdfPortfolioFolder Parent
        {
            get
            {
                return parent;
            }
            internal set
            {
                // The entry is written only on change. It stores a reference to the parent's
                // dictionary, and null clears it.
                if (this.parent != value)
                {
                    this.parent = value;
                    if (this.parent != null)
                    {
                        dictionary[PdfNames.Parent] = (PdfCosObject)this.parent.DisconnectMemory;
                    }
                    else
                    {
                        dictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets folder child folders.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return folders;
            }
        }

        /// <summary>
        /// Gets or sets additional custom attributes for the folder.
        /// </summary>
        public PdfPortfolioItemAttributes PortfolioAttributes
        {
            get
            {
                return this.portfolioAttributes;
            }
            set
            {
                // The CI entry holds the attributes' dictionary itself, and null clears it.
                if (this.portfolioAttributes != value)
                {
                    this.portfolioAttributes = value;
                    if (portfolioAttributes != null)
                    {
                        dictionary[PdfNames.CI] = (PdfCosObject)this.portfolioAttributes.ConnectActivity;
                    }
                    else
                    {
                        dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets folder thumbnail image. 
        /// It can be used to optimize the appearance of the portfolio by reducing the repeated rendering of images in the user interface.
        /// </summary>
        public PdfImage Thumbnail
        {
            get
            {
                return this.thumbnail;
            }
            set
            {
                if (this.thumbnail != value)
                {
                    this.thumbnail = value;
                    if (this.thumbnail != null)
                    {
                        dictionary[PdfNames.Thumb] = (PdfCosObject)this.thumbnail.OrderEditor;
                    }
                    else
                    {
                        dictionary[PdfNames.Thumb] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest ID in this subtree. For example, a root with ID 0 whose children
        /// have 3 and 7 returns 7; an unnumbered folder with no children returns -1.
        /// </summary>
        internal int FindTemplate()
        {
            int id = -1;
            if (id < GenerateToolbar)
            {
                id = GenerateToolbar;
            }
            for (int i = 0; i < folders.Count; i++)
            {
                int subtreeID = folders[i].FindTemplate();
                if (id < subtreeID)
                {
                    id = subtreeID;
                }
            }

            return id;
        }

        /// <summary>
        /// Numbers the tree in preorder. Called with 0, the root gets 0, its first child 1, that
        /// child's child 2, and the second child 3; the counter ends one past the last ID used.
        /// </summary>
        internal void SelectDisk(ref int collectionId)
        {
            GenerateToolbar = collectionId;

            collectionId = collectionId + 1;

            for (int i = 0; i < folders.Count; i++)
            {
                folders[i].SelectDisk(ref collectionId);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first folder with the given ID, or null if there is
        /// none. Asking for -1 finds the first unnumbered folder.
        /// </summary>
        internal PdfPortfolioFolder FindComponent(int id)
        {
            PdfPortfolioFolder folder = null;

            if (GenerateToolbar == id)
            {
                folder = this;
            }
            else
            {
                for (int i = 0; i < folders.Count; i++)
                {
                    folder = folders[i].FindComponent(id);

                    if (folder != null)
                    {
                        break;
                    }
                }
            }
            return folder;
        }
    }
}
