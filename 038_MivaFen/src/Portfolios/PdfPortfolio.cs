/*
 * Turns a PdfDocument into a PDF portfolio. Every constructor calls InitDocument, which runs the
 * base setup, makes the two 16-byte IDs, attaches a level-3 extension on PDF 1.7 and sets the page
 * mode to UseAttachments. AttachOptions then finds or builds the cover page, and InsertDatabase
 * loads the items, the startup item and the folder links from an existing Collection entry or
 * creates a new one. Most public properties read and write through the PaneType wrapper held in
 * collection. On Save, UpdateFileAttachments renumbers folders and rebuilds each item name with a
 * folder-ID prefix, the same prefix InsertDatabase parses back when a file is reopened.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// PDF portfolio document
    /// </summary>
    public class PdfPortfolio : PdfDocument
    {
        // Collection object
        private PaneType collection = null;

        // PDF portfolio item collection
        private PdfPortfolioItemCollection items = null;

        // Cover page
        private PdfPage coverPage = null;

        // Cover page dictionary
        private PdfCosDictionary coverPageDictionary = null;

        // PDF version extension
        private PdfVersionExtension versionExtension = null;

        /// <summary>
        /// Creates new PDF portfolio
        /// </summary>
        public PdfPortfolio()
        {
            // A blank PdfFile; InitDocument then creates the Pages tree, cover page and Collection
            // entry that it lacks.
            this.pdfFile = new PdfFile();
            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Opens existing PDF portfolio
        /// </summary>
        /// <param name="fileName">PDF portfolio file name</param>
        public PdfPortfolio(string fileName)
        {
            // Opened read-only while still letting other readers open the file; the stream is
            // disposed when the using block ends, so anything reading through it after
            // InitDocument returns finds it closed.
            using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                this.pdfFile = new PdfFile(fileStream, null, null);
                this.InitDocument(this.pdfFile);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Opens existing PDF portfolio
        /// </summary>
        /// <param name="fileName">PDF portfolio file name</param>
        /// <param name="password">Document user password</param>
        public PdfPortfolio(string fileName, string password)
        {
            using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                this.pdfFile = new PdfFile(fileStream, password, null);
                this.InitDocument(this.pdfFile);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Opens existing PDF portfolio
        /// </summary>
        /// <param name="stream">Stream containing PDF portfolio</param>
        public PdfPortfolio(System.IO.Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Opens existing PDF portfolio
        /// </summary>
        /// <param name="stream">Stream containing PDF portfolio</param>
        /// <param name="password">Document user password</param>
        public PdfPortfolio(System.IO.Stream stream, string password)
        {
            // Unlike the file-name constructors, this does not close the stream; the caller keeps
            // ownership of it.
            this.pdfFile = new PdfFile(stream, password, null);
            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Wraps an already parsed PdfFile; InitDocument stores it in pdfFile, since this
        /// constructor does not.
        /// </summary>
        internal PdfPortfolio(PdfFile pdfFile)
        {
            this.InitDocument(pdfFile);
        }

        /// <summary>
        /// Initializes PDF document
        /// </summary>
        /// <param name="file">MivaFen.Core.PdfFile instance</param>
        protected override void InitDocument(PdfFile file)
        {
            // Stored first, so every constructor path, including the internal one, ends with
            // pdfFile set to the file being initialised.
            this.pdfFile = file;

            base.InitDocument(file);

            // The first ID is 16 random bytes and the second is copied from it, so both start out
            // equal; Save hands both to CheckAssistant.
            Random random = new Random();
            this.id1 = new byte[16];
            random.NextBytes(this.id1);
            this.id2 = new byte[16];
            Buffer.BlockCopy(this.id1, 0, this.id2, 0, 16);

            // Level 3 on PDF 1.7; assigning it through the VersionExtension setter, not the field,
            // writes it into the ADBE entry of the Extensions dictionary.
            PdfVersionExtension version = new PdfVersionExtension();
            version.Level = 3;
            version.PdfVersion = PdfVersion.Version17;

            this.VersionExtension = version;

            // PageMode gets UseAttachments, the PDF value that opens the viewer on its attachments
            // panel, and Perms is cleared by assigning null.
            file.AllocateReference[PdfNames.PageMode] = PdfNames.UseAttachments;
            file.AllocateReference[PdfNames.Perms] = null;

            // Order matters: AttachOptions may take the cover page from
            // pdfFile.NavigateConnection, which is set to null at the end of this method, and
            // InsertDatabase builds items from the same dictionary afterwards.
            this.AttachOptions();

            this.InsertDatabase();

            // Cleared only after AttachOptions has had its chance to read DeployActivity from it.
            this.pdfFile.NavigateConnection = null;
        }

        /// <summary>
        /// Finds or creates the Pages dictionary and picks the cover page. When the integer read
        /// from pages with a fallback of 0 is 0, a one-page tree is built: Count 1 and a Kids array
        /// holding one new US Letter page (MediaBox 0 0 612 792, empty Resources, Parent pointing
        /// back to pages). Otherwise the first entry of NavigateConnection.DeployActivity becomes
        /// the cover. Either way coverPageDictionary ends up as the cover page's Parent.
        /// </summary>
        private void AttachOptions()
        {
            PdfCosDictionary pages = this.pdfFile.AllocateReference[PdfNames.Pages] as PdfCosDictionary;
            if (pages == null)
            {
                // Reached when the document has no Pages entry, as with a new blank PdfFile.
                pages = new PdfCosDictionaryContainer();
                pages[PdfNames.Type] = PdfNames.Pages;

                this.pdfFile.AllocateReference[PdfNames.Pages] = pages;
            }

            if (pages.OrderStub(FileCollection.DetachQueue(14248), 0) == 0)
            {
                pages[PdfNames.Count] = new PdfCosNumber(1);
                PdfCosArray kids = new PdfCosArray();
                pages[PdfNames.Kids] = kids;

                PdfCosDictionary newPage = new PdfCosDictionaryContainer();
                newPage[PdfNames.Type] = PdfNames.Page;
                newPage[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
                newPage[PdfNames.Resources] = new PdfCosDictionary();
                newPage[PdfNames.Parent] = pages;
                kids.Add(newPage);

                this.coverPage = new PdfPage(newPage, 3, true, true);
            }
            else
            {
                this.coverPage = new PdfPage(this.pdfFile.NavigateConnection.DeployActivity[0], 3, true, true);
            }

            // This is the dictionary whose Kids array the CoverPage setter edits; in the else
            // branch it is the existing page's own Parent, which need not be pages.
            this.coverPageDictionary = this.coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
        }

        /// <summary>
        /// Builds items from the document dictionary, then loads or creates the Collection.
        /// items.DetachQueue is a flat array of name and value pairs, so slot i holds a name and i
        /// / 2 is the item index; with i = 4 the name belongs to items[2].
        /// </summary>
        private void InsertDatabase()
        {
            this.items = new PdfPortfolioItemCollection(this.pdfFile.AllocateReference);
            PdfCosDictionary collection = this.pdfFile.AllocateReference[PdfNames.Collection] as PdfCosDictionary;
            if (collection != null)
            {
                this.collection = new PaneType(collection);

                // A string read from the collection dictionary with a fallback of ""; when
                // non-empty, the item whose name equals it becomes the startup item. The loop does
                // not break, so with duplicate names the last match wins, and with no match
                // ConnectActivity is left as it was.
                string initialportfolioitem = this.collection.ChangeNode.AddDomain(FileCollection.DetachQueue(24223), "");
                if (initialportfolioitem != "")
                {
                    for (int i = 0; i < this.items.DetachQueue.Length; i += 2)
                    {
                        PdfCosString name = this.items.DetachQueue[i] as PdfCosString;
                        if (name != null)
                        {
                            if (name.Value == initialportfolioitem)
                            {
                                this.collection.ConnectActivity = this.items[i / 2];
                            }
                        }
                    }
                }

                // Folder links are restored only when DisconnectCommand exists.
                if (this.collection.DisconnectCommand != null)
                {
                    for (int i = 0; i < this.items.DetachQueue.Length; i += 2)
                    {
                        PdfCosString name = this.items.DetachQueue[i] as PdfCosString;
                        if (name != null)
                        {
                            string nametext = name.Value;
                            // Reverses the prefix UpdateFileAttachments writes: the text between
                            // the first occurrence of the first marker and the first occurrence of
                            // the second is read as a folder ID. The check needs at least one
                            // character between them; with the markers at 0 and 3, Substring(1, 2)
                            // takes characters 1 and 2.
                            int colonindex = nametext.IndexOf(FileCollection.DetachQueue(26327));
                            int folderindex = nametext.IndexOf(FileCollection.DetachQueue(26330));
                            if (colonindex != -1 && folderindex != -1 && colonindex < folderindex - 1)
                            {
                                string folderidtext = nametext.Substring(colonindex + 1, folderindex - colonindex - 1);
                                int folderid = -1;
                                // The invariant culture keeps parsing the same under any locale; a
                                // name whose text does not parse leaves that item's Folder as it
                                // was.
                                if (int.TryParse(folderidtext, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out folderid))
                                {
                                    this.items[i / 2].Folder = this.collection.DisconnectCommand.BuildActivity(folderid);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // No Collection entry: a new wrapper in Details mode is made, and its ChangeNode
                // dictionary is stored under Collection.
                this.collection = new PaneType();
                this.collection.PrintServer = PdfPortfolioDisplayMode.Details;
                this.pdfFile.AllocateReference[PdfNames.Collection] = this.collection.ChangeNode;
            }
        }

        /// <summary>
        /// Gets or sets cover page for PDF portfolio.
        /// </summary>
        public PdfPage CoverPage
        {
            get
            {
                return this.coverPage;
            }
            set
            {
                // Null is rejected because the setter dereferences the new page's dictionary when
                // it swaps it in.
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(26333));
                }

                // The old cover's dictionary is removed from the Kids array of
                // coverPageDictionary, and the new one is inserted at index 0 with its Parent set
                // back, so the cover is always the first kid.
                PdfCosArray kids = this.coverPageDictionary[PdfNames.Kids] as PdfCosArray;
                kids.Remove(this.coverPage.CosDictionary);
                this.coverPage = value;
                kids.Insert(0, this.coverPage.CosDictionary);
                this.coverPage.CosDictionary[PdfNames.Parent] = this.coverPageDictionary;
            }
        }

        /// <summary>
        /// Gets or sets PDF portfolio version
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;
                // Compares the text, read with a fallback of "", against eight strings in a fixed
                // order, one for each value from Version10 to Version17; any other text, including
                // the fallback, yields Unknown.
                string versiontext = this.TestAssistant.AllocateReference.AddDomain(FileCollection.DetachQueue(26382), "");
                if (versiontext == FileCollection.DetachQueue(1476))
                {
                    version = PdfVersion.Version10;
                }
                else if (versiontext == FileCollection.DetachQueue(1485))
                {
                    version = PdfVersion.Version11;
                }
                else if (versiontext == FileCollection.DetachQueue(1494))
                {
                    version = PdfVersion.Version12;
                }
                else if (versiontext == FileCollection.DetachQueue(1503))
                {
                    version = PdfVersion.Version13;
                }
                else if (versiontext == FileCollection.DetachQueue(1512))
                {
                    version = PdfVersion.Version14;
                }
                else if (versiontext == FileCollection.DetachQueue(1521))
                {
                    version = PdfVersion.Version15;
                }
                else if (versiontext == FileCollection.DetachQueue(1530))
                {
                    version = PdfVersion.Version16;
                }
                else if (versiontext == FileCollection.DetachQueue(1539))
                {
                    version = PdfVersion.Version17;
                }

                return version;
            }
            set
            {
                // Unknown has no text of its own, so it is rejected.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(1548), FileCollection.DetachQueue(1569));
                }

                // Starts from the text used for Version14, so a value outside the eight cases
                // writes that text.
                string versiontext = FileCollection.DetachQueue(1512);
                switch (value)
                {
                    case (PdfVersion.Version10):
                        {
                            versiontext = FileCollection.DetachQueue(1476);
                        }
                        break;
                    case (PdfVersion.Version11):
                        {
                            versiontext = FileCollection.DetachQueue(1485);
                        }
                        break;
                    case (PdfVersion.Version12):
                        {
                            versiontext = FileCollection.DetachQueue(1494);
                        }
                        break;
                    case (PdfVersion.Version13):
                        {
                            versiontext = FileCollection.DetachQueue(1503);
                        }
                        break;
                    case (PdfVersion.Version14):
                        {
                            versiontext = FileCollection.DetachQueue(1512);
                        }
                        break;
                    case (PdfVersion.Version15):
                        {
                            versiontext = FileCollection.DetachQueue(1521);
                        }
                        break;
                    case (PdfVersion.Version16):
                        {
                            versiontext = FileCollection.DetachQueue(1530);
                        }
                        break;
                    case (PdfVersion.Version17):
                        {
                            versiontext = FileCollection.DetachQueue(1539);
                        }
                        break;
                }

                // Each case uses the same DetachQueue number as the matching getter branch; the
                // text is stored as a name object under PdfNames.Version.
                this.TestAssistant.AllocateReference[PdfNames.Version] = new PdfCosName(versiontext);
            }
        }

        /// <summary>
        /// Gets or sets PDF Version extension
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return this.versionExtension;
            }
            set
            {
                // Acts only when the new value differs by !=, so assigning the same instance again
                // rewrites nothing.
                if (this.versionExtension != value)
                {
                    this.versionExtension = value;
                    if (this.versionExtension != null)
                    {
                        PdfCosDictionary extensions = this.TestAssistant.AllocateReference[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            this.TestAssistant.AllocateReference[PdfNames.Extensions] = extensions;
                        }

                        // With no ADBE entry, the extension's ExtractWindow dictionary itself
                        // becomes the entry; with one, only ExtensionLevel and BaseVersion are
                        // copied in, so any other keys already there stay.
                        PdfCosDictionary adbeextension = extensions[PdfNames.ADBE] as PdfCosDictionary;
                        if (adbeextension == null)
                        {
                            extensions[PdfNames.ADBE] = versionExtension.ExtractWindow;
                        }
                        else
                        {
                            adbeextension[PdfNames.ExtensionLevel] = this.versionExtension.ExtractWindow[PdfNames.ExtensionLevel];
                            adbeextension[PdfNames.BaseVersion] = this.versionExtension.ExtractWindow[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Null clears ExtensionLevel and BaseVersion but leaves the Extensions and
                        // ADBE dictionaries in place.
                        PdfCosDictionary extensions = this.TestAssistant.AllocateReference[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions != null)
                        {
                            PdfCosDictionary adbeextension = extensions[PdfNames.ADBE] as PdfCosDictionary;
                            if (adbeextension != null)
                            {
                                adbeextension[PdfNames.ExtensionLevel] = null;
                                adbeextension[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets PDF portfolio item collection
        /// </summary>
        public PdfPortfolioItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Determines how viewer displays PDF Portfolio. Sets collection display mode
        /// </summary>
        public PdfPortfolioDisplayMode DisplayMode
        {
            // This and StartupDocument, SortInformation and AttributeDefinitions read and write
            // the PaneType in collection directly; nothing is cached in this class.
            get
            {
                return this.collection.PrintServer;
            }
            set
            {
                this.collection.PrintServer = value;
            }
        }

        /// <summary>
        /// Gets or sets document that should be shown when PDF viewer opens
        /// PDF portfolio
        /// </summary>
        public PdfPortfolioItem StartupDocument
        {
            get
            {
                return this.collection.ConnectActivity;
            }
            // The item set here is written to the file under PdfNames.D only when
            // UpdateFileAttachments finds its dictionary among the value slots of
            // items.DetachQueue.
            set
            {
                this.collection.ConnectActivity = value;
            }
        }

        /// <summary>
        /// Gets or sets sort order instructions
        /// </summary>
        public PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return this.collection.ProcessLine;
            }
            set
            {
                this.collection.ProcessLine = value;
            }
        }

        /// <summary>
        /// Gets or sets attribute definitions
        /// </summary>
        public PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return this.collection.BuildActivity;
            }
            set
            {
                this.collection.BuildActivity = value;
            }
        }

        /// <summary>
        /// Gets PDF portfolio folder collection
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            get
            {
                return this.collection.DisconnectCommand.Folders;
            }
        }

        /// <summary>
        /// Updates file attachments
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // Folders are renumbered first, with a counter starting at 0 passed by reference,
            // because the item names built below embed each folder's PrintServer ID, which
            // InsertDatabase later parses to find the folder.
            if (this.collection.DisconnectCommand != null)
            {
                int id = 0;
                this.collection.DisconnectCommand.ProcessLine(ref id);
            }

            if (this.items != null)
            {
                // Nothing is written when there are no items; otherwise Names and its
                // EmbeddedFiles dictionary are created if absent.
                if (this.items.Count > 0)
                {
                    PdfCosDictionary names = this.TestAssistant.AllocateReference[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        this.TestAssistant.AllocateReference[PdfNames.Names] = names;
                    }

                    PdfCosDictionary embeddedfiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (embeddedfiles == null)
                    {
                        embeddedfiles = new PdfCosDictionaryContainer();
                        names[PdfNames.EmbeddedFiles] = embeddedfiles;
                    }

                    for (int i = 0; i < this.items.DetachQueue.Length; i += 2)
                    {
                        // Each name is a folder prefix (first marker, folder ID, second marker)
                        // followed by FileName, and an item with no folder gets FileName alone;
                        // with folder ID 2 and FileName "a.pdf" the name is marker, "2", marker,
                        // "a.pdf".
                        string folderid = "";
                        if (this.items[i / 2].Folder != null)
                        {
                            folderid = FileCollection.DetachQueue(26327) + this.items[i / 2].Folder.PrintServer.ToString() + FileCollection.DetachQueue(26330);
                        }

                        PdfCosString name = new PdfCosString(folderid + this.items[i / 2].FileName);
                        // The new string goes both to the item's ChangeNode and to the name slot
                        // of its pair, replacing the name that was read when the file was opened.
                        this.items[i / 2].ChangeNode = name;
                        this.items.DetachQueue[i] = name;

                        if (this.collection != null)
                        {
                            if (this.collection.ConnectActivity != null)
                            {
                                // Compares the pair's value slot with the startup item's
                                // dictionary using == and, on a match, records the rebuilt name
                                // under PdfNames.D of the collection dictionary.
                                if (this.items.DetachQueue[i + 1] == this.collection.ConnectActivity.PrintDockingPane.ExtractWindow)
                                {
                                    this.collection.ChangeNode[PdfNames.D] = name;
                                }
                            }
                        }
                    }

                    // PrintDockingPane runs only after every name has been rebuilt, and then the
                    // array is stored as the Names of EmbeddedFiles.
                    this.items.PrintDockingPane();
                    embeddedfiles[PdfNames.Names] = this.items.DetachQueue;
                }
            }
        }

        /// <summary>
        /// Saves PDF portfolio document
        /// </summary>
        /// <param name="stream">Stream to which document should be saved</param>
        /// <param name="securityHandler">Document security handler instance</param>
        /// <param name="enableObjectCompression">Enable objects compression</param>
        public override void Save(System.IO.Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // ReduceMenu supplies the Random whose next value becomes the last argument to
            // CheckAssistant.
            Random random = this.pdfFile.ReduceMenu();

            // Rebuilt just before writing so that the saved name array matches the current items,
            // folders and startup item.
            this.UpdateFileAttachments();

            this.pdfFile.CheckAssistant(stream, this.id1, this.id2, securityHandler, enableObjectCompression, random.Next());
        }
    }
}
