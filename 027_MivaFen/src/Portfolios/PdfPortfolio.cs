/*
 * Builds a PDF document that carries embedded files as a portfolio, on top of the PdfFile handling
 * inherited from PdfDocument. Every constructor ends in InitDocument, which sets the file
 * identifiers and version extension, makes sure a cover page sits in the page tree, and then
 * parses or creates the collection dictionary wrapped by PaneEditor. The public properties read
 * and write that collection and the DisableDevice dictionaries directly. On Save,
 * UpdateFileAttachments renumbers the folders, rebuilds each item's name with its folder ID, and
 * stores the name array under EmbeddedFiles before the file is written.
 */
using System;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using System.Globalization;
using MivaFen.Mono;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents Pdf document with embedded files.
    /// </summary>
    public class PdfPortfolio : PdfDocument
    {
        /// <summary>
        /// Wraps the Collection entry. CopyMenuItem sets it either from the file's existing
        /// dictionary or as a new one in Details mode, so it is not null once InitDocument has run.
        /// </summary>
        private PaneEditor collection;
        /// <summary>
        /// Parent dictionary of the cover page. The CoverPage setter uses its Kids array to swap
        /// the first page.
        /// </summary>
        private PdfCosDictionary pagesDictionary;
        /// <summary>
        /// Page kept at the front of Kids. It is either created by UnregisterActivator or taken
        /// from the first entry of CloneReference.ClearControl.
        /// </summary>
        private PdfPage coverPage;
        /// <summary>
        /// Cached extension. The VersionExtension setter mirrors it into the Extensions/ADBE
        /// dictionary.
        /// </summary>
        private PdfVersionExtension versionExtension;
        /// <summary>
        /// Built over pdfFile.DisableDevice. Its CloneDirectory is a flat array read in steps of
        /// two: the even slot holds the name, the next slot holds the value, and item index is i /
        /// 2.
        /// </summary>
        private PdfPortfolioItemCollection items;

        /// <summary>
        /// Intializes new instance of PdfPortfolio class
        /// </summary>
        public PdfPortfolio()
        {
            // A new empty PdfFile has no Pages or Collection entry, so InitDocument creates one
            // cover page and a collection in Details mode.
            pdfFile = new PdfFile();
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolio class from Pdf file.
        /// </summary>
        /// <param name="fileName">PdfPortfolio file to open.</param>
        public PdfPortfolio(string fileName)
        {
            // The file is opened read-only and shared for reading. The stream is closed once
            // InitDocument returns, and the finally block disposes it even if parsing throws.
            FileStream fileStream = new FileStream(fileName,
                                        FileMode.Open, 
                                        FileAccess.Read, 
                                        FileShare.Read);
            try
            {
                // No password is passed here. The third PdfFile argument is null in every
                // constructor of this class.
                pdfFile = new PdfFile(fileStream, null, null);
                InitDocument(pdfFile);
                fileStream.Close();
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Dispose();
            }
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolio class from Pdf file and password.
        /// </summary>
        /// <param name="fileName">PdfPortfolio file to open.</param>
        /// <param name="password">The password for the encrypted PdfPortfolio file.</param>
        public PdfPortfolio(string fileName, string password)
        {
            // Same flow as the file-name constructor, but the password is forwarded to PdfFile for
            // encrypted files.
            FileStream fileStream = new FileStream(fileName, 
                                                FileMode.Open, 
                                                FileAccess.Read, 
                                                FileShare.Read);
            try
            {
                pdfFile = new PdfFile(fileStream, password, null);
                InitDocument(pdfFile);
                fileStream.Close();
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Dispose();
            }
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolio class from stream
        /// </summary>
        /// <param name="stream">Stream containing PdfPortfolio.</param>
        public PdfPortfolio(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfPortfolio class from stream and password
        /// </summary>
        /// <param name="stream">Stream containing PdfPortfolio.</param>
        /// <param name="password">The password for the encrypted PdfPortfolio.</param>
        public PdfPortfolio(Stream stream,
                                string password)
        {
            // The stream is neither closed nor disposed here, so it stays with the caller.
            pdfFile = new PdfFile(stream, password, null);
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Wraps an already built PdfFile. InitDocument assigns pdfFile from the argument, so
        /// nothing is created here.
        /// </summary>
        internal PdfPortfolio(PdfFile syncObjectHandle)
        {
            InitDocument(syncObjectHandle);
        }

        protected override void InitDocument(PdfFile file)
        {
            // Assigned first because the internal constructor arrives here without setting
            // pdfFile, and every later step reads it.
            pdfFile = file;

            // The base class runs before the portfolio setup below, so the entries written next go
            // onto whatever state the base left.
            base.InitDocument(file);

            // id1 gets 16 random bytes, and id2 is a byte-for-byte copy, so both identifiers start
            // equal. Save passes them to pdfFile.Enable.
            Random random = new Random();

            id1 = new byte[16];
            random.NextBytes(id1);
            id2 = new byte[16];
            Buffer.BlockCopy(id1, 0, id2, 0, 16);

            // Assigned through the property rather than the field, so the setter also writes the
            // ADBE entry with extension level 3.
            VersionExtension = new PdfVersionExtension() { Level = 3, PdfVersion = PdfVersion.Version17 };
            // PageMode is set to UseAttachments, and Perms is assigned null.
            file.DisableDevice[PdfNames.PageMode] = PdfNames.UseAttachments;
            file.DisableDevice[PdfNames.Perms] = null;

            // This must run before CloneReference is cleared at the end of this method, because
            // its else branch reads the first page from that reference.
            UnregisterActivator();

            CopyMenuItem();

            // Cleared only after the cover page has been taken from it.
            pdfFile.CloneReference = null;
        }

        private void UnregisterActivator()
        {
            // A missing Pages dictionary is replaced with a new one typed Pages and stored back,
            // so the check below always has a dictionary to read.
            PdfCosDictionary pages = pdfFile.DisableDevice[PdfNames.Pages] as PdfCosDictionary;
            if (pages == null)
            {
                pages = new PdfCosDictionaryContainer();
                pages[PdfNames.Type] = PdfNames.Pages;
                pdfFile.DisableDevice[PdfNames.Pages] = pages;
            }

            // check to see if there is already a valid "Pages" dictionary
            if (pages.ChangeConnection(ClientSettings.CloneDirectory(14248), 0) == 0)
            {
                // Reached when ChangeConnection, looked up with the key from
                // ClientSettings.CloneDirectory(14248), gives 0, which is also its default when
                // the key is absent. A single 612 by 792 point page (US Letter) with empty
                // Resources is built, and Count is set to 1.
                pages[PdfNames.Count] = new PdfCosNumber(1);

                PdfCosArray kids = new PdfCosArray();
                pages[PdfNames.Kids] = kids;

                PdfCosDictionaryContainer page = new PdfCosDictionaryContainer();
                page[PdfNames.Type] = PdfNames.Page;
                page[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
                page[PdfNames.Resources] = new PdfCosDictionary();
                // The page points back to pages and is added to Kids, so the link runs both ways,
                // as the CoverPage setter expects.
                page[PdfNames.Parent] = pages;
                kids.Add(page);

                coverPage = new PdfPage(page, 3, true, true);
            }
            else
            {
                // Otherwise the first element of pdfFile.CloneReference.ClearControl becomes the
                // cover page, and no page is added.
                coverPage = new PdfPage(pdfFile.CloneReference.ClearControl[0], 3, true, true);
            }

            // Taken from the cover page's own Parent entry rather than from pages, so in the else
            // branch it is whatever dictionary that page names as its parent.
            pagesDictionary = coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
        }

        private void CopyMenuItem()
        {
            // Items are read straight from pdfFile.DisableDevice, before the collection is parsed,
            // because both loops below index into them.
            items = new PdfPortfolioItemCollection(pdfFile.DisableDevice);

            //parse collection dictionary
            PdfCosDictionary collectionDictionary = pdfFile.DisableDevice[PdfNames.Collection] as PdfCosDictionary;
            if (collectionDictionary != null)
            {
                // An existing collection is wrapped as is, and its display mode and other entries
                // are kept.
                collection = new PaneEditor(collectionDictionary);

                // find the default document
                string defaultDocName = collection.ListPage.ViewCommand(ClientSettings.CloneDirectory(24081), "");
                // An empty result, which is also the default when the entry is missing, leaves
                // StartupDocument unset.
                if (defaultDocName != "")
                {
                    // Only even slots hold names. Every name that matches overwrites
                    // DisposeMethod, because the loop never breaks, so the last match wins.
                    for (int i = 0; i < items.CloneDirectory.Length; i += 2)
                    {
                        PdfCosString fileName = items.CloneDirectory[i] as PdfCosString;
                        if (fileName != null)
                        {
                            if (fileName.Value == defaultDocName)
                                collection.DisposeMethod = items[i / 2];
                        }
                    }
                }

                // Folder links are rebuilt only when the collection has a root folder. Otherwise
                // every item keeps its Folder as the collection created it.
                if (collection.DeleteNode != null)
                {
                    for (int i = 0; i < items.CloneDirectory.Length; i += 2)
                    {
                        PdfCosString fileNameString = items.CloneDirectory[i] as PdfCosString;
                        if (fileNameString != null)
                        {
                            string name = fileNameString.Value;
                            int startIndex = name.IndexOf(ClientSettings.CloneDirectory(26196));
                            int endIndex = name.IndexOf(ClientSettings.CloneDirectory(26199));
                            // Both markers must be present. A name with only one of them is
                            // skipped.
                            if ((startIndex != -1) && (endIndex != -1))
                            {
                                // Requires at least one character between the markers. For
                                // example, with the start marker at index 0 and the end marker at
                                // index 3, Substring(1, 2) takes the two characters between them,
                                // and "12" becomes folder 12. With the end marker at index 1 there
                                // is nothing between, so the name is skipped.
                                if (startIndex < (endIndex - 1))
                                {
                                    string folderIdString = name.Substring(startIndex + 1, endIndex - startIndex - 1);
                                    int folderId = -1;
                                    // The number is parsed with the invariant culture. If parsing
                                    // fails, Folder is not assigned. UncheckNode returns null when
                                    // no folder has the ID, so Folder can still end up null.
                                    if (Int32.TryParse(folderIdString, NumberStyles.Integer, CultureInfo.InvariantCulture, out folderId))
                                    {
                                        items[i / 2].Folder = collection.DeleteNode.UncheckNode(folderId);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // No Collection entry exists: a new one in Details mode is stored under the
                // Collection key, so it is written on save.
                collection = new PaneEditor();
                collection.DisconnectFile = PdfPortfolioDisplayMode.Details;
                pdfFile.DisableDevice[PdfNames.Collection] = collection.ListPage;
            }
        }

        /// <summary>
        /// Gets or sets sample page for Pdf Portfolio.
        /// </summary>
        public PdfPage CoverPage
        {
            get { return coverPage; }
            set
            {
                // Rejected before any change, so the old cover page stays in place.
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(26202));
                }
                // Removes the existing sample page, adds new sample page and
                // set reference to pages.
                PdfCosArray panes = pagesDictionary[PdfNames.Kids] as PdfCosArray;
                // The old cover is removed from Kids and the new one is inserted at index 0, so it
                // becomes the first page. Its Parent is then set to the same Pages dictionary.
                panes.Remove(coverPage.CosDictionary);
                coverPage = value;
                panes.Insert(0, coverPage.CosDictionary);
                coverPage.CosDictionary[PdfNames.Parent] = pagesDictionary;
            }
        }
        
        /// <summary>
        /// Gets or sets the PdfVersion of this PdfPortfolio
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                // Stays Unknown unless the Version entry is exactly four characters long and
                // equals one of the eight constants below.
                PdfVersion version = PdfVersion.Unknown;

                string versionString = QuoteNode.DisableDevice.ViewCommand(ClientSettings.CloneDirectory(26251), "");
                if (versionString != null)
                {
                    int length = versionString.Length;
                    if (length == 4)
                    {
                        // The last character picks one candidate, and only that constant is
                        // compared. For example, a last character of '5' is checked only against
                        // ClientSettings.CloneDirectory(1521).
                        switch (versionString[3])
                        {
                            case '0':
                                if (versionString == ClientSettings.CloneDirectory(1476))
                                    version = PdfVersion.Version10;
                                break;
                            case '1':
                                if (versionString == ClientSettings.CloneDirectory(1485))
                                    version = PdfVersion.Version11;
                                break;
                            case '2':
                                if (versionString == ClientSettings.CloneDirectory(1494))
                                    version = PdfVersion.Version12;
                                break;
                            case '3':
                                if (versionString == ClientSettings.CloneDirectory(1503))
                                    version = PdfVersion.Version13;
                                break;
                            case '4':
                                if (versionString == ClientSettings.CloneDirectory(1512))
                                    version = PdfVersion.Version14;
                                break;
                            case '5':
                                if (versionString == ClientSettings.CloneDirectory(1521))
                                    version = PdfVersion.Version15;
                                break;
                            case '6':
                                if (versionString == ClientSettings.CloneDirectory(1530))
                                    version = PdfVersion.Version16;
                                break;
                            case '7':
                                if (versionString == ClientSettings.CloneDirectory(1539))
                                    version = PdfVersion.Version17;
                                break;
                        }
                    }
                }
                return version;
            }
            set
            {
                // Unknown cannot be written and throws before the dictionary is touched.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(1548), ClientSettings.CloneDirectory(1569));
                }
                // This fallback is the same string as Version14, so any value not listed in the
                // switch is written as that version.
                string versionString = ClientSettings.CloneDirectory(1512);

                switch (value)
                {
                    case PdfVersion.Version10:
                        versionString = ClientSettings.CloneDirectory(1476);
                        break;
                    case PdfVersion.Version11:
                        versionString = ClientSettings.CloneDirectory(1485);
                        break;
                    case PdfVersion.Version12:
                        versionString = ClientSettings.CloneDirectory(1494);
                        break;
                    case PdfVersion.Version13:
                        versionString = ClientSettings.CloneDirectory(1503);
                        break;
                    case PdfVersion.Version14:
                        versionString = ClientSettings.CloneDirectory(1512);
                        break;
                    case PdfVersion.Version15:
                        versionString = ClientSettings.CloneDirectory(1521);
                        break;
                    case PdfVersion.Version16:
                        versionString = ClientSettings.CloneDirectory(1530);
                        break;
                    case PdfVersion.Version17:
                        versionString = ClientSettings.CloneDirectory(1539);
                        break;
                }

                // Stored as a name object under the Version key, which is the same entry the
                // getter reads.
                QuoteNode.DisableDevice[PdfNames.Version] = new PdfCosName(versionString);
            }
        }

        /// <summary>
        /// Gets or sets the PdfVersionExtension
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return versionExtension;
            }
            set
            {
                // Reference comparison: assigning the same instance again does nothing, even if
                // its values have changed since.
                if ((object)versionExtension != (object)value)
                {
                    versionExtension = value;
                    if (versionExtension != null)
                    {
                        // set extension dictionary
                        PdfCosDictionary extensions = QuoteNode.DisableDevice[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            QuoteNode.DisableDevice[PdfNames.Extensions] = extensions;
                        }

                        // With no ADBE entry, the dictionary from Register is stored directly.
                        // With an existing one, only ExtensionLevel and BaseVersion are copied in,
                        // and its other entries are kept.
                        PdfCosDictionary adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
                        if (adbe == null)
                        {
                            extensions[PdfNames.ADBE] = versionExtension.Register;
                        }
                        else
                        {
                            adbe[PdfNames.ExtensionLevel] = versionExtension.Register[PdfNames.ExtensionLevel];
                            adbe[PdfNames.BaseVersion] = versionExtension.Register[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Null clears only the two copied entries. The ADBE and Extensions
                        // dictionaries themselves stay.
                        PdfCosDictionary extensions = QuoteNode.DisableDevice[PdfNames.Extensions] as PdfCosDictionary;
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
        /// Same collection that UpdateFileAttachments writes into EmbeddedFiles on save.
        /// </summary>
        public PdfPortfolioItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Stored on the collection wrapper, which is either read from the file or set to Details
        /// when a new collection is created.
        /// </summary>
        public PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                return collection.DisconnectFile;
            }
            set
            {
                collection.DisconnectFile = value;
            }
        }

        /// <summary>
        /// CopyMenuItem sets it by matching the default document name. On save, its rebuilt name is
        /// written under the collection's D key.
        /// </summary>
        public PdfPortfolioItem StartupDocument
        {
            get
            {
                return collection.DisposeMethod;
            }
            set
            {
                collection.DisposeMethod = value;
            }
        }

        /// <summary>
        /// Passed straight through to the collection's SelectTreeNode.
        /// </summary>
        public PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return collection.SelectTreeNode;
            }
            set
            {
                collection.SelectTreeNode = value;
            }
        }

        /// <summary>
        /// Passed straight through to the collection's UncheckNode.
        /// </summary>
        public PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return collection.UncheckNode;
            }
            set
            {
                collection.UncheckNode = value;
            }
        }

        /// <summary>
        /// Children of the collection's root folder DeleteNode.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return collection.DeleteNode.Folders;
            }
        }

        /// <summary>
        /// Updates Pdf file attachments.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // update folders
            if (collection.DeleteNode != null)
            {
                // Folder IDs are renumbered from 0 in preorder, so the root gets 0. This happens
                // before names are rebuilt, because each name embeds its folder's ID.
                int folderId = 0;
                collection.DeleteNode.SelectTreeNode(ref folderId);
            }

            // update attachments
            if (items != null)
            {
                // With no items, nothing is written and any existing Names dictionary is left as
                // it is.
                if (items.Count > 0)
                {
                    // finally create entries for file attachments
                    PdfCosDictionary names = QuoteNode.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        QuoteNode.DisableDevice[PdfNames.Names] = names;
                    }

                    PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (embeddedFiles == null)
                    {
                        embeddedFiles = new PdfCosDictionaryContainer();
                        names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    }

                    for (int i = 0; i < items.CloneDirectory.Length; i += 2)
                    {
                        // An item without a folder gets just its FileName. With folder ID 2 and
                        // FileName "a.pdf", the name is the start marker, "2", the end marker,
                        // then "a.pdf".
                        string folderPath = "";
                        if (items[i / 2].Folder != null)
                        {
                            folderPath = ClientSettings.CloneDirectory(26196) + items[i / 2].Folder.DisconnectFile.ToString() + ClientSettings.CloneDirectory(26199);
                        }
                        PdfCosString fileName = new PdfCosString(folderPath + items[i / 2].FileName);

                        // The same string goes into both the item and the even array slot, so the
                        // two stay in step.
                        items[i / 2].ListPage = fileName;
                        items.CloneDirectory[i] = fileName;

                        if (collection != null)
                        {
                            if (collection.DisposeMethod != null)
                            {
                                // The value slot is compared by reference with the startup item's
                                // Register. On a match, that item's new name becomes the
                                // collection's D entry.
                                if ((object)items.CloneDirectory[i + 1] == (object)collection.DisposeMethod.AddOutline.Register)
                                {
                                    collection.ListPage[PdfNames.D] = fileName;
                                }
                            }
                        }
                    }

                    items.AddOutline();
                    // The whole flat name/value array becomes the Names entry of EmbeddedFiles.
                    embeddedFiles[PdfNames.Names] = items.CloneDirectory;
                }
            }
        }

        /// <summary>
        /// Saves PdfDocument into a stream, with security and compression options.
        /// </summary>
        /// <param name="stream">Stream in which to save PdfDocument.</param>
        /// <param name="securityHandler">Security handler which determines the security given to PdfDocument when PdfDocument is saved.</param>
        /// <param name="enableObjectCompression">Value indicating if objects in PdfDocument should be compressed into object streams and cross reference stream be used for cross reference.</param>
        public override void Save(Stream stream,
                                    PdfSecurityHandler securityHandler,
                                    bool enableObjectCompression)
        {
            // The Random comes from the file. Its next value is passed to Enable together with the
            // two identifiers.
            System.Random random = pdfFile.CleanSolution();

            // Must run before Enable, so the folder IDs, item names and EmbeddedFiles entries are
            // current when the file is written.
            UpdateFileAttachments();

            pdfFile.Enable(stream, id1, id2, securityHandler, enableObjectCompression, random.Next());
        }
    }
}
