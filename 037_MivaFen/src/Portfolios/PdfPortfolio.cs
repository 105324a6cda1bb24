/*
 * Builds and saves a PDF portfolio: a document whose catalog carries a collection dictionary, a
 * cover page and an embedded-files name tree. Every constructor ends in InitDocument, which
 * assigns fresh file identifiers, sets the version extension and attachment page mode, then runs
 * JoinActivator to find or create the cover page and AddAddin to load or create the collection and
 * map stored item names back to folders. The public properties mostly forward to the LineProvider
 * wrapping the collection dictionary. At save time UpdateFileAttachments rewrites every
 * embedded-file name from its folder and file name before PdfFile.ResolveSolution writes the
 * output.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Wpf;

namespace MivaFen.Portfolios
{
    /// <summary>
    /// Represents PDF portfolio or collection. 
    /// </summary>
    public class PdfPortfolio : PdfDocument
    {
        /// <summary>
        /// Wraps the catalog's Collection dictionary; AddAddin either wraps an existing one or
        /// creates one and stores it in the catalog.
        /// </summary>
        LineProvider collection;
        /// <summary>
        /// Page-tree node that holds the cover page; the CoverPage setter uses its Kids array to
        /// swap pages.
        /// </summary>
        PdfCosDictionary parent;
        PdfPage coverPage;
        /// <summary>
        /// Backing field for VersionExtension; reference comparison against it decides whether the
        /// setter touches the Extensions dictionary.
        /// </summary>
        PdfVersionExtension version;
        /// <summary>
        /// Embedded-file items built from the catalog; its BatchBuildMethod array holds name/value
        /// pairs, so item k sits at array indices 2k and 2k+1.
        /// </summary>
        PdfPortfolioItemCollection items;

        /// <summary>
        /// Initializes a new instance of a PdfPortfolio class.
        /// </summary>
        public PdfPortfolio()
        {
            // A new empty PdfFile has no page tree or collection, so InitDocument creates a
            // one-page Letter cover and a collection in Details mode.
            this.pdfFile = new PdfFile();

            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Initializes a new instance of a PdfPortfolio class based on portfolio in a specified file.
        /// </summary>
        /// <param name="fileName">Name of a file with the portfolio.</param>
        public PdfPortfolio(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.pdfFile = new PdfFile(stream, null, null);

                this.InitDocument(this.pdfFile);

                stream.Close();
            }
        }

        /// <summary>
        /// Initializes a new instance of a PdfPortfolio class based on portfolio in a specified file.
        /// </summary>
        /// <param name="fileName">Name of a file with the portfolio.</param>
        /// <param name="password">A user password or an owner password encoded in ISO-8859-1; 
        /// or a user password if AES256-256 method.</param>
        public PdfPortfolio(string fileName, string password)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.pdfFile = new PdfFile(stream, password, null);

                this.InitDocument(this.pdfFile);

                stream.Close();
            }
        }

        /// <summary>
        /// Initializes a new instance of a PdfPortfolio class based on portfolio in a specified stream.
        /// </summary>
        /// <param name="stream">PDF portfolio stream.</param>
        public PdfPortfolio(Stream stream)
            : this(stream, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of a PdfPortfolio class based on portfolio in a specified stream.
        /// </summary>
        /// <param name="stream">PDF portfolio stream.</param>
        /// <param name="password">A user password or an owner password encoded in ISO-8859-1; 
        /// or a user password if AES256-256 method.</param>
        public PdfPortfolio(Stream stream, string password)
        {
            // Unlike the file-name constructors, this one neither closes nor disposes the stream;
            // the caller keeps ownership of it.
            this.pdfFile = new PdfFile(stream, password, null);

            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Does not set pdfFile itself; InitDocument assigns it from the argument before anything
        /// reads it.
        /// </summary>
        internal PdfPortfolio(PdfFile file)
        {
            this.InitDocument(file);
        }

        /// <summary>
        /// Prepares a loaded or empty file as a portfolio; the steps run in a fixed order because
        /// later ones read state earlier ones set.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            // Must come first: JoinActivator and AddAddin read this.pdfFile, and the internal
            // constructor passes the file only through this argument.
            this.pdfFile = file;

            base.InitDocument(file);
            var ran = new System.Random();

            // Two 16-byte identifiers, the second a copy of the first, are kept for Save, which
            // hands both to ResolveSolution.
            this.id1 = new byte[16];
            ran.NextBytes(this.id1);
            this.id2 = new byte[16];
            Buffer.BlockCopy(this.id1, 0, this.id2, 0, 16);

            // Extension level 3 over base version 1.7; assigning it through the VersionExtension
            // property, not the field, is what writes it into the Extensions dictionary.
            var version = new PdfVersionExtension();
            version.Level = 3;
            version.PdfVersion = PdfVersion.Version17;

            this.VersionExtension = version;

            // The PDF PageMode UseAttachments asks viewers to open with the attachments panel
            // showing, which is where portfolio items appear.
            file.SaveQueue[PdfNames.PageMode] = PdfNames.UseAttachments;
            file.SaveQueue[PdfNames.Perms] = null;

            // JoinActivator may read file.CopyDevice to pick the existing first page, so clearing
            // CopyDevice has to stay after these two calls.
            this.JoinActivator();
            this.AddAddin();

            file.CopyDevice = null;
        }

        /// <summary>
        /// Ensures the catalog has a page tree and picks the cover page, then records the cover's
        /// parent node for later page swaps.
        /// </summary>
        private void JoinActivator()
        {
            var pages = this.pdfFile.SaveQueue[PdfNames.Pages] as PdfCosDictionary;

            if (pages == null)
            {
                pages = new PdfCosDictionaryContainer();
                pages[PdfNames.Type] = PdfNames.Pages;

                this.pdfFile.SaveQueue[PdfNames.Pages] = pages;
            }

            // The integer entry is read with a default of 0, so an absent or zero value builds a
            // fresh one-page tree instead of using an existing page.
            if (pages.AddQueue(MemoryInfo.BatchBuildMethod(634), 0) == 0)
            {
                pages[PdfNames.Count] = new PdfCosNumber(1);

                var kids = new PdfCosArray();
                pages[PdfNames.Kids] = kids;

                var page = new PdfCosDictionaryContainer();
                page[PdfNames.Type] = PdfNames.Page;
                // 612 by 792 points is 8.5 by 11 inches at 72 points per inch.
                page[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
                page[PdfNames.Resources] = new PdfCosDictionary();
                // This back-link is what the last line of the method reads to set the parent
                // field.
                page[PdfNames.Parent] = pages;

                kids.Add(page);

                this.coverPage = new PdfPage(page, 3, true, true);
            }
            else
            {
                // An existing tree supplies its first page from CopyDevice, which InitDocument
                // clears only after this method returns.
                this.coverPage = new PdfPage(this.pdfFile.CopyDevice.UncheckPane[0], 3, true, true);
            }

            this.parent = this.coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
        }

        /// <summary>
        /// Loads the item list, then either reads an existing collection dictionary, resolving the
        /// startup item and folder membership from the stored names, or creates a new one.
        /// </summary>
        private void AddAddin()
        {
            this.items = new PdfPortfolioItemCollection(this.pdfFile.SaveQueue);

            var collection = this.pdfFile.SaveQueue[PdfNames.Collection] as PdfCosDictionary;
            if (collection != null)
            {
                this.collection = new LineProvider(collection);

                // An empty result, whether the entry is absent or blank, skips the startup-item
                // search.
                var defaultItemName = this.collection.ConnectPath.DetachIcon(MemoryInfo.BatchBuildMethod(23570), "");
                if (defaultItemName != "")
                {
                    // Every name is compared and the loop does not stop at a match, so with
                    // duplicate names the last matching item becomes the startup item.
                    for (int i = 0; i < this.items.BatchBuildMethod.Length; i += 2)
                    {
                        var name = this.items.BatchBuildMethod[i] as PdfCosString;
                        if (name != null)
                        {
                            if (name.Value == defaultItemName)
                            {
                                this.collection.CheckBuilder = this.items[i / 2];
                            }
                        }
                    }
                }

                // Folder membership is read only when the collection has a folder root; each name
                // is searched for the same two marker strings UpdateFileAttachments writes around
                // a folder value.
                if (this.collection.ReplaceFile != null)
                {
                    for (int i = 0; i < this.items.BatchBuildMethod.Length; i += 2)
                    {
                        var value = this.items.BatchBuildMethod[i] as PdfCosString;
                        if (value != null)
                        {
                            var title = value.Value;

                            var start = title.IndexOf(MemoryInfo.BatchBuildMethod(25685));
                            var end = title.IndexOf(MemoryInfo.BatchBuildMethod(25688));

                            // The end marker must come at least two characters after the start:
                            // with start 0 and end 3, Substring(1, 2) takes the two characters
                            // between, so "12" there yields folder index 12.
                            if (start != -1 && end != -1 && start < end - 1)
                            {
                                var folderDarg = title.Substring(start + 1, end - start - 1);

                                var folderIndex = -1;
                                // Parsing uses the invariant culture; a failed parse leaves that
                                // item's Folder unchanged.
                                if (int.TryParse(folderDarg, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out folderIndex))
                                {
                                    this.items[i / 2].Folder = this.collection.ReplaceFile.SelectAssistant(folderIndex);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A new collection starts in Details mode and its dictionary is stored in the
                // catalog at once, so later saves include it.
                this.collection = new LineProvider();
                this.collection.SelectActivator = PdfPortfolioDisplayMode.Details;

                this.pdfFile.SaveQueue[PdfNames.Collection] = this.collection.ConnectPath;
            }
        }

        /// <summary>
        /// Cover page reference to assign.
        /// </summary>
        public PdfPage CoverPage
        {
            get
            {
                return this.coverPage;
            }
            // Throws on null; otherwise removes the old cover from the parent's Kids, inserts the
            // new page at index 0 so it comes first, and points its Parent at the same node.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(25691));
                }

                var kids = this.parent[PdfNames.Kids] as PdfCosArray;

                kids.Remove(this.coverPage.CosDictionary);

                this.coverPage = value;
                kids.Insert(0, this.coverPage.CosDictionary);

                this.coverPage.CosDictionary[PdfNames.Parent] = this.parent;
            }
        }

        /// <summary>
        /// Gets/sets document version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                // Any stored value that does not match one of the known version strings, including
                // an absent one, yields Unknown.
                var version = PdfVersion.Unknown;

                var value = this.TestDisk.SaveQueue.DetachIcon(MemoryInfo.BatchBuildMethod(25740), "");
                if (value != null)
                {
                    // Only four-character values are considered; the switch on the fourth
                    // character picks one candidate, and the full string comparison then confirms
                    // it.
                    switch (value.Length)
                    {
                        case 4:
                            switch (value[3])
                            {
                                case '0':
                                    if (value == MemoryInfo.BatchBuildMethod(1642))
                                    {
                                        version = PdfVersion.Version10;
                                    }
                                    break;
                                case '1':
                                    if (value == MemoryInfo.BatchBuildMethod(1651))
                                    {
                                        version = PdfVersion.Version11;
                                    }
                                    break;
                                case '2':
                                    if (value == MemoryInfo.BatchBuildMethod(1660))
                                    {
                                        version = PdfVersion.Version12;
                                    }
                                    break;
                                case '3':
                                    if (value == MemoryInfo.BatchBuildMethod(1669))
                                    {
                                        version = PdfVersion.Version13;
                                    }
                                    break;
                                case '4':
                                    if (value == MemoryInfo.BatchBuildMethod(1678))
                                    {
                                        version = PdfVersion.Version14;
                                    }
                                    break;
                                case '5':
                                    if (value == MemoryInfo.BatchBuildMethod(1687))
                                    {
                                        version = PdfVersion.Version15;
                                    }
                                    break;
                                case '6':
                                    if (value == MemoryInfo.BatchBuildMethod(1696))
                                    {
                                        version = PdfVersion.Version16;
                                    }
                                    break;
                                case '7':
                                    if (value == MemoryInfo.BatchBuildMethod(1705))
                                    {
                                        version = PdfVersion.Version17;
                                    }
                                    break;
                            }
                            break;
                    }
                }

                return version;
            }
            set
            {
                // Unknown cannot be written, so it is rejected before any change is made.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(1714), MemoryInfo.BatchBuildMethod(1735));
                }

                // Starts from the same string as Version14, so an enum value not covered by the
                // cases below writes that string.
                var valueStr = MemoryInfo.BatchBuildMethod(1678);

                switch (value)
                {
                    case PdfVersion.Version10:
                        valueStr = MemoryInfo.BatchBuildMethod(1642);
                        break;
                    case PdfVersion.Version11:
                        valueStr = MemoryInfo.BatchBuildMethod(1651);
                        break;
                    case PdfVersion.Version12:
                        valueStr = MemoryInfo.BatchBuildMethod(1660);
                        break;
                    case PdfVersion.Version13:
                        valueStr = MemoryInfo.BatchBuildMethod(1669);
                        break;
                    case PdfVersion.Version14:
                        valueStr = MemoryInfo.BatchBuildMethod(1678);
                        break;
                    case PdfVersion.Version15:
                        valueStr = MemoryInfo.BatchBuildMethod(1687);
                        break;
                    case PdfVersion.Version16:
                        valueStr = MemoryInfo.BatchBuildMethod(1696);
                        break;
                    case PdfVersion.Version17:
                        valueStr = MemoryInfo.BatchBuildMethod(1705);
                        break;
                }

                this.TestDisk.SaveQueue[PdfNames.Version] = new PdfCosName(valueStr);
            }
        }

        /// <summary>
        /// Gets/sets document version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return this.version;
            }

            // A no-op when the same object, or null over null, is assigned; otherwise the change
            // is written into the catalog's Extensions dictionary.
            set
            {
                if (this.version != value)
                {
                    this.version = value;

                    if (this.version != null)
                    {
                        var extensions = this.TestDisk.SaveQueue[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            this.TestDisk.SaveQueue[PdfNames.Extensions] = extensions;
                        }

                        var adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
                        if (adbe == null)
                        {
                            // Without an ADBE entry, the extension's own dictionary is stored
                            // directly rather than copied.
                            extensions[PdfNames.ADBE] = this.version.GenerateIcon;
                        }
                        else
                        {
                            // An existing ADBE dictionary keeps any other entries it has; only
                            // these two values are copied over.
                            adbe[PdfNames.ExtensionLevel] = this.version.GenerateIcon[PdfNames.ExtensionLevel];
                            adbe[PdfNames.BaseVersion] = this.version.GenerateIcon[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Clearing the extension sets the two entries to null in an existing ADBE
                        // dictionary but leaves the dictionaries themselves in place.
                        var extensions = this.TestDisk.SaveQueue[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions != null)
                        {
                            var adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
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
        /// Item to form the collection of portfolio.
        /// </summary>
        public PdfPortfolioItemCollection Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Gets/sets portfolio display mode.
        /// </summary>
        public PdfPortfolioDisplayMode DisplayMode
        {
            // DisplayMode, StartupDocument, SortInformation and AttributeDefinitions read and
            // write straight through to the collection wrapper, so changes land in the catalog's
            // collection dictionary.
            get
            {
                return this.collection.SelectActivator;
            }
            set
            {
                this.collection.SelectActivator = value;
            }
        }

        /// <summary>
        /// Gets/sets startup document in a portfolio.
        /// </summary>
        public PdfPortfolioItem StartupDocument
        {
            get
            {
                return this.collection.CheckBuilder;
            }
            // UpdateFileAttachments compares this item against each name-tree value to decide
            // which name to record in the collection dictionary.
            set
            {
                this.collection.CheckBuilder = value;
            }
        }

        /// <summary>
        /// Specifies portfolio sort information.
        /// </summary>
        public PdfPortfolioSortInformation SortInformation
        {
            get
            {
                return this.collection.CloseConnection;
            }
            set
            {
                this.collection.CloseConnection = value;
            }
        }

        /// <summary>
        /// Gets/sets attribute definitions.
        /// </summary>
        public PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get
            {
                return this.collection.SelectAssistant;
            }
            set
            {
                this.collection.SelectAssistant = value;
            }
        }

        /// <summary>
        /// Folder collection to form the portfolio tree structure.
        /// </summary>
        public PdfPortfolioFolderCollection Folders
        {
            // Reads through ReplaceFile, the folder root that AddAddin and UpdateFileAttachments
            // also test for null.
            get
            {
                return this.collection.ReplaceFile.Folders;
            }
        }

        /// <summary>
        /// Rewrites the embedded-files name tree from the current items just before saving,
        /// encoding each item's folder into its name.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // The folder tree is processed first, with a counter that starts at 0 and is passed by
            // reference.
            if (this.collection.ReplaceFile != null)
            {
                var index = 0;
                this.collection.ReplaceFile.CloseConnection(ref index);
            }

            if (this.items != null)
            {
                // With no items nothing is written, and any existing Names or EmbeddedFiles
                // entries stay as they are.
                if (this.items.Count > 0)
                {
                    var names = this.TestDisk.SaveQueue[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        this.TestDisk.SaveQueue[PdfNames.Names] = names;
                    }

                    var embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (embeddedFiles == null)
                    {
                        embeddedFiles = new PdfCosDictionaryContainer();
                        names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    }

                    // Steps over the name slots only; each name is the folder value between the
                    // two marker strings AddAddin parses, followed by the file name, or just the
                    // file name when the item has no folder.
                    for (int i = 0; i < this.items.BatchBuildMethod.Length; i += 2)
                    {
                        var title = "";

                        if (this.items[i / 2].Folder != null)
                        {
                            title = MemoryInfo.BatchBuildMethod(25685) + this.items[i / 2].Folder.SelectActivator + MemoryInfo.BatchBuildMethod(25688);
                        }

                        var name = new PdfCosString(title + this.items[i / 2].FileName);
                        // The same string object goes into the item and the name array, keeping
                        // both in step.
                        this.items[i / 2].ConnectPath = name;

                        this.items.BatchBuildMethod[i] = name;

                        if (this.collection != null)
                        {
                            if (this.collection.CheckBuilder != null)
                            {
                                // Reference comparison: the pair's value slot must be the startup
                                // item's own dictionary for its name to be recorded.
                                if (this.items.BatchBuildMethod[i + 1] == this.collection.CheckBuilder.LoadDisk.GenerateIcon)
                                {
                                    this.collection.ConnectPath[PdfNames.D] = name;
                                }
                            }
                        }
                    }

                    // LoadDisk runs before the array is attached to EmbeddedFiles.
                    this.items.LoadDisk();
                    embeddedFiles[PdfNames.Names] = this.items.BatchBuildMethod;
                }
            }
        }

        /// <summary>
        /// Saves portfolio to a stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // EnableContext supplies the value source whose Next() is passed as the last argument
            // to ResolveSolution.
            var ran = this.pdfFile.EnableContext();

            // Must run before ResolveSolution so the written name tree reflects the current items,
            // folders and startup document.
            this.UpdateFileAttachments();
            this.pdfFile.ResolveSolution(stream, this.id1, this.id2, securityHandler, enableObjectCompression, ran.Next());
        }
    }
}
