/*
 * Loads, edits, merges and saves a PDF document built from an empty file, a file path, a stream or
 * an existing PdfFile. Every constructor ends in InitDocument, which reads the dictionary behind
 * SaveQueue into typed fields in a fixed order and then caches the file's COS objects. Simple
 * property setters write straight into that dictionary. Collections such as JavaScript blocks,
 * named destinations, attachments, outline and optional content are written back only when a save
 * runs the Update* helpers. A save runs through Save, or through BeginSave followed by EndSave,
 * and both end by patching signature byte ranges and digests into the written output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.DigitalSignatures;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Standards;

namespace MivaFen
{
    /// <summary>
    /// Holds typed views over the SaveQueue dictionary: pages, outline, form, name-tree
    /// collections, actions and viewer settings. The private fields below are filled by
    /// InitDocument and its Load* helpers, and the Update* helpers read them back while saving.
    /// </summary>
    public class PdfFixedDocument : PdfDocument
    {
        /// <summary>
        /// Created by BeginSave through DisconnectNetwork and read by EndSave and BuildAssembly. It
        /// stays null until BeginSave runs, so EndSave needs BeginSave to have been called first.
        /// </summary>
        private Wpf.ComponentTable saveContext;
        /// <summary>
        /// Holds the features given when loading from a file name or a stream, and is null for a
        /// new document or one built from a PdfFile. Whether it is null picks the write path in
        /// both Save overloads and the object number base in InitDocument.
        /// </summary>
        private PdfDocumentFeatures loadedFeatures;
        /// <summary>
        /// Set to 1 when loadedFeatures is null, otherwise to CopyDevice.CloneView of the loaded
        /// file. It is passed to SortCommand and DisconnectNetwork when writing.
        /// </summary>
        private long objectNumberBase;
        /// <summary>
        /// Object cache indexed by object number, filled at the end of InitDocument from
        /// CopyDevice.SavePackage. Slots without an entry stay null, and GetCosObjectByNumber then
        /// fetches them from pdfFile.
        /// </summary>
        private PdfCosObject[] cosObjects;
        /// <summary>
        /// Created empty in InitDocument and exposed through SavePackage.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> structureElements;
        private PdfVersionExtension versionExtension;
        private PdfPageCollection pages;
        private PdfOutlineItemCollection outline;
        private PdfForm form;
        private PdfNamedDestinationCollection namedDestinations;
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        private PdfDocumentFileAttachmentCollection fileAttachments;
        private PdfOutputIntentCollection outputIntents;
        private PdfPageLabelingRangeCollection pageLabelingRanges;
        /// <summary>
        /// Null when SaveQueue has no OCProperties dictionary. InsertFile merges a source's display
        /// order only when this is non-null.
        /// </summary>
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfXmpMetadata xmpMetadata;
        private PdfAction openAction;
        private PdfJavaScriptAction beforeCloseAction;
        private PdfJavaScriptAction beforeSaveAction;
        private PdfJavaScriptAction afterSaveAction;
        private PdfJavaScriptAction beforePrintAction;
        private PdfJavaScriptAction afterPrintAction;
        private PdfDocumentInformation documentInformation;
        private PdfViewerPreferences viewerPreferences;
        private PdfStructureTree structureTree;
        private PdfMarkInformation markInformation;
        
        /// <summary>
        /// A new document: InitDocument runs on the inherited pdfFile field while loadedFeatures is
        /// null, so every feature is loaded and Save later takes the ResolveSolution path.
        /// </summary>
        public PdfFixedDocument()
        {
            this.InitDocument(this.pdfFile);
        }

        public PdfFixedDocument(string fileName) : this(fileName, null, null) { }

        public PdfFixedDocument(string fileName, PdfDocumentFeatures documentFeatures)
            : this(fileName, null, documentFeatures) { }

        public PdfFixedDocument(string fileName, string password) : this(fileName, password, null) { }

        public PdfFixedDocument(string fileName, string password, PdfDocumentFeatures documentFeatures)
        {
            // The file is opened read-only with FileShare.Read, so other readers may keep it open.
            // The using block closes it once PdfFile and InitDocument have run inside it.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.pdfFile = new PdfFile(stream, password, documentFeatures);

                // Assigned before InitDocument, which reads it to choose which parts to load and
                // where object numbering starts.
                this.loadedFeatures = documentFeatures;

                this.InitDocument(this.pdfFile);

                stream.Close();
            }
        }

        public PdfFixedDocument(Stream stream) : this(stream, null, null) { }

        public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures)
            : this(stream, null, documentFeatures) { }

        public PdfFixedDocument(Stream stream, string password) : this(stream, password, null) { }

        /// <summary>
        /// Unlike the file-name overload, this one does not close the caller's stream.
        /// </summary>
        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
        {
            this.pdfFile = new PdfFile(stream, password, documentFeatures);

            this.loadedFeatures = documentFeatures;

            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Wraps a PdfFile built elsewhere. loadedFeatures stays null, so all features are enabled
        /// and saving takes the full-write path.
        /// </summary>
        internal PdfFixedDocument(PdfFile file)
        {
            this.pdfFile = file;

            this.InitDocument(file);
        }

        /// <summary>
        /// The source file stays open and shared for reading only until the stream overload has
        /// finished merging it.
        /// </summary>
        public void AppendFile(string fileName)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.AppendFile(fileStream);
            }
        }

        /// <summary>
        /// Opens the file read-only and merges it through the stream overload, with pageIndex and
        /// outlineIndex passed through unchanged.
        /// </summary>
        public void InsertFile(int pageIndex, int outlineIndex, string fileName)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.InsertFile(pageIndex, outlineIndex, fileStream);
            }
        }

        public void AppendFile(Stream stream)
        {
            // Appending is an insertion after the last page and after the last top-level outline
            // item of this document.
            this.InsertFile(this.Pages.Count, this.Outline.Count, stream);
        }

        /// <summary>
        /// Merges a whole source PDF. Its pages go in at pageIndex and its top-level outline items
        /// at outlineIndex. Links and outline entries are rebound to pages of this document.
        /// JavaScript blocks and attachments are added under non-colliding names, and optional
        /// content order is merged when both sides have it.
        /// </summary>
        public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
        {
            //load source document
            PdfFile pdf = new PdfFile(stream);

            //insert pages
            PdfPage page = null;

            // A one-element array is reused for every page, so GenerateMenuItem is asked for one
            // page at a time and only element 0 of its result is kept.
            int[] pageNumbers = new int[1];

            for (int i = 0; i < pdf.PageCount; ++i)
            {
                //store pages in the documents collection
                pageNumbers[0] = i;

                page = pdf.GenerateMenuItem(pageNumbers, true)[0];

                // Source page i lands at pageIndex + i. For example, a 3-page source inserted at 2
                // fills positions 2, 3 and 4, and the old page 2 moves to 5.
                this.Pages.Insert(pageIndex + i, page);
            }

            //insert outline
            PdfOutlineItemCollection outlineItems = pdf.ExtractOutlines();

            //insert named destinations
            PdfNamedDestinationCollection namedDestinations = pdf.ExtractNamedDestinations(true);

            PdfPageNumberDestination pd;

            // Shifts the source's page-number destinations into this document's numbering, so page
            // 1 of a source inserted at 4 becomes 5. This collection only resolves links and
            // outline entries of the inserted pages below.
            for(int i=0; i< namedDestinations.Count; ++i)
            {
                pd = namedDestinations[i].Destination as PdfPageNumberDestination;

                if(pd != null)
                {
                    pd.PageNumber += pageIndex;
                }
            }

            // Has to run after the page loop, because it reads this.Pages at the new positions to
            // find the inserted annotations and the target pages.
            this.UpdateLinkDestinations(this, pageIndex, pdf.PageCount, namedDestinations);
            
            // Rewrites the extracted outline items before they are inserted, so they point at page
            // objects of this document instead of source page numbers or source names.
            this.UpdateOutlineDestinations(this, pageIndex, outlineItems, namedDestinations);
            
            // Item i goes to outlineIndex + i, which keeps the source order of the top-level
            // items.
            for (int i = 0; i < outlineItems.Count; ++i)
            {
                this.Outline.Insert(i + outlineIndex, outlineItems[i]);
            }
            
            PdfJavaScriptBlockCollection javaScriptBlocks = pdf.ExtractJavaScriptFragments();

            int k = 0;

            // Each source block is checked against this document's collection by name. On a
            // collision its name gets a suffix until it is free, and only then is the block added.
            for (int i = 0; i < javaScriptBlocks.Count; ++i)
            {
                k = 0;

                // Let s be the string from BatchBuildMethod(12643). If name N is taken, N becomes
                // N+s+0. Each further collision appends s plus the next counter, so suffixes pile
                // up: N+s+0, then N+s+0+s+1, then N+s+0+s+1+s+2.
                if (this.JavaScriptBlocks[javaScriptBlocks[i].Name] != null)
                {
                    //rename

                    javaScriptBlocks[i].Name += Wpf.MemoryInfo.BatchBuildMethod(12643) + k.ToString();

                    while (this.JavaScriptBlocks[javaScriptBlocks[i].Name] != null)
                    {
                        k++;

                        javaScriptBlocks[i].Name += Wpf.MemoryInfo.BatchBuildMethod(12643) + k.ToString();
                    }
                }

                this.JavaScriptBlocks.Add(javaScriptBlocks[i]);
            }

            PdfDocumentFileAttachmentCollection fileAttachments = pdf.ExtractFileAttachments();

            // Same renaming rule as for JavaScript blocks, keyed on AttachEmulator.Value: the
            // first suffix ends in 0 and later ones keep appending with a rising counter.
            for (int i = 0; i < fileAttachments.Count; ++i)
            {
                k = 0;

                if (this.FileAttachments[fileAttachments[i].AttachEmulator.Value] != null)
                {
                    //rename

                    fileAttachments[i].AttachEmulator.Value += Wpf.MemoryInfo.BatchBuildMethod(12643) + k.ToString();

                    while (this.FileAttachments[fileAttachments[i].AttachEmulator.Value] != null)
                    {
                        k++;

                        fileAttachments[i].AttachEmulator.Value += Wpf.MemoryInfo.BatchBuildMethod(12643) + k.ToString();
                    }
                }

                this.FileAttachments.Add(fileAttachments[i]);
            }

            // The source's Order array is read from D of CopyDevice.BatchBuildDomain. Nodes are
            // kept only for references that match a group already in this document, because
            // LoadDisplayTreeNodes searches this document's groups.
            if(this.optionalContentProperties != null)
            {
                if(pdf.CopyDevice.BatchBuildDomain != null)
                {
                    PdfCosDictionary d = pdf.CopyDevice.BatchBuildDomain[PdfNames.D] as PdfCosDictionary;

                    if(d != null)
                    {
                        PdfCosArray order = d[PdfNames.Order] as PdfCosArray;

                        if(order != null)
                        {
                            // A temporary root with a fixed name. Only its children move into this
                            // document's display tree; the root itself is dropped.
                            PdfOptionalContentDisplayTreeNode newNode = new PdfOptionalContentDisplayTreeNode(Wpf.MemoryInfo.BatchBuildMethod(12646));

                            this.LoadDisplayTreeNodes(newNode, order);

                            for(int i=0; i<newNode.Nodes.Count; ++i)
                            {
                                this.optionalContentProperties.DisplayTree.Nodes.Add(newNode.Nodes[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds display-tree nodes from an Order array. References become group nodes, strings
        /// become label nodes, and a nested array becomes children of the node created just before
        /// it, or of parentNode if none was created yet in this call.
        /// </summary>
        private void LoadDisplayTreeNodes(PdfOptionalContentDisplayTreeNode parentNode, PdfCosArray order)
        {
            PdfOptionalContentDisplayTreeNode newNode = parentNode;

            // Example: Order [ref 5, [ref 6], "x", ref 7] gives group node 5 with group node 6 as
            // its child, then label node "x" and group node 7 as siblings of node 5.
            for(int i=0; i < order.Length; ++i)
            {
                PdfCosIndirectReference ir = order[i] as PdfCosIndirectReference;

                if(ir != null)
                {
                    for(int k=0; k<this.optionalContentProperties.SelectActivator.Count; ++k)
                    {
                        // A reference matches a group whose container keeps the same original
                        // object number. Each matching group adds a node, and the last one added
                        // becomes the parent for a nested array that follows.
                        if ((this.optionalContentProperties.SelectActivator[k].GenerateIcon as PdfCosDictionaryContainer).OriginalObjectNumber == ir.ObjectNumber)
                        {
                            newNode = new PdfOptionalContentDisplayTreeNode(this.optionalContentProperties.SelectActivator[k]);
                            parentNode.Nodes.Add(newNode);
                        }
                    }
                }
                else
                {
                    PdfCosString s = order[i] as PdfCosString;

                    if(s != null)
                    {
                        newNode = new PdfOptionalContentDisplayTreeNode(s.Value);
                        parentNode.Nodes.Add(newNode);
                    }
                    else
                    {
                        PdfCosArray a = order[i] as PdfCosArray;

                        if(a != null)
                        {
                            this.LoadDisplayTreeNodes(newNode, a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the pageCount pages just inserted at pageIndex, rewrites link destinations and go-to
        /// action destinations. Named destinations are swapped for the already shifted destination
        /// of the same name. Page-number destinations become direct destinations on the page of
        /// document at the shifted index.
        /// </summary>
        private void UpdateLinkDestinations(PdfFixedDocument document, int pageIndex, int pageCount, PdfNamedDestinationCollection namedDestinations)
        {
            for (int x = 0; x < pageCount; ++x)
            {
                PdfAnnotationCollection annots = this.Pages[x + pageIndex].Annotations;

                for (int i = 0; i < annots.Count; ++i)
                {
                    PdfLinkAnnotation link = annots[i] as PdfLinkAnnotation;

                    if (link != null)
                    {
                        if(link.Destination != null)
                        {
                            if(link.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                // A name missing from the source's collection leaves the
                                // destination unchanged.
                                PdfNamedDestination namedDest = namedDestinations[(link.Destination as PdfNamedDestination).Name];

                                if (namedDest != null)
                                {
                                    link.Destination = namedDest.Destination;
                                }
                            }
                            else if(link.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                PdfPageNumberDestination pn = link.Destination as PdfPageNumberDestination;

                                // Copies the elements of pn.ConnectPath into a new array, which
                                // becomes the base of the direct destination.
                                PdfCosArray path = new PdfCosArray();

                                for (int k = 0; k < pn.ConnectPath.Length; ++k)
                                {
                                    path.Add(pn.ConnectPath[k]);
                                }

                                PdfPageDirectDestination dd = null;

                                // These page numbers were not shifted, so pageIndex is added here:
                                // page 1 of a source inserted at 3 targets Pages[4]. A target at
                                // or past Pages.Count sets the destination to null.
                                if (pageIndex + pn.PageNumber < document.Pages.Count)
                                {
                                    dd = new PdfPageDirectDestination(path);

                                    dd.Page = document.Pages[pageIndex + pn.PageNumber];
                                }

                                link.Destination = dd;
                            }
                        }
                        else
                        {
                            // A link without its own destination may carry a go-to action. That
                            // action's destination is rewritten by the same rules.
                            PdfGoToAction ga = link.Action as PdfGoToAction;

                            if(ga != null)
                            {
                                if(ga.Destination != null)
                                {
                                    if(ga.Destination.Type == PdfDestinationType.NamedDestination)
                                    {
                                        PdfNamedDestination namedDest = namedDestinations[(ga.Destination as PdfNamedDestination).Name];

                                        if (namedDest != null)
                                        {
                                            ga.Destination = namedDest.Destination;
                                        }
                                    }
                                    else if(ga.Destination.Type == PdfDestinationType.PageNumberDestination)
                                    {
                                        PdfPageNumberDestination pn = ga.Destination as PdfPageNumberDestination;

                                        PdfCosArray path = new PdfCosArray();

                                        for (int k = 0; k < pn.ConnectPath.Length; ++k)
                                        {
                                            path.Add(pn.ConnectPath[k]);
                                        }

                                        PdfPageDirectDestination dd = null;

                                        if (pageIndex + pn.PageNumber < document.Pages.Count)
                                        {
                                            dd = new PdfPageDirectDestination(path);

                                            dd.Page = document.Pages[pageIndex + pn.PageNumber];
                                        }

                                        ga.Destination = dd;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the link rewrite to outline items and to their go-to actions, then recurses into
        /// child items. Here the page index pageIndex + PageNumber is used directly with
        /// document.Pages.
        /// </summary>
        private void UpdateOutlineDestinations(PdfFixedDocument document, int pageIndex, PdfOutlineItemCollection outlineItems, PdfNamedDestinationCollection namedDestinations)
        {
            //enumerate items
            for (int i = 0; i < outlineItems.Count; ++i)
            {
                if (outlineItems[i].Destination != null)
                {
                    if (outlineItems[i].Destination.Type == PdfDestinationType.NamedDestination)
                    {
                        PdfNamedDestination namedDest = namedDestinations[(outlineItems[i].Destination as PdfNamedDestination).Name];

                        if (namedDest != null)
                        {
                            outlineItems[i].Destination = namedDest.Destination;
                        }
                    }
                    else if (outlineItems[i].Destination.Type == PdfDestinationType.PageNumberDestination)
                    {
                        PdfPageNumberDestination pn = outlineItems[i].Destination as PdfPageNumberDestination;

                        PdfCosArray path = new PdfCosArray();

                        for (int k = 0; k < pn.ConnectPath.Length; ++k)
                        {
                            path.Add(pn.ConnectPath[k]);
                        }

                        PdfPageDirectDestination dd = new PdfPageDirectDestination(path);

                        dd.Page = document.Pages[pageIndex + pn.PageNumber];

                        outlineItems[i].Destination = dd;
                    }
                }
                else
                {
                    PdfGoToAction ga = outlineItems[i].Action as PdfGoToAction;

                    if (ga != null && ga.Destination != null)
                    {
                        if (ga.Destination.Type == PdfDestinationType.NamedDestination)
                        {
                            PdfNamedDestination namedDest = namedDestinations[(ga.Destination as PdfNamedDestination).Name];

                            if (namedDest != null)
                            {
                                ga.Destination = namedDest.Destination;
                            }
                        }
                        else if (ga.Destination.Type == PdfDestinationType.PageNumberDestination)
                        {
                            PdfPageNumberDestination pn = ga.Destination as PdfPageNumberDestination;

                            PdfCosArray path = new PdfCosArray();

                            for (int k = 0; k < pn.ConnectPath.Length; ++k)
                            {
                                path.Add(pn.ConnectPath[k]);
                            }

                            PdfPageDirectDestination dd = new PdfPageDirectDestination(path);

                            dd.Page = document.Pages[pageIndex + pn.PageNumber];

                            ga.Destination = dd;
                        }
                    }
                }

                // Children come from the same source, so they use the same pageIndex and the same
                // name table.
                if (outlineItems[i].Items.Count > 0)
                {
                    this.UpdateOutlineDestinations(document, pageIndex, outlineItems[i].Items, namedDestinations);
                }
            }
        }

        /// <summary>
        /// For a document loaded with features, the existing file is opened with FileMode.Open and
        /// the stream is placed at its end before Save(Stream) writes. Any other document creates
        /// or truncates the file and writes through a BufferedStream of 8388608 bytes (8 × 1024 ×
        /// 1024).
        /// </summary>
        public override void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            FileMode fm = this.loadedFeatures == null ? FileMode.Create : FileMode.Open;

            using (FileStream fileStream = new FileStream(fileName, fm, FileAccess.ReadWrite, FileShare.Read))
            {
                if (this.loadedFeatures != null)
                {
                    long position = fileStream.Seek(0, SeekOrigin.End);

                    this.Save(fileStream, securityHandler, enableObjectCompression);

                    fileStream.Flush();

                    fileStream.Close();
                }
                else
                {
                    BufferedStream bufferedStream = new BufferedStream(fileStream, 8388608);

                    this.Save(bufferedStream, securityHandler, enableObjectCompression);

                    //required, buffered stream is destroyed later by using block
                    bufferedStream.Flush();

                    fileStream.Flush();
                }
            }
        }

        /// <summary>
        /// Returns the context made by BeginSave; null before BeginSave has run.
        /// </summary>
        internal Wpf.ComponentTable BuildAssembly
        {
            get { return this.saveContext; }
        }

        internal PdfDocumentFeatures OrderTeltanex
        {
            get { return this.loadedFeatures; }
        }

        internal Dictionary<PdfCosDictionary, PdfStructureElement> SavePackage
        {
            get { return this.structureElements; }
        }

        /// <summary>
        /// Reads the Version entry of SaveQueue. When it is missing or empty, it uses the prefix
        /// from BatchBuildMethod(202) followed by FindNetwork of the loaded file's CopyDevice.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;

                string vs = this.TestDisk.SaveQueue.GetKeyValueAsString(PdfNames.Version, "");

                if(vs == "")
                {
                    vs = Wpf.MemoryInfo.BatchBuildMethod(202) + this.pdfFile.CopyDevice.FindNetwork;
                }

                if(vs != null)
                {
                    // Only 4-character strings can match. The fourth character picks a case, and
                    // the full string must then equal that case's stored string; anything else
                    // yields Unknown. The '0' case checks two strings.
                    switch(vs.Length)
                    {
                        case 4:
                            switch(vs[3])
                            {
                                case '0':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1642)) { version = PdfVersion.Version10; }
                                    else if(vs == Wpf.MemoryInfo.BatchBuildMethod(12657)) { version = PdfVersion.Version20; }
                                    break;
                                case '1':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1651)) { version = PdfVersion.Version11; }
                                    break;
                                case '2':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1660)) { version = PdfVersion.Version12; }
                                    break;
                                case '3':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1669)) { version = PdfVersion.Version13; }
                                    break;
                                case '4':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1678)) { version = PdfVersion.Version14; }
                                    break;
                                case '5':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1687)) { version = PdfVersion.Version15; }
                                    break;
                                case '6':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1696)) { version = PdfVersion.Version16; }
                                    break;
                                case '7':
                                    if(vs == Wpf.MemoryInfo.BatchBuildMethod(1705)) { version = PdfVersion.Version17; }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }

                return version;
            }
            set
            {
                // Unknown has no stored form, so it throws ArgumentOutOfRangeException.
                if(value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(Wpf.MemoryInfo.BatchBuildMethod(1714), Wpf.MemoryInfo.BatchBuildMethod(1735));
                }

                // The start value is the Version14 string, so any enum value not listed below is
                // written as that version.
                string vs = Wpf.MemoryInfo.BatchBuildMethod(1678);

                switch(value)
                {
                    case PdfVersion.Version10:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1642);
                        break;
                    case PdfVersion.Version11:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1651);
                        break;
                    case PdfVersion.Version12:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1660);
                        break;
                    case PdfVersion.Version13:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1669);
                        break;
                    case PdfVersion.Version14:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1678);
                        break;
                    case PdfVersion.Version15:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1687);
                        break;
                    case PdfVersion.Version16:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1696);
                        break;
                    case PdfVersion.Version17:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(1705);
                        break;
                    case PdfVersion.Version20:
                        vs = Wpf.MemoryInfo.BatchBuildMethod(12657);
                        break;
                    default:
                        break;
                }

                // Stored as a name under Version. The getter reads this entry before falling back
                // to the file's own value.
                this.TestDisk.SaveQueue[PdfNames.Version] = new PdfCosName(vs);
            }
        }

        /// <summary>
        /// Reassigning the same instance does nothing. A non-null value goes into the Extensions
        /// dictionary, which is created if missing, under its ExtensionDeveloperID. A missing entry
        /// receives the extension's whole dictionary, while an existing one only gets
        /// ExtensionLevel and BaseVersion copied in. Null clears those two keys of the ADBE entry
        /// and leaves the rest of it.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get { return this.versionExtension; }
            set
            {
                if (this.versionExtension != value)
                {
                    this.versionExtension = value;

                    if (this.versionExtension != null)
                    {
                        PdfCosDictionary extension = this.TestDisk.SaveQueue[PdfNames.Extensions] as PdfCosDictionary;

                        if (extension == null)
                        {
                            extension = new PdfCosDictionary();

                            this.TestDisk.SaveQueue[PdfNames.Extensions] = extension;
                        }

                        PdfCosDictionary ext = extension[this.versionExtension.ExtensionDeveloperID] as PdfCosDictionary;

                        if (ext == null)
                        {
                            extension[this.versionExtension.ExtensionDeveloperID] = this.versionExtension.GenerateIcon;
                        }
                        else
                        {
                            ext[PdfNames.ExtensionLevel] = this.versionExtension.GenerateIcon[PdfNames.ExtensionLevel];

                            ext[PdfNames.BaseVersion] = this.versionExtension.GenerateIcon[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        PdfCosDictionary extension = this.TestDisk.SaveQueue[PdfNames.Extensions] as PdfCosDictionary;

                        if (extension != null)
                        {
                            PdfCosDictionary ext = extension[PdfNames.ADBE] as PdfCosDictionary;

                            if (ext != null)
                            {
                                ext[PdfNames.ExtensionLevel] = null;

                                ext[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        public PdfPageCollection Pages
        {
            get { return this.pages; }
        }

        public PdfOutlineItemCollection Outline
        {
            get { return this.outline; }
        }

        public PdfForm Form
        {
            get { return this.form; }
        }

        public PdfNamedDestinationCollection NamedDestinations
        {
            get { return this.namedDestinations; }
        }

        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get { return this.javaScriptBlocks; }
        }

        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get { return this.fileAttachments; }
        }

        /// <summary>
        /// The setter keeps the field and the OutputIntents entry in step. Null removes the entry.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return this.outputIntents; }
            set
            {
                this.outputIntents = value;

                if (this.outputIntents != null)
                {
                    this.pdfFile.SaveQueue[PdfNames.OutputIntents] = this.outputIntents.BatchBuildMethod;
                }
                else
                {
                    this.pdfFile.SaveQueue[PdfNames.OutputIntents] = null;
                }
            }
        }

        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get { return this.pageLabelingRanges; }
        }

        /// <summary>
        /// Setting this replaces the OCProperties entry, and UpdateOptionalContent rebuilds its D
        /// dictionary on every save.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get { return this.optionalContentProperties; }
            set
            {
                this.optionalContentProperties = value;

                if (this.optionalContentProperties != null)
                {
                    this.pdfFile.SaveQueue[PdfNames.OCProperties] = this.optionalContentProperties.CosOptionalContentCProperties;
                }
                else
                {
                    this.pdfFile.SaveQueue[PdfNames.OCProperties] = null;
                }
            }
        }

        /// <summary>
        /// Stores the metadata stream object under Metadata. Null removes that entry.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return this.xmpMetadata; }
            set
            {
                this.xmpMetadata = value;

                if (this.xmpMetadata != null)
                {
                    this.pdfFile.SaveQueue[PdfNames.Metadata] = this.xmpMetadata.ReplaceFile;
                }
                else
                {
                    this.pdfFile.SaveQueue[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Stores the action's COS dictionary under OpenAction. Null removes that entry.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return this.openAction; }
            set
            {
                this.openAction = value;

                if(this.openAction != null)
                {
                    this.TestDisk.SaveQueue[ PdfNames.OpenAction ] = this.openAction.CosAction;
                }
                else
                {
                    this.TestDisk.SaveQueue[ PdfNames.OpenAction ] = null;
                }
            }
        }

        /// <summary>
        /// Each of the five script actions is stored under its own key (WC, WS, DS, WP, DP) in the
        /// AA dictionary through SetAdditionalAction, which also handles removal.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get { return this.beforeCloseAction; }
            set
            {
                this.beforeCloseAction = value;

                this.SetAdditionalAction(PdfNames.WC, this.beforeCloseAction);
            }
        }

        public PdfJavaScriptAction BeforeSaveAction
        {
            get { return this.beforeSaveAction; }
            set
            {
                this.beforeSaveAction = value;

                this.SetAdditionalAction(PdfNames.WS, this.beforeSaveAction);
            }
        }

        public PdfJavaScriptAction AfterSaveAction
        {
            get { return this.afterSaveAction; }
            set
            {
                this.afterSaveAction = value;

                this.SetAdditionalAction(PdfNames.DS, this.afterSaveAction);
            }
        }

        public PdfJavaScriptAction BeforePrintAction
        {
            get { return this.beforePrintAction; }
            set
            {
                this.beforePrintAction = value;

                this.SetAdditionalAction(PdfNames.WP, this.beforePrintAction);
            }
        }

        public PdfJavaScriptAction AfterPrintAction
        {
            get { return this.afterPrintAction; }
            set
            {
                this.afterPrintAction = value;

                this.SetAdditionalAction(PdfNames.DP, this.afterPrintAction);
            }
        }

        /// <summary>
        /// Reassigning the same instance does nothing. A value becomes TestDisk.ToggleAspect. Null
        /// clears ToggleAspect and also removes the Metadata entry of SaveQueue, the entry the
        /// XmpMetadata setter writes.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get { return this.documentInformation; }
            set
            {
                if (this.documentInformation != value)
                {
                    this.documentInformation = value;

                    if (this.documentInformation != null)
                    {
                        this.TestDisk.ToggleAspect = this.documentInformation.BatchBuildMethod;
                    }
                    else
                    {
                        this.TestDisk.ToggleAspect = null;

                        //remove reference, since documentInformation class will be garbage collected
                        this.TestDisk.SaveQueue[PdfNames.Metadata] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reassigning the same instance does nothing. Null removes the ViewerPreferences entry.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return this.viewerPreferences; }
            set
            {
                if (this.viewerPreferences != value)
                {
                    this.viewerPreferences = value;

                    if (this.viewerPreferences != null)
                    {
                        this.TestDisk.SaveQueue[ PdfNames.ViewerPreferences ] = this.viewerPreferences.CosDictionary;
                    }
                    else
                    {
                        this.TestDisk.SaveQueue[ PdfNames.ViewerPreferences ] = null;
                    }
                }
            }
        }

        /// <summary>
        /// A missing PageMode reads as the same string as UseNone. An unrecognized string also
        /// gives UseNone.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;

                string dms = this.TestDisk.SaveQueue.GetKeyValueAsString(PdfNames.PageMode, Wpf.MemoryInfo.BatchBuildMethod(1819));

                if(dms == Wpf.MemoryInfo.BatchBuildMethod(1819)) { displayMode = PdfDisplayMode.UseNone; }
                else if (dms == Wpf.MemoryInfo.BatchBuildMethod(1836)) { displayMode = PdfDisplayMode.UseOutlines; }
                else if (dms == Wpf.MemoryInfo.BatchBuildMethod(1861)) { displayMode = PdfDisplayMode.UseThumbs; }
                else if (dms == Wpf.MemoryInfo.BatchBuildMethod(1882)) { displayMode = PdfDisplayMode.FullScreen; }
                else if (dms == Wpf.MemoryInfo.BatchBuildMethod(1905)) { displayMode = PdfDisplayMode.UseOC; }
                else if (dms == Wpf.MemoryInfo.BatchBuildMethod(1918)) { displayMode = PdfDisplayMode.UseAttachments; }
                
                return displayMode;
            }
            set
            {
                // The getter is checked first, so setting the current mode writes nothing.
                // Otherwise the stored name is the BatchBuildMethod(202) prefix plus the enum
                // member name, so renaming a member changes what is written.
                if (this.DisplayMode != value)
                {
                    this.TestDisk.SaveQueue[PdfNames.PageMode] = new PdfCosName(Wpf.MemoryInfo.BatchBuildMethod(202) + value.ToString());
                }
            }
        }

        /// <summary>
        /// A missing or unrecognized PageLayout reads as ReaderDefault.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                PdfPageLayout pageLayout = PdfPageLayout.ReaderDefault;

                string pls = this.TestDisk.SaveQueue.GetKeyValueAsString(PdfNames.PageLayout, "");

                if(pls == Wpf.MemoryInfo.BatchBuildMethod(12666)) { pageLayout = PdfPageLayout.SinglePage; }
                else if(pls == Wpf.MemoryInfo.BatchBuildMethod(12689)) { pageLayout = PdfPageLayout.OneColumn; }
                else if(pls == Wpf.MemoryInfo.BatchBuildMethod(12710)) { pageLayout = PdfPageLayout.TwoColumnLeft; }
                else if(pls == Wpf.MemoryInfo.BatchBuildMethod(12739)) { pageLayout = PdfPageLayout.TwoColumnRight; }
                else if(pls == Wpf.MemoryInfo.BatchBuildMethod(12770)) { pageLayout = PdfPageLayout.TwoPageLeft; }
                else if(pls == Wpf.MemoryInfo.BatchBuildMethod(12795)) { pageLayout = PdfPageLayout.TwoPageRight; }

                return pageLayout;
            }
            set
            {
                // Unknown calls BuildActivator with a fixed string instead of storing a name.
                // Every other value, ReaderDefault included, is stored as the prefix plus its enum
                // member name.
                if (value == PdfPageLayout.Unknown)
                {
                    this.TestDisk.SaveQueue.BuildActivator(Wpf.MemoryInfo.BatchBuildMethod(12822));
                }
                else
                {
                    this.TestDisk.SaveQueue[PdfNames.PageLayout] = new PdfCosName(Wpf.MemoryInfo.BatchBuildMethod(202) + value.ToString());
                }
            }
        }

        /// <summary>
        /// Built from StructTreeRoot on the first read and then cached, so later changes to that
        /// entry are not picked up. Both the getter and the setter set SelectAssistant to this
        /// document.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                if (this.structureTree == null)
                {
                    PdfCosDictionary structTreeRoot = this.TestDisk.SaveQueue[PdfNames.StructTreeRoot] as PdfCosDictionary;

                    if(structTreeRoot != null)
                    {
                        this.structureTree = new PdfStructureTree(structTreeRoot, this);

                        this.structureTree.SelectAssistant = this;
                    }
                }

                return this.structureTree;
            }
            set
            {
                this.structureTree = value;

                if(this.structureTree != null)
                {
                    this.TestDisk.SaveQueue[PdfNames.StructTreeRoot] = this.structureTree.CloseConnection;

                    this.structureTree.SelectAssistant = this;
                }
                else
                {
                    this.TestDisk.SaveQueue[PdfNames.StructTreeRoot] = null;
                }
            }
        }

        /// <summary>
        /// Stores the mark information dictionary under MarkInfo. Null removes that entry.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get { return this.markInformation; }
            set
            {
                this.markInformation = value;

                if(this.markInformation != null)
                {
                    this.TestDisk.SaveQueue[PdfNames.MarkInfo] = this.markInformation.BatchBuildMethod;
                }
                else
                {
                    this.TestDisk.SaveQueue[PdfNames.MarkInfo] = null;
                }
            }
        }
        /// <summary>
        /// Keeps AA as small as possible. It is created only when an action is set, and removed
        /// from SaveQueue when its Count is zero after an entry is set to null. For example,
        /// clearing WC when AA holds only WC leaves no AA entry.
        /// </summary>
        private void SetAdditionalAction(PdfCosName actionName, PdfAction action)
        {
            PdfCosDictionary aa;

            if (action != null)
            {
                aa = this.TestDisk.SaveQueue[PdfNames.AA] as PdfCosDictionary;

                if (aa == null)
                {
                    aa = new PdfCosDictionary();

                    this.TestDisk.SaveQueue[PdfNames.AA] = aa;
                }

                aa[actionName] = action.CosAction;
            }
            else
            {
                PdfCosDictionary aa0 = this.TestDisk.SaveQueue[PdfNames.AA] as PdfCosDictionary;

                if (aa0 != null)
                {
                    aa0[actionName] = null;

                    if(aa0.Count == 0)
                    {
                        this.TestDisk.SaveQueue[PdfNames.AA] = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Passes the session id to OrderView of every page. Save and EndSave call this after the
        /// write-back steps, and it is skipped when pages were never loaded.
        /// </summary>
        internal void DeleteDialog(int sessionId)
        {
            if (this.pages != null)
            {
                for (int i = 0; i < this.Pages.Count; ++i)
                {
                    this.Pages[i].OrderView(sessionId);
                }
            }
        }

        /// <summary>
        /// For each dictionary in the form's Fields array, removes Parent and restores the field's
        /// BatchBuildDomain flag, so that this write alone leaves the flag as it was. Each field's
        /// own DR is combined with the form's DR through ControlStack.SelectActivator. The result
        /// is then written back as the form's DR.
        /// </summary>
        private void UpdateFormFields()
        {
            if (this.Form != null)
            {
                PdfCosDictionary dr = this.Form.CosDictionary[PdfNames.DR] as PdfCosDictionary;

                //get fields
                if (this.Form != null)
                {
                    PdfCosArray fields = this.Form.CosDictionary[PdfNames.Fields] as PdfCosArray;

                    if (fields != null)
                    {
                        for (int i = 0; i < fields.Length; ++i)
                        {
                            PdfCosDictionary field = fields[i] as PdfCosDictionary;

                            if (field != null)
                            {
                                bool updated = field.BatchBuildDomain;

                                field[PdfNames.Parent] = null;

                                field.BatchBuildDomain = updated;

                                PdfCosDictionary localdr = field[PdfNames.DR] as PdfCosDictionary;

                                if (localdr != null)
                                {
                                    dr = Wpf.ControlStack.SelectActivator(dr, localdr);
                                }
                            }
                        }
                    }

                    //update DR
                    this.Form.CosDictionary[PdfNames.DR] = dr;
                }
            }
        }

        /// <summary>
        /// With blocks present, Names and its JavaScript entry are created when missing, LoadDisk
        /// prepares the collection, and its array goes under Names of that entry. With no blocks,
        /// the JavaScript entry is removed, and Names too once no keys remain.
        /// </summary>
        private void UpdateJavaScriptBlocks()
        {
            //javascript
            if (this.javaScriptBlocks != null && this.javaScriptBlocks.Count > 0)
            {
                PdfCosDictionary names = this.pdfFile.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();

                    this.pdfFile.SaveQueue[PdfNames.Names] = names;
                }

                PdfCosDictionary d = names[PdfNames.JavaScript] as PdfCosDictionary;

                if (d == null)
                {
                    d = new PdfCosDictionaryContainer();

                    names[PdfNames.JavaScript] = d;
                }

                this.javaScriptBlocks.LoadDisk();

                d[PdfNames.Names] = this.javaScriptBlocks.BatchBuildMethod;
            }
            else
            {
                PdfCosDictionary names = this.TestDisk.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.JavaScript] = null;

                    if(names.Count == 0)
                    {
                        this.TestDisk.SaveQueue[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the Dests entry. After SelectActivator prepares the collection, its
        /// array is stored under Names and Kids is removed, so the destinations are held only in
        /// that array.
        /// </summary>
        private void UpdateNamedDestinations()
        {
            //named destinations
            if (this.namedDestinations != null && this.namedDestinations.Count > 0)
            {
                PdfCosDictionary names = this.pdfFile.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();

                    this.pdfFile.SaveQueue[PdfNames.Names] = names;
                }

                PdfCosDictionary d = names[PdfNames.Dests] as PdfCosDictionary;

                if (d == null)
                {
                    d = new PdfCosDictionaryContainer();

                    names[PdfNames.Dests] = d;
                }

                this.namedDestinations.SelectActivator();

                d[PdfNames.Names] = this.namedDestinations.AttachEmulator;
                d[PdfNames.Kids] = null;
            }
            else
            {
                PdfCosDictionary names = this.TestDisk.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.Dests] = null;

                    if(names.Count == 0)
                    {
                        this.TestDisk.SaveQueue[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for EmbeddedFiles. ConnectPath prepares the collection and GenerateIcon
        /// supplies the array written under Names.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            //file attachments
            if (this.fileAttachments != null && this.fileAttachments.Count > 0)
            {
                PdfCosDictionary names = this.TestDisk.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();

                    this.TestDisk.SaveQueue[PdfNames.Names] = names;
                }

                PdfCosDictionary d = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (d == null)
                {
                    d = new PdfCosDictionaryContainer();

                    names[PdfNames.EmbeddedFiles] = d;
                }

                this.fileAttachments.ConnectPath();

                d[PdfNames.Names] = this.fileAttachments.GenerateIcon;
            }
            else
            {
                PdfCosDictionary names = this.TestDisk.SaveQueue[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.EmbeddedFiles] = null;

                    if(names.Count == 0)
                    {
                        this.TestDisk.SaveQueue[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// The key from BatchBuildMethod(12845) is the marker LoadOutline puts on an Outlines
        /// dictionary it created itself. When the marker is present and the outline is still empty,
        /// the Outlines entry is dropped. The marker is removed before writing, and the SaveQueue
        /// flag is restored afterwards. A loaded Outlines dictionary has no marker and is left
        /// alone.
        /// </summary>
        private void UpdateOutline()
        {
            PdfCosDictionary outlines = this.pdfFile.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines != null)
            {
                if (outlines[Wpf.MemoryInfo.BatchBuildMethod(12845)] != null)
                {
                    bool updated = this.pdfFile.SaveQueue.BatchBuildDomain;

                    if (this.Outline.Count == 0)
                    {
                        //must remove reference to primary toc record

                        this.pdfFile.SaveQueue[PdfNames.Outlines] = null;
                    }

                    outlines[Wpf.MemoryInfo.BatchBuildMethod(12845)] = null;

                    this.pdfFile.SaveQueue.BatchBuildDomain = updated;
                }
            }
        }

        /// <summary>
        /// With no labeling ranges, PageLabels is removed while the SaveQueue flag is kept as it
        /// was. The collection is created in InitDocument, so it is not null here.
        /// </summary>
        private void UpdatePageLabels()
        {
            if(this.pageLabelingRanges.Count == 0)
            {
                bool updated = this.pdfFile.SaveQueue.BatchBuildDomain;

                this.TestDisk.SaveQueue[PdfNames.PageLabels] = null;

                this.pdfFile.SaveQueue.BatchBuildDomain = updated;
            }
        }

        /// <summary>
        /// Hands the document information to the XMP metadata only when both exist.
        /// </summary>
        private void UpdateXmpMetadata()
        {
            if (this.xmpMetadata != null)
            {
                if (this.documentInformation != null)
                {
                    this.xmpMetadata.ToggleAspect(this.documentInformation);
                }
            }
        }

        /// <summary>
        /// Rebuilds D of OCProperties from the current groups. It fills the ON and OFF lists from
        /// DefaultState, adds locked groups, writes Order from the display tree, and writes an AS
        /// array with one usage entry for each event (View, Print, Export) that has at least one
        /// group. With no properties or no groups, OCProperties is removed and the SaveQueue flag
        /// restored.
        /// </summary>
        private void UpdateOptionalContent()
        {
            bool changed = this.pdfFile.SaveQueue.BatchBuildDomain;

            if (this.optionalContentProperties != null)
            {
                if (this.optionalContentProperties.SelectActivator.Count > 0)
                {
                    PdfCosArray view = new PdfCosArray();

                    PdfCosArray viewState = new PdfCosArray();

                    PdfCosArray export = new PdfCosArray();

                    // Both lists are cleared and refilled between IsInitialization true and false,
                    // so they mirror DefaultState at save time. A group that is neither On nor Off
                    // appears in neither list.
                    this.optionalContentProperties.CheckBuilder.Clear();

                    this.optionalContentProperties.CheckBuilder.IsInitialization = true;

                    this.optionalContentProperties.CloseConnection.Clear();

                    this.optionalContentProperties.CloseConnection.IsInitialization = true;

                    for (int i = 0; i < this.optionalContentProperties.SelectActivator.Count; ++i)
                    {
                        if (this.optionalContentProperties.SelectActivator[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
                        {
                            this.optionalContentProperties.CheckBuilder.Add(this.optionalContentProperties.SelectActivator[i]);
                        }
                        else if (this.optionalContentProperties.SelectActivator[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
                        {
                            this.optionalContentProperties.CloseConnection.Add(this.optionalContentProperties.SelectActivator[i]);
                        }

                        if (this.optionalContentProperties.SelectActivator[i].Locked)
                        {
                            this.optionalContentProperties.SelectAssistant.Add(this.optionalContentProperties.SelectActivator[i]);
                        }


                        // Example: group A with a visibility state and a print state, and group B
                        // with only an export state, give view [A], viewState [A] and export [B].
                        // AS then holds a View entry with [A], a Print entry with [A] and an
                        // Export entry with [B].
                        if (this.optionalContentProperties.SelectActivator[i].VisibilityState != PdfOptionalContentVisibilityState.None)
                        {
                            view.Add(this.optionalContentProperties.SelectActivator[i].GenerateIcon);
                        }

                        if (this.optionalContentProperties.SelectActivator[i].PrintState != PdfOptionalContentDocumentEvent.None)
                        {
                            viewState.Add(this.optionalContentProperties.SelectActivator[i].GenerateIcon);
                        }

                        if (this.optionalContentProperties.SelectActivator[i].ExportState != PdfOptionalContentDocumentEvent.None)
                        {
                            export.Add(this.optionalContentProperties.SelectActivator[i].GenerateIcon);
                        }
                    }

                    this.optionalContentProperties.CheckBuilder.IsInitialization = false;

                    this.optionalContentProperties.CloseConnection.IsInitialization = false;

                    PdfCosDictionary d = this.optionalContentProperties.CosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary;

                    d[PdfNames.Order] = this.optionalContentProperties.DisplayTree.Nodes.GenerateIcon();

                    PdfCosArray initCategory = null;

                    // AS is replaced only when at least one event list is non-empty. Otherwise an
                    // AS entry already in D keeps its old value.
                    if (view.Length > 0 || viewState.Length > 0 || export.Length > 0)
                    {
                        initCategory = new PdfCosArray();

                        d[PdfNames.AS] = initCategory;
                    }

                    if (view.Length > 0)
                    {
                        PdfCosArray cat = new PdfCosArray();

                        cat.Add(PdfNames.View);

                        PdfCosDictionary useView = new PdfCosDictionary();

                        useView[PdfNames.Event] = PdfNames.View;

                        useView[PdfNames.OCGs] = view;

                        useView[PdfNames.Category] = cat;

                        initCategory.Add(useView);
                    }

                    if (viewState.Length > 0)
                    {
                        PdfCosArray cat = new PdfCosArray();

                        cat.Add(PdfNames.Print);

                        PdfCosDictionary usePrint = new PdfCosDictionary();

                        usePrint[PdfNames.Event] = PdfNames.Print;

                        usePrint[PdfNames.OCGs] = viewState;

                        usePrint[PdfNames.Category] = cat;

                        initCategory.Add(usePrint);
                    }

                    if (export.Length > 0)
                    {
                        PdfCosArray cat = new PdfCosArray();

                        cat.Add(PdfNames.Export);

                        PdfCosDictionary useExport = new PdfCosDictionary();

                        useExport[PdfNames.Event] = PdfNames.Export;

                        useExport[PdfNames.OCGs] = export;

                        useExport[PdfNames.Category] = cat;

                        initCategory.Add(useExport);
                    }

                    // Returning here skips the removal below, so the SaveQueue flag restore
                    // applies only to the removal path.
                    return;
                }
            }

            //no optional content groups left, remove reference

            this.pdfFile.SaveQueue[PdfNames.OCProperties] = null;

            this.pdfFile.SaveQueue.BatchBuildDomain = changed;
        }

        /// <summary>
        /// Full save. A session id is drawn if none is set, pages and the structure tree are
        /// prepared, and each collection is written back into COS objects. Signature flags are then
        /// set, the security handler receives id1, the body is written, and signature placeholders
        /// are patched. The session id is reset to 0 at the end, so the next save draws a new one.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            if (this.sessionID == 0)
            {
                Random sessionRandom = this.pdfFile.EnableContext();

                this.sessionID = sessionRandom.Next();
            }

            for (int i = 0; i < this.pages.Count; ++i)
            {
                this.pages[i].ShowNode();
            }

            if (this.structureTree != null)
            {
                this.structureTree.GenerateMenuItem();
            }

            this.UpdateFormFields();

            this.UpdateOutline();

            this.UpdatePageLabels();

            this.UpdateJavaScriptBlocks();

            this.UpdateNamedDestinations();

            this.UpdateFileAttachments();

            this.UpdateOptionalContent();

            this.UpdateXmpMetadata();

            this.DeleteDialog(this.sessionID);

            // Flags and signature preparation happen before the body is written, so SigFlags is
            // already in the form dictionary when it is written.
            this.UpdateSignatureFlags();

            if (securityHandler != null)
            {
                securityHandler.ListActivator = this.id1;

                securityHandler.UncheckDirectory();
            }

            // A document loaded with features goes through SortCommand with objectNumberBase,
            // without the compression flag or the session id. Any other document goes through
            // ResolveSolution with both.
            if (this.loadedFeatures == null)
            {
                this.pdfFile.ResolveSolution(stream, this.id1, this.id2, securityHandler, enableObjectCompression, this.sessionID);
            }
            else
            {
                this.pdfFile.SortCommand(stream, this.id1, this.id2, securityHandler, this.objectNumberBase);
            }

            // Has to follow the body write. It takes the stream position at that moment as the end
            // of the signed range and seeks back to patch earlier offsets.
            this.WriteSignatures(stream);

            this.sessionID = 0;
        }

        public void BeginSave(Stream stream)
        {
            this.BeginSave(stream, (PdfSecurityHandler)null);
        }

        /// <summary>
        /// Starts a two-part save. It draws a session id, gives the security handler id1, and
        /// creates saveContext through DisconnectNetwork on the target stream. EndSave completes
        /// the save.
        /// </summary>
        public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
        {
            Random sessionRandom = this.pdfFile.EnableContext();

            this.sessionID = sessionRandom.Next();

            if (securityHandler != null)
            {
                securityHandler.ListActivator = this.id1;

                securityHandler.UncheckDirectory();
            }

            this.saveContext = this.pdfFile.DisconnectNetwork(stream, securityHandler, this.objectNumberBase, this.sessionID);
        }

        /// <summary>
        /// No security handler is passed on this path. The formatter is kept on saveContext as
        /// CheckBuilder, and EndSave calls it.
        /// </summary>
        public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
        {
            Random sessionRandom = this.pdfFile.EnableContext();

            this.sessionID = sessionRandom.Next();

            this.saveContext = this.pdfFile.DisconnectNetwork(stream, null, this.objectNumberBase, this.sessionID);

            this.saveContext.CheckBuilder = standardFormatter;
        }

        /// <summary>
        /// Completes a save begun by BeginSave. It runs the same write-back steps as Save(Stream),
        /// except page ShowNode and structure tree preparation. A formatter, when present, gets
        /// CloseConnection before the XMP update, then CheckBuilder(this, true) and CloseConnection
        /// again. After that it calls AddBookmark, flushes the output stream and patches signatures
        /// in it.
        /// </summary>
        public void EndSave()
        {
            this.UpdateFormFields();

            this.UpdateOutline();

            this.UpdatePageLabels();

            this.UpdateJavaScriptBlocks();

            this.UpdateNamedDestinations();

            this.UpdateFileAttachments();

            this.UpdateOptionalContent();

            if (this.saveContext.CheckBuilder != null)
            {
                this.saveContext.CheckBuilder.CloseConnection(this);
            }
            
            this.UpdateXmpMetadata();

            this.DeleteDialog(this.sessionID);

            this.UpdateSignatureFlags();

            if (this.saveContext.CheckBuilder != null)
            {
                this.saveContext.CheckBuilder.CheckBuilder(this, true);

                this.saveContext.CheckBuilder.CloseConnection(this);
            }

            this.pdfFile.AddBookmark(this.saveContext, this.id1, this.id2);

            // The stream is flushed first, so the bytes WriteSignatures seeks back to have already
            // been written.
            this.saveContext.SelectAssistant.Flush();

            this.WriteSignatures(this.saveContext.SelectAssistant);
        }

        /// <summary>
        /// Returns 0 when the cache was never built, which happens when the file had no CopyDevice.
        /// </summary>
        public int GetCosObjectCount()
        {
            int count = 0;

            if(this.cosObjects != null)
            {
                count = this.cosObjects.Length;
            }

            return count;
        }

        /// <summary>
        /// Returns the cached object for objectNumber. It reloads from pdfFile when the slot is
        /// empty, or when it holds a stream with PrintAspect set and loadStreamContent is true.
        /// Numbers at or past the cache length return null: with 10 slots, number 12 gives null
        /// without touching the file.
        /// </summary>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            PdfCosObject cosObject = null;

            if(objectNumber < this.cosObjects.Length)
            {
                cosObject = this.cosObjects[objectNumber];

                if (cosObject == null || (((cosObject as PdfCosStream) != null && (cosObject as PdfCosStream).PrintAspect) && loadStreamContent))
                {
                    cosObject = this.pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
                }
            }

            return cosObject;
        }

        public System.Collections.Generic.HashSet<PdfCosDictionary> GetDocumentFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            return Wpf.ReferenceInfo.ConnectTemplate(this, includeEmbeddedFont, includeNonEmbeddedFonts);
        }

        /// <summary>
        /// Order matters here. Pages are created first, because form, annotations, outline, named
        /// destinations and optional content all reach pages through Pages. Without loadedFeatures
        /// a PdfDocumentFeatures(true) instance is used. Perms is removed from SaveQueue on every
        /// load, and CertifyDocument recreates it.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);

            this.securityHandler = file.SecurityHandler;

            this.structureElements = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            PdfDocumentFeatures documentFeatures = this.loadedFeatures ?? new PdfDocumentFeatures(true);

            file.SaveQueue[PdfNames.Perms] = null;

            if (documentFeatures.EnablePages)
            {
                //document has pages
                this.pages = new PdfPageCollection(this, documentFeatures.EnablePageGraphics, documentFeatures.EnablePageAnnotations, documentFeatures.EnableDocumentFormFields);
            }

            // Read regardless of the feature switches. Only the ADBE entry of Extensions is
            // loaded.
            this.LoadVersionExtension();

            if (documentFeatures.EnableDocumentOutline)
            {
                this.LoadOutline();
            }

            if (documentFeatures.EnablePages)
            {
                if (documentFeatures.EnableDocumentFormFields)
                {
                    this.LoadForm(file.SaveQueue);
                }
            }

            if (documentFeatures.EnablePages)
            {
                if (documentFeatures.EnablePageAnnotations)
                {
                    this.LoadPageAnnotations();
                }
            }

            if (documentFeatures.EnableDocumentFileAttachments)
            {
                this.LoadFileAttachments();
            }

            if (documentFeatures.EnableDocumentNamedDestinations)
            {
                this.LoadNamedDestinations();
            }

            if (documentFeatures.EnableDocumentJavaScriptBlocks)
            {
                this.LoadJavaScriptBlocks();
            }

            this.LoadPageLabelingRanges();

            this.LoadActions();

            this.LoadOutputIntents();

            this.LoadOptionalContent();

            this.LoadDocumentProperties();

            PdfCosDictionary dss = this.pdfFile.SaveQueue[PdfNames.DSS] as PdfCosDictionary;

            if (dss != null)
            {
                this.documentSecurityStore = new MivaFen.DigitalSignatures.PdfDocumentSecurityStore(dss);
            }
            
            //set modified flag to false...
            this.pdfFile.SaveQueue.BatchBuildDomain = false;

            //update cache
            this.objectNumberBase = 1;

            // A document loaded with features continues from CloneView of the loaded file. Any
            // other document starts at 1.
            if (this.loadedFeatures != null)
            {
                this.objectNumberBase = this.pdfFile.CopyDevice.CloneView;
            }

            if (this.pdfFile.CopyDevice != null)
            {
                // Each non-null entry of SavePackage puts its ReferencedObject at the same index.
                // Entries that are null leave their slot null.
                this.cosObjects = new PdfCosObject[this.pdfFile.CopyDevice.SavePackage.Length];

                for (int i = 0; i < this.cosObjects.Length; ++i)
                {
                    if (this.pdfFile.CopyDevice.SavePackage[i] != null)
                    {
                        this.cosObjects[i] = this.pdfFile.CopyDevice.SavePackage[i].ReferencedObject;
                    }
                }
            }
        }

        private void LoadVersionExtension()
        {
            PdfCosDictionary extensions = this.TestDisk.SaveQueue[PdfNames.Extensions] as PdfCosDictionary;

            if (extensions != null)
            {
                PdfCosDictionary adbeExt = extensions[PdfNames.ADBE] as PdfCosDictionary;

                if (adbeExt != null)
                {
                    this.versionExtension = new PdfVersionExtension(adbeExt);
                }
            }
        }

        /// <summary>
        /// For each page, loads its annotations with ViewCommand and then binds direct link
        /// destinations to page objects. The first element of the destination array is mapped to an
        /// index with Pages.AttachEmulator, and -1 or an index past the end leaves the destination
        /// unbound. Walking every page makes this the costliest loading step.
        /// </summary>
        private void LoadPageAnnotations()
        {
            //read document - most expensive operation
            for (int i = 0; i < this.pages.Count; ++i)
            {
                this.pages[i].ViewCommand(this.pdfFile.CopyDevice);

                PdfAnnotationCollection annots = this.pages[i].Annotations;

                for (int k = 0; k < annots.Count; ++k)
                {
                    PdfLinkAnnotation link = annots[k] as PdfLinkAnnotation;

                    if (link != null)
                    {
                        PdfGoToAction ga = link.Action as PdfGoToAction;

                        //store direct destinations in new collection
                        if (ga != null)
                        {
                            if (ga.Destination != null)
                            {
                                // Any non-named destination of a go-to action is treated as a
                                // direct one. After it is bound, continue skips the
                                // link.Destination check for that link.
                                if (ga.Destination.Type != PdfDestinationType.NamedDestination)
                                {
                                    PdfCosDictionary pageReference = ga.Destination.ConnectPath[0] as PdfCosDictionary;

                                    if (pageReference != null)
                                    {
                                        int pageIndex = this.Pages.AttachEmulator(pageReference);

                                        if (pageIndex != -1 && pageIndex < this.Pages.Count)
                                        {
                                            (ga.Destination as PdfPageDirectDestination).Page = this.Pages[pageIndex];
                                        }
                                    }

                                    continue;
                                }
                            }
                        }

                        PdfPageDirectDestination pdd = link.Destination as PdfPageDirectDestination;

                        //store direct destinations in collection
                        if (pdd != null)
                        {
                            PdfCosDictionary pageReference = pdd.ConnectPath[0] as PdfCosDictionary;

                            if (pageReference != null)
                            {
                                int pageIndex = this.Pages.AttachEmulator(pageReference);

                                if (pageIndex != -1)
                                {
                                    if (pageIndex < this.Pages.Count)
                                    {
                                        pdd.Page = this.Pages[pageIndex];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the outline from the First item of Outlines. Without an Outlines entry, it
        /// creates one with Count 0 and the marker key from BatchBuildMethod(12845). UpdateOutline
        /// later removes that marker, and drops the whole entry if the outline is still empty.
        /// </summary>
        private void LoadOutline()
        {
            this.outline = new PdfOutlineItemCollection(null);
            this.outline.LoadDisk = this;

            PdfCosDictionary outlines = this.TestDisk.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines != null)
            {
                PdfCosDictionary firstItem = outlines[PdfNames.First] as PdfCosDictionary;

                Dictionary<PdfCosDictionary, PdfCosDictionary> outlineStore = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

                LoadOutlineItems(firstItem, this.outline, outlineStore);

                outlines.BatchBuildDomain = false;
            }
            else
            {
                outlines = new PdfCosDictionaryContainer();

                outlines[PdfNames.Type] = PdfNames.Outlines;

                outlines[PdfNames.Count] = new PdfCosNumber(0);

                outlines[Wpf.MemoryInfo.BatchBuildMethod(12845)] = new PdfCosBoolean(true);

                outlines.BatchBuildDomain = false;

                this.TestDisk.SaveQueue[PdfNames.Outlines] = outlines;
            }
        }

        /// <summary>
        /// Walks one sibling chain through Next and recurses into each item's First chain.
        /// visitedItems is shared by the whole walk and records the first item of every chain
        /// entered; newItems records the items reached by Next in this chain. Meeting an item
        /// already in either set ends the chain. Example: A.Next = B and B.Next = A loads A and B,
        /// then stops when A comes up again.
        /// </summary>
        private void LoadOutlineItems(PdfCosDictionary cosItem, PdfOutlineItemCollection items, Dictionary<PdfCosDictionary, PdfCosDictionary> visitedItems)
        {
            if (cosItem != null)
            {
                if (visitedItems.ContainsKey(cosItem))
                {
                    return;
                }

                visitedItems[cosItem] = cosItem;
            }

            Dictionary<PdfCosDictionary, PdfCosDictionary> newItems = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            // ConnectPath is true while items are added and set to false when the chain ends
            // without a cycle.
            items.ConnectPath = true;

            while (cosItem != null)
            {
                PdfCosDictionary next = cosItem[PdfNames.Next] as PdfCosDictionary;

                PdfOutlineItem item = new PdfOutlineItem(cosItem);

                items.Add(item);

                if (items.AttachEmulator != null)
                {
                    items.AttachEmulator.ConnectPath.BatchBuildDomain = false;
                }

                //resolve direct destination page

                PdfPageDirectDestination pdd = item.Destination as PdfPageDirectDestination;

                if (pdd != null)
                {
                    PdfCosDictionary pageReference = pdd.ConnectPath[0] as PdfCosDictionary;

                    if (pageReference != null)
                    {
                        // Pages are matched by reference equality with each page's
                        // ContentStreamContainer, scanning in order and taking the first match. An
                        // unmatched page leaves the destination unbound.
                        for (int k = 0; k < this.Pages.Count; ++k)
                        {
                            if (pageReference == this.Pages[k].ContentStreamContainer)
                            {
                                pdd.Page = this.Pages[k];

                                break;
                            }
                        }
                    }
                }
                else
                {
                    //resolve direct destination of go to action

                    PdfGoToAction ga = item.Action as PdfGoToAction;

                    if (ga != null)
                    {
                        pdd = ga.Destination as PdfPageDirectDestination;

                        if (pdd != null)
                        {
                            PdfCosDictionary pageReference = pdd.ConnectPath[0] as PdfCosDictionary;

                            if (pageReference != null)
                            {
                                for (int k = 0; k < this.Pages.Count; ++k)
                                {
                                    if (pageReference == this.Pages[k].ContentStreamContainer)
                                    {
                                        pdd.Page = this.Pages[k];

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                LoadOutlineItems(cosItem[PdfNames.First] as PdfCosDictionary, item.Items, visitedItems);

                cosItem = next;

                // Set to false after the item and its children have been built.
                item.ConnectPath.BatchBuildDomain = false;

                if (cosItem != null)
                {
                    //circular reference scenario
                    if (visitedItems.ContainsKey(cosItem) || newItems.ContainsKey(cosItem))
                    {
                        return;
                    }

                    newItems[cosItem] = cosItem;
                }
            }

            items.ConnectPath = false;
        }

        private void LoadForm(PdfCosDictionary catalog)
        {
            this.form = new PdfForm(this, catalog);

            this.form.GenerateMenuItem();
        }

        /// <summary>
        /// Reads OpenAction and the WC, WS, DS, WP and DP entries of AA. Because of the as cast, an
        /// AA entry whose action is not a PdfJavaScriptAction leaves its property null.
        /// </summary>
        private void LoadActions()
        {
            PdfCosDictionary openAction = this.TestDisk.SaveQueue[PdfNames.OpenAction] as PdfCosDictionary;

            if (openAction != null)
            {
                this.openAction = PdfAction.CreateAction(openAction);
            }

            PdfCosDictionary aa = this.TestDisk.SaveQueue[PdfNames.AA] as PdfCosDictionary;

            if (aa != null)
            {
                PdfCosDictionary willClose = aa[PdfNames.WC] as PdfCosDictionary;

                if (willClose != null)
                {
                    this.beforeCloseAction = PdfAction.CreateAction(willClose) as PdfJavaScriptAction;
                }

                PdfCosDictionary willSave = aa[PdfNames.WS] as PdfCosDictionary;

                if (willSave != null)
                {
                    this.beforeSaveAction = PdfAction.CreateAction(willSave) as PdfJavaScriptAction;
                }

                PdfCosDictionary didSave = aa[PdfNames.DS] as PdfCosDictionary;

                if (didSave != null)
                {
                    this.afterSaveAction = PdfAction.CreateAction(didSave) as PdfJavaScriptAction;
                }

                PdfCosDictionary willPrint = aa[PdfNames.WP] as PdfCosDictionary;

                if (willPrint != null)
                {
                    this.beforePrintAction = PdfAction.CreateAction(willPrint) as PdfJavaScriptAction;
                }

                PdfCosDictionary didPrint = aa[PdfNames.DP] as PdfCosDictionary;

                if (didPrint != null)
                {
                    this.afterPrintAction = PdfAction.CreateAction(didPrint) as PdfJavaScriptAction;
                }
            }
        }

        /// <summary>
        /// Document information comes from TestDisk.ToggleAspect. Metadata is loaded only when that
        /// entry is a stream, so an entry of another type leaves XmpMetadata null.
        /// </summary>
        private void LoadDocumentProperties()
        {
            if(this.TestDisk.ToggleAspect != null)
            {
                this.documentInformation = new PdfDocumentInformation(this.TestDisk.ToggleAspect);
            }

            PdfCosDictionary vp = this.TestDisk.SaveQueue[PdfNames.ViewerPreferences] as PdfCosDictionary;

            if(vp != null)
            {
                this.viewerPreferences = new PdfViewerPreferences(vp);
            }

            PdfCosStream metadata = this.TestDisk.SaveQueue[PdfNames.Metadata] as PdfCosStream;

            if(metadata != null)
            {
                this.xmpMetadata = new PdfXmpMetadata(metadata);
            }
        }

        private void LoadJavaScriptBlocks()
        {
            this.javaScriptBlocks = new PdfJavaScriptBlockCollection(this.pdfFile.SaveQueue);
        }

        /// <summary>
        /// The page index comes from CopyDevice.RemoveContext on the page container's QuoteSymbol.
        /// A negative result leaves the destination unbound.
        /// </summary>
        private void LoadNamedDestinations()
        {
            this.namedDestinations = new PdfNamedDestinationCollection(this.pdfFile.SaveQueue, false);

            for (int i = 0; i < this.namedDestinations.Count; ++i)
            {
                PdfPageDirectDestination destination = this.namedDestinations[i].Destination as PdfPageDirectDestination;

                if (destination != null)
                {
                    PdfCosDictionaryContainer pageReference = destination.ConnectPath[0] as PdfCosDictionaryContainer;

                    if (pageReference != null)
                    {
                        int index = this.pdfFile.CopyDevice.RemoveContext(pageReference.QuoteSymbol);

                        if (index >= 0)
                        {
                            destination.Page = this.Pages[index];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts an empty AF array into SaveQueue when none exists, before the collection is built
        /// on it.
        /// </summary>
        private void LoadFileAttachments()
        {
            if (this.pdfFile.SaveQueue[PdfNames.AF] == null)
            {
                this.pdfFile.SaveQueue[PdfNames.AF] = new PdfCosArray();
            }

            this.fileAttachments = new PdfDocumentFileAttachmentCollection(this.pdfFile.SaveQueue);
        }

        private void LoadOutputIntents()
        {
            PdfCosArray oi = this.TestDisk.SaveQueue[PdfNames.OutputIntents] as PdfCosArray;

            if(oi != null)
            {
                this.outputIntents = new PdfOutputIntentCollection(oi);
            }
        }

        /// <summary>
        /// After the properties are built, scans each page's Resources/Properties. Entries typed
        /// like BatchBuildMethod(12884) map to a known group. Entries typed like
        /// BatchBuildMethod(12893) become PdfOptionalContentSet objects listing their groups. Both
        /// kinds are registered under their resource key while AttachEmulator is true.
        /// </summary>
        private void LoadOptionalContent()
        {
            PdfCosDictionary ocp = this.pdfFile.SaveQueue[PdfNames.OCProperties] as PdfCosDictionary;

            if (ocp != null)
            {
                this.optionalContentProperties = new PdfOptionalContentProperties(ocp);

                for (int i = 0; i < this.pages.Count; ++i)
                {
                    PdfCosDictionary resources = this.pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                    if (resources != null)
                    {
                        PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;

                        if (properties != null)
                        {
                            this.pages[i].OptionalContentGroups.AttachEmulator = true;

                            //enumerate properties, add optional content groups and sets to the page collection

                            foreach (string key in properties.Keys)
                            {
                                PdfCosDictionary ocDictionary = properties[key] as PdfCosDictionary;

                                if (ocDictionary != null)
                                {
                                    string ocDictionaryType = ocDictionary.GetKeyValueAsString(PdfNames.Type, "");

                                    if (ocDictionaryType == Wpf.MemoryInfo.BatchBuildMethod(12884))
                                    {
                                        PdfOptionalContentGroup oc = this.optionalContentProperties.SelectActivator.GetOptionalContentGroupForCosObject(ocDictionary);

                                        if (oc != null)
                                        {
                                            this.pages[i].OptionalContentGroups.ConnectPath(key, oc);
                                        }
                                    }
                                    else if (ocDictionaryType == Wpf.MemoryInfo.BatchBuildMethod(12893))
                                    {
                                        PdfOptionalContentSet oc = new PdfOptionalContentSet(ocDictionary);

                                        // OCGs may be an array or a single dictionary; a single
                                        // dictionary is wrapped in a one-element array so both
                                        // forms share the loop below. Groups not found among the
                                        // document's groups are left out of the set.
                                        PdfCosArray ocgs = ocDictionary[PdfNames.OCGs] as PdfCosArray;

                                        if (ocgs == null)
                                        {
                                            PdfCosDictionary ocgsd = ocDictionary[PdfNames.OCGs] as PdfCosDictionary;

                                            if (ocgsd != null)
                                            {
                                                ocgs = new PdfCosArray();

                                                ocgs.Add(ocgsd);
                                            }
                                        }

                                        if (ocgs != null)
                                        {
                                            for (int g = 0; g < ocgs.Length; ++g)
                                            {
                                                PdfOptionalContentGroup ocg = this.optionalContentProperties.SelectActivator.GetOptionalContentGroupForCosObject(ocgs[g]);

                                                if (ocg != null)
                                                {
                                                    oc.OptionalContentGroups.Add(ocg);
                                                }
                                            }
                                        }

                                        this.pages[i].OptionalContentGroups.ConnectPath(key, oc);
                                    }
                                }
                            }

                            this.pages[i].OptionalContentGroups.AttachEmulator = false;
                        }
                    }
                }
            }
        }

        private void LoadPageLabelingRanges()
        {
            this.pageLabelingRanges = new PdfPageLabelingRangeCollection(this.pdfFile.SaveQueue);
        }

        /// <summary>
        /// For each signature field, sets bit 1 on the form's SigFlags value as returned by
        /// AddQueue. PdfDigitalSignature and PdfCustomDigitalSignature also set bit 2. Example: a
        /// stored 0 with one digital signature becomes 1 and then 1 | 2 = 3. A PdfDigitalSignature
        /// with a certificate, or one that is a PdfDocumentTimeStamp, then has CopyDevice and
        /// CloneDevice called.
        /// </summary>
        private void UpdateSignatureFlags()
        {
            if (this.Form == null)
            {
                return;
            }

            for(int i=0; i < this.Form.Fields.Count; ++i)
            {
                PdfSignatureField sgf = this.Form.Fields[i] as PdfSignatureField;

                if(sgf != null)
                {
                    int v = this.Form.CosDictionary.AddQueue(PdfNames.SigFlags, 0);

                    v |= 1; //signatures exist

                    this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(v);
                    
                    if(sgf.Signature is PdfDigitalSignature || sgf.Signature is PdfCustomDigitalSignature)
                    {
                        v |= 2; //append only

                        this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(v);
                    }

                    PdfDigitalSignature cmsds = sgf.Signature as PdfDigitalSignature;

                    if(cmsds != null && (cmsds.Certificate != null || sgf.Signature is PdfDocumentTimeStamp))
                    {
                        cmsds.CopyDevice();

                        cmsds.CloneDevice();
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the body is written, and position is where that write ended. For each field
        /// with a signature, it writes the byte-range text at ReplaceFile. Then, when the signature
        /// can be produced here, it writes the hex digest at the write position.
        /// </summary>
        private void WriteSignatures(Stream stream)
        {
            if(this.Form == null)
            {
                return;
            }

            long position = stream.Position;

            for(int i=0; i < this.Form.Fields.Count; ++i)
            {
                PdfSignatureField sgf = this.Form.Fields[i] as PdfSignatureField;

                if(sgf != null)
                {
                    if(sgf.Signature != null)
                    {
                        PdfBaseDigitalSignature bds = sgf.Signature;

                        long rangeETWritePosition = bds.CloseConnection;
                        long rangeInitPosition = bds.SelectAssistant;
                        // The range covers everything from SelectAssistant to position. For
                        // example, position 50000 and SelectAssistant 30000 give a length of
                        // 20000.
                        long rangeLength = position - rangeInitPosition;
                        long rangeETPosition = bds.ReplaceFile;
                        if (rangeETWritePosition > 0)
                        {
                            // The format string from BatchBuildMethod(12904) takes three
                            // arguments: the write position, the range start and the range length.
                            // InvariantCulture keeps the digits free of culture-specific
                            // formatting.
                            string initBytes2 = string.Format(CultureInfo.InvariantCulture, Wpf.MemoryInfo.BatchBuildMethod(12904), rangeETWritePosition, rangeInitPosition, rangeLength);

                            // Shorter text is padded with trailing spaces to 34 characters; longer
                            // text is written unchanged.
                            if (initBytes2.Length < 34)
                            {
                                initBytes2 = initBytes2.PadRight(34, ' ');
                            }

                            stream.Seek(rangeETPosition, SeekOrigin.Begin);

                            byte[] bffr = Wpf.DirectoryTable.ToggleSelection.SaveQueue(initBytes2);

                            // write signed byte field range
                            stream.Write(bffr, 0, bffr.Length);
                        }

                        var cmsds = sgf.Signature as PdfCmsDigitalSignature;

                        bool hasOnComputingSignature = cmsds != null && cmsds.OnComputeSignature != null;

                        // && binds tighter than ||. So this is true for a non-computed signature
                        // whose certificate has a private key or that has an OnComputeSignature
                        // handler. It is also true for any PdfDocumentTimeStamp or
                        // PdfCustomDigitalSignature, whatever its certificate.
                        if(!(bds is PdfComputedDigitalSignature) &&
                           (bds.Certificate != null && (bds.Certificate.HasPrivateKey || hasOnComputingSignature))
                           || sgf.Signature is PdfDocumentTimeStamp || sgf.Signature is PdfCustomDigitalSignature)
                        {
                            // The signing context gets the stream and the array {0, write
                            // position, range start, range length}, and is passed to GenerateIcon.
                            Wpf.MenuEditor signingContext = new Wpf.MenuEditor(stream, new long[]{0, rangeETWritePosition, rangeInitPosition, rangeLength});

                            byte[] digests = bds.GenerateIcon(signingContext);

                            if (digests != null)
                            {
                                // A result shorter than CheckBuilder bytes is padded with trailing
                                // zero bytes. For example, 6000 bytes with CheckBuilder 8192
                                // become 8192 bytes, of which the last 2192 are zero.
                                if (digests.Length < bds.CheckBuilder)
                                {
                                    byte[] npads = new byte[bds.CheckBuilder];

                                    Array.Copy(digests, npads, digests.Length);

                                    digests = npads;
                                }

                                string hexValue = Wpf.TextFileCollection.ConnectPath(digests);

                                stream.Seek(rangeETWritePosition, SeekOrigin.Begin);

                                byte[] byt3 = Wpf.DirectoryTable.ToggleSelection.SaveQueue(hexValue);

                                stream.Write(byt3, 0, byt3.Length);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException when the field has no signature. The signature is cast to
        /// PdfDigitalSignature and given allowedChanges. Its SelectActivator is then stored under
        /// DocMDP in Perms, which is created when missing, since InitDocument removes Perms on
        /// load.
        /// </summary>
        public void CertifyDocument(PdfSignatureField signatureField, PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            if (signatureField.Signature == null)
            {
                throw new ArgumentException(Wpf.MemoryInfo.BatchBuildMethod(12935));
            }

            PdfDigitalSignature cmsds = signatureField.Signature as PdfDigitalSignature;

            cmsds.HideDialog(allowedChanges);

            PdfCosDictionary perms = this.pdfFile.SaveQueue[PdfNames.Perms] as PdfCosDictionary;

            if (perms == null)
            {
                perms = new PdfCosDictionary();

                this.pdfFile.SaveQueue[PdfNames.Perms] = perms;
            }

            perms[PdfNames.DocMDP] = signatureField.Signature.SelectActivator;
        }
    }
}
