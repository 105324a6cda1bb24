/*
 * Wraps one folder dictionary of a PDF portfolio, exposing its name, description, dates, parent
 * link, attributes and thumbnail as properties that write straight into that dictionary.
 * Subfolders are held in a PdfPortfolioFolderCollection constructed with this folder, so the
 * folders form a tree. Three recursive methods walk that tree depth-first: ConnectActivity finds
 * the largest ID, ProcessLine renumbers every folder in pre-order from one shared counter, and
 * BuildActivity looks a folder up by ID.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// PDF portfolio folder object
    /// </summary>
    public class PdfPortfolioFolder
    {
        // Folder dictionary
        private PdfCosDictionary folder = null;

        // Parent folder
        private PdfPortfolioFolder parentFolder = null;

        // Folder collection (subfolders)
        private PdfPortfolioFolderCollection folders = null;

        // PDF portfolio item attributes
        private PdfPortfolioItemAttributes portfolioAttributes = null;

        /// <summary>
        /// Kept so the getter returns the same PdfImage; the dictionary holds only its
        /// BatchBuildTemplate.
        /// </summary>
        private PdfImage thumbnail = null;

        /// <summary>
        /// Creates new PDF portfolio folder
        /// </summary>
        public PdfPortfolioFolder()
            : this(new PdfCosDictionaryContainer())
        {
            // A new folder gets Type Folder, and both dates are set to the current local time.
            this.folder[PdfNames.Type] = PdfNames.Folder;
            this.CreationDate = DateTime.Now;
            this.ModifyDate = DateTime.Now;
        }

        /// <summary>
        /// Creates new PDF portfolio folder
        /// </summary>
        /// <param name="name">Folder name</param>
        public PdfPortfolioFolder(string name)
            : this()
        {
            // Goes through the Name setter, so a null or empty name throws ArgumentNullException.
            this.Name = name;
        }

        /// <summary>
        /// Wraps an existing dictionary as it is; unlike the public constructors it sets no Type or
        /// dates.
        /// </summary>
        internal PdfPortfolioFolder(PdfCosDictionary folder)
        {
            this.folder = folder;
            // Every folder, new or loaded, gets its own subfolder collection built with this
            // folder.
            this.folders = new PdfPortfolioFolderCollection(this);
        }

        internal PdfCosDictionary ChangeNode
        {
            get
            {
                return this.folder;
            }
            set
            {
                this.folder = value;
            }
        }

        internal int PrintServer
        {
            get
            {
                // An integer read with a fallback of -1, matching the starting maximum in
                // ConnectActivity; the setter writes PdfNames.ID.
                return this.folder.OrderStub(FileCollection.DetachQueue(26399), -1);
            }
            set
            {
                this.folder[PdfNames.ID] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets folder name
        /// </summary>
        public string Name
        {
            get
            {
                return this.folder.AddDomain(FileCollection.DetachQueue(24452), "");
            }
            set
            {
                // Null and empty are both rejected, so this setter never stores an empty name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(14332));
                }

                this.folder[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets folder description
        /// </summary>
        public string Description
        {
            get
            {
                return this.folder.AddDomain(FileCollection.DetachQueue(485), "");
            }
            set
            {
                // Null assigns null to Desc instead of storing an empty string.
                if (value != null)
                {
                    this.folder[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    this.folder[PdfNames.Desc] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets date when the folder was created
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                // Empty text, including the "" fallback, gives DateTime.MinValue; otherwise
                // ResourceTable.DisconnectPlugin parses it, while the setter formats with
                // ResourceTable.DisconnectCommand.
                DateTime creationdate = DateTime.MinValue;
                string creationdatetext = this.folder.AddDomain(FileCollection.DetachQueue(250), "");
                if (creationdatetext != "")
                {
                    creationdate = ResourceTable.DisconnectPlugin(creationdatetext);
                }

                return creationdate;
            }
            set
            {
                this.folder[PdfNames.CreationDate] = new PdfCosString(ResourceTable.DisconnectCommand(value));
            }
        }

        /// <summary>
        /// Gets or sets date when the folder was last modified
        /// </summary>
        public DateTime ModifyDate
        {
            get
            {
                DateTime modifydate = DateTime.MinValue;
                string modifydatetext = this.folder.AddDomain(FileCollection.DetachQueue(277), "");
                if (modifydatetext != "")
                {
                    modifydate = ResourceTable.DisconnectPlugin(modifydatetext);
                }

                return modifydate;
            }
            set
            {
                this.folder[PdfNames.ModDate] = new PdfCosString(ResourceTable.DisconnectCommand(value));
            }
        }

        /// <summary>
        /// Gets or sets parent folder
        /// </summary>
        public PdfPortfolioFolder Parent
        {
            get
            {
                return this.parentFolder;
            }
            internal set
            {
                // Acts only when the parent changes; the parent's dictionary, or null, is written
                // under Parent. The setter is internal, so code outside this assembly cannot move
                // a folder.
                if (value != parentFolder)
                {
                    this.parentFolder = value;
                    if (this.parentFolder != null)
                    {
                        this.folder[PdfNames.Parent] = this.parentFolder.ChangeNode;
                    }
                    else
                    {
                        this.folder[PdfNames.Parent] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets folder collection
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return this.folders;
            }
        }

        /// <summary>
        /// Gets or sets attributes that belong to Portfolio item that references
        /// this folder
        /// </summary>
        public PdfPortfolioItemAttributes PortfolioAttributes
        {
            get
            {
                return this.portfolioAttributes;
            }
            set
            {
                // Like Thumbnail, the wrapper object is kept in a field, while its DetachQueue is
                // written under PdfNames.CI, or null when cleared.
                if (this.portfolioAttributes != value)
                {
                    this.portfolioAttributes = value;
                    if (this.portfolioAttributes != null)
                    {
                        this.folder[PdfNames.CI] = this.portfolioAttributes.DetachQueue;
                    }
                    else
                    {
                        this.folder[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets thumbnail image to represent this folder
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
                        this.folder[PdfNames.Thumb] = this.thumbnail.BatchBuildTemplate;
                    }
                    else
                    {
                        this.folder[PdfNames.Thumb] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Largest ID in this subtree, or -1 when every ID in it is -1 or less. For a folder with
        /// ID 0 whose two subfolder subtrees reach 1 and 4, the result is 4.
        /// </summary>
        internal int ConnectActivity()
        {
            int maxid = -1;
            if (maxid < this.PrintServer)
            {
                maxid = this.PrintServer;
            }

            for (int i = 0; i < this.folders.Count; i++)
            {
                int subfoldermaxid = this.folders[i].ConnectActivity();
                if (maxid < subfoldermaxid)
                {
                    maxid = subfoldermaxid;
                }
            }

            return maxid;
        }

        /// <summary>
        /// Pre-order numbering: this folder takes id, the counter moves on, then each subfolder's
        /// subtree follows in order. Starting from 0, a folder with children A (which has one
        /// child) and B gives itself 0, A 1, A's child 2 and B 3, and id ends at 4.
        /// </summary>
        internal void ProcessLine(ref int id)
        {
            this.PrintServer = id;
            id++;
            for (int i = 0; i < this.folders.Count; i++)
            {
                this.folders[i].ProcessLine(ref id);
            }
        }

        /// <summary>
        /// Depth-first search by ID: this folder first, then each subfolder in order, stopping at
        /// the first match; it returns null when nothing matches. With duplicate IDs, the first one
        /// in pre-order wins.
        /// </summary>
        internal PdfPortfolioFolder BuildActivity(int id)
        {
            PdfPortfolioFolder folder = null;
            if (this.PrintServer == id)
            {
                folder = this;
            }
            else
            {
                for (int i = 0; i < this.folders.Count; i++)
                {
                    folder = this.folders[i].BuildActivity(id);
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
