/*
 * Wraps a PdfFile and exposes its catalog as editable objects: pages, outline, form, named
 * destinations, JavaScript blocks, file attachments, optional content, metadata, document actions
 * and viewer settings. Every constructor ends in InitDocument, which builds these objects from the
 * catalog. Pages are built first because link annotations, outline items, named destinations and
 * optional content groups are then matched against them. Most property setters write straight into
 * the catalog, while the collections are written back by the Flush methods that Save or EndSave
 * run just before the file is written. After writing, the byte ranges and contents of signature
 * fields are patched into the output stream in place. InsertFile merges another file's pages and
 * document-level parts into this one.
 */
using MivaFen.NetCore;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.DigitalSignatures;
using MivaFen.Standards;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen
{
    /// <summary>
    /// Represents a PDF document and provides access to document's pages and form.
    /// </summary>
    public class PdfFixedDocument : PdfDocument
    {
        /// <summary>
        /// Save context created by BeginSave and dereferenced by EndSave, which also reads the
        /// optional standard formatter from it; it stays null until BeginSave is called.
        /// </summary>
        private SaveContext incrementalUpdater;
        /// <summary>
        /// Features passed when loading from a stream. It stays null for new documents, for the
        /// file-name constructor and for the stream overloads without features. Save writes an
        /// incremental update when it is non-null and a full file when it is null.
        /// </summary>
        private PdfDocumentFeatures loadedFeatures;
        /// <summary>
        /// Object count given to the incremental writers; InitDocument sets it to 1, or to the
        /// reader's object count when loadedFeatures is set.
        /// </summary>
        private long xrefCount;
        /// <summary>
        /// Snapshot of the objects referenced by the reader's cross-reference table, indexed by
        /// object number; GetCosObjectByNumber reads from it and falls back to the file for empty
        /// slots.
        /// </summary>
        private PdfCosObject[] xrefEntries;
        /// <summary>
        /// Lookup from structure element dictionaries to their wrapper objects; InitDocument
        /// replaces it with an empty map each time it runs.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> dictToStructElemMap;
        /// <summary>
        /// Developer extension returned by VersionExtension; LoadExtension fills it only from the
        /// ADBE entry of the catalog's Extensions dictionary.
        /// </summary>
        private PdfVersionExtension extension;
        private PdfPageCollection pages;
        private PdfOutlineItemCollection outline;
        private PdfForm form;
        private PdfNamedDestinationCollection destinations;
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        private PdfDocumentFileAttachmentCollection fileAttachments;
        private PdfOutputIntentCollection outputIntents;
        private PdfPageLabelingRangeCollection pageLabelingRanges;
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfXmpMetadata xmpMetadata;
        private PdfAction openAction;
        private PdfJavaScriptAction beforeCloseAction;
        private PdfJavaScriptAction beforeSaveAction;
        private PdfJavaScriptAction afterSaveAction;
        private PdfJavaScriptAction beforePrintAction;
        private PdfJavaScriptAction afterPrintAction;
        private PdfDocumentInformation documentInformation;
        private PdfViewerPreferences viewerPref;
        private PdfStructureTree structureTree;
        private PdfMarkInformation markInformation;

        #region Public Fixed

        #region Constructors

        /// <summary>
        /// Creates a new PDF document.
        /// </summary>
        public PdfFixedDocument()
        {
            // loadedFeatures is null here, so InitDocument falls back to PdfDocumentFeatures(true)
            // and Save later writes a full file.
            pdfFile = new PdfFile();
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Creates a new PDF document from the specified stream.
        /// Use this constructor to load a new document in memory.
        /// </summary>
        /// <param name="stream">The stream this PDF document is read from.</param>
        public PdfFixedDocument(Stream stream) : this(stream, null, null)
        {
        }

        /// <summary>
        /// Creates a new PDF document from the specified stream with specific document features.
        /// Use this constructor to load a new document in memory.
        /// </summary>
        /// <param name="stream">The stream this PDF document is read from.</param>
        /// <param name="documentFeatures">An instance of PdfDocumentFeatures class that specifies which features to enable.</param>
        public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures) : this(stream, null, documentFeatures)
        {
        }

        /// <summary>
        /// Creates a new PDF document from the specified stream with the specific user/owner password.
        /// Use this constructor to load a new password protected document in memory.
        /// </summary>
        /// <param name="stream">The stream this PDF document is read from.</param>
        /// <param name="password">The user password or the owner password string.</param>
        public PdfFixedDocument(Stream stream, string password) : this(stream, password, null)
        {
        }

        /// <summary>
        /// Creates a new PDF document from the specified stream with the specific user/owner password and document features.
        /// Use this constructor to load a new password protected document in memory.
        /// </summary>
        /// <param name="stream">The stream this PDF document is read from.</param>
        /// <param name="password">The user password or the owner password string.</param>
        /// <param name="documentFeatures">An instance of PdfDocumentFeatures class that specifies which features to enable.</param>
        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
        {
            // loadedFeatures must be set before InitDocument, which reads it to choose which parts
            // to load and to pick xrefCount. Save reads it again to choose incremental writing. A
            // null documentFeatures gives a full load and a full save.
            pdfFile = new PdfFile(stream, password, documentFeatures);
            loadedFeatures = documentFeatures;
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Loads a document from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        public PdfFixedDocument(string fileName)
        {
            // The file is opened read-only with shared read access, and the stream is disposed as
            // soon as InitDocument returns. loadedFeatures stays null, so every part is loaded and
            // Save writes a full file.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                pdfFile = new PdfFile(stream, null, null);
                InitDocument(pdfFile);
            }
        }

        /// <summary>
        /// Wraps an already opened PdfFile; InitDocument receives it unchanged.
        /// </summary>
        internal PdfFixedDocument(PdfFile file)
        {
            InitDocument(file);
        }

        #endregion
        /// <summary>
        /// Appends the other file's pages after the last page and its outline items after the last
        /// top-level item, by calling InsertFile with the current counts.
        /// </summary>
        public void AppendFile(Stream stream)
        {
            InsertFile(Pages.Count, Outline.Count, stream);
        }

        /// <summary>
        /// pageIndex is where the first incoming page goes and outlineIndex is where the first
        /// incoming top-level outline item goes. The steps run in order because DuplicatePages and
        /// UpdateOutlineDestinations look up Pages[pageIndex + n], so the pages must already be
        /// inserted. Those two calls must also finish before the outline items are moved into
        /// Outline. JavaScript blocks, attachments and optional content ordering are merged last.
        /// </summary>
        public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
        {
            PdfFile nfile = new PdfFile(stream);
            PdfPage np = null;
            int[] indexes = new int[1];
            // Pages are extracted one at a time through a reused one-element index array, and page
            // i goes to pageIndex + i so the source order is kept. Example: a 3-page file inserted
            // at 2 into a 5-page document fills indexes 2, 3 and 4 and moves the old pages 2–4 to
            // 5–7.
            for (int i = 0; i < nfile.PageCount; i++)
            {
                indexes[0] = i;
                np = nfile.ExtractPagesByNumber(indexes, true)[0];
                Pages.Insert(pageIndex + i, np);
            }
            PdfOutlineItemCollection outlines = nfile.ExtractOutlines();
            PdfNamedDestinationCollection destinations = nfile.ExtractNamedDestinations(true);
            // Page-number destinations count from the source's first page, so adding pageIndex
            // makes them name the same page in this document. Example: source page 1 inserted at 4
            // becomes page 5.
            for (int i = 0; i < destinations.Count; i++)
            {
                var dest = destinations[i].Destination as PdfPageNumberDestination;
                if (dest != null)
                {
                    dest.PageNumber = dest.PageNumber + pageIndex;
                }
            }

            // The shifted named destinations are passed in, so a link or outline item that refers
            // to a name is given the already shifted destination that the name resolves to.
            DuplicatePages(this, pageIndex, nfile.PageCount, destinations);
            UpdateOutlineDestinations(this, pageIndex, outlines, destinations);
            // Top-level items keep their source order, starting at outlineIndex; nested items
            // travel with their parents.
            for (int i = 0; i < outlines.Count; i++)
            {
                Outline.Insert(i + outlineIndex, outlines[i]);
            }
            PdfJavaScriptBlockCollection nJavaScriptBlocks = nfile.ExtractJavaScriptFragments();

            int add = 0;
            // Each incoming block whose name already exists here is renamed before it is added.
            // The first clash appends "_0". Each further clash appends "_" and the next counter
            // value to the already extended name, so "init" becomes "init_0", then "init_0_1",
            // then "init_0_1_2", until no block here has that name.
            for (int i = 0; i < nJavaScriptBlocks.Count; i++)
            {
                add = 0;
                if (JavaScriptBlocks[nJavaScriptBlocks[i].Name] != null)
                {
                    nJavaScriptBlocks[i].Name = nJavaScriptBlocks[i].Name + "_" + add.ToString();
                    while (JavaScriptBlocks[nJavaScriptBlocks[i].Name] != null)
                    {
                        add++;
                        nJavaScriptBlocks[i].Name = nJavaScriptBlocks[i].Name + "_" + add.ToString();
                    }
                }
                // Blocks with no clash are added under their own name.
                JavaScriptBlocks.Add(nJavaScriptBlocks[i]);
            }

            PdfDocumentFileAttachmentCollection nFileAttachments = nfile.ExtractFileAttachments();
            // Attachments follow the same suffix rule as JavaScript blocks, applied to the Name
            // value.
            for (int i = 0; i < nFileAttachments.Count; i++)
            {
                add = 0;
                if (FileAttachments[nFileAttachments[i].Name.Value] != null)
                {
                    nFileAttachments[i].Name.Value = nFileAttachments[i].Name.Value  + "_" + add.ToString();
                    while (FileAttachments[nFileAttachments[i].Name.Value] != null)
                    {
                        add++;
                        nFileAttachments[i].Name.Value = nFileAttachments[i].Name.Value + "_" + add.ToString();
                    }
                }
                FileAttachments.Add(nFileAttachments[i]);
            }
            // Display-tree entries are merged only when this document already has optional content
            // properties and the source has a default configuration with an Order array. In any
            // other case the source's ordering is not carried over.
            if (optionalContentProperties != null)
            {
                if (nfile.Reader.OptionalContent != null)
                {
                    PdfCosDictionary nD = nfile.Reader.OptionalContent[PdfNames.D] as PdfCosDictionary;
                    if (nD != null)
                    {
                        PdfCosArray order = nD[PdfNames.Order] as PdfCosArray;
                        if (order != null)
                        {
                            // A throwaway root collects the rebuilt top level, and its children
                            // are then moved one by one into this document's display tree.
                            PdfOptionalContentDisplayTreeNode node = new PdfOptionalContentDisplayTreeNode("dummy");
                            ResetPageNumbers(node, order);
                            for (int i = 0; i < node.Nodes.Count; i++)
                            {
                                optionalContentProperties.DisplayTree.Nodes.Add(node.Nodes[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a display tree from an Order array. References are matched to this document's
        /// groups by original object number, strings become label nodes, and nested arrays become
        /// children of the node added last, or labelled subtrees when they start with a string.
        /// </summary>
        private void ResetPageNumbers(PdfOptionalContentDisplayTreeNode node, PdfCosArray order, int start = 0)
        {
            // target starts at the parent, so a nested array that comes before any node at this
            // level attaches to the parent.
            PdfOptionalContentDisplayTreeNode target = node;
            for (int i = start; i < order.Length; i++)
            {
                PdfCosIndirectReference or = order[i] as PdfCosIndirectReference;
                if (or != null)
                {
                    // Each group here whose original object number matches adds its own node, and
                    // the last one added becomes the target for a following nested array. A
                    // reference that matches no group adds nothing and leaves target unchanged.
                    for (int n = 0; n < optionalContentProperties.CosOCGList.Count; n++)
                    {
                        if ((optionalContentProperties.CosOCGList[n].CosOCG as PdfCosDictionaryContainer).OriginalObjectNumber == or.ObjectNumber)
                        {
                            target = new PdfOptionalContentDisplayTreeNode(optionalContentProperties.CosOCGList[n]);
                            node.Nodes.Add(target);
                        }
                    }
                }
                else
                {
                    PdfCosString cs = order[i] as PdfCosString;
                    if (cs != null)
                    {
                        // A plain string becomes a label node and also becomes the target for a
                        // following nested array.
                        target = new PdfOptionalContentDisplayTreeNode(cs.Value);
                        node.Nodes.Add(target);
                    }
                    else
                    {
                        PdfCosArray ca = order[i] as PdfCosArray;
                        if (ca != null)
                        {
                            // An array starting with a label is a labelled subtree of this level.
                            // Any other nested array attaches to the most recent node added at this
                            // level, or to the parent when none has been added yet.
                            PdfCosString label = ca.Length > 0 ? ca[0] as PdfCosString : null;
                            if (label != null)
                            {
                                PdfOptionalContentDisplayTreeNode labelNode = new PdfOptionalContentDisplayTreeNode(label.Value);
                                node.Nodes.Add(labelNode);
                                // Starting at index 1 keeps the label string from being added
                                // again as a child of its own node.
                                ResetPageNumbers(labelNode, ca, 1);
                            }
                            else
                            {
                                ResetPageNumbers(target, ca);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewires link annotations on the numPages pages starting at pageIndex, whether the
        /// destination sits on the link or in a GoTo action. A named destination is replaced by the
        /// matching entry of the given collection and is left unchanged when the name is not found.
        /// A page-number destination becomes a direct destination on Doc.Pages[pageIndex +
        /// PageNumber]. Example: with pageIndex 4 and PageNumber 2, the link targets page 6 if Doc
        /// has more than 6 pages; otherwise the destination is set to null.
        /// </summary>
        private void DuplicatePages(PdfFixedDocument Doc, int pageIndex, int numPages, PdfNamedDestinationCollection destinations)
        {
            PdfPage p = null;
            for (int i = 0; i < numPages; i++)
            {
                p = Pages[i + pageIndex];
                var annotations = p.Annotations;
                for (int n = 0; n < annotations.Count; n++)
                {
                    PdfLinkAnnotation link = annotations[n] as PdfLinkAnnotation;
                    if (link != null)
                    {
                        // The link's own destination takes priority; its action is inspected only
                        // when the link has no destination.
                        if (link.Destination != null)
                        {
                            if (link.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                PdfNamedDestination dest = destinations[(link.Destination as PdfNamedDestination).Name];
                                if (dest != null)
                                {
                                    link.Destination = dest.Destination;
                                }
                            }
                            else if (link.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                var dest = link.Destination as PdfPageNumberDestination;
                                // The entries are copied into a new array, so the new direct
                                // destination does not share its array with the page-number
                                // destination it replaces.
                                PdfCosArray array = new PdfCosArray();
                                for (int j = 0; j < dest.CosArray.Length; j++)
                                {
                                    array.Add(dest.CosArray[j]);
                                }
                                PdfPageDirectDestination nd = null;
                                // Out-of-range targets leave nd null, so the link ends up with no
                                // destination instead of pointing to a missing page.
                                if (pageIndex + dest.PageNumber < Doc.Pages.Count)
                                {
                                    nd = new PdfPageDirectDestination(array);
                                    nd.Page = Doc.Pages[pageIndex + dest.PageNumber];
                                }
                                link.Destination = nd;
                            }
                        }
                        else
                        {
                            // Only GoTo actions are rewritten; links with other actions are left
                            // as loaded.
                            PdfGoToAction goTo = link.Action as PdfGoToAction;
                            if (goTo != null)
                            {
                                if (goTo.Destination != null)
                                {
                                    if (goTo.Destination.Type == PdfDestinationType.NamedDestination)
                                    {
                                        PdfNamedDestination dest = destinations[(goTo.Destination as PdfNamedDestination).Name];
                                        if (dest != null)
                                        {
                                            goTo.Destination = dest.Destination;
                                        }
                                    }
                                    else if (goTo.Destination.Type == PdfDestinationType.PageNumberDestination)
                                    {
                                        var dest = goTo.Destination as PdfPageNumberDestination;
                                        PdfCosArray array = new PdfCosArray();
                                        for (int j = 0; j < dest.CosArray.Length; j++)
                                        {
                                            array.Add(dest.CosArray[j]);
                                        }
                                        PdfPageDirectDestination nd = null;
                                        if (pageIndex + dest.PageNumber < Doc.Pages.Count)
                                        {
                                            nd = new PdfPageDirectDestination(array);
                                            nd.Page = Doc.Pages[pageIndex + dest.PageNumber];
                                        }
                                        goTo.Destination = nd;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Applies the same rewrite as DuplicatePages to outline items, and to their GoTo actions
        /// when an item has no destination, walking nested items recursively. Here the index
        /// pageIndex + PageNumber is used without a range test, so it must lie within Doc.Pages.
        /// </summary>
        private void UpdateOutlineDestinations(PdfFixedDocument Doc, int pageIndex, PdfOutlineItemCollection outlines, PdfNamedDestinationCollection destinations)
        {
            for (int i = 0; i < outlines.Count; i++)
            {
                if (outlines[i].Destination != null)
                {
                    if (outlines[i].Destination.Type == PdfDestinationType.NamedDestination)
                    {
                        PdfNamedDestination dest = destinations[(outlines[i].Destination as PdfNamedDestination).Name];
                        if (dest != null)
                        {
                            outlines[i].Destination = dest.Destination;
                        }
                    }
                    else if (outlines[i].Destination.Type == PdfDestinationType.PageNumberDestination)
                    {
                        var dest = outlines[i].Destination as PdfPageNumberDestination;
                        PdfCosArray array = new PdfCosArray();
                        for (int j = 0; j < dest.CosArray.Length; j++)
                        {
                            array.Add(dest.CosArray[j]);
                        }
                        // As in DuplicatePages, the destination array is rebuilt from copied
                        // entries and bound to the page object in Doc.
                        PdfPageDirectDestination nd = new PdfPageDirectDestination(array);
                        nd.Page = Doc.Pages[pageIndex + dest.PageNumber];
                        outlines[i].Destination = nd;
                    }
                }
                else
                {
                    PdfGoToAction goTo = outlines[i].Action as PdfGoToAction;
                    if (goTo != null)
                    {
                        if (goTo.Destination != null)
                        {
                            if (goTo.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                PdfNamedDestination dest = destinations[(goTo.Destination as PdfNamedDestination).Name];
                                if (dest != null)
                                {
                                    goTo.Destination = dest.Destination;
                                }
                            }
                            else if (goTo.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                var dest = goTo.Destination as PdfPageNumberDestination;
                                PdfCosArray array = new PdfCosArray();
                                for (int j = 0; j < dest.CosArray.Length; j++)
                                {
                                    array.Add(dest.CosArray[j]);
                                }
                                PdfPageDirectDestination nd = new PdfPageDirectDestination(array);
                                nd.Page = Doc.Pages[pageIndex + dest.PageNumber];
                                goTo.Destination = nd;
                            }
                        }
                    }
                }
                // Recursion follows Items, so every level of the incoming outline is rewritten
                // before it is inserted.
                if (outlines[i].Items.Count > 0)
                {
                    UpdateOutlineDestinations(Doc, pageIndex, outlines[i].Items, destinations);
                }
            }
        }
        #region PdfFile      

        internal SaveContext IncrementalUpdater
        {
            get { return incrementalUpdater; }
        }

        internal Dictionary<PdfCosDictionary, PdfStructureElement> DictToStructElemMap
        {
            get { return dictToStructElemMap; }
        }

        #endregion

        #region PdfVersion
        /// <summary>
        /// Gets or sets PDF version of this document.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                var pfo = PdfVersion.Unknown;

                // The catalog's Version entry takes precedence. When it is absent, the version
                // read from the file by the reader is given a "/" prefix so both sources compare
                // against the same strings. Example: no catalog entry and reader version "1.4"
                // gives "/1.4", which maps to Version14. Any unlisted text gives Unknown.
                string av = pdfFile.Catalog.GetKeyValueAsString(PdfNames.Version, "");
                if (av == "")
                {
                    av = "/" + pdfFile.Reader.PdfVersion;
                }

                switch (av)
                {
                    case "/1.0":
                        pfo = PdfVersion.Version10;
                        break;
                    case "/1.1":
                        pfo = PdfVersion.Version11;
                        break;
                    case "/1.2":
                        pfo = PdfVersion.Version12;
                        break;
                    case "/1.3":
                        pfo = PdfVersion.Version13;
                        break;
                    case "/1.4":
                        pfo = PdfVersion.Version14;
                        break;
                    case "/1.5":
                        pfo = PdfVersion.Version15;
                        break;
                    case "/1.6":
                        pfo = PdfVersion.Version16;
                        break;
                    case "/1.7":
                        pfo = PdfVersion.Version17;
                        break;
                    case "/2.0":
                        pfo = PdfVersion.Version20;
                        break;
                }
                return pfo;
            }
            set
            {
                // Unknown cannot be written because it has no name form.
                if (value == PdfVersion.Unknown)
                    throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");

                // "/1.4" is kept for any value the switch does not list.
                string psdfv = "/1.4";
                switch (value)
                {
                    case PdfVersion.Version10:
                        psdfv = "/1.0";
                        break;
                    case PdfVersion.Version11:
                        psdfv = "/1.1";
                        break;
                    case PdfVersion.Version12:
                        psdfv = "/1.2";
                        break;
                    case PdfVersion.Version13:
                        psdfv = "/1.3";
                        break;
                    case PdfVersion.Version14:
                        psdfv = "/1.4";
                        break;
                    case PdfVersion.Version15:
                        psdfv = "/1.5";
                        break;
                    case PdfVersion.Version16:
                        psdfv = "/1.6";
                        break;
                    case PdfVersion.Version17:
                        psdfv = "/1.7";
                        break;
                    case PdfVersion.Version20:
                        psdfv = "/2.0";
                        break;
                }

                // Only the catalog entry is written; the getter reads this entry before it looks
                // at the reader's version.
                pdfFile.Catalog[PdfNames.Version] = new PdfCosName(psdfv);
            }
        }

        /// <summary>
        /// Gets or sets the PDF extension applied to this document.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return extension;
            }
            set
            {
                // Compares references, so assigning the same object again does nothing.
                if (extension != value)
                {
                    extension = value;

                    if (extension != null)
                    {
                        PdfCosDictionary extensions = pdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            pdfFile.Catalog[PdfNames.Extensions] = extensions;
                        }

                        // Entries are keyed by the extension's developer ID. A missing entry
                        // receives the whole extension dictionary, while an existing one has only
                        // its level and base version overwritten and keeps its other keys.
                        PdfCosDictionary developerExtension = extensions[extension.ExtensionDeveloperID] as PdfCosDictionary;
                        if (developerExtension == null)
                        {
                            extensions[extension.ExtensionDeveloperID] = extension.CosDictionary;
                        }
                        else
                        {
                            developerExtension[PdfNames.ExtensionLevel] = extension.CosDictionary[PdfNames.ExtensionLevel];
                            developerExtension[PdfNames.BaseVersion] = extension.CosDictionary[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Clearing touches only the ADBE entry's level and base version; any other
                        // developer entries and the Extensions dictionary itself remain.
                        PdfCosDictionary extensions = pdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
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
        #endregion    

        #region Pages
        /// <summary>
        /// Gets a collection of the pages in this document.
        /// </summary>
        public PdfPageCollection Pages
        {
            get
            {
                // Null when EnablePages was off at load, since InitDocument then creates no page
                // collection.
                return pages;
            }
        }

        #endregion

        #region Outline
        /// <summary>
        /// Gets the collection of document outline items of this document.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            // Null when outline loading was disabled; otherwise it always exists, even for a
            // document with no outline.
            get { return outline; }
        }

        #endregion

        #region Form
        /// <summary>
        /// Gets an object of PdfForm class that represents the form of this document.
        /// </summary>
        public PdfForm Form
        {
            get
            {
                // Null unless both pages and form fields were enabled at load.
                return form;
            }
        }
        #endregion

        #region NamedDestinations

        /// <summary>
        /// Gets the collection of document named destinations of this document.
        /// </summary>
        public PdfNamedDestinationCollection NamedDestinations
        {
            // Null unless named destination loading was enabled; FlushNamedDestinations skips a
            // null collection.
            get { return destinations; }
        }

        #endregion       

        #region JavaScriptBlocks
        /// <summary>
        /// Gets the collection of document JavaScript blocks of this document.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            // Null unless JavaScript block loading was enabled; InsertFile indexes it directly.
            get { return javaScriptBlocks; }
        }
        #endregion        

        #region FileAttachments
        /// <summary>
        /// Gets the collection of document file attachments for this document.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            // Null unless file attachment loading was enabled; InsertFile indexes it directly.
            get { return fileAttachments; }
        }
        #endregion

        #region OutputIntents

        /// <summary>
        /// Gets or sets the collection of output intents of this document.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get
            {
                // Null when the catalog had no OutputIntents array at load and none has been
                // assigned.
                return outputIntents;
            }
            set
            {
                // Assigning null removes the catalog entry; any other value puts the collection's
                // CosArray into the catalog.
                outputIntents = value;

                if (outputIntents != null)
                {
                    pdfFile.Catalog[PdfNames.OutputIntents] = outputIntents.CosArray;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.OutputIntents] = null;
                }
            }
        }
        #endregion

        #region PageLabelingRanges
        /// <summary>
        /// Gets a collection of page labeling ranges in this document.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get
            {
                // InitDocument always creates this collection, possibly empty. An empty collection
                // makes FlushPageMetadata remove PageLabels at save time.
                return pageLabelingRanges;
            }
        }
        #endregion

        #region OptionalContentProperties
        /// <summary>
        /// Gets or sets optional content properties of this document.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get
            {
                return optionalContentProperties;
            }
            set
            {
                // At save time FlushCatalogForm rebuilds the default configuration from this
                // object, and removes OCProperties again if it holds no groups.
                optionalContentProperties = value;
                if (optionalContentProperties != null)
                {
                    pdfFile.Catalog[PdfNames.OCProperties] = optionalContentProperties.CosOCPropertiesDictionary;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.OCProperties] = null;
                }
            }
        }
        #endregion

        #region XmpMetadata
        /// <summary>
        /// Gets or sets XMP metadata for this document.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return xmpMetadata;
            }
            set
            {
                // A null value removes the catalog's Metadata entry. FlushDocumentInformation
                // rebuilds a non-null value from DocumentInformation before each save.
                xmpMetadata = value;
                if (xmpMetadata != null)
                {
                    pdfFile.Catalog[PdfNames.Metadata] = xmpMetadata.CosMetadata;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.Metadata] = null;
                }
            }
        }

        #endregion

        #region OpenAction
        /// <summary>
        /// Gets or sets the action executed when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get
            {
                return openAction;
            }
            set
            {
                // Stored as the action's dictionary under OpenAction; null removes the entry.
                openAction = value;
                if (openAction != null)
                {
                    pdfFile.Catalog[PdfNames.OpenAction] = openAction.CosAction;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.OpenAction] = null;
                }
            }
        }
        #endregion

        #region BeforeCloseAction
        /// <summary>
        /// Indicates JavaScript that will be executed before closing the document.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get
            {
                return beforeCloseAction;
            }
            set
            {
                beforeCloseAction = value;
                // Each trigger key lives in the catalog's AA dictionary, and SetAA drops that
                // dictionary once its last trigger is cleared.
                SetAA(PdfNames.WC, beforeCloseAction);
            }
        }
        #endregion

        #region BeforeSaveAction
        /// <summary>
        /// Indicates JavaScript that will be executed before saving the document.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get
            {
                return beforeSaveAction;
            }
            set
            {
                beforeSaveAction = value;
                // Same AA handling as BeforeCloseAction, under the will-save key.
                SetAA(PdfNames.WS, beforeSaveAction);
            }
        }
        #endregion

        #region AfterSaveAction
        /// <summary>
        /// Indicates JavaScript that will be executed after saving the document.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get
            {
                return afterSaveAction;
            }
            set
            {
                afterSaveAction = value;
                // Same AA handling, under the did-save key.
                SetAA(PdfNames.DS, afterSaveAction);
            }
        }
        #endregion

        #region BeforePrintAction
        /// <summary>
        /// Indicates JavaScript that will be executed before printing the document.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get
            {
                return beforePrintAction;
            }
            set
            {
                beforePrintAction = value;
                // Same AA handling, under the will-print key.
                SetAA(PdfNames.WP, beforePrintAction);
            }
        }
        #endregion

        #region AfterPrintAction
        /// <summary>
        /// Indicates JavaScript that will be executed after printing the document.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get
            {
                return afterPrintAction;
            }
            set
            {
                afterPrintAction = value;
                // Same AA handling, under the did-print key.
                SetAA(PdfNames.DP, afterPrintAction);
            }
        }
        #endregion

        #region DocumentInformation
        /// <summary>
        /// Gets or sets document information for this document.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return documentInformation;
            }
            set
            {
                // Compares references. Assigning null removes the Info dictionary and also the
                // catalog's Metadata entry, while the xmpMetadata field keeps whatever it held.
                if (documentInformation != value)
                {
                    documentInformation = value;
                    if (documentInformation != null)
                    {
                        pdfFile.Info = documentInformation.Dictionary;
                    }
                    else
                    {
                        pdfFile.Info = null;
                        pdfFile.Catalog[PdfNames.Metadata] = null;
                    }
                }
            }
        }
        #endregion

        #region ViewerPreferences
        /// <summary>
        /// Gets or sets the object that determines how the document will be displayed on screen.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get
            {
                return viewerPref;
            }
            set
            {
                // Compares references; null removes the catalog entry.
                if (viewerPref != value)
                {
                    viewerPref = value;
                    if (viewerPref != null)
                    {
                        pdfFile.Catalog[PdfNames.ViewerPreferences] = viewerPref.CosDictionary;
                    }
                    else
                    {
                        pdfFile.Catalog[PdfNames.ViewerPreferences] = null;
                    }
                }
            }
        }
        #endregion

        #region DisplayMode
        /// <summary>
        /// Gets or sets document display mode when document is opened.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;

                // A missing PageMode reads as "/UseNone", and an unrecognised name also falls back
                // to UseNone.
                string pm = pdfFile.Catalog.GetKeyValueAsString(PdfNames.PageMode, "/UseNone");
                if (pm == "/UseNone")
                {
                    displayMode = PdfDisplayMode.UseNone;
                }
                else if (pm == "/UseOutlines")
                {
                    displayMode = PdfDisplayMode.UseOutlines;
                }
                else if (pm == "/UseThumbs")
                {
                    displayMode = PdfDisplayMode.UseThumbs;
                }
                else if (pm == "/FullScreen")
                {
                    displayMode = PdfDisplayMode.FullScreen;
                }
                else if (pm == "/UseOC")
                {
                    displayMode = PdfDisplayMode.UseOC;
                }
                else if (pm == "/UseAttachments")
                {
                    displayMode = PdfDisplayMode.UseAttachments;
                }

                return displayMode;
            }
            set
            {
                // Compares against the decoded current value. Setting UseNone while PageMode is
                // absent therefore writes nothing. Other values are written as "/" plus the enum
                // member name, so the member names must match the PDF names.
                if (DisplayMode != value)
                {
                    pdfFile.Catalog[PdfNames.PageMode] = new PdfCosName("/" + value.ToString());
                }
            }
        }
        #endregion

        #region PageLayout
        /// <summary>
        /// Gets or sets document page layout when document is opened.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                PdfPageLayout pageLayout = PdfPageLayout.SinglePage;

                // As with DisplayMode, both a missing entry and an unrecognised name read as
                // SinglePage.
                string pm = pdfFile.Catalog.GetKeyValueAsString("/PageLayout", "/SinglePage");
                if (pm == "/SinglePage")
                {
                    pageLayout = PdfPageLayout.SinglePage;
                }
                else if (pm == "/OneColumn")
                {
                    pageLayout = PdfPageLayout.OneColumn;
                }
                else if (pm == "/TwoColumnLeft")
                {
                    pageLayout = PdfPageLayout.TwoColumnLeft;
                }
                else if (pm == "/TwoColumnRight")
                {
                    pageLayout = PdfPageLayout.TwoColumnRight;
                }
                else if (pm == "/TwoPageLeft")
                {
                    pageLayout = PdfPageLayout.TwoPageLeft;
                }
                else if (pm == "/TwoPageRight")
                {
                    pageLayout = PdfPageLayout.TwoPageRight;
                }
                return pageLayout;
            }
            set
            {
                // Writes "/" plus the enum member name, and only when it differs from the decoded
                // current value.
                if (PageLayout != value)
                {
                    pdfFile.Catalog[PdfNames.PageLayout] = new PdfCosName("/" + value.ToString());
                }
            }
        }
        #endregion

        #region StructureTree
        /// <summary>
        /// Gets or sets structure tree for this document.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                // Built lazily on first read from StructTreeRoot, and cached until the setter
                // replaces it.
                if (structureTree == null)
                {
                    PdfCosDictionary structTreeRoot = pdfFile.Catalog[PdfNames.StructTreeRoot] as PdfCosDictionary;
                    if (structTreeRoot != null)
                    {
                        structureTree = new PdfStructureTree(structTreeRoot, this);
                        structureTree.Document = this;
                    }
                }

                return structureTree;
            }
            set
            {
                // A non-null tree has its dictionary placed in the catalog and its Document set to
                // this instance; null removes StructTreeRoot.
                structureTree = value;
                if (structureTree != null)
                {
                    pdfFile.Catalog[PdfNames.StructTreeRoot] = structureTree.CosDictionary;
                    structureTree.Document = this;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.StructTreeRoot] = null;
                }
            }
        }
        #endregion

        #region MarkInformation
        /// <summary>
        /// Gets or sets mark information for this document.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get
            {
                return markInformation;
            }
            set
            {
                // Stored under MarkInfo; null removes the entry.
                markInformation = value;
                if (markInformation != null)
                {
                    pdfFile.Catalog[PdfNames.MarkInfo] = markInformation.CosDictionary;
                }
                else
                {
                    pdfFile.Catalog[PdfNames.MarkInfo] = null;
                }
            }
        }
        #endregion

        #region Save
        /// <summary>
        /// Saves a PDF document to specified stream.
        /// </summary>
        /// <param name="stream">Stream to write a PDF document to.</param>
        /// <param name="securityHandler">An object that implements IPdfSecurityHandler interface to secure the PDF document as it being written to the stream.</param>
        /// <param name="enableObjectCompression">Indicates whether the cross reference stream and its related objects will be compressed.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // The parent tree is built before anything is flushed, so the structure dictionaries
            // are complete when the catalog is written. Only a tree already read or assigned is
            // rebuilt, because this checks the field and not the lazy getter.
            if (structureTree != null)
            {
                structureTree.BuildParentTree();
            }
            // Catalog-level collections are flushed first, then the XMP metadata is rebuilt from
            // the document information. Next each page prepares itself, and last the signature
            // fields receive SigFlags and revocation data, all before any bytes are written.
            // EndSave runs the same sequence.
            FlushForm();
            FlushOutlines();
            FlushPageMetadata();
            FlushCatalogJavaScriptBlocks();
            FlushNamedDestinations();
            UpdateFileAttachments();
            FlushCatalogForm();
            FlushDocumentInformation();
            FlushPages();
            PrepareDigitalSignatures();

            // The handler receives the document ID and computes its key length before pdfFile
            // writes any encrypted object.
            if (securityHandler != null)
            {
                securityHandler.DocumentID = id;
                securityHandler.CalculateObjectEncryptionKeyLength();
            }
            // Loading with explicit features gives incremental writing bounded by xrefCount, and
            // enableObjectCompression is not passed on in that case.
            if (loadedFeatures == null)
            {
                pdfFile.Save(stream, id, securityHandler, enableObjectCompression);
            }
            else
            {
                pdfFile.SaveIncremental(stream, id, securityHandler, xrefCount);
            }
            // Signatures are patched only after writing, because their byte ranges depend on final
            // offsets. The stream must therefore support seeking and writing.
            FlushDocumentSignature(stream);
        }

        /// <summary>
        /// Begins saving a PDF document to specified stream.
        /// Use this function to save a document of any size with fixed allocated memory.
        /// Calling this function before any save function will put the target document in incremental save mode.
        /// </summary>
        /// <param name="stream">Stream to save a PDF document to.</param>
        public void BeginSave(Stream stream)
        {
            // The cast picks the security-handler overload.
            BeginSave(stream, (PdfSecurityHandler)null);
        }

        /// <summary>
        /// Begins saving a PDF document to specified stream with a the security handler.
        /// Use this function to save a document of any size with fixed allocated memory.
        /// Calling this function before any save function will put the target document in incremental save mode.
        /// </summary>
        /// <param name="stream">Stream to save a PDF document to.</param>
        /// <param name="securityHandler">An object that implements PdfSecurityHandler interface to secure the PDF document as it being written to the stream.</param>
        public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
        {
            // The handler must know the document ID before the save context is created.
            if (securityHandler != null)
            {
                securityHandler.DocumentID = id;
                securityHandler.CalculateObjectEncryptionKeyLength();
            }
            // The returned context must be kept for EndSave, which dereferences it without a null
            // test, so BeginSave must come first.
            incrementalUpdater = pdfFile.BeginSave(stream, securityHandler, xrefCount);
        }

        /// <summary>
        /// Begins saving a PDF document to specified stream using the specified standard file formatter.
        /// Use this function to save a document of any size with fixed allocated memory.
        /// Calling this function before any save function will put the target document in incremental save mode.
        /// </summary>
        /// <param name="stream">Stream to save a PDF document to.</param>
        /// <param name="standardFormatter">An object based on PdfStandardFormatter that defines standard format to be used when saving the PDF file.</param>
        public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
        {
            // This overload uses no security handler and attaches the formatter to the context,
            // where EndSave finds it.
            incrementalUpdater = pdfFile.BeginSave(stream, null, xrefCount);
            incrementalUpdater.StandardFormatter = standardFormatter;
        }

        /// <summary>
        /// Ends saving a PDF document.
        /// </summary>
        public void EndSave()
        {
            // Runs the same preparation as Save, but it writes through the context created by
            // BeginSave.
            if (structureTree != null)
            {
                structureTree.BuildParentTree();
            }
            FlushForm();
            FlushOutlines();
            FlushPageMetadata();
            FlushCatalogJavaScriptBlocks();
            FlushNamedDestinations();
            UpdateFileAttachments();
            FlushCatalogForm();

            // The formatter is applied once before the XMP rebuild and page preparation. After
            // they finish it validates the document, passing true, and applies its format a second
            // time.
            if (incrementalUpdater.StandardFormatter != null)
            {
                incrementalUpdater.StandardFormatter.ApplyFormat(this);
            }

            FlushDocumentInformation();
            FlushPages();
            PrepareDigitalSignatures();

            if (incrementalUpdater.StandardFormatter != null)
            {
                incrementalUpdater.StandardFormatter.Validate(this, true);
                incrementalUpdater.StandardFormatter.ApplyFormat(this);
            }

            // All buffered output is flushed before FlushDocumentSignature seeks back to patch
            // signature bytes.
            pdfFile.EndSave(incrementalUpdater, id);
            incrementalUpdater.Stream.Flush();
            FlushDocumentSignature(incrementalUpdater.Stream);
        }

        #endregion

        #region GetPdfObjectCount
        /// <summary>
        /// Gets number of PDF objects of this PDF document.
        /// </summary>
        /// <returns>a non-negative integer which represents the number of PDF objects in the PDF document.</returns>
        public int GetCosObjectCount()
        {
            // Returns 0 for documents without a reader, since xrefEntries is then never created.
            int count = 0;
            if (xrefEntries != null)
            {
                count = xrefEntries.Length;
            }
            return count;
        }
        #endregion

        #region GetCosObjectByNumber
        /// <summary>
        /// Gets a PDF object by its number.
        /// </summary>
        /// <param name="objectNumber">an non-negative integer that specifies the PDF object number in this document.</param>
        /// <param name="loadStreamContent">a boolean variable that specifies whether the stream content should be loaded.</param>
        /// <returns>The PDF object specified by its number, null if no object is found.</returns>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            PdfCosObject restOfPdfCosObject = null;

            // Numbers beyond the cross-reference table give null.
            if (objectNumber < xrefEntries.Length)
            {
                restOfPdfCosObject = xrefEntries[(int)objectNumber];
                PdfCosStream cosStream = restOfPdfCosObject as PdfCosStream;
                // A cached stream whose content is still pending is fetched again only when
                // loadStreamContent is true; otherwise the cached object is returned as it is.
                bool cacheResult = (cosStream != null && cosStream.IsContentPending) && loadStreamContent;

                if (restOfPdfCosObject == null || cacheResult)
                {
                    // Empty slots and pending streams are read through pdfFile; the result is not
                    // stored back into xrefEntries.
                    restOfPdfCosObject = pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
                }
            }

            return restOfPdfCosObject;
        }
        #endregion

        #region DocumentSignature
        /// <summary>
        /// Runs before writing so that the form dictionary and each digital signature already carry
        /// the data that must be serialised with them.
        /// </summary>
        private void PrepareDigitalSignatures()
        {
            if (form == null)
            {
                return;
            }

            for (int i = 0; i < form.Fields.Count; i++)
            {
                var pdfSignatureField = form.Fields[i] as PdfSignatureField;

                if (pdfSignatureField != null)
                {
                    if (pdfSignatureField.Signature != null)
                    {
                        var digs = pdfSignatureField.Signature as PdfDigitalSignature;
                        if (digs != null)
                        {
                            // SigFlags is set only when absent. Under the PDF SigFlags bits, 3
                            // marks that signatures exist and that the file should be changed only
                            // by appending.
                            if (form.CosDictionary[PdfNames.SigFlags] == null)
                            {
                                form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(3);
                            }
                            // OCSP and CRL data are generated for signatures with a certificate
                            // and for document time stamps.
                            if (digs.Certificate != null || pdfSignatureField.Signature is PdfDocumentTimeStamp)
                            {
                                digs.GenerateOcspInformation();
                                digs.GenerateCrlInformation();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Patches each signature field in the already written stream. It first overwrites the
        /// ByteRange placeholder and then, for signatures that are computed here, writes the
        /// signature as hex into the reserved Contents space.
        /// </summary>
        private void FlushDocumentSignature(Stream stream)
        {
            if (form == null)
            {
                return;
            }

            // The position after writing is taken as the file length and used for the second
            // signed range.
            long fileLength = stream.Position;

            for (int i = 0; i < form.Fields.Count; i++)
            {
                var pdfSignatureField = form.Fields[i] as PdfSignatureField;
                if (pdfSignatureField != null && pdfSignatureField.Signature != null)
                {
                    var ss = pdfSignatureField.Signature;

                    long byteRangeOffset = ss.ContentsOffset;
                    long byteRangeLength = ss.ContentsEndOffset;
                    // ByteRange lists two spans: from 0 up to the start of Contents, and from the
                    // end of Contents to the end of the file. Example: Contents at 1000, ending at
                    // 9000, file length 10000 gives "[0 1000 9000 1000]".
                    long secondPart = fileLength - byteRangeLength;

                    // Fields whose Contents offset is not positive get no ByteRange written.
                    if (byteRangeOffset > 0)
                    {
                        string byteRange = string.Format(System.Globalization.CultureInfo.InvariantCulture, "[0 {0} {1} {2}]", byteRangeOffset, byteRangeLength, secondPart);

                        // Short values are padded with spaces to 34 characters, so a fixed width
                        // is written at ByteRangeOffset.
                        if (byteRange.Length < 34)
                        {
                            byteRange = byteRange.PadRight(34, ' ');
                        }

                        long tmp = stream.Seek(ss.ByteRangeOffset, SeekOrigin.Begin);
                        byte[] byteRangeBuffer = WinAnsiEncoding.Instance.GetBytes(byteRange);
                        stream.Write(byteRangeBuffer, 0, byteRangeBuffer.Length);
                    }

                    PdfCmsDigitalSignature cmsSignature = pdfSignatureField.Signature as PdfCmsDigitalSignature;
                    bool hasComputeHandler = cmsSignature != null && cmsSignature.OnComputeSignature != null;
                    // Signing is done here for signatures that are not precomputed and whose
                    // certificate has a private key, or for CMS signatures with a compute handler.
                    // Document time stamps and custom signatures are always processed.
                    bool sigNeedsSigning = !(ss is PdfComputedDigitalSignature) && (ss.Certificate != null && (ss.Certificate.HasPrivateKey || hasComputeHandler));

                    if (sigNeedsSigning || ss is PdfDocumentTimeStamp || ss is PdfCustomDigitalSignature)
                    {
                        // The wrapper is given the four ByteRange numbers, so the signature is
                        // computed over the signed spans of the written stream.
                        SignedRangeStream converter = new SignedRangeStream(stream, new long[] { 0, byteRangeOffset, byteRangeLength, secondPart });
                        byte[] signatureBuffer = ss.CreateSignatureContents(converter);

                        if (signatureBuffer != null)
                        {
                            // A shorter result is zero-padded to ContentsLength, so the hex text
                            // is twice ContentsLength characters long. A longer result is written
                            // unchanged.
                            if (signatureBuffer.Length < ss.ContentsLength)
                            {
                                //Padding is needed if the signature is shorter than allocated space
                                byte[] paddedSignatureBuffer = new byte[ss.ContentsLength];
                                Array.Copy(signatureBuffer, paddedSignatureBuffer, signatureBuffer.Length);
                                signatureBuffer = paddedSignatureBuffer;
                            }

                            string signatureHex = PdfStreamLiteralValue.ToHexString(signatureBuffer);
                            // The hex text is written starting at ContentsOffset.
                            long tmp = stream.Seek(byteRangeOffset, SeekOrigin.Begin);
                            byte[] signatureHexBuffer = WinAnsiEncoding.Instance.GetBytes(signatureHex);
                            stream.Write(signatureHexBuffer, 0, signatureHexBuffer.Length);
                        }
                    }
                }
            }
        }
        #endregion

        #region DocumentSignings

        /// <summary>
        /// Certifies the document using the specified signature and specifies the changes are allowed without invalidating the certification.
        /// </summary>
        /// <param name="signatureField">Signature field that contains the certificate signature.</param>
        /// <param name="allowedChanges">Changes allowed without invalidating the certification.</param>
        public void CertifyDocument(PdfSignatureField signatureField, PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            // Fails before anything is changed when the field has no signature.
            if (signatureField.Signature == null)
            {
                throw new ArgumentException("The signature field does not include a valid signature.");
            }

            (signatureField.Signature as PdfDigitalSignature).PrepareDocMdpDictionary(allowedChanges);

            // InitDocument removes any Perms entry found at load, so Perms holds only
            // certifications made through this method.
            PdfCosDictionary perms = pdfFile.Catalog[PdfNames.Perms] as PdfCosDictionary;
            if (perms == null)
            {
                perms = new PdfCosDictionary();
                pdfFile.Catalog[PdfNames.Perms] = perms;
            }

            // DocMDP points at the signature's own dictionary, which has just received its DocMDP
            // preparation for allowedChanges.
            perms[PdfNames.DocMDP] = signatureField.Signature.InternalSignatureDictionary;
        }
        #endregion

        #endregion

        #region Private Fixed
        #region AA
        /// <summary>
        /// Writes or removes one trigger in the catalog's AA dictionary. A non-null action creates
        /// AA on demand and stores the action dictionary under member. Null removes only that key,
        /// and the whole AA entry goes once it is empty.
        /// </summary>
        private void SetAA(PdfCosName member, PdfAction value)
        {
            if (value != null)
            {
                PdfCosDictionary aa = pdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;
                if (aa == null)
                {
                    aa = new PdfCosDictionary();
                    pdfFile.Catalog[PdfNames.AA] = aa;
                }
                aa[member] = value.CosAction;
            }
            else
            {
                PdfCosDictionary aa = pdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;
                if (aa != null)
                {
                    aa[member] = null;
                    if (aa.Count == 0)
                    {
                        pdfFile.Catalog[PdfNames.AA] = null;
                    }
                }
            }
        }
        #endregion

        #region Pages
        /// <summary>
        /// Each page prepares itself for writing; nothing happens when pages were not loaded.
        /// </summary>
        internal void FlushPages()
        {
            if (pages != null)
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    Pages[i].PrepareForSave();
                }
            }
        }
        #endregion

        #region PdfForm
        /// <summary>
        /// Detaches each top-level field dictionary from any Parent entry and merges each field's
        /// DR resources into the form's DR. The merged result is stored back even when no field has
        /// resources.
        /// </summary>
        private void FlushForm()
        {
            if (form != null)
            {
                PdfCosDictionary formRes = form.CosDictionary[PdfNames.DR] as PdfCosDictionary;
                if (form != null)
                {
                    PdfCosArray fields = form.CosDictionary[PdfNames.Fields] as PdfCosArray;
                    if (fields != null)
                    {
                        for (int i = 0; i < fields.Length; i++)
                        {
                            PdfCosDictionary field = fields[i] as PdfCosDictionary;
                            if (field != null)
                            {
                                // Removing Parent would otherwise change the field's
                                // MayContainReferences flag, so the flag is saved first and
                                // restored afterwards.
                                bool fFS = field.MayContainReferences;
                                field[PdfNames.Parent] = null;
                                field.MayContainReferences = fFS;

                                PdfCosDictionary fieldRes = field[PdfNames.DR] as PdfCosDictionary;
                                if (fieldRes != null)
                                {
                                    // Resources accumulate across fields, each merge starting from
                                    // the result of the previous one.
                                    formRes = PageHelper.MergeResources(formRes, fieldRes);
                                }
                            }
                        }
                    }
                    form.CosDictionary[PdfNames.DR] = formRes;
                }
            }
        }
        #endregion

        #region JavaScript
        /// <summary>
        /// Writes the JavaScript name tree only when there are blocks, creating the Names and
        /// JavaScript dictionaries on demand. An empty or null collection leaves the catalog as
        /// loaded.
        /// </summary>
        private void FlushCatalogJavaScriptBlocks()
        {
            if (javaScriptBlocks != null)
            {
                if (javaScriptBlocks.Count > 0)
                {
                    PdfCosDictionary names = pdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        pdfFile.Catalog[PdfNames.Names] = names;
                    }

                    PdfCosDictionary javascript = names[PdfNames.JavaScript] as PdfCosDictionary;
                    if (javascript == null)
                    {
                        javascript = new PdfCosDictionaryContainer();
                        names[PdfNames.JavaScript] = javascript;
                    }

                    // Sorting comes first because a PDF name tree's Names array must be in key
                    // order.
                    javaScriptBlocks.SortByName();
                    javascript[PdfNames.Names] = javaScriptBlocks.NamesArray;
                }
            }
        }
        #endregion

        #region NamedDestinations
        /// <summary>
        /// Writes the named destinations as a flat name tree when there are any, creating the Names
        /// and Dests dictionaries on demand.
        /// </summary>
        private void FlushNamedDestinations()
        {
            if (destinations != null)
            {
                if (destinations.Count > 0)
                {
                    PdfCosDictionary names = pdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        pdfFile.Catalog[PdfNames.Names] = names;
                    }

                    PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
                    if (dests == null)
                    {
                        dests = new PdfCosDictionaryContainer();
                        names[PdfNames.Dests] = dests;
                    }

                    destinations.Sort();
                    dests[PdfNames.Names] = destinations.Names;
                    // Kids is removed so the tree consists of the single sorted Names array
                    // written above.
                    dests[PdfNames.Kids] = null;
                }
            }
        }
        #endregion

        #region Catalog      
        /// <summary>
        /// Writes the attachments into the EmbeddedFiles name tree, sorted by name, when the
        /// collection is not empty; otherwise the catalog is left as loaded.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            if (fileAttachments != null)
            {
                if (fileAttachments.Count > 0)
                {
                    PdfCosDictionary names = pdfFile.Catalog[PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        pdfFile.Catalog[PdfNames.Names] = names;
                    }

                    PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (embeddedFiles == null)
                    {
                        embeddedFiles = new PdfCosDictionaryContainer();
                        names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    }

                    fileAttachments.SortByName();
                    embeddedFiles[PdfNames.Names] = fileAttachments.NamesArray;
                }
            }
        }

        #endregion

        #region Outlines
        /// <summary>
        /// Handles the outline root that LoadOutlines creates for documents that had none. That
        /// root carries a private marker key, which is always removed here, and the whole root is
        /// dropped when no top-level item was added.
        /// </summary>
        private void FlushOutlines()
        {
            PdfCosDictionary outlines = pdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines != null)
            {
                if (outlines["/Source:MIVOZA.Pdf"] != null)//we created this outline, so delete empty objects.
                {
                    // The catalog's MayContainReferences flag is saved and restored around the
                    // edits so they do not change it.
                    bool ovrEd = pdfFile.Catalog.MayContainReferences;

                    if (Outline.Count == 0)
                    {
                        pdfFile.Catalog[PdfNames.Outlines] = null;
                    }
                    outlines["/Source:MIVOZA.Pdf"] = null;
                    pdfFile.Catalog.MayContainReferences = ovrEd;
                }
            }
        }
        #endregion

        #region PageLabelingRanges
        /// <summary>
        /// Removes PageLabels when no labelling ranges remain, restoring the catalog's
        /// MayContainReferences flag afterwards. It relies on InitDocument having created the
        /// collection.
        /// </summary>
        private void FlushPageMetadata()
        {
            if (pageLabelingRanges.Count == 0)
            {
                bool catalogOverwriteEditing = pdfFile.Catalog.MayContainReferences;
                pdfFile.Catalog[PdfNames.PageLabels] = null;
                pdfFile.Catalog.MayContainReferences = catalogOverwriteEditing;
            }
        }
        #endregion

        #region DocumentInformation
        /// <summary>
        /// The XMP metadata is rebuilt from the document information only when both exist, keeping
        /// the two in step at each save.
        /// </summary>
        private void FlushDocumentInformation()
        {
            if (xmpMetadata != null)
            {
                if (documentInformation != null)
                {
                    xmpMetadata.Rebuild(documentInformation);
                }
            }
        }
        #endregion

        #region OptionalContentProperties

        /// <summary>
        /// Rebuilds the default optional content configuration from the groups. Each group is added
        /// to the ON or OFF list by its default state, and to the locked list when locked. Order is
        /// set from the display tree. When there are no groups or no properties, OCProperties is
        /// removed and the catalog's MayContainReferences flag restored.
        /// </summary>
        private void FlushCatalogForm()
        {
            bool catalogOverwriteEditing = pdfFile.Catalog.MayContainReferences;
            if (optionalContentProperties != null)
            {
                if (optionalContentProperties.CosOCGList.Count > 0)
                {
                    // D, F and P collect the groups whose view, export or print state differs from
                    // its default; each non-empty list becomes one usage application entry.
                    PdfCosArray D = new PdfCosArray();
                    PdfCosArray F = new PdfCosArray();
                    PdfCosArray P = new PdfCosArray();

                    for (int i = 0; i < optionalContentProperties.CosOCGList.Count; i++)
                    {
                        if (optionalContentProperties.CosOCGList[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
                        {
                            optionalContentProperties.DefaultONList.Add(optionalContentProperties.CosOCGList[i]);
                        }
                        else if (optionalContentProperties.CosOCGList[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
                        {
                            optionalContentProperties.DefaultOFFList.Add(optionalContentProperties.CosOCGList[i]);
                        }

                        if (optionalContentProperties.CosOCGList[i].Locked)
                        {
                            optionalContentProperties.LockedList.Add(optionalContentProperties.CosOCGList[i]);
                        }

                        if (optionalContentProperties.CosOCGList[i].VisibilityState != PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                        {
                            D.Add(optionalContentProperties.CosOCGList[i].CosOCG);
                        }

                        if (optionalContentProperties.CosOCGList[i].PrintState != PdfOptionalContentGroupPrintState.PrintWhenVisible)
                        {
                            P.Add(optionalContentProperties.CosOCGList[i].CosOCG);
                        }

                        if (optionalContentProperties.CosOCGList[i].ExportState != PdfOptionalContentGroupExportState.ExportWhenVisible)
                        {
                            F.Add(optionalContentProperties.CosOCGList[i].CosOCG);
                        }
                    }

                    // This assumes the properties dictionary already has a D entry.
                    PdfCosDictionary _D = optionalContentProperties.CosOCPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
                    _D[PdfNames.Order] = optionalContentProperties.DisplayTree.Nodes.ToCosArray();

                    PdfCosArray usageApplicationArray = null;

                    // The AS array is created only when at least one group has a non-default visibility, print
                    // or export state.
                    if (D.Length > 0 || P.Length > 0 || F.Length > 0)
                    {
                        usageApplicationArray = new PdfCosArray();
                        _D[PdfNames.AS] = usageApplicationArray;
                    }

                    if (D.Length > 0)
                    {
                        PdfCosArray CAView = new PdfCosArray();
                        CAView.Add(PdfNames.View);
                        PdfCosDictionary usageApplicationView = new PdfCosDictionary();
                        usageApplicationView[PdfNames.Event] = PdfNames.View;
                        usageApplicationView[PdfNames.OCGs] = D;
                        usageApplicationView[PdfNames.Category] = CAView;
                        usageApplicationArray.Add(usageApplicationView);
                    }

                    if (P.Length > 0)
                    {
                        PdfCosArray CAPrint = new PdfCosArray();
                        CAPrint.Add(PdfNames.Print);
                        PdfCosDictionary usageApplicationPrint = new PdfCosDictionary();
                        usageApplicationPrint[PdfNames.Event] = PdfNames.Print;
                        usageApplicationPrint[PdfNames.OCGs] = P;
                        usageApplicationPrint[PdfNames.Category] = CAPrint;
                        usageApplicationArray.Add(usageApplicationPrint);
                    }

                    if (F.Length > 0)
                    {
                        PdfCosArray CAExport = new PdfCosArray();
                        CAExport.Add(PdfNames.Export);
                        PdfCosDictionary usageApplicationExport = new PdfCosDictionary();
                        usageApplicationExport[PdfNames.Event] = PdfNames.Export;
                        usageApplicationExport[PdfNames.OCGs] = F;
                        usageApplicationExport[PdfNames.Category] = CAExport;
                        usageApplicationArray.Add(usageApplicationExport);
                    }
                    // Returning here leaves OCProperties in place and skips restoring the catalog
                    // flag.
                    return;
                }
            }
            pdfFile.Catalog[PdfNames.OCProperties] = null;
            pdfFile.Catalog.MayContainReferences = catalogOverwriteEditing;
        }

        #endregion

        #region InitDocument
        /// <summary>
        /// Builds every part of the document from the file's catalog. loadedFeatures chooses which
        /// parts are loaded, and all of them are loaded when it is null. The order matters: pages
        /// come before form fields, link annotations, named destinations and optional content,
        /// because those look pages up. It ends by choosing xrefCount and copying the
        /// cross-reference objects into xrefEntries.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);

            securityHandler = file.SecurityHandler;
            dictToStructElemMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            PdfDocumentFeatures featuresToUse = loadedFeatures ?? new PdfDocumentFeatures(true);
            // Any loaded Perms entry is dropped, so only CertifyDocument can put one back.
            file.Catalog[PdfNames.Perms] = null;

            if (featuresToUse.EnablePages)
            {
                // The page collection receives the graphics, annotation and form field switches,
                // so those parts follow the same feature choice.
                pages = new PdfPageCollection(this, featuresToUse.EnablePageGraphics, featuresToUse.EnablePageAnnotations, featuresToUse.EnableDocumentFormFields);
            }

            LoadExtension();

            if (featuresToUse.EnableDocumentOutline)
            {
                LoadOutlines();
            }

            // The form needs pages for its widgets, so it is loaded only when both features are
            // on.
            if (featuresToUse.EnablePages && featuresToUse.EnableDocumentFormFields)
            {
                LoadForm(file.Catalog);
            }

            if (featuresToUse.EnablePages)
            {
                if (featuresToUse.EnablePageAnnotations)
                {
                    // Link targets can be matched only once both pages and their annotations
                    // exist.
                    LoadFixedPageLinkAnnotations();
                }
            }

            if (featuresToUse.EnableDocumentFileAttachments)
            {
                LoadFileAttachments();
            }

            if (featuresToUse.EnableDocumentNamedDestinations)
            {
                LoadDestinations();
            }

            if (featuresToUse.EnableDocumentJavaScriptBlocks)
            {
                LoadJavaScriptBlocks();
            }

            // These parts are loaded whatever features were chosen.
            LoadPageLabelingRanges();
            LoadActions();
            LoadOutputIntents();
            LoadOCProperties();
            LoadDocumentInformation();

            PdfCosDictionary docSecurityStore = pdfFile.Catalog[PdfNames.DSS] as PdfCosDictionary;
            if (docSecurityStore != null)
            {
                documentSecurityStore = new PdfDocumentSecurityStore(docSecurityStore);
            }

            // Cleared once loading has finished; later Flush methods save and restore this flag
            // around their catalog edits.
            pdfFile.Catalog.MayContainReferences = false;
            xrefCount = 1;

            if (loadedFeatures != null)
            {
                // With explicit features the reader's object count is used, and Save and BeginSave
                // pass it to the incremental writers.
                xrefCount = pdfFile.Reader.ObjectCount;
            }

            if (pdfFile.Reader != null)
            {
                xrefEntries = new PdfCosObject[pdfFile.Reader.CrossReferenceTable.Length];

                // Slots whose cross-reference entry is null stay null and are read from the file
                // on demand.
                for (int i = 0; i < xrefEntries.Length; i++)
                {
                    if (pdfFile.Reader.CrossReferenceTable[i] != null)
                    {
                        xrefEntries[i] = pdfFile.Reader.CrossReferenceTable[i].ReferencedObject;
                    }
                }
            }
        }
        #endregion

        #region VersionExtension

        /// <summary>
        /// Only the ADBE developer entry is turned into a PdfVersionExtension; other developer
        /// entries stay untouched in the catalog.
        /// </summary>
        private void LoadExtension()
        {
            PdfCosDictionary extensions = pdfFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
            if (extensions != null)
            {
                PdfCosDictionary extension = extensions[PdfNames.ADBE] as PdfCosDictionary;
                if (extension != null)
                {
                    this.extension = new PdfVersionExtension(extension);
                }
            }
        }

        #endregion

        #region LinkAnnotations
        /// <summary>
        /// Loads each page's annotations and binds page-based link targets to page objects. A GoTo
        /// action with a non-named destination, and a link's own direct destination, are matched by
        /// page dictionary through IndexOfPageDictionary. Unmatched targets keep no Page.
        /// </summary>
        private void LoadFixedPageLinkAnnotations()
        {
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].LoadAnnotations();
                PdfAnnotationCollection annots = pages[i].Annotations;

                for (int n = 0; n < annots.Count; n++)
                {
                    PdfLinkAnnotation link = annots[n] as PdfLinkAnnotation;
                    if (link != null)
                    {
                        PdfGoToAction goTo = link.Action as PdfGoToAction;

                        // Once a GoTo action has been handled, continue skips the link's own
                        // destination for that annotation.
                        if (goTo != null && goTo.Destination != null && goTo.Destination.Type != PdfDestinationType.NamedDestination)
                        {
                            PdfCosDictionary pageDic = goTo.Destination.CosArray[0] as PdfCosDictionary;
                            if (pageDic == null) continue;

                            // -1 means the dictionary belongs to no page of this document; a
                            // larger index is also skipped.
                            int pg = Pages.IndexOfPageDictionary(pageDic);
                            if (pg == -1) continue;
                            if (pg >= Pages.Count) continue;
                            (goTo.Destination as PdfPageDirectDestination).Page = pages[pg];
                            continue;
                        }

                        PdfPageDirectDestination pageDestination = link.Destination as PdfPageDirectDestination;
                        if (pageDestination != null)
                        {
                            PdfCosDictionary pageDic = pageDestination.CosArray[0] as PdfCosDictionary;
                            if (pageDic != null)
                            {
                                int indexOfPage = Pages.IndexOfPageDictionary(pageDic);
                                if (indexOfPage != -1)
                                {
                                    if (indexOfPage < Pages.Count)
                                    {
                                        pageDestination.Page = pages[indexOfPage];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region PdfOutline
        /// <summary>
        /// Creates the root outline collection and loads the item chain from Outlines.First. A
        /// document without an outline gets an empty root dictionary with Count 0 and the private
        /// marker key, so FlushOutlines can remove it if it stays empty.
        /// </summary>
        private void LoadOutlines()
        {
            outline = new PdfOutlineItemCollection(null);
            outline.Document = this;

            PdfCosDictionary outlines = pdfFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines != null)
            {
                PdfCosDictionary first = outlines[PdfNames.First] as PdfCosDictionary;
                Dictionary<PdfCosDictionary, PdfCosDictionary> parented = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
                LoadOutlines(first, outline, parented);
                outlines.MayContainReferences = false;
            }
            else
            {
                outlines = new PdfCosDictionaryContainer();
                outlines[PdfNames.Type] = PdfNames.Outlines;
                outlines[PdfNames.Count] = new PdfCosNumber(0);
                outlines["/Source:MIVOZA.Pdf"] = new PdfCosBoolean(true);//this is to know which outline we created so we can delete if there are no outline items.
                outlines.MayContainReferences = false;
                pdfFile.Catalog[PdfNames.Outlines] = outlines;
            }
        }

        /// <summary>
        /// Loads one sibling chain, adding an item to outlineItemCollection for each dictionary and
        /// recursing into its First child. Cycles are cut by two maps: parented holds the
        /// dictionaries already entered on the path from the root, and nparented the siblings
        /// already seen in this chain. Example: if A's Next is B and B's Next is A, the chain stops
        /// after B because A is already in parented.
        /// </summary>
        private void LoadOutlines(PdfCosDictionary outlinesItemDictionary, PdfOutlineItemCollection outlineItemCollection, Dictionary<PdfCosDictionary, PdfCosDictionary> parented)
        {
            if (outlinesItemDictionary != null)
            {
                // A chain whose first item is already on the current path is not loaded again.
                if (parented.ContainsKey(outlinesItemDictionary))
                {
                    return;
                }
                parented[outlinesItemDictionary] = outlinesItemDictionary;
            }

            Dictionary<PdfCosDictionary, PdfCosDictionary> nparented = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            // CountFrozen stays true while items are added, and is set back to false after a chain
            // that ends normally.
            outlineItemCollection.CountFrozen = true;
            while (outlinesItemDictionary != null)
            {
                PdfCosDictionary next = outlinesItemDictionary[PdfNames.Next] as PdfCosDictionary;

                PdfOutlineItem outlineItem = new PdfOutlineItem(outlinesItemDictionary);
                outlineItemCollection.Add(outlineItem);

                if (outlineItemCollection.Owner != null)
                {
                    outlineItemCollection.Owner.CosDictionary.MayContainReferences = false;
                }

                // A direct destination is bound to the page whose dictionary is the same object as
                // its first array entry, compared by reference.
                var pDestination = outlineItem.Destination as PdfPageDirectDestination;
                if (pDestination != null)
                {
                    var pageCosDictionary = pDestination.CosArray[0] as PdfCosDictionary;
                    if (pageCosDictionary != null)
                    {
                        for (int i = 0; i < pages.Count; i++)
                        {
                            if (pageCosDictionary == pages[i].ContentStreamContainer)
                            {
                                pDestination.Page = pages[i];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Items without a direct destination are checked for a GoTo action, and its
                    // direct destination is bound the same way.
                    var pGoToAction = outlineItem.Action as PdfGoToAction;
                    if (pGoToAction != null)
                    {
                        pDestination = pGoToAction.Destination as PdfPageDirectDestination;
                        if (pDestination != null)
                        {
                            var pageCosDictionary = pDestination.CosArray[0] as PdfCosDictionary;
                            if (pageCosDictionary != null)
                            {
                                for (int i = 0; i < pages.Count; i++)
                                {
                                    if (pageCosDictionary == pages[i].ContentStreamContainer)
                                    {
                                        pDestination.Page = pages[i];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Children are loaded depth-first before the walk moves to the next sibling.
                LoadOutlines(outlinesItemDictionary[PdfNames.First] as PdfCosDictionary, outlineItem.Items, parented);

                outlinesItemDictionary = next;
                outlineItem.CosDictionary.MayContainReferences = false;
                if (outlinesItemDictionary != null)
                {
                    // A next sibling already seen on the path or in this chain ends the chain.
                    if (parented.ContainsKey(outlinesItemDictionary) || nparented.ContainsKey(outlinesItemDictionary))
                    {
                        return;
                    }
                    nparented[outlinesItemDictionary] = outlinesItemDictionary;
                }
            }

            outlineItemCollection.CountFrozen = false;
            if (outlinesItemDictionary != null)
            {
                parented.Remove(outlinesItemDictionary);
            }
        }
        #endregion

        #region PdfForm
        /// <summary>
        /// The form wraps the catalog and loads its fields at once, and Save, EndSave and the
        /// signature methods later read them.
        /// </summary>
        private void LoadForm(PdfCosDictionary catalog)
        {
            form = new PdfForm(this, catalog);
            form.LoadFields();
        }
        #endregion

        #region LoadActions
        /// <summary>
        /// Builds the open action and the five document triggers from the catalog. A trigger whose
        /// action is not JavaScript yields null through the as cast, even though its dictionary
        /// stays in AA.
        /// </summary>
        private void LoadActions()
        {
            PdfCosDictionary OpenAction = pdfFile.Catalog[PdfNames.OpenAction] as PdfCosDictionary;
            if (OpenAction != null)
            {
                openAction = PdfAction.CreateAction(OpenAction);
            }

            PdfCosDictionary AA = pdfFile.Catalog[PdfNames.AA] as PdfCosDictionary;
            if (AA != null)
            {
                PdfCosDictionary WC = AA[PdfNames.WC] as PdfCosDictionary;
                if (WC != null)
                {
                    beforeCloseAction = PdfAction.CreateAction(WC) as PdfJavaScriptAction;
                }

                PdfCosDictionary WS = AA[PdfNames.WS] as PdfCosDictionary;
                if (WS != null)
                {
                    beforeSaveAction = PdfAction.CreateAction(WS) as PdfJavaScriptAction;
                }

                PdfCosDictionary DS = AA[PdfNames.DS] as PdfCosDictionary;
                if (DS != null)
                {
                    afterSaveAction = PdfAction.CreateAction(DS) as PdfJavaScriptAction;
                }

                PdfCosDictionary WP = AA[PdfNames.WP] as PdfCosDictionary;
                if (WP != null)
                {
                    beforePrintAction = PdfAction.CreateAction(WP) as PdfJavaScriptAction;
                }

                PdfCosDictionary DP = AA[PdfNames.DP] as PdfCosDictionary;
                if (DP != null)
                {
                    afterPrintAction = PdfAction.CreateAction(DP) as PdfJavaScriptAction;
                }
            }
        }
        #endregion

        #region LoadDocumentInformation
        /// <summary>
        /// Wraps the Info dictionary, viewer preferences and XMP stream when each is present; a
        /// Metadata entry that is not a stream is ignored.
        /// </summary>
        private void LoadDocumentInformation()
        {
            if (pdfFile.Info != null)
            {
                documentInformation = new PdfDocumentInformation(pdfFile.Info);
            }

            PdfCosDictionary cosViewerPreferences = pdfFile.Catalog[PdfNames.ViewerPreferences] as PdfCosDictionary;
            if (cosViewerPreferences != null)
            {
                viewerPref = new PdfViewerPreferences(cosViewerPreferences);
            }

            PdfCosStream meta = pdfFile.Catalog[PdfNames.Metadata] as PdfCosStream;
            if (meta != null)
            {
                xmpMetadata = new PdfXmpMetadata(meta);
            }
        }
        #endregion

        #region LoadJavaScriptBlocks
        private void LoadJavaScriptBlocks()
        {
            // The collection reads its blocks from the catalog.
            javaScriptBlocks = new PdfJavaScriptBlockCollection(pdfFile.Catalog);
        }
        #endregion

        #region LoadDestinations
        /// <summary>
        /// Loads the named destinations and binds each direct destination to its page object.
        /// </summary>
        private void LoadDestinations()
        {
            destinations = new PdfNamedDestinationCollection(pdfFile.Catalog, false);

            for (int i = 0; i < destinations.Count; i++)
            {
                PdfPageDirectDestination pageDestination = destinations[i].Destination as PdfPageDirectDestination;

                if (pageDestination != null)
                {
                    PdfCosDictionaryContainer pageContainer = pageDestination.CosArray[0] as PdfCosDictionaryContainer;
                    if (pageContainer != null)
                    {
                        // The page index comes from the page's object number in the loaded file.
                        // Destinations to pages that cannot be found keep no Page.
                        int indexInPages = pdfFile.Reader.GetPageIndex(pageContainer.CreatedFlag);
                        if (indexInPages >= 0)
                        {
                            pageDestination.Page = Pages[indexInPages];
                        }
                    }
                }
            }
        }
        #endregion

        #region LoadFileAttachments
        private void LoadFileAttachments()
        {
            // The catalog's AF entry is replaced by an empty array before the collection is built,
            // so any loaded AF array is dropped.
            pdfFile.Catalog["/AF"] = new PdfCosArray();
            fileAttachments = new PdfDocumentFileAttachmentCollection(pdfFile.Catalog);
        }
        #endregion

        #region LoadOutputIntents
        private void LoadOutputIntents()
        {
            PdfCosArray outputIntentCosArray = pdfFile.Catalog[PdfNames.OutputIntents] as PdfCosArray;
            if (outputIntentCosArray != null)
            {
                outputIntents = new PdfOutputIntentCollection(outputIntentCosArray);
            }
        }
        #endregion

        #region LoadOCProperties
        /// <summary>
        /// Wraps OCProperties and, for each page whose resources carry a Properties dictionary,
        /// registers the groups listed there under their resource keys. Only dictionaries of type
        /// /OCG that match a known group are registered.
        /// </summary>
        private void LoadOCProperties()
        {
            PdfCosDictionary ocproperties = pdfFile.Catalog[PdfNames.OCProperties] as PdfCosDictionary;

            if (ocproperties != null)
            {
                optionalContentProperties = new PdfOptionalContentProperties(ocproperties);
                for (int i = 0; pages != null && i < pages.Count; i++)
                {
                    PdfCosDictionary resources = pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
                        if (properties != null)
                        {
                            // ItemInsertionAllowed is on while groups already in the page resources are
                            // registered, and off again afterwards.
                            pages[i].OptionalContentGroups.ItemInsertionAllowed = true;
                            // ItemInsertionAllowed is true only while the page's existing resource
                            // entries are copied in.
                            foreach (string key in properties.Keys)
                            {
                                PdfCosDictionary ocgDictionary = properties[key] as PdfCosDictionary;
                                if (ocgDictionary != null)
                                {
                                    if (ocgDictionary.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
                                    {
                                        PdfOptionalContentGroup ocg = optionalContentProperties.CosOCGList.GetOptionalContentGroupForCosObject(ocgDictionary);
                                        if (ocg != null)
                                        {
                                            pages[i].OptionalContentGroups.AddKeyedOptionalContentGroup(key, ocg);
                                        }
                                    }
                                }
                            }
                            pages[i].OptionalContentGroups.ItemInsertionAllowed = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region LoadPageLabelingRanges
        private void LoadPageLabelingRanges()
        {
            // Created for every document, empty when the catalog has no PageLabels;
            // FlushPageMetadata relies on it being non-null.
            pageLabelingRanges = new PdfPageLabelingRangeCollection(pdfFile.Catalog);
        }
        #endregion

        #endregion
    }
}
