/*
 * Wraps one folder dictionary of a portfolio's folder tree, reading and writing its entries
 * directly in the dictionary. Each folder owns a PdfPortfolioFolderCollection of children and a
 * Parent link that is mirrored into the dictionary's Parent entry. Three recursive methods walk
 * the tree in preorder: DisposeMethod finds the largest ID, SelectTreeNode renumbers IDs, and
 * UncheckNode finds the folder with a given ID. PdfPortfolio calls SelectTreeNode before save and
 * UncheckNode when mapping item names to folders.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
    public class PdfPortfolioFolder
    {
        /// <summary>
        /// Backing dictionary. Name, Description, dates and ID live only here, while parent,
        /// attributes and thumbnail are also cached in fields.
        /// </summary>
        private PdfCosDictionary dictionary;
        private PdfPortfolioFolder parent;
        private PdfPortfolioFolderCollection folders;
        private PdfPortfolioItemAttributes attributes;
        private PdfImage thumbnail;

        /// <summary>
        /// Chains to the internal constructor first, so folders exists. It then sets Type to Folder
        /// and both dates to the current local time.
        /// </summary>
        public PdfPortfolioFolder()
            : this(new PdfCosDictionaryContainer())
        {
            dictionary[PdfNames.Type] = PdfNames.Folder;
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Name is set after the full default setup, so a null or empty name throws only after the
        /// dictionary has been built.
        /// </summary>
        public PdfPortfolioFolder(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Sets neither Type nor dates, so a dictionary read from a file keeps its own values.
        /// </summary>
        internal PdfPortfolioFolder(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            folders = new PdfPortfolioFolderCollection(this);
        }

        internal PdfCosDictionary ListPage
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

        internal int DisconnectFile
        {
            get
            {
                // Reads -1 when the entry is missing. DisposeMethod relies on this as its starting
                // floor.
                return dictionary.ChangeConnection(ClientSettings.CloneDirectory(26268), -1);
            }
            set
            {
                dictionary[PdfNames.ID] = new PdfCosNumber(value);
            }
        }

        public string Name
        {
            get
            {
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(24310), "");
            }
            set
            {
                // Both null and empty names are rejected with ArgumentNullException.
                if (String.IsNullOrEmpty(value))
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(14573));
                dictionary[PdfNames.Name] = new PdfCosString(value);
            }
        }

        public string Description
        {
            get
            {
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(485), "");
            }
            set
            {
                // Null is stored as null under Desc, while any other string, including an empty
                // one, is written as is.
                if (value != null)
                    dictionary[PdfNames.Desc] = new PdfCosString(value);
                else
                    dictionary[PdfNames.Desc] = null;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                // Returns DateTime.MinValue when ViewCommand gives its empty default, and the
                // string is parsed only when present.
                DateTime creationDate = DateTime.MinValue;
                string dateString = dictionary.ViewCommand(ClientSettings.CloneDirectory(250), "");
                if (dateString != "")
                    creationDate = ControlContext.CloneTextFile(dateString);
                return creationDate;
            }
            set
            {
                dictionary[PdfNames.CreationDate] = new PdfCosString(ControlContext.DeleteNode(value));
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime modifyDate = DateTime.MinValue;
                string dateString = dictionary.ViewCommand(ClientSettings.CloneDirectory(277), "");
                if (dateString != "")
                    modifyDate = ControlContext.CloneTextFile(dateString);
                return modifyDate;
            }
            set
            {
                dictionary[PdfNames.ModDate] = new PdfCosString(ControlContext.DeleteNode(value));
            }
        }

        public PdfPortfolioFolder Parent
        {
            get
            {
                return parent;
            }
            internal set
            {
                // Reference comparison; the setter is internal, so only code in this assembly
                // links folders. Null writes null into the Parent entry.
                if ((object)value != (object)parent)
                {
                    parent = value;
                    if (parent != null)
                        dictionary[PdfNames.Parent] = parent.ListPage;
                    else
                        dictionary[PdfNames.Parent] = null;
                }
            }
        }

        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return folders;
            }
        }

        public PdfPortfolioItemAttributes PortfolioAttributes
        {
            get
            {
                return attributes;
            }
            set
            {
                // The dictionary holds the attributes' CloneDirectory, while the object itself is
                // cached for the getter.
                if ((object)attributes != (object)value)
                {
                    attributes = value;
                    if (attributes != null)
                        dictionary[PdfNames.CI] = attributes.CloneDirectory;
                    else
                        dictionary[PdfNames.CI] = null;
                }
            }
        }

        public PdfImage Thumbnail
        {
            get
            {
                return thumbnail;
            }
            set
            {
                if ((object)value != (object)thumbnail)
                {
                    // The dictionary holds the image's ExitActivity value, and null writes null
                    // under Thumb.
                    thumbnail = value;
                    if (thumbnail != null)
                        dictionary[PdfNames.Thumb] = thumbnail.ExitActivity;
                    else
                        dictionary[PdfNames.Thumb] = null;
                }
            }
        }

        internal int DisposeMethod()
        {
            // Starts at -1 and takes the largest of its own ID and all descendant IDs, so the
            // result is -1 when every ID is missing. For example, a root with ID 0 and children
            // with IDs 1 and 3 gives 3.
            int maxId = -1;
            if (maxId < DisconnectFile)
                maxId = DisconnectFile;

            for (int i = 0; i < folders.Count; i++)
            {
                int childMaxId = folders[i].DisposeMethod();
                if (maxId < childMaxId)
                    maxId = childMaxId;
            }
            return maxId;
        }

        internal void SelectTreeNode(ref int fileId)
        {
            // Preorder numbering. Starting from 0, a root with children A (which has child A1) and
            // B gets root 0, A 1, A1 2, B 3, and fileId ends at 4, one past the last ID used.
            DisconnectFile = fileId;
            fileId++;

            for (int i = 0; i < folders.Count; i++)
            {
                folders[i].SelectTreeNode(ref fileId);
            }
        }

        internal PdfPortfolioFolder UncheckNode(int fileId)
        {
            PdfPortfolioFolder folder = null;
            // This folder is checked before its children, so the first match in preorder is
            // returned. The result is null when no folder in the subtree has the ID.
            if (DisconnectFile == fileId)
            {
                folder = this;
            }
            else
            {
                for (int i = 0; i < folders.Count; i++)
                {
                    folder = folders[i].UncheckNode(fileId);
                    if (folder != null)
                        break;
                }
            }
            return folder;
        }
    }
}
