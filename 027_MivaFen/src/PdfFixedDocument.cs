/*
 * Loads, edits, merges and writes a PDF document by keeping typed collections (pages, outline,
 * form, named destinations, JavaScript blocks, attachments, optional content, actions and
 * metadata) in step with the DisableDevice dictionaries of the underlying PdfFile. Every
 * constructor ends in InitDocument, which builds these collections in a fixed order gated by
 * PdfDocumentFeatures and caches preloaded objects in the xref array. Property setters write
 * straight into the dictionaries. Collections are folded back into them only during Save or
 * EndSave, through the Update methods. Save does everything in one call, while BeginSave and
 * EndSave split the same work around the FunctionContext kept in saveContext.
 */
using System;
using MivaFen.Mono;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Core.Cos;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.DigitalSignatures;
using MivaFen.LogicalStructure;
using MivaFen.Standards;

namespace MivaFen
{
    /// <summary>
    /// Represents a PDF document.
    /// </summary>
    public class PdfFixedDocument : PdfDocument
    {
        /// <summary>
        /// Set only by the BeginSave overloads and read by EndSave, so EndSave needs a preceding
        /// BeginSave call; exposed internally through SaveMenu.
        /// </summary>
        private FunctionContext saveContext;
        /// <summary>
        /// Stays null unless a non-null value reaches a constructor with a features parameter.
        /// InitDocument then substitutes a full feature set, and both Save methods use null to
        /// choose the full-write path instead of the CleanDockingPane path.
        /// </summary>
        private PdfDocumentFeatures documentFeatures;
        /// <summary>
        /// Set by InitDocument to 1, or to pdfFile.CloneReference.UnregisterSymbol when
        /// documentFeatures is not null; handed to CleanDockingPane and EnableAssembly when saving.
        /// </summary>
        private long xrefCapacity;
        /// <summary>
        /// Indexed by object number and sized to CloneReference.HideQueue. Only objects preloaded
        /// at initialization are filled in; GetCosObjectByNumber fetches the rest from pdfFile
        /// without storing them here.
        /// </summary>
        private PdfCosObject[] xref;
        /// <summary>
        /// Created empty in InitDocument and handed out by reference through SplitSymbol.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> structureElements;
        /// <summary>
        /// Read from the ADBE entry of Extensions by LoadVersionExtension; the VersionExtension
        /// setter writes changes into the dictionary immediately.
        /// </summary>
        private PdfVersionExtension versionExtension;
        private PdfPageCollection pages;
        private PdfOutlineItemCollection documentOutline;
        private PdfForm form;
        /// <summary>
        /// Backs NamedDestinations; built by LoadNamedDestinations, null when the named-destination
        /// feature is off, and written into Names/Dests by UpdateNamedDestinations at save time.
        /// </summary>
        private PdfNamedDestinationCollection namedTryenations;
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        private PdfDocumentFileAttachmentCollection fileAttachments;
        private PdfOutputIntentCollection outputIntents;
        private PdfPageLabelingRangeCollection pageLabelingRanges;
        /// <summary>
        /// Null when the file has no OCProperties dictionary; InsertFile merges display trees only
        /// when it is set, and UpdateOptionalContent removes OCProperties when it is null or has no
        /// groups.
        /// </summary>
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfXmpMetadata xmpMetadata;
        private PdfAction openAction;
        /// <summary>
        /// The five JavaScript action fields are read from the AA dictionary under WC, WS, DS, WP
        /// and DP by LoadDocumentActions, and each setter writes back under the same key through
        /// UpdateDocumentActionState.
        /// </summary>
        private PdfJavaScriptAction beforeCloseAction;
        private PdfJavaScriptAction beforeSaveAction;
        private PdfJavaScriptAction afterSaveAction;
        private PdfJavaScriptAction beforePrintAction;
        private PdfJavaScriptAction afterPrintAction;
        private PdfDocumentInformation documentInformation;
        private PdfViewerPreferences viewerPreferences;
        /// <summary>
        /// Loaded lazily by the StructureTree getter rather than by InitDocument; Save calls
        /// CloneTextFile on it only once it has been loaded or assigned.
        /// </summary>
        private PdfStructureTree structureTree;
        private PdfMarkInformation markInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class.
        /// </summary>
        public PdfFixedDocument()
        {
            // Passes the pdfFile field of the base class, which this constructor does not assign;
            // documentFeatures stays null, so every feature loads and saving takes the full-write
            // path.
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using specified PDF file.
        /// </summary>
        /// <param name="fileName">The PDF file name to be loaded.</param>
        public PdfFixedDocument(string fileName)
            : this (fileName, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using specified PDF file with specified document features to be enabled.
        /// </summary>
        /// <param name="fileName">The PDF file name to be loaded.</param>
        /// <param name="documentFeatures">A value indicating which document features to be enabled.</param>
        public PdfFixedDocument(string fileName, PdfDocumentFeatures documentFeatures)
            : this (fileName, null, documentFeatures)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using specified PDF file with specified password.
        /// </summary>
        /// <param name="fileName">The PDF file name to be loaded.</param>
        /// <param name="password">A password string.</param>
        public PdfFixedDocument(string fileName, string password)
            : this (fileName, password, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using specified PDF file with specified password and document features to be enabled.
        /// </summary>
        /// <param name="fileName">The PDF file name to be loaded.</param>
        /// <param name="password">A password string.</param>
        /// <param name="documentFeatures">A value indicating which document features to be enabled.</param>
        public PdfFixedDocument(string fileName, string password, PdfDocumentFeatures documentFeatures)
        {
            // The file is opened read-only with FileShare.Read, so other readers may keep it open;
            // a missing file makes the FileStream constructor throw before anything is loaded.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                pdfFile = new PdfFile(stream, password, documentFeatures);
                // Assigned before InitDocument because InitDocument reads this field to pick the
                // features to load and to set xrefCapacity.
                this.documentFeatures = documentFeatures;
                InitDocument(pdfFile);
                stream.Close();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using PDF document stored in provided stream.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document.</param>
        public PdfFixedDocument(Stream stream)
            : this (stream, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using PDF document stored in provided stream with specified document features to be enabled.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document.</param>
        /// <param name="documentFeatures">A value indicating which document features to be enabled.</param>
        public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures)
            : this (stream, null, documentFeatures)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using PDF document stored in provided stream with specified password.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document.</param>
        /// <param name="password">A password string.</param>
        public PdfFixedDocument(Stream stream, string password)
            : this (stream, password, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFixedDocument"/> class using PDF document stored in provided stream with specified password and document features to be enabled.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document.</param>
        /// <param name="password">A password string.</param>
        /// <param name="documentFeatures">A value indicating which document features to be enabled.</param>
        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
        {
            // The caller keeps ownership of the stream: it is read here but neither closed nor
            // disposed.
            pdfFile = new PdfFile(stream, password, documentFeatures);
            // As with the file-name overload, the field must be set before InitDocument reads it.
            this.documentFeatures = documentFeatures;
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Wraps an already parsed PdfFile; documentFeatures stays null, so InitDocument loads
        /// every feature and Save takes the full-write path.
        /// </summary>
        internal PdfFixedDocument(PdfFile pdfFile)
        {
            this.pdfFile = pdfFile;
            InitDocument(pdfFile);
        }

        /// <overloads/>
        /// <summary>
        /// Appends PDF file to the current PDF document.
        /// </summary>
        /// <param name="fileName">The file name of PDF file to be appended.</param>
        public void AppendFile(string fileName)
        {
            // The source file stays open only for the duration of the append and is disposed when
            // AppendFile(Stream) returns.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                AppendFile(stream);
            }
        }

        /// <summary>
        /// Insert a PDF file to the current PDF document.
        /// </summary>
        /// <param name="pageIndex">A value specifying page insert position.</param>
        /// <param name="outlineIndex">A value specifying outline item insert position.</param>
        /// <param name="fileName">The file name of PDF file to be inserted.</param>
        public void InsertFile(int pageIndex, int outlineIndex, string fileName)
        {
            // Opens the source read-only and disposes it once InsertFile(int, int, Stream) has
            // finished copying pages and other data.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                InsertFile(pageIndex, outlineIndex, stream);
            }
        }

        /// <summary>
        /// Appends PDF file to the current PDF document.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document to be appended.</param>
        public void AppendFile(Stream stream)
        {
            // Using the current page and outline counts as insert positions places everything
            // after the existing content; a 10-page document receives the new pages at indexes 10
            // onward.
            InsertFile(Pages.Count, Outline.Count, stream);
        }

        /// <summary>
        /// Insert a PDF file to the current PDF document.
        /// </summary>
        /// <param name="stream">Stream that contains PDF document to be inserted.</param>
        /// <param name="pageIndex">A value specifying page insert position.</param>
        /// <param name="outlineIndex">A value specifying outline item insert position.</param>
        public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
        {
            //load fixed document to insert
            PdfFile insertPdfFile = new PdfFile(stream);
            // A one-element index array is reused, so each CloneTextFile call clones exactly one
            // page, inserted at pageIndex + i in source order; inserting a 3-page file at
            // pageIndex 2 fills positions 2, 3 and 4.
            PdfPage page = null;
            int[] indexes = new int[1];
            //insert pages
            for (int i = 0; i < insertPdfFile.PageCount; i++)
            {
                indexes[0] = i;
                page = insertPdfFile.CloneTextFile(indexes, true)[0];
                Pages.Insert(pageIndex + i, page);
            }

            // Outlines are extracted now but inserted only after UpdateInsertedOutlines has
            // retargeted them at the pages just inserted.
            PdfOutlineItemCollection outlines = insertPdfFile.ExtractOutlines();
            //named destinations
            PdfNamedDestinationCollection namedDestinations = insertPdfFile.ExtractNamedDestinations(true);
            // Page numbers in the inserted file count from its own first page, so each one is
            // shifted by pageIndex; with pageIndex 4 a destination to page 0 becomes page 4. These
            // destinations serve only to resolve the links and outlines below and are not added to
            // NamedDestinations.
            for (int i = 0; i < namedDestinations.Count; i++)
            {
                PdfPageNumberDestination destination = namedDestinations[i].Destination as PdfPageNumberDestination;
                if (destination != null)
                {
                    destination.PageNumber += pageIndex;
                }
            }

            //update link annotations of the inserted pages
            UpdateInsertedPageLinks(this, pageIndex, insertPdfFile.PageCount, namedDestinations);

            //update destinations of the inserted outline items
            UpdateInsertedOutlines(this, pageIndex, outlines, namedDestinations);

            // Top-level items keep their original order starting at outlineIndex; child items
            // travel with their parents.
            for (int i = 0; i < outlines.Count; i++)
            {
                Outline.Insert(i + outlineIndex, outlines[i]);
            }

            //javascripts
            PdfJavaScriptBlockCollection fragments = insertPdfFile.ExtractJavaScriptFragments();
            int count = 0;
            for (int i = 0; i < fragments.Count; i++)
            {
                // A clashing name gets the CloneDirectory(14261) string plus the counter appended.
                // While it is still taken, the counter rises and another separator plus counter is
                // appended to the already lengthened name: for name N and separator S, first N S
                // 0, then N S 0 S 1, and so on.
                count = 0;
                if (JavaScriptBlocks[fragments[i].Name] != null)
                {
                    fragments[i].Name += MivaFen.Mono.ClientSettings.CloneDirectory(14261) + count.ToString();
                    while (JavaScriptBlocks[fragments[i].Name] != null)
                    {
                        count++;
                        fragments[i].Name += MivaFen.Mono.ClientSettings.CloneDirectory(14261) + count.ToString();
                    }
                }
                // Every fragment is added, whether or not it was renamed.
                JavaScriptBlocks.Add(fragments[i]);
            }

            //file attachments
            PdfDocumentFileAttachmentCollection attachments = insertPdfFile.ExtractFileAttachments();
            for (int i = 0; i < attachments.Count; i++)
            {
                count = 0;
                // Attachments get the same collision renaming, keyed on DeployDatabase.Value,
                // before being added to FileAttachments.
                if (FileAttachments[attachments[i].DeployDatabase.Value] != null)
                {
                    attachments[i].DeployDatabase.Value += MivaFen.Mono.ClientSettings.CloneDirectory(14261) + count.ToString();
                    while (FileAttachments[attachments[i].DeployDatabase.Value] != null)
                    {
                        count++;
                        attachments[i].DeployDatabase.Value += MivaFen.Mono.ClientSettings.CloneDirectory(14261) + count.ToString();
                    }
                }
                FileAttachments.Add(attachments[i]);
            }

            // Display trees are merged only when this document already has optional content
            // properties and the inserted file's CloneReference.IncreasePackage dictionary holds a
            // D dictionary with an Order array.
            if (optionalContentProperties != null)
            {
                if (insertPdfFile.CloneReference.IncreasePackage != null)
                {
                    PdfCosDictionary optionsDictionary = insertPdfFile.CloneReference.IncreasePackage[PdfNames.D] as PdfCosDictionary;
                    if (optionsDictionary != null)
                    {
                        PdfCosArray optionsArray = optionsDictionary[PdfNames.Order] as PdfCosArray;
                        if (optionsArray != null)
                        {
                            //concatenate optional content display tree
                            PdfOptionalContentDisplayTreeNode optionNode = new PdfOptionalContentDisplayTreeNode(ClientSettings.CloneDirectory(14264));
                            // The temporary root only collects the nodes built from the Order
                            // array; its children are moved into this document's display tree, and
                            // the root itself never appears there.
                            AddDisplayTreeNodes(optionNode, optionsArray);
                            for (int i = 0; i < optionNode.Nodes.Count; i++)
                            {
                                optionalContentProperties.DisplayTree.Nodes.Add(optionNode.Nodes[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds display-tree nodes from an Order array under parentNode. Indirect references
        /// add a group node for each of this document's groups whose OriginalObjectNumber equals
        /// the reference's object number, and strings add label nodes. A nested array is placed
        /// under the most recently created node, or under parentNode if none was created yet; for
        /// [refA, [refB], "L"] with A and B matched, B lands under A and L under parentNode.
        /// </summary>
        private void AddDisplayTreeNodes(PdfOptionalContentDisplayTreeNode parentNode, PdfCosArray optionsArray)
        {
            PdfOptionalContentDisplayTreeNode node = parentNode;
            for (int i = 0; i < optionsArray.Length; i++)
            {
                PdfCosIndirectReference optionsReference = optionsArray[i] as PdfCosIndirectReference;
                if (optionsReference != null)
                {
                    // More than one group may share the object number; each match adds a node, and
                    // node ends as the last one added, which is where a following nested array
                    // attaches. A reference with no match adds nothing and leaves node unchanged.
                    for (int j = 0; j < optionalContentProperties.DisconnectFile.Count; j++)
                    {
                        if ((optionalContentProperties.DisconnectFile[j].Register as PdfCosDictionaryContainer).OriginalObjectNumber == optionsReference.ObjectNumber)
                        {
                            node = new PdfOptionalContentDisplayTreeNode(optionalContentProperties.DisconnectFile[j]);
                            parentNode.Nodes.Add(node);
                        }
                    }
                }
                else
                {
                    PdfCosString optionsString = optionsArray[i] as PdfCosString;
                    if (optionsString != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(optionsString.Value);
                        parentNode.Nodes.Add(node);
                    }
                    else
                    {
                        PdfCosArray optionsArray2 = optionsArray[i] as PdfCosArray;
                        if (optionsArray2 != null)
                        {
                            // Recursing with node rather than parentNode attaches the nested
                            // entries to the item that precedes the array in the Order sequence.
                            AddDisplayTreeNodes(node, optionsArray2);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Rewrites link targets on the pageCount pages starting at pageIndex, which are the pages
        /// just inserted. A link's own Destination is handled first, and only a link without one
        /// has its GoTo action examined; both get the same treatment. Named destinations are
        /// swapped for the matching entry in destinations, page-number destinations become direct
        /// destinations to pdfDocument.Pages[pageIndex + PageNumber], and other types are left
        /// unchanged.
        /// </summary>
        private void UpdateInsertedPageLinks(PdfFixedDocument pdfDocument, int pageIndex, int pageCount, PdfNamedDestinationCollection destinations)
        {
            for (int i = 0; i < pageCount; i++)
            {
                PdfAnnotationCollection col = Pages[i + pageIndex].Annotations;
                for (int j = 0; j < col.Count; j++)
                {
                    PdfLinkAnnotation linkAnnot = col[j] as PdfLinkAnnotation;
                    if (linkAnnot != null)
                    {

                        if (linkAnnot.Destination != null)
                        {
                            if (linkAnnot.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                // A name missing from destinations leaves the named destination as
                                // it was.
                                PdfNamedDestination destination = destinations[(linkAnnot.Destination as PdfNamedDestination).Name];
                                if (destination != null)
                                {
                                    linkAnnot.Destination = destination.Destination;
                                }
                            }
                            else if (linkAnnot.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                PdfPageNumberDestination pageNumberDestination = linkAnnot.Destination as PdfPageNumberDestination;
                                // The ListPage entries are copied into a fresh array so the new
                                // direct destination starts with the same parameters before its
                                // Page is assigned.
                                PdfCosArray destArray = new PdfCosArray();                                
                                for (int ii = 0; ii < pageNumberDestination.ListPage.Length; ii++)
                                {
                                    destArray.Add(pageNumberDestination.ListPage[ii]);
                                }

                                PdfPageDirectDestination pageDestination = null;
                                // The target index is checked against the page count, and a target
                                // past the end sets the link's destination to null. Example:
                                // pageIndex 3 and PageNumber 2 target Pages[5], which exists only
                                // if the document has at least 6 pages.
                                if (pageIndex + pageNumberDestination.PageNumber < pdfDocument.Pages.Count)
                                {
                                    pageDestination = new PdfPageDirectDestination(destArray);
                                    pageDestination.Page = pdfDocument.Pages[pageIndex + pageNumberDestination.PageNumber];
                                }
                                linkAnnot.Destination = pageDestination;                                
                            }
                        }
                        else
                        {
                            // Reached only when the link has no Destination; actions that are not
                            // PdfGoToAction are left untouched.
                            PdfGoToAction action = linkAnnot.Action as PdfGoToAction;
                            if (action  != null)
                            {
                                if (action.Destination != null)
                                {
                                    if (action.Destination.Type == PdfDestinationType.NamedDestination)
                                    {
                                        PdfNamedDestination destination = destinations[(action.Destination as PdfNamedDestination).Name];
                                        if (destination != null)
                                        {
                                            action.Destination = destination.Destination;
                                        }
                                    }
                                    else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
                                    {
                                        PdfPageNumberDestination pageNumberDestination = action.Destination as PdfPageNumberDestination;
                                        PdfCosArray destArray = new PdfCosArray();
                                        for (int ii = 0; ii < pageNumberDestination.ListPage.Length; ii++)
                                        {
                                            destArray.Add(pageNumberDestination.ListPage[ii]);
                                        }

                                        PdfPageDirectDestination pageDestination = null;
                                        // Same bounds rule as for the link's own destination: a
                                        // target past the last page sets the action's destination
                                        // to null.
                                        if (pageIndex + pageNumberDestination.PageNumber < pdfDocument.Pages.Count)
                                        {
                                            pageDestination = new PdfPageDirectDestination(destArray);
                                            pageDestination.Page = pdfDocument.Pages[pageIndex + pageNumberDestination.PageNumber];
                                        }
                                        action.Destination = pageDestination;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Applies the retargeting of UpdateInsertedPageLinks to outline items, including the GoTo
        /// action fallback for items without a Destination. It recurses into each item's Items so
        /// every level of the inserted outline is rewritten; with pageIndex 7, an item pointing at
        /// PageNumber 0 ends up on pdfDocument.Pages[7].
        /// </summary>
        private void UpdateInsertedOutlines(PdfFixedDocument pdfDocument, int pageIndex, PdfOutlineItemCollection outlines, PdfNamedDestinationCollection destinations)
        {
            for (int i = 0; i < outlines.Count; i++)
            {
                if (outlines[i].Destination != null)
                {
                    if (outlines[i].Destination.Type == PdfDestinationType.NamedDestination)
                    {
                        PdfNamedDestination destination = destinations[(outlines[i].Destination as PdfNamedDestination).Name];
                        if (destination != null)
                        {
                            outlines[i].Destination = destination.Destination;
                        }
                    }
                    else if (outlines[i].Destination.Type == PdfDestinationType.PageNumberDestination)
                    {
                        PdfPageNumberDestination pageNumberDestination = outlines[i].Destination as PdfPageNumberDestination;
                        PdfCosArray destArray = new PdfCosArray();
                        for (int j = 0; j < pageNumberDestination.ListPage.Length; j++)
                        {
                            destArray.Add(pageNumberDestination.ListPage[j]);
                        }
                        PdfPageDirectDestination pageDestination = new PdfPageDirectDestination(destArray);
                        pageDestination.Page = pdfDocument.Pages[pageIndex + pageNumberDestination.PageNumber];
                        outlines[i].Destination = pageDestination;
                    }
                }
                else
                {
                    // Examined only when the outline item has no Destination of its own; other
                    // action types stay as they are.
                    PdfGoToAction action = outlines[i].Action as PdfGoToAction;
                    if (action != null)
                    {
                        if (action.Destination != null)
                        {
                            if (action.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                PdfNamedDestination destination = destinations[(action.Destination as PdfNamedDestination).Name];
                                if (destination != null)
                                {
                                    action.Destination = destination.Destination;
                                }
                            }
                            else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                PdfPageNumberDestination pageNumberDestination = action.Destination as PdfPageNumberDestination;
                                PdfCosArray destArray = new PdfCosArray();
                                for (int j = 0; j < pageNumberDestination.ListPage.Length; j++)
                                {
                                    destArray.Add(pageNumberDestination.ListPage[j]);
                                }
                                PdfPageDirectDestination pageDestination = new PdfPageDirectDestination(destArray);
                                pageDestination.Page = pdfDocument.Pages[pageIndex + pageNumberDestination.PageNumber];
                                action.Destination = pageDestination;
                            }
                        }
                    }
                }
                //children
                if (outlines[i].Items.Count > 0)
                {
                    // Children share the same pageIndex offset and destination lookup as their
                    // parents.
                    UpdateInsertedOutlines(pdfDocument, pageIndex, outlines[i].Items, destinations);
                }
            }
        }

        /// <overloads></overloads>
        /// <summary>
        /// Saves the document to the specified file.
        /// </summary>
        /// <param name="fileName">The file name to save the document to.</param>
        /// <param name="securityHandler">An object to handle document security.</param>
        /// <param name="enableObjectCompression">Specifies whether object compression is enabled.</param>
        public override void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // A document given explicit features reopens an existing file, which FileMode.Open
            // requires to exist, and writes after its current end. All other documents create or
            // truncate the file with FileMode.Create and write it in full.
            FileMode fileMode = documentFeatures == null ? FileMode.Create : FileMode.Open;
            using (FileStream fileStream = new FileStream(fileName, fileMode, FileAccess.ReadWrite, FileShare.Read))
            {
                if (documentFeatures != null)
                {
                    //seek end of the file
                    long seek = fileStream.Seek(0, SeekOrigin.End);
                    // The seek above leaves the position after the existing bytes, so Save(Stream)
                    // writes its CleanDockingPane output there.
                    Save(fileStream, securityHandler, enableObjectCompression);
                    fileStream.Flush();
                    fileStream.Close();
                }
                else
                {
                    //optimizing 
                    BufferedStream stream = new BufferedStream(fileStream, 8388608);
                    // The 8,388,608-byte (8 MiB) buffer batches the small writes of a full save.
                    // It must be flushed before the FileStream, because the using block disposes
                    // only fileStream and unflushed buffered bytes would be lost.
                    Save(stream, securityHandler, enableObjectCompression);
                    stream.Flush();
                    fileStream.Flush();
                }
            }
        }

        //gets the current save context
        internal FunctionContext SaveMenu
        {
            // Null until a BeginSave overload has run.
            get { return saveContext; }
        }

        /// <summary>
        /// Returns the features exactly as passed to the constructor, possibly null, not the full
        /// set InitDocument substitutes.
        /// </summary>
        internal PdfDocumentFeatures IncreasePackage
        {
            get { return documentFeatures; }
        }

        /// <summary>
        /// Returns the same dictionary instance created in InitDocument.
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfStructureElement> SplitSymbol
        {
            get { return structureElements; }
        }

        /// <summary>
        /// Gets or sets PDF format version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            // A Version entry in the DisableDevice dictionary takes precedence over the header.
            // When it is absent, the header value from CloneReference.FreeServer is prefixed with
            // the CloneDirectory(131) string so both sources compare against the same constants;
            // no match yields PdfVersion.Unknown.
            get
            {
                //default version
                PdfVersion version = PdfVersion.Unknown;

                //read version from the document's catalog dictionary
                string versionName = QuoteNode.DisableDevice.GetKeyValueAsString(PdfNames.Version, "");
                //if document's catalog does not specify the version then get version from the PDF header
                if (versionName == "")
                {
                    versionName = ClientSettings.CloneDirectory(131) + pdfFile.CloneReference.FreeServer;
                }

                // Each constant tested here is the one the setter writes for the same version, so
                // a value assigned through the setter reads back unchanged.
                if (versionName == ClientSettings.CloneDirectory(1476))
                {
                    version = PdfVersion.Version10;
                }
                else if (versionName == ClientSettings.CloneDirectory(1485))
                {
                    version = PdfVersion.Version11;
                }
                else if (versionName == ClientSettings.CloneDirectory(1494))
                {
                    version = PdfVersion.Version12;
                }
                else if (versionName == ClientSettings.CloneDirectory(1503))
                {
                    version = PdfVersion.Version13;
                }
                else if (versionName == ClientSettings.CloneDirectory(1512))
                {
                    version = PdfVersion.Version14;
                }
                else if (versionName == ClientSettings.CloneDirectory(1521))
                {
                    version = PdfVersion.Version15;
                }
                else if (versionName == ClientSettings.CloneDirectory(1530))
                {
                    version = PdfVersion.Version16;
                }
                else if (versionName == ClientSettings.CloneDirectory(1539))
                {
                    version = PdfVersion.Version17;
                }
                else if (versionName == ClientSettings.CloneDirectory(14275))
                {
                    version = PdfVersion.Version20;
                }
                return version;
            }
            // The setter always writes the Version entry, which the getter checks before the
            // header, so the assigned version wins on the next read.
            set
            {
                // Unknown has no name to write and is rejected with ArgumentOutOfRangeException.
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(1548), ClientSettings.CloneDirectory(1569));
                }

                //version name
                string versionName = ClientSettings.CloneDirectory(1512);

                //set version accordingly
                switch (value)
                {
                    case PdfVersion.Version10:
                        versionName = ClientSettings.CloneDirectory(1476);
                        break;

                    case PdfVersion.Version11:
                        versionName = ClientSettings.CloneDirectory(1485);
                        break;

                    case PdfVersion.Version12:
                        versionName = ClientSettings.CloneDirectory(1494);
                        break;

                    case PdfVersion.Version13:
                        versionName = ClientSettings.CloneDirectory(1503);
                        break;

                    case PdfVersion.Version14:
                        versionName = ClientSettings.CloneDirectory(1512);
                        break;

                    case PdfVersion.Version15:
                        versionName = ClientSettings.CloneDirectory(1521);
                        break;

                    case PdfVersion.Version16:
                        versionName = ClientSettings.CloneDirectory(1530);
                        break;

                    case PdfVersion.Version17:
                        versionName = ClientSettings.CloneDirectory(1539);
                        break;

                    case PdfVersion.Version20:
                        versionName = ClientSettings.CloneDirectory(14275);
                        break;

                    // An enum value not listed keeps the initial assignment, the same constant
                    // used for Version14.
                    default:
                        break;
                }

                // The entry is replaced with a new name object on every assignment, even when the
                // version does not change.
                QuoteNode.DisableDevice[PdfNames.Version] = new PdfCosName(versionName);
            }
        }

        /// <summary>
        /// Gets or sets PDF format version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get { return versionExtension; }
            // Assigning the same instance again does nothing. A new extension goes under its
            // ExtensionDeveloperID in the Extensions dictionary, which is created if missing. When
            // an entry for that developer already exists, only ExtensionLevel and BaseVersion are
            // copied into it, so its other keys survive.
            set
            {
                if (versionExtension != value)
                {
                    versionExtension = value;
                    if (versionExtension != null)
                    {
                        PdfCosDictionary extensionsDictionary = QuoteNode.DisableDevice[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensionsDictionary == null)
                        {
                            extensionsDictionary = new PdfCosDictionary();
                            QuoteNode.DisableDevice[PdfNames.Extensions] = extensionsDictionary;
                        }
                        PdfCosDictionary extensionPdfCosDictionary = extensionsDictionary[versionExtension.ExtensionDeveloperID] as PdfCosDictionary;
                        if (extensionPdfCosDictionary == null)
                        {
                            extensionsDictionary[versionExtension.ExtensionDeveloperID] = versionExtension.Register;
                        }
                        else
                        {
                            extensionPdfCosDictionary[PdfNames.ExtensionLevel] = versionExtension.Register[PdfNames.ExtensionLevel];
                            extensionPdfCosDictionary[PdfNames.BaseVersion] = versionExtension.Register[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Clearing only nulls ExtensionLevel and BaseVersion inside the ADBE
                        // entry; the Extensions dictionary and the ADBE dictionary remain in
                        // place.
                        PdfCosDictionary extensionPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.Extensions] as PdfCosDictionary;
                        if (extensionPdfCosDictionary != null)
                        {
                            PdfCosDictionary adbeExtensionPdfCosDictionary = extensionPdfCosDictionary[PdfNames.ADBE] as PdfCosDictionary;
                            if (adbeExtensionPdfCosDictionary != null)
                            {
                                adbeExtensionPdfCosDictionary[PdfNames.ExtensionLevel] = null;
                                adbeExtensionPdfCosDictionary[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets document's pages.
        /// </summary>
        public PdfPageCollection Pages
        {
            // Null when EnablePages was off at load.
            get { return pages; }
        }

        /// <summary>
        /// Gets document's outline.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            // Null when EnableDocumentOutline was off. A file without outlines gets an empty
            // collection backed by the placeholder dictionary built in LoadOutline.
            get { return documentOutline; }
        }

        /// <summary>
        /// Gets AcroForm (interactive form) for the document.
        /// </summary>
        public PdfForm Form
        {
            // Null unless both EnablePages and EnableDocumentFormFields were on at load.
            get { return form; }
        }

        /// <summary>
        /// Gets document's named destinations.
        /// </summary>
        public PdfNamedDestinationCollection NamedDestinations
        {
            // Null when EnableDocumentNamedDestinations was off at load.
            get { return namedTryenations; }
        }

        /// <summary>
        /// Gets document's JavaScript blocks.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            // Null when EnableDocumentJavaScriptBlocks was off at load.
            get { return javaScriptBlocks; }
        }

        /// <summary>
        /// Gets document's file attachments.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            // Null when EnableDocumentFileAttachments was off at load.
            get { return fileAttachments; }
        }

        /// <summary>
        /// Gets or sets document's output intents.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return outputIntents; }
            set
            {
                // The collection's CloneDirectory value is written to OutputIntents immediately,
                // and null removes the entry.
                outputIntents = value;
                if (outputIntents != null)
                    pdfFile.DisableDevice[PdfNames.OutputIntents] = outputIntents.CloneDirectory;
                else
                    pdfFile.DisableDevice[PdfNames.OutputIntents] = null;
            }
        }

        /// <summary>
        /// Gets document's page label ranges.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get { return pageLabelingRanges; }
        }

        /// <summary>
        /// Gets or sets document's optional content.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get { return optionalContentProperties; }
            set
            {
                // CosOptionalContentCProperties is stored as OCProperties immediately.
                // UpdateOptionalContent later rebuilds its default configuration at save time.
                optionalContentProperties = value;
                if (optionalContentProperties != null)
                    pdfFile.DisableDevice[PdfNames.OCProperties] = optionalContentProperties.CosOptionalContentCProperties;
                else
                    pdfFile.DisableDevice[PdfNames.OCProperties] = null;
            }
        }

        /// <summary>
        /// Gets or sets document's metadata in XMP format.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return xmpMetadata; }
            set
            {
                // Setting null removes the Metadata entry. When both XMP and document information
                // exist, UpdateXmpMetadata refreshes the XMP from DocumentInformation at save
                // time.
                xmpMetadata = value;
                if (xmpMetadata != null)
                    pdfFile.DisableDevice[PdfNames.Metadata] = xmpMetadata.UncheckNode;
                else
                    pdfFile.DisableDevice[PdfNames.Metadata] = null;
            }
        }

        /// <summary>
        /// Gets or sets document's open action that is performed when document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return openAction; }
            set
            {
                // The action's CosAction dictionary becomes the OpenAction entry, and null removes
                // the entry.
                openAction = value;
                if (openAction != null)
                    QuoteNode.DisableDevice[PdfNames.OpenAction] = openAction.CosAction;
                else
                    QuoteNode.DisableDevice[PdfNames.OpenAction] = null;
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action performed before the document is closed.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get { return beforeCloseAction; }
            set
            {
                // Each of the five JavaScript action setters stores the field and then mirrors it
                // into AA. Setting null removes that key, and AA itself goes once it is empty.
                beforeCloseAction = value;
                UpdateDocumentActionState(PdfNames.WC, beforeCloseAction);
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action performed before the document is saved.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get { return beforeSaveAction; }
            set
            {
                beforeSaveAction = value;
                UpdateDocumentActionState(PdfNames.WS, beforeSaveAction);
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action performed after the document is saved.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get { return afterSaveAction; }
            set
            {
                afterSaveAction = value;
                UpdateDocumentActionState(PdfNames.DS, afterSaveAction);                
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action performed before the document is printed.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get { return beforePrintAction; }
            set
            {
                beforePrintAction = value;
                UpdateDocumentActionState(PdfNames.WP, beforePrintAction);
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action performed after the document is printed.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get { return afterPrintAction; }
            set
            {
                afterPrintAction = value;
                UpdateDocumentActionState(PdfNames.DP, afterPrintAction);
            }
        }

        /// <summary>
        /// Gets or sets document's info.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get { return documentInformation; }
            set
            {
                // Reassigning the same instance is ignored. Setting null clears NavigateLine and
                // also removes the Metadata entry, while the xmpMetadata field keeps its value.
                if (documentInformation != value)
                {
                    documentInformation = value;
                    if (documentInformation != null)
                    {
                        QuoteNode.NavigateLine = documentInformation.CloneDirectory;
                    }
                    else
                    {
                        QuoteNode.NavigateLine = null;
                        QuoteNode.DisableDevice[PdfNames.Metadata] = null;
                    }
                }
            }
        }

        /// <summary>
        /// gets or sets viewer preferences for the document.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return viewerPreferences; }
            set
            {
                // Reassigning the same instance is ignored; otherwise the CosDictionary is written
                // as ViewerPreferences, or the entry is removed for null.
                if (viewerPreferences != value)
                {
                    viewerPreferences = value;
                    if (viewerPreferences != null)
                    {
                        QuoteNode.DisableDevice[PdfNames.ViewerPreferences] = viewerPreferences.CosDictionary;
                    }
                    else
                    {
                        QuoteNode.DisableDevice[PdfNames.ViewerPreferences] = null;
                    }

                }
            }
        }

        /// <summary>
        /// Gets or sets document's display mode.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            // A missing PageMode entry defaults to the CloneDirectory(1653) constant, which maps
            // to UseNone; an unrecognised name also reads as UseNone.
            get
            {
                //default display mode
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;

                //page mode
                string pageMode = QuoteNode.DisableDevice.GetKeyValueAsString(PdfNames.PageMode, ClientSettings.CloneDirectory(1653));

                if (pageMode == ClientSettings.CloneDirectory(1653))
                {
                    displayMode = PdfDisplayMode.UseNone;
                }
                else if (pageMode == ClientSettings.CloneDirectory(1670))
                {
                    displayMode = PdfDisplayMode.UseOutlines;
                }
                else if (pageMode == ClientSettings.CloneDirectory(1695))
                {
                    displayMode = PdfDisplayMode.UseThumbs;
                }
                else if (pageMode == ClientSettings.CloneDirectory(1716))
                {
                    displayMode = PdfDisplayMode.FullScreen;
                }
                else if (pageMode == ClientSettings.CloneDirectory(1739))
                {
                    displayMode = PdfDisplayMode.UseOC;
                }
                else if (pageMode == ClientSettings.CloneDirectory(1752))
                {
                    displayMode = PdfDisplayMode.UseAttachments;
                }
                return displayMode;
            }
            set
            {
                // Writes only when the mode changes. The name is the CloneDirectory(131) string
                // followed by the enum member name from ToString, so renaming a PdfDisplayMode
                // member changes the name written into the file.
                if (DisplayMode != value)
                    QuoteNode.DisableDevice[PdfNames.PageMode] = new PdfCosName(ClientSettings.CloneDirectory(131) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets document's page layout.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            // A missing or unrecognised PageLayout entry reads as ReaderDefault.
            get
            {
                //Default layout
                PdfPageLayout pageLayout = PdfPageLayout.ReaderDefault;

                //page layout
                string layoutMode = QuoteNode.DisableDevice.GetKeyValueAsString(PdfNames.PageLayout, "");

                if (layoutMode == ClientSettings.CloneDirectory(14284))
                {
                    pageLayout = PdfPageLayout.SinglePage;
                }
                else if (layoutMode == ClientSettings.CloneDirectory(14307))
                {
                    pageLayout = PdfPageLayout.OneColumn;
                }
                else if (layoutMode == ClientSettings.CloneDirectory(14328))
                {
                    pageLayout = PdfPageLayout.TwoColumnLeft;
                }
                else if (layoutMode == ClientSettings.CloneDirectory(14357))
                {
                    pageLayout = PdfPageLayout.TwoColumnRight;
                }
                else if (layoutMode == ClientSettings.CloneDirectory(14388))
                {
                    pageLayout = PdfPageLayout.TwoPageLeft;
                }
                else if (layoutMode == ClientSettings.CloneDirectory(14413))
                {
                    pageLayout = PdfPageLayout.TwoPageRight;
                }

                return pageLayout;
            }
            set
            {
                // ReaderDefault writes no name; instead the CloneDirectory(14440) string is passed
                // to FindDeployment on the dictionary. Other layouts are written as the
                // CloneDirectory(131) string plus the enum member name.
                if (value == PdfPageLayout.ReaderDefault)
                    QuoteNode.DisableDevice.FindDeployment(ClientSettings.CloneDirectory(14440));
                else
                    QuoteNode.DisableDevice[PdfNames.PageLayout] = new PdfCosName(ClientSettings.CloneDirectory(131) + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets logical structure tree.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                // Loaded on first access and cached, so later reads return the same tree. Without
                // a StructTreeRoot dictionary the getter returns null and tries again on the next
                // call.
                if (structureTree == null)
                {
                    //load structure tree
                    PdfCosDictionary structureTreeRoot = QuoteNode.DisableDevice[PdfNames.StructTreeRoot] as PdfCosDictionary;
                    if (structureTreeRoot != null)
                    {
                        structureTree = new PdfStructureTree(structureTreeRoot, this);
                        // SelectTreeNode points back at this document both when the tree is loaded
                        // and when one is assigned.
                        structureTree.SelectTreeNode = this;
                    }
                }
                return structureTree;
            }
            set
            {
                // The tree's DisposeMethod value is stored as StructTreeRoot, and null removes the
                // entry.
                structureTree = value;
                if (structureTree != null)
                {
                    QuoteNode.DisableDevice[PdfNames.StructTreeRoot] = structureTree.DisposeMethod;
                    structureTree.SelectTreeNode = this;
                }
                else
                {
                    QuoteNode.DisableDevice[PdfNames.StructTreeRoot] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets document's mark information.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get { return markInformation; }
            set
            {
                // The CloneDirectory value of the mark information is stored as MarkInfo right
                // away, and null removes the entry.
                markInformation = value;
                if (markInformation != null)
                {
                    QuoteNode.DisableDevice[PdfNames.MarkInfo] = markInformation.CloneDirectory;
                }
                else
                {
                    QuoteNode.DisableDevice[PdfNames.MarkInfo] = null;
                }
            }
        }

        //updates document action state
        private void UpdateDocumentActionState(PdfCosName type, PdfAction PdfAction)
        {
            // AA is created only when an action is being set. Setting BeforeSaveAction on a
            // document without AA creates AA holding just WS; clearing it later removes WS and
            // then AA, because its count drops to 0.
            if (PdfAction != null)
            {
                PdfCosDictionary additionalActionsPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.AA] as PdfCosDictionary;
                if (additionalActionsPdfCosDictionary == null)
                {
                    additionalActionsPdfCosDictionary = new PdfCosDictionary();
                    QuoteNode.DisableDevice[PdfNames.AA] = additionalActionsPdfCosDictionary;
                }
                additionalActionsPdfCosDictionary[type] = PdfAction.CosAction;
            }
            else
            {
                PdfCosDictionary additionaAPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.AA] as PdfCosDictionary;
                if (additionaAPdfCosDictionary != null)
                {
                    additionaAPdfCosDictionary[type] = null;
                    if (additionaAPdfCosDictionary.Count == 0)
                    {
                        QuoteNode.DisableDevice[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Hands the session id to ToggleAssembly on every page and does nothing when pages were
        /// never loaded. Save and EndSave call it after all Update steps and before PrepareSave.
        /// </summary>
        internal void HideQueue(int sessionId)
        {
            if (pages != null)
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    Pages[i].ToggleAssembly(sessionId);
                }
            }
        }

        /// <summary>
        /// Merges the DR resources of each field dictionary in the form's Fields array into the
        /// form-level DR, then writes the merged result back as the form's DR. Array entries that
        /// are not dictionaries are skipped, and nothing happens when no form was loaded.
        /// </summary>
        private void MergeFormResources()
        {
            if (Form != null)
            {
                PdfCosDictionary formFieldResource = Form.CosDictionary[PdfNames.DR] as PdfCosDictionary;
                if (Form != null)
                {
                    PdfCosArray fieldsArray = Form.CosDictionary[PdfNames.Fields] as PdfCosArray;
                    if (fieldsArray != null)
                    {
                        for (int i = 0; i < fieldsArray.Length; i++)
                        {
                            PdfCosDictionary fieldDictionary = fieldsArray[i] as PdfCosDictionary;
                            if (fieldDictionary != null)
                            {
                                //store increment state of the loaded field dictionary
                                bool updateState = fieldDictionary.IncreasePackage;
                                // The Parent entry is removed from each listed field.
                                // IncreasePackage is captured before and restored after, so this
                                // edit leaves that flag as it was.
                                fieldDictionary[PdfNames.Parent] = null;
                                fieldDictionary.IncreasePackage = updateState;

                                PdfCosDictionary fieldResource = fieldDictionary[PdfNames.DR] as PdfCosDictionary;
                                if (fieldResource != null)
                                {
                                    // Each merge result is the input to the next, so the form DR
                                    // accumulates resources from every field in array order; it
                                    // starts as the form's own DR, which may be null.
                                    formFieldResource = PathQueue.DisconnectFile(formFieldResource, fieldResource);
                                }
                            }
                        }
                    }
                    // Written back even when no field had resources, which reassigns the original
                    // DR object or null.
                    Form.CosDictionary[PdfNames.DR] = formFieldResource;
                }
            }
        }

        /// <summary>
        /// With at least one block, makes sure Names and its JavaScript sub-dictionary exist, calls
        /// AddOutline on the collection and stores its CloneDirectory value as the sub-dictionary's
        /// Names entry. Otherwise it removes the JavaScript entry, and Names as well once it is
        /// empty.
        /// </summary>
        private void UpdateJavaScriptBlocks()
        {
            if (javaScriptBlocks != null && javaScriptBlocks.Count > 0)
            {
                //ensure Names 
                PdfCosDictionary namesPdfCosDictionary = pdfFile.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesPdfCosDictionary == null)
                {
                    namesPdfCosDictionary = new PdfCosDictionary();
                    pdfFile.DisableDevice[PdfNames.Names] = namesPdfCosDictionary;
                }

                //ensure JavaScript in Names
                PdfCosDictionary javaScriptPdfCosDictionary = namesPdfCosDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (javaScriptPdfCosDictionary == null)
                {
                    // A sub-dictionary created here is a PdfCosDictionaryContainer, like those
                    // made for Dests and EmbeddedFiles.
                    javaScriptPdfCosDictionary = new PdfCosDictionaryContainer();
                    namesPdfCosDictionary[PdfNames.JavaScript] = javaScriptPdfCosDictionary;
                }
                //update JavaScripts
                javaScriptBlocks.AddOutline();

                javaScriptPdfCosDictionary[PdfNames.Names] = javaScriptBlocks.CloneDirectory;
            }
            else
            {
                //ensure Names
                PdfCosDictionary namesCosDictionary = QuoteNode.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesCosDictionary != null)
                {
                    namesCosDictionary[PdfNames.JavaScript] = null;

                    //remove entry that is empty
                    if (namesCosDictionary.Count == 0)
                        QuoteNode.DisableDevice[PdfNames.Names] = null;
                }
            }
        }

        /// <summary>
        /// With at least one destination, makes sure Names and Dests exist and writes the
        /// collection's DeployDatabase array as the Names entry. Kids is cleared so Dests holds
        /// only that flat array. Otherwise it removes Dests, and Names once it is empty.
        /// </summary>
        private void UpdateNamedDestinations()
        {
            if (namedTryenations != null && namedTryenations.Count > 0)
            {
                //ensure Names 
                PdfCosDictionary namesPdfCosDictionary = pdfFile.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesPdfCosDictionary == null)
                {
                    namesPdfCosDictionary = new PdfCosDictionary();
                    pdfFile.DisableDevice[PdfNames.Names] = namesPdfCosDictionary;
                }

                //ensure Dests in Names
                PdfCosDictionary namedDestinationPdfCosDictionary = namesPdfCosDictionary[PdfNames.Dests] as PdfCosDictionary;
                if (namedDestinationPdfCosDictionary == null)
                {
                    namedDestinationPdfCosDictionary = new PdfCosDictionaryContainer();
                    namesPdfCosDictionary[PdfNames.Dests] = namedDestinationPdfCosDictionary;
                }

                // DisconnectFile is called on the collection before its DeployDatabase value is
                // read and stored.
                namedTryenations.DisconnectFile();
                namedDestinationPdfCosDictionary[PdfNames.Names] = namedTryenations.DeployDatabase;
                namedDestinationPdfCosDictionary[PdfNames.Kids] = null;
            }
            else
            {
                //ensure Names
                PdfCosDictionary namesCosDictionary = QuoteNode.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesCosDictionary != null)
                {
                    namesCosDictionary[PdfNames.Dests] = null;

                    //remove entry that is empty
                    if (namesCosDictionary.Count == 0)
                        QuoteNode.DisableDevice[PdfNames.Names] = null;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for EmbeddedFiles: ListPage is called on the collection before
        /// its Register value is stored as Names, and with no attachments the EmbeddedFiles entry
        /// and any empty Names dictionary are removed.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            if (fileAttachments != null && fileAttachments.Count > 0)
            {
                //ensure Names 
                PdfCosDictionary namesCosDictionary = QuoteNode.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesCosDictionary == null)
                {
                    namesCosDictionary = new PdfCosDictionary();
                    QuoteNode.DisableDevice[PdfNames.Names] = namesCosDictionary;
                }

                //ensure EmbeddedFiles in Names
                PdfCosDictionary embeddedFilesCosDictionary = namesCosDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFilesCosDictionary == null)
                {
                    embeddedFilesCosDictionary = new PdfCosDictionaryContainer();
                    namesCosDictionary[PdfNames.EmbeddedFiles] = embeddedFilesCosDictionary;
                }
                //update file attachments
                fileAttachments.ListPage();

                embeddedFilesCosDictionary[PdfNames.Names] = fileAttachments.Register;
            }
            else
            {
                //ensure Names
                PdfCosDictionary namesCosDictionary = QuoteNode.DisableDevice[PdfNames.Names] as PdfCosDictionary;
                if (namesCosDictionary != null)
                {
                    namesCosDictionary[PdfNames.EmbeddedFiles] = null;

                    //remove entry that is empty
                    if (namesCosDictionary.Count == 0)
                        QuoteNode.DisableDevice[PdfNames.Names] = null;
                }
            }
        }

        /// <summary>
        /// Removes the placeholder that LoadOutline creates for files without outlines, recognised
        /// by the CloneDirectory(14463) key. If the outline is still empty the Outlines entry is
        /// dropped, and the marker is removed either way. The IncreasePackage flag of the
        /// DisableDevice dictionary is restored afterwards.
        /// </summary>
        private void UpdateOutlines()
        {
            PdfCosDictionary outlinesCosDictionary = pdfFile.DisableDevice[PdfNames.Outlines] as PdfCosDictionary;
            if (outlinesCosDictionary != null)
            {
                //remove marker entry if exists
                if (outlinesCosDictionary[ClientSettings.CloneDirectory(14463)] != null)
                {
                    bool updateState = pdfFile.DisableDevice.IncreasePackage;
                    if (Outline.Count == 0)
                    {
                        pdfFile.DisableDevice[PdfNames.Outlines] = null;
                    }
                    outlinesCosDictionary[ClientSettings.CloneDirectory(14463)] = null;
                    pdfFile.DisableDevice.IncreasePackage = updateState;
                }
            }
        }

        /// <summary>
        /// Removes PageLabels when no ranges are defined and keeps IncreasePackage as it was; when
        /// ranges exist, nothing is written here.
        /// </summary>
        private void UpdatePageLabels()
        {
            //if there are no page label ranges defined then remove the entry
            if (pageLabelingRanges.Count == 0)
            {
                bool updateState = pdfFile.DisableDevice.IncreasePackage;
                QuoteNode.DisableDevice[PdfNames.PageLabels] = null;
                pdfFile.DisableDevice.IncreasePackage = updateState;
            }
        }

        /// <summary>
        /// Runs only when both XMP metadata and document information exist, refreshing the XMP from
        /// DocumentInformation through NavigateLine just before writing.
        /// </summary>
        private void UpdateXmpMetadata()
        {
            if (xmpMetadata != null)
            {
                if (documentInformation != null)
                {
                    //update XMP metadata from document information
                    xmpMetadata.NavigateLine(documentInformation);
                }
            }
        }

        /// <summary>
        /// Rebuilds the default optional content configuration from the groups in DisconnectFile.
        /// Groups with DefaultState On go into DisposeMethod, Off into SelectTreeNode, locked ones
        /// into UncheckNode, and the display tree becomes Order. Groups whose visibility, print or
        /// export state is anything but Off are listed in per-event usage dictionaries under AS.
        /// </summary>
        private void UpdateOptionalContent()
        {
            //increment state
            bool increment = pdfFile.DisableDevice.IncreasePackage;

            if (optionalContentProperties != null && optionalContentProperties.DisconnectFile.Count > 0)
            {
                //arrays to hold references to OCGs
                PdfCosArray viewingOCGsArray = new PdfCosArray();
                PdfCosArray printingOCGsArray = new PdfCosArray();
                PdfCosArray exportOCGsArray = new PdfCosArray();

                //clear lists
                optionalContentProperties.DisposeMethod.Clear();
                // The On and Off lists are emptied before refilling so a repeated save does not
                // list a group twice; IsInitialization stays raised until the loop has finished.
                optionalContentProperties.DisposeMethod.IsInitialization = true;

                optionalContentProperties.SelectTreeNode.Clear();
                optionalContentProperties.SelectTreeNode.IsInitialization = true;

                for (int i = 0; i < optionalContentProperties.DisconnectFile.Count; i++)
                {

                    //update optional content group state
                    if (optionalContentProperties.DisconnectFile[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
                    {
                        optionalContentProperties.DisposeMethod.Add(optionalContentProperties.DisconnectFile[i]);
                    }
                    else if (optionalContentProperties.DisconnectFile[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
                    {
                        optionalContentProperties.SelectTreeNode.Add(optionalContentProperties.DisconnectFile[i]);
                    }

                    if (optionalContentProperties.DisconnectFile[i].Locked == true)
                    {
                        optionalContentProperties.UncheckNode.Add(optionalContentProperties.DisconnectFile[i]);
                    }

                    //update usage state  
                    if (optionalContentProperties.DisconnectFile[i].VisibilityState != PdfOptionalContentGroupVisibilityState.Off)
                    {
                        viewingOCGsArray.Add(optionalContentProperties.DisconnectFile[i].Register);
                    }

                    if (optionalContentProperties.DisconnectFile[i].PrintState != PdfOptionalContentGroupPrintState.Off)
                    {
                        printingOCGsArray.Add(optionalContentProperties.DisconnectFile[i].Register);
                    }

                    if (optionalContentProperties.DisconnectFile[i].ExportState != PdfOptionalContentGroupExportState.Off)
                    {
                        exportOCGsArray.Add(optionalContentProperties.DisconnectFile[i].Register);
                    }
                }

                //end initialization
                optionalContentProperties.DisposeMethod.IsInitialization = false;
                optionalContentProperties.SelectTreeNode.IsInitialization = false;

                PdfCosDictionary defaultConfigDictionary = optionalContentProperties.CosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary;
                // Order is regenerated from DisplayTree on every save, replacing whatever the file
                // held.
                defaultConfigDictionary[PdfNames.Order] = optionalContentProperties.DisplayTree.Nodes.Register();

                PdfCosArray usageApp = null;
                // AS is created only if some event has groups. With three groups, one of them with
                // PrintState Off, AS gets View and Export dictionaries listing three groups each
                // and a Print dictionary listing two. When all three arrays are empty, an existing
                // AS entry is left as it was.
                if (viewingOCGsArray.Length > 0 || printingOCGsArray.Length > 0 || exportOCGsArray.Length > 0)
                {
                    usageApp = new PdfCosArray();
                    defaultConfigDictionary[PdfNames.AS] = usageApp;
                }

                //update ocg view usage
                if (viewingOCGsArray.Length > 0)
                {
                    //ViewState
                    PdfCosArray categoryArray = new PdfCosArray();
                    // Each usage dictionary names its event, lists the groups and carries a
                    // one-element Category array holding the same event name.
                    categoryArray.Add(PdfNames.View);
                    PdfCosDictionary viewUsageDictionary = new PdfCosDictionary();
                    viewUsageDictionary[PdfNames.Event] = PdfNames.View;
                    viewUsageDictionary[PdfNames.OCGs] = viewingOCGsArray;
                    viewUsageDictionary[PdfNames.Category] = categoryArray;

                    //add view usage to entries
                    usageApp.Add(viewUsageDictionary);
                }

                //update ocg print usage
                if (printingOCGsArray.Length > 0)
                {
                    //PrintState
                    PdfCosArray printCategoryArray = new PdfCosArray();
                    printCategoryArray.Add(PdfNames.Print);
                    PdfCosDictionary printUsageDictionary = new PdfCosDictionary();
                    printUsageDictionary[PdfNames.Event] = PdfNames.Print;
                    printUsageDictionary[PdfNames.OCGs] = printingOCGsArray;
                    printUsageDictionary[PdfNames.Category] = printCategoryArray;

                    //add print usage to entries
                    usageApp.Add(printUsageDictionary);
                }

                //update ocg export usage
                if (exportOCGsArray.Length > 0)
                {
                    //ExportState
                    PdfCosArray exportCategoryArray = new PdfCosArray();
                    exportCategoryArray.Add(PdfNames.Export);
                    PdfCosDictionary exportUsageDictionary = new PdfCosDictionary();
                    exportUsageDictionary[PdfNames.Event] = PdfNames.Export;
                    exportUsageDictionary[PdfNames.OCGs] = exportOCGsArray;
                    exportUsageDictionary[PdfNames.Category] = exportCategoryArray;

                    //add export usage to entries
                    usageApp.Add(exportUsageDictionary);
                }
            }
            else
            {
                // The captured increment flag is restored only on this removal path; the rebuild
                // branch above never touches it.
                pdfFile.DisableDevice[PdfNames.OCProperties] = null;
                pdfFile.DisableDevice.IncreasePackage = increment;
            }
        }

        /// <summary>
        /// Performs the whole save in one call. It picks a session id and lets pages and the
        /// structure tree prepare, then folds every collection into the dictionaries through the
        /// Update methods. After handing id1 to the security handler, it writes with
        /// pdfFile.Enable, or with CleanDockingPane and xrefCapacity when documentFeatures is set.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // A non-zero sessionID is reused, and it is reset to 0 at the end, so the next save
            // draws a fresh value from the Random returned by CleanSolution.
            if (sessionID == 0)
            {
                //renew file's random
                Random rnd = pdfFile.CleanSolution();
                sessionID = rnd.Next();
            }

            // ResolveQueue runs on every page before the Update steps fold the collections into
            // dictionaries.
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].ResolveQueue();
            }

            if (structureTree != null)
            {
                structureTree.CloneTextFile();
            }

            // JavaScript blocks, named destinations and attachments share the Names dictionary.
            // Each step creates it when it has entries and removes it when left empty, so after
            // all three it exists only while it still holds some entry.
            MergeFormResources();
            UpdateOutlines();
            UpdatePageLabels();
            UpdateJavaScriptBlocks();
            UpdateNamedDestinations();
            UpdateFileAttachments();
            UpdateOptionalContent();
            UpdateXmpMetadata();

            // Page session handling and PrepareSave follow every Update step and come before the
            // security handler is prepared and the file is written.
            HideQueue(sessionID);
            PrepareSave();

            if (securityHandler != null)
            {
                // The security handler is given id1 before HideTeltanex runs, so any keys it
                // derives are based on this document's identifier.
                securityHandler.SortTemplate = id1;
                securityHandler.HideTeltanex();
            }

            // The branch depends on documentFeatures, not on where the document came from: a file
            // opened without a features argument also takes the pdfFile.Enable path.
            if (documentFeatures == null)
            {
                //save is performed for document created
                pdfFile.Enable(stream, id1, id2, securityHandler, enableObjectCompression, sessionID);
            }
            else
            {
                //save is performed for document loaded
                pdfFile.CleanDockingPane(stream, id1, id2, securityHandler, xrefCapacity);
            }

            CompleteSave(stream);

            sessionID = 0;
        }

        /// <overloads/>
        /// <summary>
        /// Begins save the document.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <remarks>If BeginSave method is used then EndSave method must have been called before the document is disposed.
        /// If BeginSave method is used you also need to dispose the stream manually.
        /// </remarks>
        public void BeginSave(Stream stream)
        {
            // Same as the overload with a security handler, passing none.
            BeginSave(stream, (PdfSecurityHandler)null);
        }

        /// <summary>
        /// Begins save the document.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <param name="securityHandler">An object to handle document security.</param>
        /// <remarks>If BeginSave method is used then EndSave method must have been called before the document is disposed.
        /// If BeginSave method is used you also need to dispose the stream manually.
        /// </remarks>
        public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
        {
            // Unlike Save, which keeps a non-zero sessionID, every BeginSave draws a new one.
            Random rnd = pdfFile.CleanSolution();
            sessionID = rnd.Next();

            if (securityHandler != null)
            {
                securityHandler.SortTemplate = id1;
                securityHandler.HideTeltanex();

            }

            // The Update steps run only in EndSave, so edits made between BeginSave and EndSave
            // are included in what EndSave writes through this context.
            saveContext = pdfFile.EnableAssembly(stream, securityHandler, xrefCapacity, sessionID);
        }

        /// <summary>
        /// Begins save the PDF for a standard specified by the 
        /// supplied standard formatter.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <param name="standardFormatter">Standard formatter to be used
        /// for formatting PDF.</param>
        /// <remarks>When BeginSave method is used then EndSave method must have been called before the document is disposed.
        /// If BeginSave method is used you also need to dispose the stream manually.
        /// </remarks>
        public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
        {
            // No security handler is passed; the formatter is stored in saveContext.DisconnectFile
            // for EndSave to apply.
            Random rnd = pdfFile.CleanSolution();
            sessionID = rnd.Next();

            saveContext = pdfFile.EnableAssembly(stream, null, xrefCapacity, sessionID);
            saveContext.DisconnectFile = standardFormatter;
        }

        /// <summary>
        /// Completes a save started by BeginSave, so saveContext must already be set. It runs the
        /// same Update steps as Save, and a stored standard formatter acts through DisposeMethod
        /// before the XMP update and again after PrepareSave, after DisconnectFile(this, true). It
        /// then passes id1 and id2 to AllocateCondition and flushes saveContext.SelectTreeNode.
        /// sessionID is not reset, so a following Save reuses it.
        /// </summary>
        public void EndSave()
        {
            MergeFormResources();
            UpdateOutlines();
            UpdatePageLabels();
            UpdateJavaScriptBlocks();
            UpdateNamedDestinations();
            UpdateFileAttachments();
            UpdateOptionalContent();
            if (saveContext.DisconnectFile != null)
            {
                saveContext.DisconnectFile.DisposeMethod(this);
            }
            UpdateXmpMetadata();

            HideQueue(sessionID);
            PrepareSave();

            if (saveContext.DisconnectFile != null)
            {
                saveContext.DisconnectFile.DisconnectFile(this, true);
                saveContext.DisconnectFile.DisposeMethod(this);
            }

            pdfFile.AllocateCondition(saveContext, id1, id2);

            // The context's SelectTreeNode is flushed but not closed; BeginSave's remarks leave
            // disposing the stream to the caller.
            saveContext.SelectTreeNode.Flush();



            CompleteSave(saveContext.SelectTreeNode);

        }

        /// <summary>
        /// Gets the number of cross-reference table entries in the document.
        /// </summary>
        /// <returns>Total number of cross-reference table entries in the document.</returns>
        public int GetCosObjectCount()
        {
            //number of cross-reference table entries is equal
            //to length of array holding cross-reference table
            //entries
            int count = 0;
            // Returns 0 when no cross-reference data existed at initialization, since xref is then
            // never allocated.
            if (xref != null)
            {
                count = xref.Length;
            }
            return count;
        }

        /// <summary>
        /// Gets cross-reference table entry by specified object number.
        /// </summary>
        /// <param name="objectNumber">The number of an object to get from the cross-reference table.</param>
        ///<param name="loadStreamContent">Specifies whether to load stream object content.</param>
        /// <returns>Cross-reference entry at the specifed position.</returns>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            PdfCosObject xrefEntry = null;
            // An object number at or past the table's end yields null. A cached entry is returned
            // directly unless it is missing, or is a stream with FreeProject set while content is
            // requested; then the object is read from pdfFile and not stored back into xref.
            if (objectNumber < xref.Length)
            {
                xrefEntry = xref[objectNumber];

                //try adjust if stream content object is not loaded yet
                PdfCosStream stream = xrefEntry as PdfCosStream;
                bool isStreamContent = stream != null && stream.FreeProject && loadStreamContent;

                //load object from the PDF file
                if (xrefEntry == null || isStreamContent)
                {
                    xrefEntry = pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
                }
            }

            return xrefEntry;
        }

        /// <summary>
        /// Gets all fonts in the document. 
        /// </summary>
        /// <param name="includeEmbeddedFont">If set to true then embedded fonts will be included.</param>
        /// <param name="includeNonEmbeddedFonts">If set to true then non-embedded fonts will be included.</param>
        /// <returns>Set of PDF font dictionaries.</returns>
        public HashSet<PdfCosDictionary> GetDocumentFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            // Delegates entirely to DomainOptions.BatchBuildTeltanex with this document and both
            // flags.
            return DomainOptions.BatchBuildTeltanex(this, includeEmbeddedFont, includeNonEmbeddedFonts);
        }

        /// <summary>
        /// Builds every typed view of the file in a fixed order. Pages come first because outline,
        /// form, annotation, named-destination and optional-content loading all index pages; the
        /// remaining dictionary data follows, then the DSS and the xref cache. A null
        /// documentFeatures field is replaced by new PdfDocumentFeatures(true) for this method
        /// only, and the field itself stays null.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);
            securityHandler = file.SecurityHandler;
            structureElements = new Dictionary<PdfCosDictionary, PdfStructureElement>();
            PdfDocumentFeatures documentFeatures = this.documentFeatures ?? new PdfDocumentFeatures(true);
            // Perms is removed from the DisableDevice dictionary on every load.
            file.DisableDevice[PdfNames.Perms] = null;

            //load pages
            if (documentFeatures.EnablePages)
            {
                // The page graphics, annotation and form-field switches are passed through to the
                // page collection.
                pages = new PdfPageCollection(this, documentFeatures.EnablePageGraphics, documentFeatures.EnablePageAnnotations, documentFeatures.EnableDocumentFormFields);
            }

            //load extensions
            LoadVersionExtension();

            // load outlines
            if (documentFeatures.EnableDocumentOutline)
            {
                LoadOutline();
            }

            //load acroform
            if (documentFeatures.EnablePages && documentFeatures.EnableDocumentFormFields)
            {
                // The form is loaded only when both pages and form fields are enabled, and it is
                // built over the DisableDevice dictionary.
                LoadForm(file.DisableDevice);
            }

            //load annotations
            if (documentFeatures.EnablePages && documentFeatures.EnablePageAnnotations)
            {
                LoadAnnotationDestinations();
            }

            //loads file attachments
            if (documentFeatures.EnableDocumentFileAttachments)
            {
                LoadFileAttachments();
            }

            //loads named destinations
            if (documentFeatures.EnableDocumentNamedDestinations)
            {
                LoadNamedDestinations();
            }

            //load JavaScript
            if (documentFeatures.EnableDocumentJavaScriptBlocks)
            {
                LoadJavaScriptBlocks();
            }

            //load page label ranges           
            LoadPageLabelingRanges();

            //load document actions
            LoadDocumentActions();
            // Output intents, optional content and document information load regardless of
            // documentFeatures, as do the page labels and document actions above.
            LoadOutputIntents();
            LoadOptionalContent();

            //load viewer preferences
            LoadDocumentInformation();

            //load Document Security Store (DSS)
            PdfCosDictionary dssPdfCosDictionary = pdfFile.DisableDevice[PdfNames.DSS] as PdfCosDictionary;
            if (dssPdfCosDictionary != null)
            {
                // documentSecurityStore is assigned only when a DSS dictionary is present.
                this.documentSecurityStore = new PdfDocumentSecurityStore(dssPdfCosDictionary);
            }
            
            // Cleared after every load step, including the Perms removal and any AF array that
            // LoadFileAttachments created.
            pdfFile.DisableDevice.IncreasePackage = false;

            // A document without explicit features always uses 1; otherwise the value comes from
            // CloneReference.UnregisterSymbol.
            xrefCapacity = 1;

            if (this.documentFeatures != null)
            {
                xrefCapacity = pdfFile.CloneReference.UnregisterSymbol;
            }

            if (pdfFile.CloneReference != null)
            {
                // One slot per HideQueue entry, so object numbers index the array directly.
                xref = new PdfCosObject[pdfFile.CloneReference.HideQueue.Length];

                //initialize entries
                for (int i = 0; i < xref.Length; i++)
                {
                    //only entries of preloaded indirect objects will be initialized
                    if (pdfFile.CloneReference.HideQueue[i] != null)
                        xref[i] = pdfFile.CloneReference.HideQueue[i].ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Only the ADBE entry of Extensions is read, so other developers' extensions are not
        /// surfaced through VersionExtension.
        /// </summary>
        private void LoadVersionExtension()
        {
            //check if extensions are present, store them to the field for
            //access on demand
            PdfCosDictionary extensionsDictionary = QuoteNode.DisableDevice[PdfNames.Extensions] as PdfCosDictionary;
            if (extensionsDictionary != null)
            {
                if (extensionsDictionary[PdfNames.ADBE] is PdfCosDictionary adbeExtensionPdfCosDictionary)
                {
                    versionExtension = new PdfVersionExtension(adbeExtensionPdfCosDictionary);
                }
            }
        }

        /// <summary>
        /// For each page, calls UpdateNetwork with the file's CloneReference and then binds link
        /// targets to page objects. A GoTo action whose destination is not named is matched through
        /// the page dictionary in its first ListPage entry, and in that case the link's own
        /// Destination is skipped. Otherwise a direct destination on the link is bound the same
        /// way.
        /// </summary>
        private void LoadAnnotationDestinations()
        {
            //update goto action and page destinations for all annotations in the document
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].UpdateNetwork(pdfFile.CloneReference);

                PdfAnnotationCollection col = pages[i].Annotations;
                for (int j = 0; j < col.Count; j++)
                {
                    PdfLinkAnnotation linkAnnot = col[j] as PdfLinkAnnotation;
                    if (linkAnnot != null)
                    {
                        //update goto action destination of link annotation
                        PdfGoToAction action = linkAnnot.Action as PdfGoToAction;
                        if (action != null)
                        {
                            if (action.Destination != null)
                            {
                                if (action.Destination.Type != PdfDestinationType.NamedDestination)
                                {
                                    PdfCosDictionary pageCosDictionary = action.Destination.ListPage[0] as PdfCosDictionary;
                                    if (pageCosDictionary != null)
                                    {
                                        // DeployDatabase maps the page dictionary to an index, or
                                        // -1 when it is not found, and the upper bound is checked
                                        // before Pages is indexed.
                                        int pageIndex = pages.DeployDatabase(pageCosDictionary);
                                        if (pageIndex != -1)
                                        {
                                            if (pageIndex < pages.Count)
                                            {
                                                (action.Destination as PdfPageDirectDestination).Page = pages[pageIndex];
                                            }

                                        }
                                    }
                                    // The link's own destination is skipped once its action
                                    // carries a non-named destination, even when that page could
                                    // not be found.
                                    continue;
                                }
                            }
                        }

                        //update link annotation's destination
                        PdfPageDirectDestination destination = linkAnnot.Destination as PdfPageDirectDestination;
                        if (destination != null)
                        {
                            PdfCosDictionary pageCosDictionary = destination.ListPage[0] as PdfCosDictionary;
                            if (pageCosDictionary != null)
                            {
                                int pageIndex = pages.DeployDatabase(pageCosDictionary);
                                if (pageIndex != -1)
                                {
                                    if (pageIndex < pages.Count)
                                    {
                                        destination.Page = pages[pageIndex];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always creates the outline collection. When the file has outlines, items load from First
        /// with cycle guards. Otherwise a placeholder Outlines dictionary with Type, Count 0 and
        /// the CloneDirectory(14463) marker is stored, and UpdateOutlines removes it again at save
        /// time if the outline is still empty.
        /// </summary>
        private void LoadOutline()
        {
            documentOutline = new PdfOutlineItemCollection(null);
            documentOutline.AddOutline = this;

            PdfCosDictionary outlinesPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.Outlines] as PdfCosDictionary;
            if (outlinesPdfCosDictionary != null)
            {
                PdfCosDictionary imitatePdfCosDictionary = outlinesPdfCosDictionary[PdfNames.First] as PdfCosDictionary;
                Dictionary<PdfCosDictionary, PdfCosDictionary> collection = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
                LoadOutlineItems(imitatePdfCosDictionary, documentOutline, collection);

                //disable further changes
                outlinesPdfCosDictionary.IncreasePackage = false;
            }
            else
            {
                outlinesPdfCosDictionary = new PdfCosDictionaryContainer();
                outlinesPdfCosDictionary[PdfNames.Type] = PdfNames.Outlines;
                outlinesPdfCosDictionary[PdfNames.Count] = new PdfCosNumber(0d);
                outlinesPdfCosDictionary[ClientSettings.CloneDirectory(14463)] = new PdfCosBoolean(true);

                //disable further changes
                outlinesPdfCosDictionary.IncreasePackage = false;
                QuoteNode.DisableDevice[PdfNames.Outlines] = outlinesPdfCosDictionary;
            }
        }

        /// <summary>
        /// Walks a Next-linked sibling chain, adding an item for each dictionary and recursing into
        /// its First child. cache keeps the first dictionary of every chain visited across the
        /// whole walk, and nextCache keeps this chain's later siblings. A Next link back to any of
        /// these, or a First link to a chain start already seen, ends that walk; siblings A→B→A
        /// stop after B because A is in cache.
        /// </summary>
        private void LoadOutlineItems(PdfCosDictionary imitatePdfCosDictionary, PdfOutlineItemCollection imitatePdfCosDictionaryCollection, Dictionary<PdfCosDictionary, PdfCosDictionary> cache)
        {
            //check for circular reference
            if (imitatePdfCosDictionary != null)
            {
                if (cache.ContainsKey(imitatePdfCosDictionary))
                {
                    return;
                }
                cache[imitatePdfCosDictionary] = imitatePdfCosDictionary;
            }

            Dictionary<PdfCosDictionary, PdfCosDictionary> nextCache = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            // ListPage is raised on the target collection while items are added and lowered after
            // the chain ends.
            imitatePdfCosDictionaryCollection.ListPage = true;
            while (imitatePdfCosDictionary != null)
            {
                // Next is read up front because the loop advances to it only after the child chain
                // has been loaded.
                PdfCosDictionary imitateNext = imitatePdfCosDictionary[PdfNames.Next] as PdfCosDictionary;

                PdfOutlineItem imitatePdfCosDictionary2 = new PdfOutlineItem(imitatePdfCosDictionary);
                imitatePdfCosDictionaryCollection.Add(imitatePdfCosDictionary2);

                if (imitatePdfCosDictionaryCollection.DeployDatabase != null)
                {
                    imitatePdfCosDictionaryCollection.DeployDatabase.ListPage.IncreasePackage = false;
                }

                //resolve the destination page
                PdfPageDirectDestination imitatePdfCosDictionaryDestinarion = imitatePdfCosDictionary2.Destination as PdfPageDirectDestination;
                if (imitatePdfCosDictionaryDestinarion != null)
                {
                    PdfCosDictionary imitatePdfCosDictionary3 = imitatePdfCosDictionaryDestinarion.ListPage[0] as PdfCosDictionary;
                    if (imitatePdfCosDictionary3 != null)
                    {
                        for (int i = 0; i < pages.Count; i++)
                        {
                            // The destination's first ListPage entry is compared with each page's
                            // ContentStreamContainer in a linear scan per item; with no match,
                            // Page stays unset.
                            if (imitatePdfCosDictionary3 == pages[i].ContentStreamContainer)
                            {
                                imitatePdfCosDictionaryDestinarion.Page = pages[i];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Only an item without a direct destination has its GoTo action's direct
                    // destination resolved, with the same page scan.
                    PdfGoToAction action = imitatePdfCosDictionary2.Action as PdfGoToAction;
                    if (action != null)
                    {
                        imitatePdfCosDictionaryDestinarion = action.Destination as PdfPageDirectDestination;

                        if (imitatePdfCosDictionaryDestinarion != null)
                        {
                            PdfCosDictionary imitatePdfCosDictionaryCosDictionary = imitatePdfCosDictionaryDestinarion.ListPage[0] as PdfCosDictionary;

                            if (imitatePdfCosDictionaryCosDictionary != null)
                            {
                                for (int i = 0; i < pages.Count; i++)
                                {
                                    if (imitatePdfCosDictionaryCosDictionary == pages[i].ContentStreamContainer)
                                    {
                                        imitatePdfCosDictionaryDestinarion.Page = pages[i];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Children load depth-first, sharing cache, before the walk moves on to the next
                // sibling.
                LoadOutlineItems(imitatePdfCosDictionary[PdfNames.First] as PdfCosDictionary, imitatePdfCosDictionary2.Items, cache);

                imitatePdfCosDictionary = imitateNext;

                // After each item and its children are loaded, IncreasePackage on its ListPage is
                // set to false.
                imitatePdfCosDictionary2.ListPage.IncreasePackage = false;

                if (imitatePdfCosDictionary != null)
                {
                    if (cache.ContainsKey(imitatePdfCosDictionary) || nextCache.ContainsKey(imitatePdfCosDictionary))
                    {
                        return;
                    }
                    nextCache[imitatePdfCosDictionary] = imitatePdfCosDictionary;
                }
            }

            imitatePdfCosDictionaryCollection.ListPage = false;

            if (imitatePdfCosDictionary != null)
            {
                bool dummy = cache.Remove(imitatePdfCosDictionary);
            }
        }

        /// <summary>
        /// Builds the form over the dictionary passed in and calls CloneTextFile on it once, right
        /// after construction.
        /// </summary>
        private void LoadForm(PdfCosDictionary formPdfCosDictionary)
        {
            form = new PdfForm(this, formPdfCosDictionary);
            form.CloneTextFile();
        }

        /// <summary>
        /// OpenAction is built only when it is a dictionary. Each AA entry that does not yield a
        /// PdfJavaScriptAction leaves its field null through the as cast.
        /// </summary>
        private void LoadDocumentActions()
        {
            PdfCosDictionary openActionPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.OpenAction] as PdfCosDictionary;
            if (openActionPdfCosDictionary != null)
            {
                openAction = PdfAction.CreateAction(openActionPdfCosDictionary);
            }

            PdfCosDictionary additionalActionsPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.AA] as PdfCosDictionary;
            if (additionalActionsPdfCosDictionary != null)
            {
                PdfCosDictionary aPdfCosDictionary = additionalActionsPdfCosDictionary[PdfNames.WC] as PdfCosDictionary;
                if (aPdfCosDictionary != null)
                {
                    beforeCloseAction = PdfAction.CreateAction(aPdfCosDictionary) as PdfJavaScriptAction;
                }
                aPdfCosDictionary = additionalActionsPdfCosDictionary[PdfNames.WS] as PdfCosDictionary;
                if (aPdfCosDictionary != null)
                {
                    beforeSaveAction = PdfAction.CreateAction(aPdfCosDictionary) as PdfJavaScriptAction;
                }
                aPdfCosDictionary = additionalActionsPdfCosDictionary[PdfNames.DS] as PdfCosDictionary;
                if (aPdfCosDictionary != null)
                {
                    afterSaveAction = PdfAction.CreateAction(aPdfCosDictionary) as PdfJavaScriptAction;
                }
                aPdfCosDictionary = additionalActionsPdfCosDictionary[PdfNames.WP] as PdfCosDictionary;
                if (aPdfCosDictionary != null)
                {
                    beforePrintAction = PdfAction.CreateAction(aPdfCosDictionary) as PdfJavaScriptAction;
                }
                aPdfCosDictionary = additionalActionsPdfCosDictionary[PdfNames.DP] as PdfCosDictionary;
                if (aPdfCosDictionary != null)
                {
                    afterPrintAction = PdfAction.CreateAction(aPdfCosDictionary) as PdfJavaScriptAction;
                }
            }
        }

        private void LoadDocumentInformation()
        {
            // Document information comes from QuoteNode.NavigateLine, while viewer preferences and
            // the Metadata stream come from the DisableDevice dictionary; each stays null when its
            // source is absent or of another type.
            if (QuoteNode.NavigateLine != null)
            {
                documentInformation = new PdfDocumentInformation(QuoteNode.NavigateLine);
            }
            //Load viewer preferences
            PdfCosDictionary viewerPreferencesPdfCosDictionary = QuoteNode.DisableDevice[PdfNames.ViewerPreferences] as PdfCosDictionary;
            if (viewerPreferencesPdfCosDictionary != null)
            {
                viewerPreferences = new PdfViewerPreferences(viewerPreferencesPdfCosDictionary);
            }
            //load Metadata 
            PdfCosStream metadataStream = QuoteNode.DisableDevice[PdfNames.Metadata] as PdfCosStream;
            if (metadataStream != null)
            {
                xmpMetadata = new PdfXmpMetadata(metadataStream);
            }
        }

        private void LoadJavaScriptBlocks()
        {
            javaScriptBlocks = new PdfJavaScriptBlockCollection(pdfFile.DisableDevice);
        }

        /// <summary>
        /// Binds each direct named destination to a page through the index that
        /// CloneReference.ViewDomain returns for the page dictionary's PublishMenuItem; a negative
        /// index leaves Page unset. Pages must already be loaded.
        /// </summary>
        private void LoadNamedDestinations()
        {
            namedTryenations = new PdfNamedDestinationCollection(pdfFile.DisableDevice, false);
            for (int i = 0; i < namedTryenations.Count; i++)
            {
                PdfPageDirectDestination destination = namedTryenations[i].Destination as PdfPageDirectDestination;
                if (destination != null)
                {
                    PdfCosDictionaryContainer pageCosDictionary = destination.ListPage[0] as PdfCosDictionaryContainer;
                    if (pageCosDictionary != null)
                    {
                        int pageIndex = pdfFile.CloneReference.ViewDomain(pageCosDictionary.PublishMenuItem);
                        if (pageIndex >= 0)
                        {
                            destination.Page = pages[pageIndex];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty AF array is added to the DisableDevice dictionary when missing, before the
        /// collection is built over that dictionary.
        /// </summary>
        private void LoadFileAttachments()
        {
            if (pdfFile.DisableDevice[PdfNames.AF] == null)
            {
                pdfFile.DisableDevice[PdfNames.AF] = new PdfCosArray();
            }
            fileAttachments = new PdfDocumentFileAttachmentCollection(pdfFile.DisableDevice);
        }

        /// <summary>
        /// outputIntents stays null when OutputIntents is absent or not an array.
        /// </summary>
        private void LoadOutputIntents()
        {
            PdfCosArray outputIntentsArray = QuoteNode.DisableDevice[PdfNames.OutputIntents] as PdfCosArray;
            if (outputIntentsArray != null)
            {
                outputIntents = new PdfOutputIntentCollection(outputIntentsArray);
            }
        }

        /// <summary>
        /// Builds the optional content properties, then registers each entry of every page's
        /// Properties resource dictionary under its resource key. Entries whose Type equals the
        /// CloneDirectory(12739) constant map to an existing group, and entries equal to
        /// CloneDirectory(12748) become PdfOptionalContentSet objects listing groups from OCGs.
        /// DeployDatabase on the page's group collection is raised during this and lowered after.
        /// </summary>
        private void LoadOptionalContent()
        {
            if (pdfFile.DisableDevice[PdfNames.OCProperties] is PdfCosDictionary optionsPdfCosDictionary)
            {
                optionalContentProperties = new PdfOptionalContentProperties(optionsPdfCosDictionary);
                for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
                {
                    //update optional content group collection for the page
                    PdfCosDictionary resourceDictionary = pages [pageIndex].CosDictionary [PdfNames.Resources] as PdfCosDictionary;
                    if (resourceDictionary != null)
                    {
                        PdfCosDictionary optionContentDictionary = resourceDictionary [PdfNames.Properties] as PdfCosDictionary;
                        if (optionContentDictionary != null)
                        {
                            pages [pageIndex].OptionalContentGroups.DeployDatabase = true;
                            foreach (string key in optionContentDictionary.Keys)
                            {
                                if (optionContentDictionary [key] is PdfCosDictionary optionContentPropertiesDictionary)
                                {
                                    string type = optionContentPropertiesDictionary.GetKeyValueAsString (PdfNames.Type, "");
                                    if (type == ClientSettings.CloneDirectory(12739))
                                    {
                                        PdfOptionalContentGroup ocg = optionalContentProperties.DisconnectFile.GetOptionalContentGroupForCosObject (optionContentPropertiesDictionary);
                                        if (ocg != null)
                                        {
                                            pages [pageIndex].OptionalContentGroups.ListPage (key, ocg);
                                        }
                                    }
                                    else if (type == ClientSettings.CloneDirectory(12748))
                                    {
                                        PdfOptionalContentSet ocg = new PdfOptionalContentSet (optionContentPropertiesDictionary);
                                        // OCGs may hold a single dictionary instead of an array;
                                        // it is wrapped in a one-element array so both forms go
                                        // through the same loop. Groups not found are skipped, and
                                        // the set is registered even when it ends up empty.
                                        PdfCosArray ocmdArray = optionContentPropertiesDictionary [PdfNames.OCGs] as PdfCosArray;
                                        if (ocmdArray == null)
                                        {
                                            PdfCosDictionary arrayElement = optionContentPropertiesDictionary [PdfNames.OCGs] as PdfCosDictionary;
                                            if (arrayElement != null)
                                            {
                                                ocmdArray = new PdfCosArray();
                                                ocmdArray.Add (arrayElement);
                                            }
                                        }
                                        if (ocmdArray != null)
                                        {
                                            for (int j = 0; j < ocmdArray.Length; j++)
                                            {
                                                PdfOptionalContentGroup ocgItem = optionalContentProperties.DisconnectFile.GetOptionalContentGroupForCosObject (ocmdArray [j]);
                                                if (ocgItem != null)
                                                {
                                                    ocg.OptionalContentGroups.Add (ocgItem);
                                                }
                                            }
                                        }
                                        pages [pageIndex].OptionalContentGroups.ListPage (key, ocg);
                                    }

                                }
                            }
                            pages [pageIndex].OptionalContentGroups.DeployDatabase = false;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Built on every load, whatever the feature flags, so UpdatePageLabels always has a
        /// collection to count.
        /// </summary>
        private void LoadPageLabelingRanges()
        {
            pageLabelingRanges = new PdfPageLabelingRangeCollection(pdfFile.DisableDevice);
        }

        private void PrepareSave()
        {
        }

        private void CompleteSave(Stream stream)
        {
        }
    }
}
