/*
 * Builds or loads a PDF portfolio: a document whose catalog opens on the attachments view and
 * carries a collection dictionary that lists embedded files and an optional folder tree. Every
 * constructor passes into InitDocument, which creates the file identifiers and sets the version
 * extension, then runs InitCoverPage and InitPortfolioCollection in that order. On load, folder
 * membership and the startup document are recovered from folder IDs wrapped in delimiters at the
 * front of the embedded file names. On Save, UpdateFileAttachments renumbers the folders and
 * rewrites those names before the file is written, so the naming scheme in both paths must stay
 * the same.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Win;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Portfolio implementation.
    /// </summary>
    public class PdfPortfolio : PdfDocument
    {
        /// <summary>
        /// Wraps the catalog's collection dictionary; DisplayMode, StartupDocument,
        /// SortInformation, AttributeDefinitions and Folders all read and write through it.
        /// </summary>
        MivaFen.Win.AssistantSet collectionInfo;
        /// <summary>
        /// Parent dictionary of the cover page, taken from the cover's Parent entry; the CoverPage
        /// setter edits its Kids array.
        /// </summary>
        PdfCosDictionary pagesRoot;
        PdfPage coverPage;
        PdfVersionExtension versionExtension;
        /// <summary>
        /// Built from the catalog; its ConnectActivity array is walked in steps of two, with a name
        /// at each even index and that entry's value after it.
        /// </summary>
        PdfPortfolioItemCollection items;

        /// <summary>
        /// Create new portfolio pdf file.
        /// </summary>
        public PdfPortfolio()
            : base()
        {
            pdfFile = new PdfFile();
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Load portfolio pdf file from file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public PdfPortfolio(string fileName)
            : base()
        {
            // The file is opened read-only with shared read access and is closed when the block
            // ends, after InitDocument has run.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                pdfFile = new PdfFile(fileStream, null, null);
                InitDocument(pdfFile);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Load portfolio pdf file from file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="password">Password.</param>
        public PdfPortfolio(string fileName, string password)
            : base()
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                pdfFile = new PdfFile(fileStream, password, null);
                InitDocument(pdfFile);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Load portfolio pdf file from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public PdfPortfolio(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Load portfolio pdf file from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="password">Password.</param>
        public PdfPortfolio(Stream stream, string password)
            : base()
        {
            // The caller's stream is not disposed here, so the caller keeps ownership of it.
            pdfFile = new PdfFile(stream, password, null);

            InitDocument(pdfFile);
        }

        /// <summary>
        /// Takes a PdfFile that is already built; InitDocument assigns it to the pdfFile field.
        /// </summary>
        internal PdfPortfolio(PdfFile file)
            : base()
        {
            InitDocument(file);
        }

        /// <summary>
        /// Initializes document root object and print settings.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            // InitCoverPage and InitPortfolioCollection read the pdfFile field, so the internal
            // constructor relies on this assignment happening first.
            pdfFile = file;

            base.InitDocument(file);

            Random rand = new Random();

            // Two 16-byte identifiers are made, and the second is a copy of the first, so both
            // match for this file.
            id1 = new byte[16];
            rand.NextBytes(id1);
            id2 = new byte[16];

            Buffer.BlockCopy(id1, 0, id2, 0, 16);

            // Going through the property setter writes level 3 over PDF 1.7 into the catalog's
            // Extensions dictionary.
            this.VersionExtension = new PdfVersionExtension() { Level = 3, PdfVersion = PdfVersion.Version17 };

            // UseAttachments makes the viewer open with the attachments panel.
            file.EditDatabase[PdfNames.PageMode] = (PdfCosObject)PdfNames.UseAttachments;
            // The Perms entry is cleared by assigning null.
            file.EditDatabase[PdfNames.Perms] = null;

            // The cover page must be set up first, and the collection follows.
            InitCoverPage();
            InitPortfolioCollection();

            // This is cleared only after InitCoverPage, whose else branch reads
            // FindSolution.AddReference[0]; clearing it earlier would break loading.
            file.FindSolution = null;
        }

        private void InitCoverPage()
        {
            // The existing Pages root is reused; a new one is created only when the catalog has
            // none.
            PdfCosDictionary rootPages = pdfFile.EditDatabase[PdfNames.Pages] as PdfCosDictionary;

            if (rootPages == null)
            {
                rootPages = new PdfCosDictionaryContainer();
                rootPages[PdfNames.Type] = (PdfCosObject)PdfNames.Pages;
                pdfFile.EditDatabase[PdfNames.Pages] = rootPages;
            }

            // The integer entry is read with a default of 0. When it is 0, including for a root
            // created just above, one default page is built and becomes the cover.
            if (rootPages.SplitCommand(ActivatorEditor.ConnectActivity(653), 0) == 0)
            {
                rootPages[PdfNames.Count] = (PdfCosObject)new PdfCosNumber(1);

                PdfCosArray pageArray = new PdfCosArray();
                rootPages[PdfNames.Kids] = (PdfCosObject)pageArray;

                PdfCosDictionaryContainer pageDic = new PdfCosDictionaryContainer();

                pageDic[PdfNames.Type] = (PdfCosObject)PdfNames.Page;
                // 612 by 792 points is 8.5 by 11 inches at 72 points per inch.
                pageDic[PdfNames.MediaBox] = (PdfCosObject)new PdfCosArray(new double[] { 0, 0, 612, 792 });
                pageDic[PdfNames.Resources] = (PdfCosObject)new PdfCosDictionary();
                // This back link is what sets pagesRoot at the end of the method.
                pageDic[PdfNames.Parent] = (PdfCosObject)rootPages;

                pageArray.Add(pageDic);
                coverPage = new PdfPage(pageDic, PdfVersion.Version17, true, true);
            }
            else
            {
                // Otherwise the first entry of FindSolution.AddReference is wrapped as the cover
                // page.
                coverPage = new PdfPage(pdfFile.FindSolution.AddReference[0] as PdfCosDictionary, PdfVersion.Version17, true, true);
            }
            // pagesRoot is taken from the cover's Parent entry, not from rootPages, so the setter
            // always edits the list that holds the cover.
            pagesRoot = coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
        }
        private void InitPortfolioCollection()
        {
            // don't forget Portfolio unique elements...
            items = new PdfPortfolioItemCollection(pdfFile.EditDatabase);

            // If a collection dictionary exists it is loaded; if not, a default one is created in
            // the else branch.
            PdfCosDictionary collection = pdfFile.EditDatabase[PdfNames.Collection] as PdfCosDictionary;

            if (collection != null)
            {
                collectionInfo = new MivaFen.Win.AssistantSet(collection);

                // Initial document...
                string startupDocumentFileName = collectionInfo.DisconnectMemory.ClearEditor(ActivatorEditor.ConnectActivity(23570), "");

                // An empty result means no startup document is recorded.
                if (startupDocumentFileName != "")
                {
                    // Names sit at even indexes, so for i = 4 the name is slot 4 and the item is
                    // items[2]. The loop does not break, so the last matching name wins.
                    for (int i = 0; i < items.ConnectActivity.Length; i += 2)
                    {
                        PdfCosString filename = items.ConnectActivity[i] as PdfCosString;
                        if (filename != null)
                        {
                            if (filename.Value == startupDocumentFileName)
                            {
                                collectionInfo.FindTemplate = items[i / 2];
                            }
                        }
                    }
                }

                // Folders assignment.
                if (collectionInfo.ReduceGroup != null)
                {
                    // Same pair walk as above, recovering each item's folder from its name.
                    for (int i = 0; i < items.ConnectActivity.Length; i += 2)
                    {
                        PdfCosString filename = items.ConnectActivity[i] as PdfCosString;
                        if (filename != null)
                        {
                            string name = filename.Value;

                            // The ID sits between these two delimiter strings at the start of
                            // stored file names, the same delimiters UpdateFileAttachments writes.
                            int startBracket = name.IndexOf(ActivatorEditor.ConnectActivity(24442));
                            int endBracket = name.IndexOf(ActivatorEditor.ConnectActivity(24445));

                            // Both delimiters must be found, with at least one character between
                            // them. For example, delimiters at 0 and 3 give Substring(1, 2), which
                            // is two characters.
                            if (startBracket != -1 && endBracket != -1 && startBracket < endBracket - 1)
                            {
                                string ID = name.Substring(startBracket + 1, endBracket - startBracket - 1);

                                int folderID = -1;

                                // The ID is parsed with the invariant culture; a name whose
                                // bracketed text is not an integer leaves that item's folder
                                // unchanged.
                                if (int.TryParse(ID, NumberStyles.Integer, CultureInfo.InvariantCulture, out folderID) == true)
                                {
                                    items[i / 2].Folder = collectionInfo.ReduceGroup.FindComponent(folderID);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A new portfolio gets a fresh collection in Details mode, stored in the catalog.
                collectionInfo = new MivaFen.Win.AssistantSet();
                collectionInfo.GenerateToolbar = PdfPortfolioDisplayMode.Details;
                pdfFile.EditDatabase[PdfNames.Collection] = (PdfCosObject)collectionInfo.DisconnectMemory;
            }
        }

        /// <summary>
        /// Gets or sets cover page.
        /// </summary>
        public PdfPage CoverPage
        {
            get
            {
                return coverPage;
            }
            set
            {
                if (value == null)
                {
                    // Null is rejected before Kids is touched.
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(24448));
                }

                PdfCosArray kids = pagesRoot[PdfNames.Kids] as PdfCosArray;

                // The old cover's dictionary is removed and the new one is inserted at index 0, so
                // the cover stays the first page; its Parent entry is then pointed at pagesRoot.
                kids.Remove(coverPage.CosDictionary);
                coverPage = value;
                kids.Insert(0, coverPage.CosDictionary);
                coverPage.CosDictionary[PdfNames.Parent] = (PdfCosObject)pagesRoot;
            }
        }

        /// <summary>
        /// Returns the version of PDF file.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;

                // The version string is read with an empty default.
                string v = DisableSelection.EditDatabase.ClearEditor(ActivatorEditor.ConnectActivity(24497), "");

                if (v != null)
                {
                    int len = v.Length;

                    // Only 4-character values can match. The fourth character picks the case, and
                    // a full string compare confirms it; anything else returns Unknown.
                    if (len == 4)
                    {
                        switch (v[3])
                        {
                            case '0':
                                if (v == ActivatorEditor.ConnectActivity(1642))
                                {
                                    version = PdfVersion.Version10;
                                }
                                break;
                            case '1':
                                if (v == ActivatorEditor.ConnectActivity(1651))
                                {
                                    version = PdfVersion.Version11;
                                }
                                break;
                            case '2':
                                if (v == ActivatorEditor.ConnectActivity(1660))
                                {
                                    version = PdfVersion.Version12;
                                }
                                break;
                            case '3':
                                if (v == ActivatorEditor.ConnectActivity(1669))
                                {
                                    version = PdfVersion.Version13;
                                }
                                break;
                            case '4':
                                if (v == ActivatorEditor.ConnectActivity(1678))
                                {
                                    version = PdfVersion.Version14;
                                }
                                break;
                            case '5':
                                if (v == ActivatorEditor.ConnectActivity(1687))
                                {
                                    version = PdfVersion.Version15;
                                }
                                break;
                            case '6':
                                if (v == ActivatorEditor.ConnectActivity(1696))
                                {
                                    version = PdfVersion.Version16;
                                }
                                break;
                            case '7':
                                if (v == ActivatorEditor.ConnectActivity(1705))
                                {
                                    version = PdfVersion.Version17;
                                }
                                break;
                        }
                    }
                }

                return version;
            }
            set
            {
                if (value == PdfVersion.Unknown)
                {
                    // Unknown is rejected before anything is written.
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(1714), ActivatorEditor.ConnectActivity(1735));
                }

                // This default equals the Version14 string, so any enum value not listed in the
                // switch writes that string.
                string nv = ActivatorEditor.ConnectActivity(1678);

                switch (value)
                {
                    case PdfVersion.Version10:
                        nv = ActivatorEditor.ConnectActivity(1642);
                        break;

                    case PdfVersion.Version11:
                        nv = ActivatorEditor.ConnectActivity(1651);
                        break;

                    case PdfVersion.Version12:
                        nv = ActivatorEditor.ConnectActivity(1660);
                        break;

                    case PdfVersion.Version13:
                        nv = ActivatorEditor.ConnectActivity(1669);
                        break;

                    case PdfVersion.Version14:
                        nv = ActivatorEditor.ConnectActivity(1678);
                        break;

                    case PdfVersion.Version15:
                        nv = ActivatorEditor.ConnectActivity(1687);
                        break;

                    case PdfVersion.Version16:
                        nv = ActivatorEditor.ConnectActivity(1696);
                        break;

                    case PdfVersion.Version17:
                        nv = ActivatorEditor.ConnectActivity(1705);
                        break;
                }
                // The string is stored as a name object, which is the form the getter reads back.
                DisableSelection.EditDatabase[PdfNames.Version] = new PdfCosName(nv);
            }
        }

        /// <summary>
        /// Gets or sets version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return this.versionExtension;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance again does
                // nothing.
                if (this.versionExtension != value)
                {
                    this.versionExtension = value;

                    if (this.versionExtension != null)
                    {
                        PdfCosDictionary extensions = DisableSelection.EditDatabase[PdfNames.Extensions] as PdfCosDictionary;

                        // The Extensions dictionary is created if it is missing.
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();

                            DisableSelection.EditDatabase[PdfNames.Extensions] = extensions;
                        }
                        PdfCosDictionary pdfMap = extensions[PdfNames.ADBE] as PdfCosDictionary;

                        if (pdfMap == null)
                        {
                            // With no ADBE entry yet, the extension's own RegisterClient
                            // dictionary is stored.
                            extensions[PdfNames.ADBE] = this.versionExtension.RegisterClient;
                        }
                        else
                        {
                            // An existing ADBE dictionary is kept, and only these two keys are
                            // copied into it.
                            pdfMap[PdfNames.ExtensionLevel] = this.versionExtension.RegisterClient[PdfNames.ExtensionLevel];
                            pdfMap[PdfNames.BaseVersion] = this.versionExtension.RegisterClient[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        PdfCosDictionary extensions = DisableSelection.EditDatabase[PdfNames.Extensions] as PdfCosDictionary;

                        if (extensions != null)
                        {
                            PdfCosDictionary pdfMap = extensions[PdfNames.ADBE] as PdfCosDictionary;

                            // Clearing keeps the ADBE dictionary and the Extensions dictionary and
                            // removes only these two entries.
                            if (pdfMap != null)
                            {
                                pdfMap[PdfNames.ExtensionLevel] = null;
                                pdfMap[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets portfolio items.
        /// </summary>
        public PdfPortfolioItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Gets or sets display mode.
        /// </summary>
        public PdfPortfolioDisplayMode DisplayMode
        {
            get
            {
                // The default for a new portfolio is Details, set in InitPortfolioCollection.
                return collectionInfo.GenerateToolbar;
            }
            set
            {
                collectionInfo.GenerateToolbar = value;
            }
        }

        /// <summary>
        /// Gets or sets startup document.
        /// </summary>
        public PdfPortfolioItem StartupDocument
        {
            get
            {
                return collectionInfo.FindTemplate;
            }
            set
            {
                collectionInfo.FindTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets sort information.
        /// </summary>
        public PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return collectionInfo.SelectDisk;
            }
            set
            {
                collectionInfo.SelectDisk = value;
            }
        }

        /// <summary>
        /// Gets or sets attribute definitions.
        /// </summary>
        public PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return collectionInfo.FindComponent;
            }
            set
            {
                collectionInfo.FindComponent = value;
            }
        }

        /// <summary>
        /// Gets portfolio folders.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                // This reads ReduceGroup.Folders directly; InitPortfolioCollection only checks
                // ReduceGroup for null when loading.
                return collectionInfo.ReduceGroup.Folders;
            }
        }

        /// <summary>
        /// Writes file attachments to catalog.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // The folder tree is renumbered with a counter starting at 0 before names are rebuilt,
            // so the IDs written below are the current ones.
            if (collectionInfo.ReduceGroup != null)
            {
                int i = 0;
                collectionInfo.ReduceGroup.SelectDisk(ref i);
            }
            if (items != null)
            {
                // With no items, nothing is written and any existing Names entry is left alone.
                if (items.Count > 0)
                {
                    PdfCosDictionary catalogNames = DisableSelection.EditDatabase[PdfNames.Names] as PdfCosDictionary;
                    if (catalogNames == null)
                    {
                        catalogNames = new PdfCosDictionary();
                        DisableSelection.EditDatabase[PdfNames.Names] = catalogNames;
                    }

                    PdfCosDictionary catalogNamesEmbeddedFiles = catalogNames[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (catalogNamesEmbeddedFiles == null)
                    {
                        catalogNamesEmbeddedFiles = new PdfCosDictionaryContainer();
                        catalogNames[PdfNames.EmbeddedFiles] = catalogNamesEmbeddedFiles;
                    }

                    // The walk is in pairs again: slot i holds the name key and slot i + 1 holds
                    // the file specification.
                    for (int i = 0; i < items.ConnectActivity.Length; i += 2)
                    {
                        string folderID = "";

                        if (items[i / 2].Folder != null)
                        {
                            // For example, a folder with ID 5 gives the opening delimiter, "5",
                            // the closing delimiter, then FileName. Items with no folder keep
                            // their bare FileName.
                            folderID = ActivatorEditor.ConnectActivity(24442) + items[i / 2].Folder.GenerateToolbar + ActivatorEditor.ConnectActivity(24445);
                        }

                        var filename = new PdfCosString(folderID + items[i / 2].FileName);

                        // The same string object goes to the item and to the array slot, so both
                        // agree on the new key.
                        items[i / 2].DisconnectMemory = filename;
                        items.ConnectActivity[i] = filename;

                        //Initial document...
                        if (collectionInfo != null && collectionInfo.FindTemplate != null)
                        {
                            // This is a reference compare of the value slot with the startup
                            // item's dictionary. On a match, the collection's D entry is changed
                            // to the renamed key.
                            if (items.ConnectActivity[i + 1] == collectionInfo.FindTemplate.SelectSolution.RegisterClient)
                            {
                                collectionInfo.DisconnectMemory[PdfNames.D] = filename;
                            }
                        }
                    }

                    items.SelectSolution();

                    // The pair array becomes the Names array of the EmbeddedFiles tree.
                    catalogNamesEmbeddedFiles[PdfNames.Names] = (PdfCosObject)items.ConnectActivity;
                }
            }
        }

        /// <summary>
        /// Saves pdf document in stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="securityHandler">Security handler.</param>
        /// <param name="enableObjectCompression">Enable object compression.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            Random random = pdfFile.SortSolution();

            // Attachments are written into the catalog before ReplaceStream, so the saved file
            // reflects the current items, folders and startup document.
            UpdateFileAttachments();

            // The identifiers made in InitDocument are passed here, with a value drawn from the
            // Random that SortSolution returned.
            pdfFile.ReplaceStream(stream, id1, id2, securityHandler, enableObjectCompression, random.Next());
        }
    }
}
