/*
 * Wraps a PDF document as a portfolio. On creation or load it sets the catalog's version
 * extension, page mode and cover page, and reads or creates the catalog's Collection dictionary
 * and its list of embedded files. DisplayMode, StartupDocument, SortInformation and
 * AttributeDefinitions pass straight through to the PdfCollection built in InitCollection, while
 * Items holds the key/value array of embedded files. Before writing, Save calls
 * UpdateFileAttachments, which numbers the folders, rebuilds each item's key with a folder prefix,
 * points the collection's startup entry at the matching key, sorts the items and stores them under
 * Names/EmbeddedFiles. InitDocument runs InitCoverPage before it clears the file's reader, because
 * a loaded cover page comes from that reader.
 */
using System;
using System.Globalization;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.NetCore;
using MivaFen.Portfolios;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents PDF portfolio API.
    /// </summary>
    public class PdfPortfolio : PdfDocument
    {
        #region Constructors

        /// <summary>
        /// Initializes a new PdfPortfolio instance.
        /// </summary>
        public PdfPortfolio()
        {
            // InitCoverPage and InitCollection read this.pdfFile, so the field is set before
            // InitDocument runs.
            this.pdfFile = new PdfFile();
            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Initializes a new PdfPortfolio instance from existing portfolio.
        /// </summary>
        /// <param name="stream">Stream containing portfolio to load.</param>
        public PdfPortfolio(System.IO.Stream stream)
            : this(stream, null)
        {

        }

        /// <summary>
        /// Initializes a new PdfPortfolio instance from existing portfolio.
        /// </summary>
        /// <param name="stream">Stream containing portfolio to load.</param>
        /// <param name="password">User or owner password of the portfolio.</param>
        public PdfPortfolio(System.IO.Stream stream, String password)
        {
            // The password goes to PdfFile as given; it is null when the one-argument constructor
            // was used.
            this.pdfFile = new PdfFile(stream, password, null);
            this.InitDocument(this.pdfFile);
        }

        internal PdfPortfolio(PdfFile file)
        {
            this.InitDocument(file);
        }

        #endregion

        /// <summary>
        /// Gets or sets portfolio cover page.
        /// </summary>
        public PdfPage CoverPage
        {
            get
            {
                return this.coverPage;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("CoverPage cannot be null");
                }
                // The old cover page's dictionary is taken out of the root's Kids and the new one
                // is put at index 0, so the cover stays first. One entry is removed and one
                // inserted, so Count is left as it was. Parent is then pointed at the root so the
                // new page links back into the tree.
                PdfCosArray pktKids = this.pageTreeRoot[PdfNames.Kids] as PdfCosArray;
                pktKids.Remove(this.coverPage.CosDictionary);
                this.coverPage = value;
                pktKids.Insert(0, this.coverPage.CosDictionary);
                this.coverPage.CosDictionary[PdfNames.Parent] = this.pageTreeRoot;
            }
        }

        /// <summary>
        /// Gets or sets PDF version of the portfolio. Default version is defined by PdfFixedVersion.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                // Reads the catalog's /Version name. A missing entry gives the empty default and,
                // like any name other than /1.0 to /1.7, maps to Unknown; for example "/1.6" gives
                // Version16.
                PdfVersion ret = PdfVersion.Unknown;
                String pv = InternalFile.Catalog.GetKeyValueAsString("/Version", "");
                switch (pv)
                {
                    case "/1.0":
                        ret = PdfVersion.Version10;
                        break;
                    case "/1.1":
                        ret = PdfVersion.Version11;
                        break;
                    case "/1.2":
                        ret = PdfVersion.Version12;
                        break;
                    case "/1.3":
                        ret = PdfVersion.Version13;
                        break;
                    case "/1.4":
                        ret = PdfVersion.Version14;
                        break;
                    case "/1.5":
                        ret = PdfVersion.Version15;
                        break;
                    case "/1.6":
                        ret = PdfVersion.Version16;
                        break;
                    case "/1.7":
                        ret = PdfVersion.Version17;
                        break;
                }
                return ret;
            }
            set
            {
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }
                // Starts at /1.4, so an enum value with no case below is written as /1.4. The
                // result replaces the catalog's Version entry.
                String pv = "/1.4";
                switch (value)
                {
                    case PdfVersion.Version10:
                        pv = "/1.0";
                        break;
                    case PdfVersion.Version11:
                        pv = "/1.1";
                        break;
                    case PdfVersion.Version12:
                        pv = "/1.2";
                        break;
                    case PdfVersion.Version13:
                        pv = "/1.3";
                        break;
                    case PdfVersion.Version14:
                        pv = "/1.4";
                        break;
                    case PdfVersion.Version15:
                        pv = "/1.5";
                        break;
                    case PdfVersion.Version16:
                        pv = "/1.6";
                        break;
                    case PdfVersion.Version17:
                        pv = "/1.7";
                        break;
                }
                InternalFile.Catalog[PdfNames.Version] = new PdfCosName(pv);
            }
        }

        /// <summary>
        /// Gets or sets PDF version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return this.versionExtension;
            }
            set
            {
                // Assigning the instance already held skips the catalog update entirely.
                if (!Object.ReferenceEquals(this.versionExtension, value))
                {
                    this.versionExtension = value;
                    if (this.versionExtension != null)
                    {
                        // Creates the Extensions dictionary when it is missing. A new ADBE entry
                        // reuses the extension's own dictionary, while an existing ADBE entry
                        // keeps its object and only has ExtensionLevel and BaseVersion copied into
                        // it.
                        PdfCosDictionary extensions = InternalFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            InternalFile.Catalog[PdfNames.Extensions] = extensions;
                        }

                        PdfCosDictionary adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
                        if (adbe == null)
                        {
                            extensions[PdfNames.ADBE] = this.versionExtension.CosDictionary;
                        }
                        else
                        {
                            adbe[PdfNames.ExtensionLevel] = this.versionExtension.CosDictionary[PdfNames.ExtensionLevel];
                            adbe[PdfNames.BaseVersion] = this.versionExtension.CosDictionary[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Setting null clears ExtensionLevel and BaseVersion in an existing ADBE
                        // entry, but leaves the Extensions and ADBE dictionaries in the catalog.
                        PdfCosDictionary extensions = InternalFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions != null)
                        {
                            PdfCosDictionary adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
                            if (adbe != null)
                            {
                                adbe[PdfNames.ExtensionLevel] = null;
                                adbe[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets portfolio item collection.
        /// </summary>
        public PdfPortfolioItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Gets or sets initial display mode of the portfolio.
        /// </summary>
        public PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                // DisplayMode, StartupDocument, SortInformation, AttributeDefinitions and Folders
                // all read or write the PdfCollection set up by InitCollection.
                return this.collection.DisplayMode;
            }
            set
            {
                this.collection.DisplayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets startup document that will be open when portfolio is open.
        /// </summary>
        public PdfPortfolioItem StartupDocument
        {
            get
            {
                return this.collection.InitialDocument;
            }
            set
            {
                this.collection.InitialDocument = value;
            }
        }

        /// <summary>
        /// Gets or sets portfolio sorting information.
        /// </summary>
        public PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return this.collection.Sort;
            }
            set
            {
                this.collection.Sort = value;
            }
        }

        /// <summary>
        /// Gets or sets custom portfolio items attribute definitions.
        /// </summary>
        public PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return this.collection.AttributeDefinitions;
            }
            set
            {
                this.collection.AttributeDefinitions = value;
            }
        }

        /// <summary>
        /// Gets portfolio folder collection.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                // Folders are reached through the collection's root folder, and this getter does
                // not check that RootFolder exists.
                return this.collection.RootFolder.Folders;
            }
        }

        #region Protected methods

        /// <summary>
        /// Updates document attachments.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // Folder ids are assigned first, counting up from 0 through AssignFolderIds, because
            // the key prefixes written below use FolderId.
            if (this.collection.RootFolder != null)
            {
                int nextIndex = 0;
                this.collection.RootFolder.AssignFolderIds(ref nextIndex);
            }

            if (this.items != null && this.items.Count > 0)
            {

                // The Names and EmbeddedFiles dictionaries are created only when they are missing,
                // and only when there are items to store.
                PdfCosDictionary names = InternalFile.Catalog[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    names = new PdfCosDictionary();
                    InternalFile.Catalog[PdfNames.Names] = names;
                }
                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles == null)
                {
                    embeddedFiles = new PdfCosDictionaryContainer();
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                }

                // CosArray alternates key and value, so item k sits at keys 2k and 2k+1. For
                // example, i = 4 is item 2.
                for (int i = 0; i < this.items.CosArray.Length; i += 2)
                {
                    String fileName = "";
                    if (this.items[i / 2].Folder != null)
                    {
                        // Items in a folder get a key prefixed with the folder's index in angle
                        // brackets, for example "<3>report.pdf". InitCollection parses this prefix
                        // back when loading.
                        fileName = "<" + String.Concat(this.items[i / 2].Folder.FolderId) + ">";
                    }
                    // The new key is written both to the item and to its array slot, so the item
                    // and the name array agree. An item outside any folder gets its plain file
                    // name as key.
                    PdfCosString id = new PdfCosString(fileName + this.items[i / 2].FileName);
                    this.items[i / 2].FileNameKey = id;
                    this.items.CosArray[i] = id;
                    if (this.collection != null)
                    {
                        if (this.collection.InitialDocument != null)
                        {
                            // The startup document is found by reference to its file specification
                            // dictionary, not by name. The collection's /D is then set to the
                            // freshly built key, which is the string InitCollection matches
                            // against on load.
                            if (Object.ReferenceEquals(this.items.CosArray[i + 1], this.collection.InitialDocument.FileSpecification.Dictionary))
                            {
                                this.collection.Node[PdfNames.D] = id;
                            }
                        }
                    }
                }

                // Sorting runs after every key has been rewritten, so it works on the final,
                // prefixed keys.
                this.items.SortItems();

                // The item array itself becomes the Names array of EmbeddedFiles.
                embeddedFiles[PdfNames.Names] = this.items.CosArray;
            }
        }

        /// <summary>
        /// Saves PDF document to the specified stream.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <param name="securityHandler">Security settings.</param>
        /// <param name="enableObjectCompression">Enable object compression.</param>
        public override void Save(System.IO.Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // Item keys, folder ids and the startup entry are brought up to date before writing,
            // so changes made through Items or Folders reach the output. The random id from
            // InitDocument is passed along to the file writer.
            this.UpdateFileAttachments();
            this.pdfFile.Save(stream, this.id, securityHandler, enableObjectCompression);
        }

        /// <summary>
        /// Initialize PDF document (create pages, resources, etc.)
        /// </summary>
        /// <param name="file">PdfFile instance.</param>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);

            //standard setup
            Random rnd = new Random();
            // Fills the 16-byte id with random bytes, each from 0 to 255.
            this.id = new byte[16];
            for (int i = 0; i < this.id.Length; i++)
            {
                this.id[i] = (Byte)(rnd.Next(0, 256));
            }
            // Going through the VersionExtension property writes the extension into the catalog's
            // Extensions/ADBE entry. Because versionExtension starts out null, the new instance
            // differs from it and the write takes place.
            PdfVersionExtension ext = new PdfVersionExtension();
            ext.Level = 3;
            ext.PdfVersion = PdfVersion.Version17;
            this.VersionExtension = ext;
            file.Catalog[PdfNames.PageMode] = PdfNames.UseAttachments;
            file.Catalog[PdfNames.Perms] = null;
            // Both steps must run before the reader is cleared, because a loaded file's cover page
            // is taken from the reader's first page dictionary.
            this.InitCoverPage();
            this.InitCollection();

            this.pdfFile.Reader = null;
        }

        #endregion
        #region Private methods

        private void InitCoverPage()
        {
            // patCount holds the catalog's Pages dictionary; one is created with Type Pages when
            // the catalog has none.
            PdfCosDictionary patCount = this.pdfFile.Catalog[PdfNames.Pages] as PdfCosDictionary;
            if (patCount == null)
            {
                patCount = new PdfCosDictionaryContainer();
                patCount[PdfNames.Type] = PdfNames.Pages;
                this.pdfFile.Catalog[PdfNames.Pages] = patCount;
            }
            // A missing or zero Count means there are no pages. A single blank page is then built
            // with a 612 by 792 media box and empty resources, linked to Pages in both directions,
            // and used as the cover page.
            if (patCount.GetKeyValueAsInteger("/Count", 0) == 0)
            {
                patCount[PdfNames.Count] = new PdfCosNumber(1);
                PdfCosArray pagKids = new PdfCosArray();
                patCount[PdfNames.Kids] = pagKids;
                PdfCosDictionaryContainer firstPage = new PdfCosDictionaryContainer();
                firstPage[PdfNames.Type] = PdfNames.Page;
                firstPage[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
                firstPage[PdfNames.Resources] = new PdfCosDictionary();
                firstPage[PdfNames.Parent] = patCount;
                pagKids.Add(firstPage);
                this.coverPage = new PdfPage(firstPage, 3, true, true);
            }
            else
            {
                // Otherwise the reader's first page dictionary becomes the cover page, which
                // relies on the reader that InitDocument clears only afterwards.
                this.coverPage = new PdfPage(this.pdfFile.Reader.PageDictionaries[0] as PdfCosDictionaryContainer, 3, true, true);
            }
            // pageTreeRoot is whatever the cover page's Parent points to; the CoverPage setter
            // edits the Kids of this node.
            this.pageTreeRoot = this.coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
        }

        private void InitCollection()
        {
            // Items is built from the catalog before the Collection is read, so the startup and
            // folder lookups below can walk its key array.
            this.items = new PdfPortfolioItemCollection(this.pdfFile.Catalog);

            PdfCosDictionary collection = this.pdfFile.Catalog[PdfNames.Collection] as PdfCosDictionary;
            if (collection != null)
            {
                this.collection = new PdfCollection(collection);

                // The collection's /D holds the startup item's key. Every key is compared,
                // non-string entries are skipped, and the last equal key becomes InitialDocument.
                String startupFileName = this.collection.Node.GetKeyValueAsString("/D", "");
                if (startupFileName != "")
                {
                    for (int i = 0; i < this.items.CosArray.Length; i += 2)
                    {
                        PdfCosString fileName = this.items.CosArray[i] as PdfCosString;
                        if (fileName != null)
                        {
                            if (fileName.Value == startupFileName)
                            {
                                this.collection.InitialDocument = this.items[i / 2];
                            }
                        }
                    }
                }

                if (this.collection.RootFolder != null)
                {
                    //read folder information
                    for (int i = 0; i < this.items.CosArray.Length; i += 2)
                    {
                        PdfCosString pdfCosString = this.items.CosArray[i] as PdfCosString;
                        if (pdfCosString != null)
                        {
                            String val = pdfCosString.Value;
                            // The folder index sits between the first '<' and the first '>'. For
                            // "<3>report.pdf", sId is 0 and eId is 2, so "3" is parsed with
                            // invariant culture and the item gets the folder FindFolder returns
                            // for 3. "<>x" fails sId < eId - 1 and a non-numeric index fails
                            // TryParse; both leave Folder unset.
                            int sId = val.IndexOf("<");
                            int eId = val.IndexOf(">");
                            if (sId != -1 && eId != -1 && sId < eId - 1)
                            {
                                String sFolderIdx = val.Substring(sId + 1, eId - sId - 1);
                                int folderIdx = -1;
                                if (Int32.TryParse(sFolderIdx, NumberStyles.Integer, CultureInfo.InvariantCulture, out folderIdx))
                                {
                                    this.items[i / 2].Folder = this.collection.RootFolder.FindFolder(folderIdx);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no Collection in the catalog, a new one is made, set to the Details view,
                // and its dictionary stored in the catalog so that it is written on save.
                this.collection = new PdfCollection();
                this.collection.DisplayMode = PdfPortfolioDisplayMode.Details;
                this.pdfFile.Catalog[PdfNames.Collection] = this.collection.Node;
            }
        }

        #endregion
        #region Fields

        /// <summary>
        /// collection wraps the catalog's Collection dictionary, pageTreeRoot is the Pages node
        /// that holds the cover page, and items wraps the embedded-files key/value array.
        /// </summary>
        private PdfCollection collection;
        private PdfCosDictionary pageTreeRoot;
        private PdfPage coverPage;
        private PdfVersionExtension versionExtension;
        private PdfPortfolioItemCollection items;

        #endregion
    }
}
