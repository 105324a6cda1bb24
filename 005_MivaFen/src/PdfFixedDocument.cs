/*
 * Loads a PDF from a file, a stream or an already parsed PdfFile into typed collections, and uses
 * PdfDocumentFeatures to choose which parts are built. Most property setters write straight into
 * the catalog-level ChangeResource dictionaries. Collections are folded back into the catalog only
 * when saving, by a fixed run of Merge, Cleanup and Update steps that Save and EndSave both
 * perform. That run ends with the write through pdfFile and then patches signature byte ranges
 * into the written stream. Whether documentFeatures is null decides between a full rewrite and an
 * appending save. InsertFile merges another document into this one and re-points its destinations
 * to the shifted page positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using MivaFen.Xamarin.iOS;

using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.DigitalSignatures;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Standards;

namespace MivaFen
{
    /// <summary>
    /// Represents a pdf fixed layout document.
    /// </summary>
    public class PdfFixedDocument : PdfDocument
    {
        #region private members
        /// <summary>
        /// Handle returned by pdfFile.ProcessNetwork in BeginSave and used by EndSave. It stays
        /// null until BeginSave has run, so EndSave depends on that call coming first. Its
        /// SplitBookmark carries the optional standard formatter, and its BatchBuildTreeNode is the
        /// stream that EndSave flushes and patches signatures into.
        /// </summary>
        private NodeInvoker asyncOperationInfo;
        /// <summary>
        /// Feature set given by the caller; null for the parameterless and internal constructors
        /// and whenever the caller passed none. Null selects the full-rewrite save
        /// (FileMode.Create, RemoveCommand) and a start object number of 1. Non-null selects the
        /// appending save (FileMode.Open, JoinProject) starting at NavigateForm.CheckFunction.
        /// InitDocument uses new PdfDocumentFeatures(true) in its place when it is null, but never
        /// stores that substitute here.
        /// </summary>
        private PdfDocumentFeatures documentFeatures;
        /// <summary>
        /// First object number handed to JoinProject and ProcessNetwork; set near the end of
        /// InitDocument.
        /// </summary>
        private long startObjectNumber;
        /// <summary>
        /// Snapshot, indexed by object number, of the ReferencedObject of each
        /// NavigateForm.OpenNetwork entry, taken at the end of InitDocument. Slots whose entry was
        /// null stay null, and GetCosObjectByNumber falls back to pdfFile for them.
        /// </summary>
        private PdfCosObject[] cosObjects;
        /// <summary>
        /// Created empty by every InitDocument call and exposed through
        /// PdfStructElemIndirectRefMap; no code in this class adds entries to it.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> structElemIndirectRefMap;
        /// <summary>
        /// Read from the ADBE entry of the catalog Extensions dictionary at load; the
        /// VersionExtension setter keeps this field and that dictionary in step.
        /// </summary>
        private PdfVersionExtension versionExtension;

        #region Document Catalog
        /// <summary>
        /// Null when the features disable pages. Save, InsertFile, LoadPageAnnotations and
        /// LoadOptionalContent iterate or index this collection.
        /// </summary>
        private PdfPageCollection pages;
        /// <summary>
        /// Set whenever outline loading is enabled, even for a file without outlines, and null
        /// otherwise; AppendFile reads Outline.Count.
        /// </summary>
        private PdfOutlineItemCollection outline;
        /// <summary>
        /// Built only when both pages and document form fields are enabled.
        /// </summary>
        private PdfForm form;
        /// <summary>
        /// Null unless named destinations are enabled. A null or empty collection makes
        /// UpdateNamedDestinations remove the Dests tree at save.
        /// </summary>
        private PdfNamedDestinationCollection namedDestinations;
        /// <summary>
        /// Null unless JavaScript blocks are enabled. A null or empty collection makes
        /// UpdateJavaScriptBlocks remove the JavaScript tree at save.
        /// </summary>
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        /// <summary>
        /// Null unless file attachments are enabled. LoadFileAttachments first makes sure the
        /// catalog has an AF array.
        /// </summary>
        private PdfDocumentFileAttachmentCollection fileAttachments;

        /// <summary>
        /// Null when the catalog has no OutputIntents array.
        /// </summary>
        private PdfOutputIntentCollection outputIntents;
        /// <summary>
        /// Created at every load whatever the features. CleanupPageLabels drops the catalog
        /// PageLabels entry while this collection is empty.
        /// </summary>
        private PdfPageLabelingRangeCollection pageLabelingRanges;
        /// <summary>
        /// Null when the catalog has no OCProperties dictionary. InsertFile merges display order
        /// only into an existing instance.
        /// </summary>
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfXmpMetadata xmpMetadata;

        /// <summary>
        /// Built from the catalog OpenAction entry only when that entry is a dictionary.
        /// </summary>
        private PdfAction openAction;
        /// <summary>
        /// These five trigger actions mirror the WC, WS, DS, WP and DP entries of the catalog AA
        /// dictionary. An entry that is not a JavaScript action loads as null.
        /// </summary>
        private PdfJavaScriptAction beforeCloseAction;
        private PdfJavaScriptAction beforeSaveAction;
        private PdfJavaScriptAction afterSaveAction;
        private PdfJavaScriptAction beforePrintAction;
        private PdfJavaScriptAction afterPrintAction;

        /// <summary>
        /// Wraps FreeToolbar.FreeAddin when it is present at load; the setter writes back through
        /// the same member.
        /// </summary>
        private PdfDocumentInformation documentInformation;
        private PdfViewerPreferences viewerPreferences;
        /// <summary>
        /// Created lazily by the StructureTree getter, so Save calls CloseMenuItem only when the
        /// tree has been read or assigned.
        /// </summary>
        private PdfStructureTree structureTree;
        private PdfMarkInformation markInformation;
        #endregion

        #endregion


        #region public methods

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        public PdfFixedDocument()
        {
            // pdfFile is not assigned here, so InitDocument works on whatever value the base class
            // left in it. documentFeatures stays null, so every part loads and Save rewrites the
            // whole file.
            this.InitDocument(this.pdfFile);    
        }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="fileName">Name of the document file to open.</param>
        public PdfFixedDocument(string fileName)
            : this(fileName, null, null) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="fileName">Name of the document file to open.</param>
        /// <param name="documentFeatures">Document features.</param>
        public PdfFixedDocument(string fileName, PdfDocumentFeatures documentFeatures)
            : this(fileName, null, documentFeatures) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="fileName">Name of the document file to open.</param>
        /// <param name="password">Document password.</param>
        public PdfFixedDocument(string fileName, string password)
            : this(fileName, password, null) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="fileName">Name of the document file to open.</param>
        /// <param name="password">Document password.</param>
        /// <param name="documentFeatures">Document features.</param>
        public PdfFixedDocument(string fileName, string password, PdfDocumentFeatures documentFeatures)
        {
            // The file is opened read-only with read sharing and is disposed when the constructor
            // returns. documentFeatures must be stored before InitDocument runs, because
            // InitDocument reads the field to decide what to load and which start object number to
            // use.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.pdfFile = new PdfFile(stream, password, documentFeatures);
                this.documentFeatures = documentFeatures;
                this.InitDocument(this.pdfFile);
                stream.Close();
            }
        }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="stream">Pdf document stream.</param>
        public PdfFixedDocument(Stream stream)
            : this(stream, null, null) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="stream">Pdf document stream.</param>
        /// <param name="documentFeatures">Document features.</param>
        public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures)
            : this(stream, null, documentFeatures) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="stream">Pdf document stream.</param>
        /// <param name="password">Document password.</param>
        public PdfFixedDocument(Stream stream, string password)
            : this(stream, password, null) { }

        /// <summary>
        /// Creates a new instance of the PdfFixedDocument class.
        /// </summary>
        /// <param name="stream">Pdf document stream.</param>
        /// <param name="password">Document password.</param>
        /// <param name="documentFeatures">Document features.</param>
        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
        {
            // Unlike the file-name overload, this overload never closes or disposes the caller's
            // stream. The assignment order matches that overload for the same reason: InitDocument
            // reads documentFeatures.
            this.pdfFile = new PdfFile(stream, password, documentFeatures);
            this.documentFeatures = documentFeatures;
            this.InitDocument(this.pdfFile);
        }

        /// <summary>
        /// Wraps an already parsed PdfFile. documentFeatures stays null, so all parts load and
        /// saving rewrites the whole file.
        /// </summary>
        internal PdfFixedDocument(PdfFile file)
        {
            this.pdfFile = file;
            this.InitDocument(file);
        }

        /// <summary>
        /// Append document from file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void AppendFile(string fileName)
        {
            // The source file stays open, read-only, only while the merge runs.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.AppendFile(stream);
            }
        }

         /// <summary>
         /// Insert document from file.
         /// </summary>
         /// <param name="pageIndex">Index of the page.</param>
         /// <param name="outlineIndex">Index of the outline item.</param>
         /// <param name="fileName">Name of the file.</param>
         public void InsertFile(int pageIndex, int outlineIndex, string fileName)
         {
             // Same as the stream overload, with the file opened read-only and closed when the
             // merge returns.
             using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
             {
                 this.InsertFile(pageIndex, outlineIndex, stream);
             }
         }

        /// <summary>
        /// Append document from stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        public void AppendFile(Stream stream)
        {
            // Appending is an insert at the current ends: pages go after the last page and outline
            // items after the last top-level item. Both Pages and Outline must be non-null, which
            // holds only when pages and outline loading are enabled.
            this.InsertFile(this.Pages.Count, this.Outline.Count, stream);
        }


        /// <summary>
        /// Inserts document from stream.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="outlineIndex">Index of the outline item.</param>
        /// <param name="stream">Document stream.</param>
        public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
        {
            // The source is parsed with no password and default features. Pages are built one at a
            // time by passing a single-element index array to BuildFile, and each lands at
            // pageIndex + i so source order is kept. Example: inserting a 2-page file at pageIndex
            // 3 puts its pages at 3 and 4 and moves the former page 3 to 5.
            PdfFile file = new PdfFile(stream);

            PdfPage page = null;
            int[] pageIndices = new int[1];
            for (int i = 0; i < file.PageCount; i++)
            {
                pageIndices[0] = i;
                page = file.BuildFile(pageIndices, true)[0];
                this.Pages.Insert(pageIndex + i, page);
            }

            // Outlines and named destinations are read from the source before any destination is
            // rewritten. Page-number named destinations are shifted by pageIndex so they count
            // from this document's first page: source page 0 inserted at 3 becomes 3.
            PdfOutlineItemCollection outline = file.ExtractOutlines();
            PdfNamedDestinationCollection namedDestinations = file.ExtractNamedDestinations(true);
            for (int i = 0; i < namedDestinations.Count; i++)
            {
                PdfPageNumberDestination destination = namedDestinations[i].Destination as PdfPageNumberDestination;
                if (destination != null)
                    destination.PageNumber = destination.PageNumber + pageIndex;
            }            

            // Must follow the page inserts, since it reads this.Pages[pageIndex + i] for the
            // inserted pages. It must also follow the shift above, because named destinations are
            // swapped in as the already shifted objects.
            this.UpdateAnnotationDestinations(this, pageIndex, file.PageCount, namedDestinations);
            // Rewrites the source outline tree in place before its items join this document's
            // outline.
            this.UpdateOutlineDestinations(this, pageIndex, outline, namedDestinations);            

            // Top-level source items keep their order, starting at outlineIndex.
            for (int i = 0; i < outline.Count; i++)
                this.Outline.Insert(i + outlineIndex, outline[i]);

            // When a block's name already exists in this document, a suffix made of
            // NavigateProcess(14414) and a counter starting at 0 is appended. While the name still
            // clashes, the counter rises and a further suffix is appended. The block is then
            // added.
            PdfJavaScriptBlockCollection javaScriptBlocks = file.ExtractJavaScriptFragments();
            int count = 0;
            for (int i = 0; i < javaScriptBlocks.Count; i++)
            {
                count = 0;
                if (this.JavaScriptBlocks[javaScriptBlocks[i].Name] != null)
                {
                    javaScriptBlocks[i].Name = javaScriptBlocks[i].Name + MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14414) + count.ToString();
                    while (this.JavaScriptBlocks[javaScriptBlocks[i].Name] != null)
                    {
                        count++;
                        javaScriptBlocks[i].Name = javaScriptBlocks[i].Name + MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14414) + count.ToString();
                    }
                }

                this.JavaScriptBlocks.Add(javaScriptBlocks[i]);
            }

            // Incoming attachments go through the same renaming, keyed on ResolveServer.Value,
            // before being added.
            PdfDocumentFileAttachmentCollection fileAttachments = file.ExtractFileAttachments();
            for (int i = 0; i < fileAttachments.Count; i++)
            {
                count = 0;
                if (this.FileAttachments[fileAttachments[i].ResolveServer.Value] != null)
                {
                    fileAttachments[i].ResolveServer.Value = fileAttachments[i].ResolveServer.Value + MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14414) + count.ToString();
                    while (this.FileAttachments[fileAttachments[i].ResolveServer.Value] != null)
                    {
                        count++;
                        fileAttachments[i].ResolveServer.Value = fileAttachments[i].ResolveServer.Value + MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14414) + count.ToString();
                    }
                }

                this.FileAttachments.Add(fileAttachments[i]);
            }

            // Display order is merged only when this document already has optional content
            // properties and the source has a D configuration with an Order array. In every other
            // case the source order is not carried over.
            if (this.optionalContentProperties != null)
            {
                if (file.NavigateForm.JoinQueue != null)
                {
                    PdfCosDictionary oldOCProperties = file.NavigateForm.JoinQueue[PdfNames.D] as PdfCosDictionary;
                    if (oldOCProperties != null)
                    {
                        PdfCosArray oldOrder = oldOCProperties[PdfNames.Order] as PdfCosArray;
                        if (oldOrder != null)
                        {
                            // A temporary root labelled with NavigateProcess(14417) collects the
                            // rebuilt tree. Only its children are appended to this document's
                            // display tree, so the root itself never appears there.
                            PdfOptionalContentDisplayTreeNode treeNode = new PdfOptionalContentDisplayTreeNode(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14417));
                            this.BuildDisplayTree(treeNode, oldOrder);
                            for (int i = 0; i < treeNode.Nodes.Count; i++)
                                this.optionalContentProperties.DisplayTree.Nodes.Add(treeNode.Nodes[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts an Order-style array into display nodes under parent. An indirect reference
        /// becomes a group node when a group in this document's BuildPage list has the matching
        /// OriginalObjectNumber, and a string becomes a label node. A nested array is built beneath
        /// the node created most recently in this array, or beneath parent if none was created yet.
        /// Other entries, and references with no matching group, add nothing.
        /// </summary>
        private void BuildDisplayTree(PdfOptionalContentDisplayTreeNode parent, PdfCosArray array)
        {
            // Tracks the last node created; a following nested array becomes its children.
            PdfOptionalContentDisplayTreeNode node = parent;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosIndirectReference reference = array[i] as PdfCosIndirectReference;
                if (reference != null)
                {
                    // Each group whose number matches adds a node, so duplicates in BuildPage
                    // produce duplicate nodes.
                    for (int j = 0; j < this.optionalContentProperties.BuildPage.Count; j++)
                    {
                        PdfCosDictionaryContainer dictionary = this.optionalContentProperties.BuildPage[j].DisconnectForm as PdfCosDictionaryContainer;
                        if (dictionary.OriginalObjectNumber == reference.ObjectNumber)
                        {
                            node = new PdfOptionalContentDisplayTreeNode(this.optionalContentProperties.BuildPage[j]);
                            parent.Nodes.Add(node);
                        }
                    }
                }
                else
                {
                    PdfCosString cosString = array[i] as PdfCosString;
                    if (cosString != null)
                    {
                        node = new PdfOptionalContentDisplayTreeNode(cosString.Value);
                        parent.Nodes.Add(node);
                    }
                    else
                    {
                        PdfCosArray innerArray = array[i] as PdfCosArray;
                        if (innerArray != null)
                            this.BuildDisplayTree(node, innerArray);
                    }
                }
            }
        }


        /// <summary>
        /// Walks the annotations of the pageCount pages starting at pageIndex, which are the pages
        /// just inserted, and rewrites destinations taken from the source file. A link's own
        /// Destination is used when present. Only when it is null is a GoTo action's destination
        /// rewritten. The caller shown passes the receiving document as document.
        /// </summary>
        private void UpdateAnnotationDestinations(PdfFixedDocument document, int pageIndex, int pageCount, PdfNamedDestinationCollection namedDestinations)
        {
            for (int i = 0; i < pageCount; i++)
            {
                PdfAnnotationCollection annotations = document.Pages[i + pageIndex].Annotations;
                for (int j = 0; j < annotations.Count; j++)
                {
                    PdfLinkAnnotation linkAnnotation = annotations[j] as PdfLinkAnnotation;
                    if (linkAnnotation != null)
                    {
                        if (linkAnnotation.Destination != null)
                        {
                            // A named destination is replaced by the same-named destination object
                            // from the source collection, whose page numbers were already shifted.
                            // An unknown name leaves the named reference unchanged.
                            if (linkAnnotation.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                PdfNamedDestination namedDestination = namedDestinations[(linkAnnotation.Destination as PdfNamedDestination).Name];
                                if (namedDestination != null)
                                    linkAnnotation.Destination = namedDestination.Destination;
                            }
                            else if (linkAnnotation.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                // A page-number destination becomes a direct destination on the
                                // page at pageIndex + PageNumber, keeping the other array items
                                // copied from DeleteAddin. Example: pageIndex 5 and PageNumber 2
                                // target Pages[7]; if Pages.Count is 7, the destination is set to
                                // null instead.
                                PdfPageNumberDestination destination1 = linkAnnotation.Destination as PdfPageNumberDestination;
                                PdfCosArray modeSet = new PdfCosArray();
                                for (int k = 0; k < destination1.DeleteAddin.Length; k++)
                                    modeSet.Add(destination1.DeleteAddin[k]);

                                PdfPageDirectDestination destination2 = null;
                                if (pageIndex + destination1.PageNumber < document.Pages.Count)
                                {
                                    destination2 = new PdfPageDirectDestination(modeSet);
                                    destination2.Page = document.Pages[pageIndex + destination1.PageNumber];
                                }

                                linkAnnotation.Destination = destination2;
                            }
                        }
                        else
                        {
                            // Same two rewrites as above, applied to the destination of a GoTo
                            // action.
                            PdfGoToAction action = linkAnnotation.Action as PdfGoToAction;
                            if (action != null)
                            {
                                if (action.Destination != null)
                                {
                                    if (action.Destination.Type == PdfDestinationType.NamedDestination)
                                    {
                                        PdfNamedDestination namedDestination = namedDestinations[(action.Destination as PdfNamedDestination).Name];
                                        if (namedDestination != null)
                                            action.Destination = namedDestination.Destination;
                                    }
                                    else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
                                    {
                                        PdfPageNumberDestination destination1 = action.Destination as PdfPageNumberDestination;
                                        PdfCosArray modeSet = new PdfCosArray();
                                        for (int k = 0; k < destination1.DeleteAddin.Length; k++)
                                            modeSet.Add(destination1.DeleteAddin[k]);

                                        PdfPageDirectDestination destination2 = null;
                                        if (pageIndex + destination1.PageNumber < document.Pages.Count)
                                        {
                                            destination2 = new PdfPageDirectDestination(modeSet);
                                            destination2.Page = document.Pages[pageIndex + destination1.PageNumber];
                                        }

                                        action.Destination = destination2;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same named-destination and page-number rewrites to every outline item and
        /// recurses into child items. Page-number targets resolve to Pages[pageIndex + PageNumber].
        /// An item's own Destination takes precedence over its GoTo action.
        /// </summary>
        private void UpdateOutlineDestinations(PdfFixedDocument document, int pageIndex, PdfOutlineItemCollection outline, PdfNamedDestinationCollection namedDestinations)
        {
            for (int i = 0; i < outline.Count; i++)
            {
                if (outline[i].Destination != null)
                {
                    if (outline[i].Destination.Type == PdfDestinationType.NamedDestination)
                    {
                        PdfNamedDestination namedDestination = namedDestinations[(outline[i].Destination as PdfNamedDestination).Name];
                        if (namedDestination != null)
                            outline[i].Destination = namedDestination.Destination;
                    }
                    else if (outline[i].Destination.Type == PdfDestinationType.PageNumberDestination)
                    {
                        PdfPageNumberDestination destination1 = outline[i].Destination as PdfPageNumberDestination;
                        PdfCosArray modeSet = new PdfCosArray();
                        for (int k = 0; k < destination1.DeleteAddin.Length; k++)
                            modeSet.Add(destination1.DeleteAddin[k]);

                        PdfPageDirectDestination destination = new PdfPageDirectDestination(modeSet);
                        destination.Page = document.Pages[pageIndex + destination1.PageNumber];
                        outline[i].Destination = destination;
                    }
                }
                else
                {
                    PdfGoToAction action = outline[i].Action as PdfGoToAction;
                    if (action != null && action.Destination != null)
                    {
                        if (action.Destination.Type == PdfDestinationType.NamedDestination)
                        {
                            PdfNamedDestination namedDestination = namedDestinations[(action.Destination as PdfNamedDestination).Name];
                            if (namedDestination != null)
                                action.Destination = namedDestination.Destination;
                        }
                        else if (action.Destination.Type == PdfDestinationType.PageNumberDestination)
                        {
                            PdfPageNumberDestination destination1 = action.Destination as PdfPageNumberDestination;
                            PdfCosArray modeSet = new PdfCosArray();
                            for (int k = 0; k < destination1.DeleteAddin.Length; k++)
                                modeSet.Add(destination1.DeleteAddin[k]);

                            PdfPageDirectDestination destination = new PdfPageDirectDestination(modeSet);
                            destination.Page = document.Pages[pageIndex + destination1.PageNumber];
                            action.Destination = destination;
                        }
                    }
                }

                // Children are handled after their parent, depth first.
                if (outline[i].Items.Count > 0)
                    this.UpdateOutlineDestinations(document, pageIndex, outline[i].Items, namedDestinations);
            }
        }


         /// <summary>
         /// Save current pdf document to file with specified name.
         /// </summary>
         /// <param name="fileName">Name of the output file.</param>
         /// <param name="securityHandler">Security settings to apply.</param>
         /// <param name="enableObjectCompression">Enables object compression.</param>
        public override void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // When documentFeatures is set, the existing file is opened, so it must already exist,
            // and positioned at its end so the new data goes after the current content. Without
            // documentFeatures the file is created or truncated. ReadWrite access is needed in
            // both cases because WriteSignatures seeks back into the written data to patch
            // signatures.
            var openMode = this.documentFeatures == null ? FileMode.Create : FileMode.Open;
            using (FileStream stream = new FileStream(fileName, openMode, FileAccess.ReadWrite, FileShare.Read))
            {
                if (this.documentFeatures != null)
                {
                    var pos = stream.Seek(0, SeekOrigin.End);
                    this.Save(stream, securityHandler, enableObjectCompression);
                    stream.Flush();
                    stream.Close();
                }
                else
                {
                    // 8388608 bytes is 8 × 1024 × 1024, an 8 MiB buffer. Both the buffered stream
                    // and the file stream are flushed before the using block closes the file.
                    BufferedStream bufferedStream = new BufferedStream(stream, 8388608);
                    this.Save(bufferedStream, securityHandler, enableObjectCompression);
                    bufferedStream.Flush();
                    stream.Flush();
                }
            }
        }

        /// <summary>
        /// Async operation info.
        /// </summary>
        internal NodeInvoker AsyncOperationInfo
        {
            get { return this.asyncOperationInfo; }
        }

        /// <summary>
        /// Document features.
        /// </summary>
        internal PdfDocumentFeatures DocumentFeatures
        {
            get { return this.documentFeatures; }
        }

        internal Dictionary<PdfCosDictionary, PdfStructureElement> PdfStructElemIndirectRefMap
        {
            get { return this.structElemIndirectRefMap; }
        }

        /// <summary>
        /// Defines the <b>PdfVersion</b> of the pdf document.
        /// </summary>
        public PdfVersion PdfVersion
        {
            // The catalog Version entry is read first. When it is missing, the text is built from
            // NavigateProcess(131) and NavigateForm.Deploy. ShowMemory(str) only narrows the
            // choice to one case, and the exact string comparison inside that case confirms it.
            // Text with no matching case or comparison returns Unknown.
            get
            {
                PdfVersion retVal = MivaFen.PdfVersion.Unknown;
                string str = this.FreeToolbar.ChangeResource.GetKeyValueAsString(MivaFen.Core.PdfNames.Version, "");
                if (str == "")
                    str = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + this.pdfFile.NavigateForm.Deploy;

                switch (MivaFen.Xamarin.iOS.ConditionQueue.ShowMemory(str))
                {
                    case 3269774363u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1476))
                            retVal = PdfVersion.Version10;
                        break;
                    case 3252996744u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1485))
                            retVal = PdfVersion.Version11;
                        break;
                    case 3303329601u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1494))
                            retVal = PdfVersion.Version12;
                        break;
                    case 3286551982u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1503))
                            retVal = PdfVersion.Version13;
                        break;
                    case 3336884839u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1512))
                            retVal = PdfVersion.Version14;
                        break;
                    case 3320107220u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1521))
                            retVal = PdfVersion.Version15;
                        break;
                    case 3370440077u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1530))
                            retVal = PdfVersion.Version16;
                        break;
                    case 3353662458u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1539))
                            retVal = PdfVersion.Version17;
                        break;
                    case 116860266u:
                        if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14428))
                            retVal = PdfVersion.Version20;
                        break;
                }
                return retVal;

            }
            set
            {
                // Unknown cannot be written and raises ArgumentOutOfRangeException.
                if (value == PdfVersion.Unknown)
                    throw new ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1548), MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1569));

                // Starts from the Version14 text, so any value without its own case is written as
                // that text.
                string name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1512);
                switch (value)
                {
                    case PdfVersion.Version10:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1476);
                        break;
                    case PdfVersion.Version11:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1485);
                        break;
                    case PdfVersion.Version12:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1494);
                        break;
                    case PdfVersion.Version13:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1503);
                        break;
                    case PdfVersion.Version14:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1512);
                        break;
                    case PdfVersion.Version15:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1521);
                        break;
                    case PdfVersion.Version16:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1530);
                        break;
                    case PdfVersion.Version17:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1539);
                        break;
                    case PdfVersion.Version20:
                        name = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14428);
                        break;
                }
                // Stored as a name object in the catalog Version entry, which the getter reads
                // before any fallback.
                this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Version] = new PdfCosName(name);
            }
        }

        /// <summary>
        /// Defines the <b>PdfVersionExtension</b> of the pdf document.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get { return this.versionExtension; }
            set
            {
                // Assigning the same reference again does nothing.
                if (this.versionExtension != value)
                {
                    this.versionExtension = value;
                    if (this.versionExtension != null)
                    {
                        var extensions = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Extensions] = extensions;
                        }

                        // The entry is keyed by ExtensionDeveloperID. When it is missing, the
                        // extension's own DisconnectForm dictionary is inserted. When it is
                        // present, only ExtensionLevel and BaseVersion are copied into the
                        // existing dictionary, and its other keys stay.
                        var extension = extensions[this.versionExtension.ExtensionDeveloperID] as PdfCosDictionary;
                        if (extension == null)
                        {
                            extensions[this.versionExtension.ExtensionDeveloperID] = this.versionExtension.DisconnectForm;
                        }
                        else
                        {
                            extension[MivaFen.Core.PdfNames.ExtensionLevel] = this.versionExtension.DisconnectForm[MivaFen.Core.PdfNames.ExtensionLevel];
                            extension[MivaFen.Core.PdfNames.BaseVersion] = this.versionExtension.DisconnectForm[MivaFen.Core.PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Clearing removes ExtensionLevel and BaseVersion from the ADBE entry but
                        // leaves that entry and the Extensions dictionary in place.
                        var extensions = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Extensions] as PdfCosDictionary;
                        if (extensions != null)
                        {
                            var extension = extensions[MivaFen.Core.PdfNames.ADBE] as PdfCosDictionary;
                            if (extension != null)
                            {
                                extension[MivaFen.Core.PdfNames.ExtensionLevel] = null;
                                extension[MivaFen.Core.PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Defines the collection of pages.
        /// </summary>
        public PdfPageCollection Pages
        {
            // Null when page loading is disabled.
            get { return this.pages; }
        }

        /// <summary>
        /// Defines the top level outline items.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            // Null when outline loading is disabled.
            get { return this.outline; }
        }

        /// <summary>
        /// Defines the AcroForm.
        /// </summary>
        public PdfForm Form
        {
            // Null unless both pages and form fields are enabled.
            get { return this.form; }
        }

        /// <summary>
        /// Defines the collection of named destinations.
        /// </summary>
        public PdfNamedDestinationCollection NamedDestinations
        {
            // Null unless named destinations are enabled. Edits reach the catalog Names dictionary
            // only when a save runs UpdateNamedDestinations.
            get { return this.namedDestinations; }
        }

        /// <summary>
        /// Defines the collection of JavaScript blocks.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            // Null unless JavaScript blocks are enabled. Edits reach the catalog only when a save
            // runs UpdateJavaScriptBlocks.
            get { return this.javaScriptBlocks; }
        }

        /// <summary>
        /// Defines the collection of file attachments.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            // Null unless file attachments are enabled. Edits reach the catalog only when a save
            // runs UpdateFileAttachments.
            get { return this.fileAttachments; }
        }

        /// <summary>
        /// Defines the collection of output intents.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return this.outputIntents; }
            set
            {
                // Unlike the collections above, assigning updates the catalog OutputIntents entry
                // at once; null removes the entry.
                this.outputIntents = value;
                if (this.outputIntents != null)
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.OutputIntents] = this.outputIntents.NavigateProcess;
                else
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.OutputIntents] = null;
            }
        }

        /// <summary>
        /// Defines the collection of page labeling ranges.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get { return this.pageLabelingRanges; }
        }

        /// <summary>
        /// Defines the document optional content groups properties.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get { return this.optionalContentProperties; }
            set
            {
                // The catalog OCProperties entry follows the assignment at once. Its contents are
                // rebuilt from the groups at save time by UpdateOptionalContentProperties.
                this.optionalContentProperties = value;
                if (this.optionalContentProperties != null)
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.OCProperties] = this.optionalContentProperties.CosOptionalContentCProperties;
                else
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.OCProperties] = null;
            }
        }

        /// <summary>
        /// Defines document XMP metadata.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return this.xmpMetadata; }
            set
            {
                // Points the catalog Metadata entry at the metadata's stream. At save,
                // UpdateXmpMetadata refreshes the metadata from DocumentInformation when both are
                // set.
                this.xmpMetadata = value;
                if (this.xmpMetadata != null)
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Metadata] = this.xmpMetadata.DisconnectPartition;
                else
                    this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Metadata] = null;
            }
        }

        /// <summary>
        /// A value specifying a destination to be displayed or an action to be performed when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return this.openAction; }
            set
            {
                // Null removes the catalog OpenAction entry.
                this.openAction = value;
                if (this.openAction != null)
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.OpenAction] = this.openAction.CosAction;
                else
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.OpenAction] = null;
            }
        }

        /// <summary>
        /// A value specifying JavaScript action which is executed when the document is about to be closed by viewer application. 
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get { return this.beforeCloseAction; }
            set
            {
                this.beforeCloseAction = value;
                // All five trigger actions go through SetAdditionalAction, which creates and
                // prunes the AA dictionary.
                this.SetAdditionalAction(MivaFen.Core.PdfNames.WC, this.beforeCloseAction);
            }
        }

        /// <summary>
        /// A value specifying JavaScript action which is executed when the document is about to be saved by viewer application.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get { return this.beforeSaveAction; }
            set
            {
                this.beforeSaveAction = value;
                this.SetAdditionalAction(MivaFen.Core.PdfNames.WS, this.beforeSaveAction);
            }
        }

        /// <summary>
        /// A value specifying JavaScript action which is executed when the document is saved by viewer application.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get { return this.afterSaveAction; }
            set
            {
                this.afterSaveAction = value;
                this.SetAdditionalAction(MivaFen.Core.PdfNames.DS, this.afterSaveAction);
            }
        }

        /// <summary>
        /// A value specifying JavaScript action which is executed when the document is about to be printed by viewer application.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get { return this.beforePrintAction; }
            set
            {
                this.beforePrintAction = value;
                this.SetAdditionalAction(MivaFen.Core.PdfNames.WP, this.beforePrintAction);
            }
        }

        /// <summary>
        /// A value specifying JavaScript action which is executed when the document is printed by viewer application.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get { return this.afterPrintAction; }
            set
            {
                this.afterPrintAction = value;
                this.SetAdditionalAction(MivaFen.Core.PdfNames.DP, this.afterPrintAction);
            }
        }

        /// <summary>
        /// Defines document information.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get { return this.documentInformation; }
            set
            {
                // Reassigning the same instance does nothing. Null clears FreeToolbar.FreeAddin
                // and also removes the catalog Metadata entry.
                if (this.documentInformation != value)
                {
                    this.documentInformation = value;
                    if (this.documentInformation != null)
                        this.FreeToolbar.FreeAddin = this.documentInformation.NavigateProcess;
                    else
                    {
                        this.FreeToolbar.FreeAddin = null;
                        this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Metadata] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Defines document viewer preferences.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return this.viewerPreferences; }
            set
            {
                // Same-instance guard as DocumentInformation; null removes the catalog
                // ViewerPreferences entry.
                if (this.viewerPreferences != value)
                {
                    this.viewerPreferences = value;
                    if (this.viewerPreferences != null)
                        this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.ViewerPreferences] = this.viewerPreferences.CosDictionary;
                    else
                        this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.ViewerPreferences] = null;
                }
            }
        }

        /// <summary>
        /// Defines the preferred document <b>PdfDisplayMode</b>.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            // A missing PageMode entry reads as NavigateProcess(1653), which maps to UseNone. Any
            // text not in the list also yields UseNone.
            get
            {
                PdfDisplayMode retVal = PdfDisplayMode.UseNone;
                var mode = this.FreeToolbar.ChangeResource.GetKeyValueAsString(MivaFen.Core.PdfNames.PageMode, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1653));
                if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1653))
                    retVal = PdfDisplayMode.UseNone;
                else if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1670))
                    retVal = PdfDisplayMode.UseOutlines;
                else if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1695))
                    retVal = PdfDisplayMode.UseThumbs;
                else if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1716))
                    retVal = PdfDisplayMode.FullScreen;
                else if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1739))
                    retVal = PdfDisplayMode.UseOC;
                else if (mode == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1752))
                    retVal = PdfDisplayMode.UseAttachments;

                return retVal;
            }
            set
            {
                // The comparison goes through the getter, so setting the mode already in effect
                // writes nothing. The stored name is NavigateProcess(131) followed by the enum
                // member's ToString(), so the enum member names decide the written text.
                if (this.DisplayMode != value)
                {
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.PageMode] = new PdfCosName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + value.ToString());
                }
            }
        }

        /// <summary>
        /// Defines preferred document <b>PdfPageLayout</b>.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            // A missing entry reads as an empty string and, like any unlisted text, yields
            // ReaderDefault.
            get
            {
                PdfPageLayout pdfPageLayout = PdfPageLayout.ReaderDefault;
                string str = FreeToolbar.ChangeResource.GetKeyValueAsString(PdfNames.PageLayout, "");
                if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14437))
                    pdfPageLayout = PdfPageLayout.SinglePage;
                else if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14460))
                    pdfPageLayout = PdfPageLayout.OneColumn;
                else if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14481))
                    pdfPageLayout = PdfPageLayout.TwoColumnLeft;
                else if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14510))
                    pdfPageLayout = PdfPageLayout.TwoColumnRight;
                else if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14541))
                    pdfPageLayout = PdfPageLayout.TwoPageLeft;
                else if (str == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14566))
                    pdfPageLayout = PdfPageLayout.TwoPageRight;

                return pdfPageLayout;
            }
            set
            {
                // ReaderDefault is expressed by removing an entry through RegisterLine rather than
                // by writing a name. Other values are written as NavigateProcess(131) plus the
                // enum member name.
                if (value == PdfPageLayout.ReaderDefault)
                {
                    this.FreeToolbar.ChangeResource.RegisterLine(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14593));
                    return;
                }

                this.FreeToolbar.ChangeResource[PdfNames.PageLayout] = new PdfCosName(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131) + value.ToString());
            }
        }

        /// <summary>
        /// Defines the StructureTree.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            // Built on first access from the catalog StructTreeRoot dictionary, then cached. While
            // the catalog has no such entry, the getter returns null and tries again on the next
            // call. The tree receives this document as its UpdateOptions.
            get
            {
                if (this.structureTree == null)
                {
                    var structTreeRootDict = FreeToolbar.ChangeResource[PdfNames.StructTreeRoot] as PdfCosDictionary;
                    if (structTreeRootDict != null)
                    {
                        this.structureTree = new PdfStructureTree(structTreeRootDict, this);
                        this.structureTree.UpdateOptions = this;
                    }
                }

                return this.structureTree;
            }
            set
            {
                // Assigning writes the tree's BatchBuildTreeNode into the catalog and links the
                // tree back to this document; null removes StructTreeRoot.
                this.structureTree = value;
                if (this.structureTree != null)
                {
                    this.FreeToolbar.ChangeResource[PdfNames.StructTreeRoot] = this.structureTree.BatchBuildTreeNode;
                    this.structureTree.UpdateOptions = this;
                }
                else
                    this.FreeToolbar.ChangeResource[PdfNames.StructTreeRoot] = null;
            }
        }

        /// <summary>
        /// Defines the MarkInformation.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get { return this.markInformation; }
            set
            {
                // Null removes the catalog MarkInfo entry.
                this.markInformation = value;
                if (this.markInformation != null)
                    this.FreeToolbar.ChangeResource[PdfNames.MarkInfo] = this.markInformation.NavigateProcess;
                else
                    this.FreeToolbar.ChangeResource[PdfNames.MarkInfo] = null;
            }
        }
        #endregion

        #region private

        /// <summary>
        /// The AA dictionary is created when the first non-null action arrives. Removing an action
        /// clears its key, and the whole AA entry goes once no key is left, so no empty dictionary
        /// stays in the catalog.
        /// </summary>
        private void SetAdditionalAction(PdfCosName key, PdfAction action)
        {
            if (action != null)
            {
                PdfCosDictionary aaDictionary = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.AA] as PdfCosDictionary;
                if (aaDictionary == null)
                {
                    aaDictionary = new PdfCosDictionary();
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.AA] = aaDictionary;
                }

                aaDictionary[key] = action.CosAction;
            }
            else
            {
                PdfCosDictionary aaDictionary = this.FreeToolbar.ChangeResource[PdfNames.AA] as PdfCosDictionary;
                if (aaDictionary != null)
                {
                    aaDictionary[key] = null;
                    if (aaDictionary.Count == 0)
                        this.FreeToolbar.ChangeResource[PdfNames.AA] = null;
                }
            }
        }

        /// <summary>
        /// Calls UpdateAssistant on every page with the current session id; does nothing when pages
        /// were not loaded.
        /// </summary>
        internal void PreparePagesForSave(int saveSessionID)
        {
            if (this.pages != null)
            {
                for (int i = 0; i < this.Pages.Count; i++)
                    this.Pages[i].UpdateAssistant(saveSessionID);
            }
        }

        /// <summary>
        /// Processes each field dictionary in the form Fields array. Parent is removed, and the
        /// field's SplitCommand flag is saved and restored around that change. Each field's DR
        /// dictionary is merged into the form DR through FormProvider.BuildPage. The merged result,
        /// or the original DR when no field has one, is written back.
        /// </summary>
        private void MergeFormResources()
        {
            if (this.Form != null)
            {
                PdfCosDictionary fontDict = this.Form.CosDictionary[PdfNames.DR] as PdfCosDictionary;
                if (this.Form != null)
                {
                    PdfCosArray pdfCosArray = this.Form.CosDictionary[PdfNames.Fields] as PdfCosArray;
                    if (pdfCosArray != null)
                    {
                        for (int i = 0; i < pdfCosArray.Length; i++)
                        {
                            PdfCosDictionary fieldDict = pdfCosArray[i] as PdfCosDictionary;
                            if (fieldDict != null)
                            {
                                bool cosDirty = fieldDict.SplitCommand;
                                fieldDict[PdfNames.Parent] = null;
                                fieldDict.SplitCommand = cosDirty;

                                var newFontDict = fieldDict[PdfNames.DR] as PdfCosDictionary;
                                if (newFontDict != null)
                                {
                                    if (fontDict == null)
                                        fontDict = FormProvider.BuildPage(null, newFontDict);
                                    else
                                        fontDict = FormProvider.BuildPage(fontDict, newFontDict);
                                }
                            }
                        }
                    }

                    // When neither the form nor any field had a DR, null is written to DR.
                    this.Form.CosDictionary[PdfNames.DR] = fontDict;
                }
            }
        }

        /// <summary>
        /// With at least one block, the JavaScript name tree under the catalog Names dictionary is
        /// created if needed, and its Names array is replaced from the collection after EditAspect
        /// runs. With a null or empty collection, the JavaScript entry is removed instead. Names
        /// itself goes only once it is empty; Dests and EmbeddedFiles share that dictionary, so it
        /// survives while any of them remains.
        /// </summary>
        private void UpdateJavaScriptBlocks()
        {
            if (this.javaScriptBlocks != null)
            {
                if (this.javaScriptBlocks.Count > 0)
                {
                    var names = this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Names] = names;
                    }

                    var javaScript = names[MivaFen.Core.PdfNames.JavaScript] as PdfCosDictionary;
                    if (javaScript == null)
                    {
                        javaScript = new PdfCosDictionaryContainer();
                        names[MivaFen.Core.PdfNames.JavaScript] = javaScript;
                    }

                    this.javaScriptBlocks.EditAspect();
                    javaScript[MivaFen.Core.PdfNames.Names] = this.javaScriptBlocks.NavigateProcess;
                    return;
                }
            }

            var catalogNames = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
            if (catalogNames != null)
            {
                catalogNames[MivaFen.Core.PdfNames.JavaScript] = null;
                if (catalogNames.Count == 0)
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] = null;
            }
        }

        /// <summary>
        /// Same shape as UpdateJavaScriptBlocks, for the Dests tree. BuildPage runs before its
        /// ResolveServer array is read, and Kids is cleared so the tree holds only that flat Names
        /// array.
        /// </summary>
        private void UpdateNamedDestinations()
        {
            if (this.namedDestinations != null)
            {
                if (this.namedDestinations.Count > 0)
                {
                    var names = this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Names] = names;
                    }

                    var destinations = names[MivaFen.Core.PdfNames.Dests] as PdfCosDictionary;
                    if (destinations == null)
                    {
                        destinations = new PdfCosDictionaryContainer();
                        names[MivaFen.Core.PdfNames.Dests] = destinations;
                    }

                    this.namedDestinations.BuildPage();
                    destinations[MivaFen.Core.PdfNames.Names] = this.namedDestinations.ResolveServer;
                    destinations[MivaFen.Core.PdfNames.Kids] = null;
                    return;
                }
            }

            var catalogNames = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
            if (catalogNames != null)
            {
                catalogNames[MivaFen.Core.PdfNames.Dests] = null;
                if (catalogNames.Count == 0)
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] = null;
            }
        }

        /// <summary>
        /// Same pattern for EmbeddedFiles, with the Names dictionary created through FreeToolbar.
        /// DeleteAddin runs before DisconnectForm is stored as the Names array.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            if (this.fileAttachments != null)
            {
                if (this.fileAttachments.Count > 0)
                {
                    var names = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
                    if (names == null)
                    {
                        names = new PdfCosDictionary();
                        this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] = names;
                    }

                    var embeddedFileList = names[MivaFen.Core.PdfNames.EmbeddedFiles] as PdfCosDictionary;
                    if (embeddedFileList == null)
                    {
                        embeddedFileList = new PdfCosDictionaryContainer();
                        names[MivaFen.Core.PdfNames.EmbeddedFiles] = embeddedFileList;
                    }

                    this.fileAttachments.DeleteAddin();
                    embeddedFileList[MivaFen.Core.PdfNames.Names] = this.fileAttachments.DisconnectForm;
                    return;
                }
            }

            var catalogNames = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] as PdfCosDictionary;
            if (catalogNames != null)
            {
                catalogNames[MivaFen.Core.PdfNames.EmbeddedFiles] = null;
                if (catalogNames.Count == 0)
                    this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Names] = null;
            }
        }

        /// <summary>
        /// LoadOutline adds the NavigateProcess(14616) key, set to true, to the placeholder
        /// Outlines dictionary it creates. At save, a dictionary carrying that key is removed from
        /// the catalog when the outline is still empty, and the key itself is always deleted. The
        /// catalog's SplitCommand flag is saved and restored around this. Dictionaries without the
        /// key are left untouched.
        /// </summary>
        private void CleanupOutlines()
        {
            var outlinesDictionary = pdfFile.ChangeResource[MivaFen.Core.PdfNames.Outlines] as PdfCosDictionary;
            if (outlinesDictionary != null)
            {
                if (outlinesDictionary[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14616)] != null)
                {
                    bool isDirty = pdfFile.ChangeResource.SplitCommand;
                    if (this.Outline.Count == 0)
                        pdfFile.ChangeResource[MivaFen.Core.PdfNames.Outlines] = null;

                    outlinesDictionary[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14616)] = null;
                    pdfFile.ChangeResource.SplitCommand = isDirty;
                }
            }
        }

        /// <summary>
        /// An empty range collection removes the PageLabels entry, with the catalog's SplitCommand
        /// flag restored afterwards. pageLabelingRanges is created at every load, so Count is
        /// always readable here.
        /// </summary>
        private void CleanupPageLabels()
        {
            if (this.pageLabelingRanges.Count == 0)
            {
                bool isDirty = pdfFile.ChangeResource.SplitCommand;
                this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.PageLabels] = null;
                pdfFile.ChangeResource.SplitCommand = isDirty;
            }
        }

        /// <summary>
        /// Copies DocumentInformation into the XMP metadata through FreeAddin; when either is
        /// missing nothing changes.
        /// </summary>
        private void UpdateXmpMetadata()
        {
            if (this.xmpMetadata != null)
            {
                if (this.documentInformation != null)
                    this.xmpMetadata.FreeAddin(this.documentInformation);
            }
        }

        /// <summary>
        /// Rebuilds the default configuration from the current groups. The ON (SplitBookmark) and
        /// OFF (ReplaceFile) lists are cleared and refilled according to DefaultState, and locked
        /// groups are added to BatchBuildTreeNode. Groups whose visibility, print or export state
        /// is not None are gathered into three arrays, and Order is regenerated from the display
        /// tree. With no properties or no groups, the OCProperties entry is removed instead.
        /// </summary>
        private void UpdateOptionalContentProperties()
        {
            bool isDirty = pdfFile.ChangeResource.SplitCommand;
            if (this.optionalContentProperties != null)
            {
                if (this.optionalContentProperties.BuildPage.Count > 0)
                {
                    PdfCosArray onArray = new PdfCosArray();
                    PdfCosArray printArray = new PdfCosArray();
                    PdfCosArray exportArray = new PdfCosArray();

                    // IsInitialization stays true for the whole refill and is switched off only
                    // after every group has been sorted.
                    this.optionalContentProperties.SplitBookmark.Clear();
                    this.optionalContentProperties.SplitBookmark.IsInitialization = true;
                    this.optionalContentProperties.ReplaceFile.Clear();
                    this.optionalContentProperties.ReplaceFile.IsInitialization = true;

                    for (int i = 0; i < this.optionalContentProperties.BuildPage.Count; i++)
                    {
                        if (this.optionalContentProperties.BuildPage[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
                            this.optionalContentProperties.SplitBookmark.Add(this.optionalContentProperties.BuildPage[i]);
                        else if (this.optionalContentProperties.BuildPage[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
                            this.optionalContentProperties.ReplaceFile.Add(this.optionalContentProperties.BuildPage[i]);

                        if (this.optionalContentProperties.BuildPage[i].Locked)
                            this.optionalContentProperties.BatchBuildTreeNode.Add(this.optionalContentProperties.BuildPage[i]);
                        if (this.optionalContentProperties.BuildPage[i].VisibilityState != PdfOptionalContentGroupVisibilityState.None)
                            onArray.Add(this.optionalContentProperties.BuildPage[i].DisconnectForm);
                        if (this.optionalContentProperties.BuildPage[i].PrintState != PdfOptionalContentGroupPrintState.None)
                            printArray.Add(this.optionalContentProperties.BuildPage[i].DisconnectForm);
                        if (this.optionalContentProperties.BuildPage[i].ExportState != PdfOptionalContentGroupExportState.None)
                            exportArray.Add(this.optionalContentProperties.BuildPage[i].DisconnectForm);
                    }

                    this.optionalContentProperties.SplitBookmark.IsInitialization = false;
                    this.optionalContentProperties.ReplaceFile.IsInitialization = false;

                    // The D configuration must already exist in CosOptionalContentCProperties; its
                    // Order is replaced wholesale.
                    PdfCosDictionary optionalContentConfig = this.optionalContentProperties.CosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary;
                    optionalContentConfig[PdfNames.Order] = this.optionalContentProperties.DisplayTree.Nodes.DisconnectForm();



                    // The AS array is created only when at least one usage array has entries.
                    // Example: with three groups where only one has a PrintState other than None,
                    // AS holds a single dictionary. Its Event is Print, its OCGs list that one
                    // group and its Category is [Print].
                    PdfCosArray usageArray = null;
                    if (onArray.Length > 0 || printArray.Length > 0 || exportArray.Length > 0)
                    {
                        usageArray = new PdfCosArray();
                        optionalContentConfig[MivaFen.Core.PdfNames.AS] = usageArray;
                    }


                    if (onArray.Length > 0)
                    {
                        PdfCosArray categories = new PdfCosArray();
                        categories.Add(MivaFen.Core.PdfNames.View);
                        PdfCosDictionary viewDictionary = new PdfCosDictionary();
                        viewDictionary[MivaFen.Core.PdfNames.Event] = MivaFen.Core.PdfNames.View;
                        viewDictionary[MivaFen.Core.PdfNames.OCGs] = onArray;
                        viewDictionary[MivaFen.Core.PdfNames.Category] = categories;
                        usageArray.Add(viewDictionary);
                    }

                    if (printArray.Length > 0)
                    {
                        PdfCosArray categories = new PdfCosArray();
                        categories.Add(MivaFen.Core.PdfNames.Print);
                        PdfCosDictionary printDictionary = new PdfCosDictionary();
                        printDictionary[MivaFen.Core.PdfNames.Event] = MivaFen.Core.PdfNames.Print;
                        printDictionary[MivaFen.Core.PdfNames.OCGs] = printArray;
                        printDictionary[MivaFen.Core.PdfNames.Category] = categories;
                        usageArray.Add(printDictionary);
                    }

                    if (exportArray.Length > 0)
                    {
                        PdfCosArray categories = new PdfCosArray();
                        categories.Add(MivaFen.Core.PdfNames.Export);
                        PdfCosDictionary exportDictionary = new PdfCosDictionary();
                        exportDictionary[MivaFen.Core.PdfNames.Event] = MivaFen.Core.PdfNames.Export;
                        exportDictionary[MivaFen.Core.PdfNames.OCGs] = exportArray;
                        exportDictionary[MivaFen.Core.PdfNames.Category] = categories;
                        usageArray.Add(exportDictionary);
                    }

                    return;
                }
            }

            // Reached only when there is nothing to describe. The flag restore keeps this removal
            // from changing SplitCommand, while the rebuild path above returns without restoring
            // it.
            pdfFile.ChangeResource[MivaFen.Core.PdfNames.OCProperties] = null;
            pdfFile.ChangeResource.SplitCommand = isDirty;
        }

        /// <summary>
        /// Full save. A session id is drawn from pdfFile's Random when none is active, and it is
        /// reset to 0 at the end so the next save draws a new one. Pages and the structure tree are
        /// finalized first, then the collections are folded into the catalog and signature fields
        /// are prepared. The file is written next, and signatures are computed into the written
        /// bytes last. The stream must support Seek and Position for the signature step.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            if (this.sessionID == 0)
            {
                Random random = this.pdfFile.DisposeServer();
                this.sessionID = random.Next();
            }

            // Each page's InsertOptions runs before any catalog update.
            for (int i = 0; i < this.pages.Count; i++)
                this.pages[i].InsertOptions();

            // Only a tree that is already built is closed; the getter is bypassed, so an untouched
            // tree stays unloaded.
            if (this.structureTree != null)
                this.structureTree.CloseMenuItem();


            // The same sequence runs in EndSave. PrepareSignatures comes last so that SigFlags and
            // the signature data are set before anything is written, and PreparePagesForSave needs
            // the session id chosen above.
            this.MergeFormResources();
            this.CleanupOutlines();
            this.CleanupPageLabels();
            this.UpdateJavaScriptBlocks();
            this.UpdateNamedDestinations();
            this.UpdateFileAttachments();
            this.UpdateOptionalContentProperties();
            this.UpdateXmpMetadata();
            this.PreparePagesForSave(this.sessionID);
            this.PrepareSignatures();

            // The handler receives id1 and runs AttachIcon before the write, as in BeginSave.
            if (securityHandler != null)
            {
                securityHandler.GenerateAspect = this.id1;
                securityHandler.AttachIcon();
            }

            // Without documentFeatures, RemoveCommand writes the whole file using the compression
            // flag and the session id. With them, JoinProject writes from startObjectNumber, and
            // enableObjectCompression is not passed on.
            if (this.documentFeatures == null)
            {
                this.pdfFile.RemoveCommand(stream, this.id1, this.id2, securityHandler, enableObjectCompression, this.sessionID);
            }
            else
            {
                this.pdfFile.JoinProject(stream, this.id1, this.id2, securityHandler, startObjectNumber);
            }

            // Signatures are filled in after the write because their byte ranges depend on the
            // final stream length.
            this.WriteSignatures(stream);
            this.sessionID = 0;
        }

        /// <summary>
        /// Performs a partial save of the document.
        /// This operation cannot be canceled. <b>EndSave()</b> method must be called to complete the save.
        /// </summary>
        /// <param name="stream">Stream to write.</param>
        public void BeginSave(Stream stream)
        {
            // The cast picks the security-handler overload, since a bare null would match both the
            // PdfSecurityHandler and the PdfStandardFormatter overloads.
            this.BeginSave(stream, (PdfSecurityHandler)null);
        }

        /// <summary>
        /// Performs a partial save of the document.
        /// This operation cannot be canceled. <b>EndSave()</b> method must be called to complete the save.
        /// </summary>
        /// <param name="stream">Stream to write.</param>
        /// <param name="securityHandler">Security settings to apply.</param>
        public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
        {
            // A new session id is drawn on every call, without the zero check that Save makes.
            // ProcessNetwork receives the stream, handler, start object number and session id and
            // returns the handle EndSave needs. The catalog updates are left to EndSave.
            Random random = this.pdfFile.DisposeServer();
            this.sessionID = random.Next();

            if (securityHandler != null)
            {
                securityHandler.GenerateAspect = this.id1;
                securityHandler.AttachIcon();
            }


            this.asyncOperationInfo = this.pdfFile.ProcessNetwork(stream, securityHandler, this.startObjectNumber, this.sessionID);

        }

        /// <summary>
        /// Formatter variant: no security handler is used, and the formatter is kept in the
        /// handle's SplitBookmark, where EndSave calls it around the signature preparation.
        /// </summary>
        public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
        {
            Random random = this.pdfFile.DisposeServer();
            this.sessionID = random.Next();

            this.asyncOperationInfo = this.pdfFile.ProcessNetwork(stream, null, this.startObjectNumber, this.sessionID);
            this.asyncOperationInfo.SplitBookmark = standardFormatter;
        }



        /// <summary>
        /// Completes a partial save of the document.
        /// </summary>
        public void EndSave()
        {
            // Must follow a BeginSave call. Runs the same catalog updates as Save, plus the
            // formatter hooks: ReplaceFile before UpdateXmpMetadata, then SplitBookmark(this,
            // true) and ReplaceFile again after signatures are prepared. DeleteEmulator then
            // completes the write through the handle.
            this.MergeFormResources();
            this.CleanupOutlines();
            this.CleanupPageLabels();
            this.UpdateJavaScriptBlocks();
            this.UpdateNamedDestinations();
            this.UpdateFileAttachments();
            this.UpdateOptionalContentProperties();
            if (this.asyncOperationInfo.SplitBookmark != null)
                asyncOperationInfo.SplitBookmark.ReplaceFile(this);
            this.UpdateXmpMetadata();
            this.PreparePagesForSave(this.sessionID);
            this.PrepareSignatures();
            if (this.asyncOperationInfo.SplitBookmark != null)
            {
                asyncOperationInfo.SplitBookmark.SplitBookmark(this, true);
                asyncOperationInfo.SplitBookmark.ReplaceFile(this);
            }
            this.pdfFile.DeleteEmulator(this.asyncOperationInfo, this.id1, this.id2);
            // The handle's stream is flushed before signatures are patched, so WriteSignatures
            // reads its final position as the end of file.
            asyncOperationInfo.BatchBuildTreeNode.Flush();
            WriteSignatures(this.asyncOperationInfo.BatchBuildTreeNode);
        }

        /// <summary>
        /// Returns the number of COS objects.
        /// </summary>
        /// <returns>The number of COS objects.</returns>
        public int GetCosObjectCount()
        {
            // Size of the snapshot taken at load, or 0 when none was taken.
            int retVal = 0;
            if (this.cosObjects != null)
                retVal = this.cosObjects.Length;

            return retVal;
        }

        /// <summary>
        /// Returns the COS object by its number.
        /// </summary>
        /// <param name="objectNumber">Object number.</param>
        /// <param name="loadStreamContent">Forces loading of stream content.</param>
        /// <returns>The COS object.</returns>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            // Numbers at or past the snapshot length return null. Otherwise the snapshot object is
            // returned unless it is null, or it is a stream with ShowQueue set while
            // loadStreamContent is true. In those two cases pdfFile is asked for the object. With
            // loadStreamContent false, a snapshot stream is returned whatever its ShowQueue flag.
            PdfCosObject retVal = null;
            if (objectNumber < this.cosObjects.Length)
            {
                retVal = this.cosObjects[(int)objectNumber];
                PdfCosStream stream = retVal as PdfCosStream;
                bool isUnloadedStream = stream != null && stream.ShowQueue && loadStreamContent;
                if (retVal == null || isUnloadedStream)
                    retVal = this.pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
            }

            return retVal;
        }

        public HashSet<PdfCosDictionary> GetDocumentFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            // Delegates to AddinStack.BatchBuildLine with the two font filters.
            return AddinStack.BatchBuildLine(this, includeEmbeddedFont, includeNonEmbeddedFonts);
        }

        /// <summary>
        /// For every signature field, the form's SigFlags gains 1, and also 2 when the signature is
        /// a PdfDigitalSignature or PdfCustomDigitalSignature. Bits already set are kept. In the
        /// PDF SigFlags entry, 1 marks that signatures exist and 2 asks for append-only saving.
        /// Example: SigFlags 0 with one digital signature field becomes 1, then 3. A missing form
        /// makes this a no-op.
        /// </summary>
        private void PrepareSignatures()
        {
            if (this.Form == null)
                return;

            for (int i = 0; i < this.Form.Fields.Count; i++)
            {
                PdfSignatureField signatureField = this.Form.Fields[i] as PdfSignatureField;
                if (signatureField != null)
                {
                    int sigFlagsValue = this.Form.CosDictionary.ListActivator(MivaFen.Core.PdfNames.SigFlags, 0);
                    sigFlagsValue = sigFlagsValue | 1;
                    this.Form.CosDictionary[MivaFen.Core.PdfNames.SigFlags] = new PdfCosNumber(sigFlagsValue);

                    if (signatureField.Signature is PdfDigitalSignature || signatureField.Signature is PdfCustomDigitalSignature)
                    {
                        sigFlagsValue = sigFlagsValue | 2;
                        this.Form.CosDictionary[MivaFen.Core.PdfNames.SigFlags] = new PdfCosNumber(sigFlagsValue);
                    }

                    // Digital signatures that have a certificate, or that are time stamps, then
                    // run FreeAddin followed by NavigateForm.
                    PdfDigitalSignature digitalSignature = signatureField.Signature as PdfDigitalSignature;
                    if (digitalSignature != null)
                    {
                        if (digitalSignature.Certificate != null || signatureField.Signature is PdfDocumentTimeStamp)
                        {
                            digitalSignature.FreeAddin();
                            digitalSignature.NavigateForm();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Patches each signature into the already written stream, taking the stream's Position as
        /// the end of file E. Each signature supplies a start S (ReplaceFile), a position P1
        /// (BatchBuildTreeNode) and a text position (UpdateOptions). The ByteRange text built from
        /// S, P1 and E - P1 is written at the text position. Example: S 1000, P1 9000 and E 20000
        /// give 1000, 9000 and 11000, so the ranges are offset 0 with length 1000 and offset 9000
        /// with length 11000.
        /// </summary>
        private void WriteSignatures(Stream stream)
        {
            if (this.Form == null)
                return;

            long eofLen = stream.Position;

            for (int i = 0; i < this.Form.Fields.Count; i++)
            {
                PdfSignatureField signatureField = this.Form.Fields[i] as PdfSignatureField;
                if (signatureField != null)
                {
                    if (signatureField.Signature != null)
                    {
                        PdfBaseDigitalSignature signature = signatureField.Signature;

                        long byteRangeStart = signature.ReplaceFile;
                        long byteRangePos1 = signature.BatchBuildTreeNode;
                        long byteRangePos2 = eofLen - byteRangePos1;
                        long contentPos = signature.UpdateOptions;

                        if (byteRangeStart > 0)
                        {
                            string byteRangeString = string.Format(CultureInfo.InvariantCulture, MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14655), byteRangeStart, byteRangePos1, byteRangePos2);
                            // Shorter texts are padded with spaces to 34 characters; longer ones
                            // are written at full length.
                            if (byteRangeString.Length < 34)
                                byteRangeString = byteRangeString.PadRight(34, ' ');

                            stream.Seek(contentPos, SeekOrigin.Begin);
                            byte[] byteRangeBuf = MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource(byteRangeString);
                            stream.Write(byteRangeBuf, 0, byteRangeBuf.Length);
                        }

                        PdfCmsDigitalSignature cmsSignature = signatureField.Signature as PdfCmsDigitalSignature;
                        // A CMS signature counts as computed when it has an OnComputeSignature
                        // handler.
                        bool isComputedSignature = cmsSignature != null ? cmsSignature.OnComputeSignature != null : false;

                        // Signing happens for signatures that are not PdfComputedDigitalSignature
                        // and have a certificate with a private key or a compute handler, and in
                        // every case for time stamps and custom signatures. The reader is given
                        // the stream and the ByteRange numbers 0, S, P1 and E - P1.
                        if ((!(signature is PdfComputedDigitalSignature)
                                && (signature.Certificate != null && (signature.Certificate.HasPrivateKey || isComputedSignature)))
                            || (signatureField.Signature is PdfDocumentTimeStamp || signatureField.Signature is PdfCustomDigitalSignature))
                        {
                            PaneSettings reader = new PaneSettings(stream, new long[] { 0, byteRangeStart, byteRangePos1, byteRangePos2 });
                            byte[] signatureBuf = signature.DisconnectForm(reader);
                            if (signatureBuf != null)
                            {
                                // A shorter result is padded with zero bytes up to SplitBookmark
                                // bytes before encoding. Example: a 6000-byte signature with
                                // SplitBookmark 8192 gains 2192 zeros. A longer result is encoded
                                // unchanged.
                                if (signatureBuf.Length < signature.SplitBookmark)
                                {
                                    byte[] fixedSignatureBuf = new byte[signature.SplitBookmark];
                                    Array.Copy(signatureBuf, fixedSignatureBuf, signatureBuf.Length);
                                    signatureBuf = fixedSignatureBuf;
                                }

                                string signatureString = MivaFen.Xamarin.iOS.ConditionTable.DeleteAddin(signatureBuf);

                                // The encoded signature is written starting at S.
                                stream.Seek(byteRangeStart, SeekOrigin.Begin);
                                byte[] signatureStringBuf = MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource(signatureString);
                                stream.Write(signatureStringBuf, 0, signatureStringBuf.Length);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException when the field has no signature, and the signature must be a
        /// PdfDigitalSignature for the allowed-changes call. The catalog Perms dictionary is
        /// created if needed, and its DocMDP entry points at the signature's BuildPage object.
        /// InitDocument clears Perms at load, so this method is the only place in this class that
        /// writes it.
        /// </summary>
        public void CertifyDocument(PdfSignatureField signatureField, PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            if (signatureField.Signature == null)
                throw new ArgumentException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14686));

            (signatureField.Signature as PdfDigitalSignature).ChangeResource(allowedChanges);

            var perms = this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Perms] as PdfCosDictionary;
            if (perms == null)
            {
                perms = new PdfCosDictionary();
                this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.Perms] = perms;
            }

            perms[MivaFen.Core.PdfNames.DocMDP] = signatureField.Signature.BuildPage;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Loads the parts in dependency order. The security handler and an empty structure map
        /// come first, then Perms is dropped from the catalog. Pages are built before the parts
        /// that bind destinations to PdfPage objects: outline, annotations, named destinations and
        /// optional content. Page labels, actions, output intents, optional content, document
        /// information and the DSS store load whatever the features say.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);

            this.securityHandler = file.SecurityHandler;

            this.structElemIndirectRefMap = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            // The default feature set replaces a null field only locally, so the field still
            // records that none was given.
            PdfDocumentFeatures documentFeatures = this.documentFeatures ?? new PdfDocumentFeatures(true);

            // Any existing Perms entry is discarded at load; CertifyDocument writes one again.
            file.ChangeResource[MivaFen.Core.PdfNames.Perms] = null;

            if (documentFeatures.EnablePages)
                this.pages = new PdfPageCollection(this, documentFeatures.EnablePageGraphics, documentFeatures.EnablePageAnnotations, documentFeatures.EnableDocumentFormFields);

            this.LoadVersionExtension();

            if (documentFeatures.EnableDocumentOutline)
                this.LoadOutline();

            if (documentFeatures.EnablePages)
            {
                if (documentFeatures.EnableDocumentFormFields)
                    this.LoadForm(file.ChangeResource);
            }

            if (documentFeatures.EnablePages)
            {
                if (documentFeatures.EnablePageAnnotations)
                    this.LoadPageAnnotations();
            }


            if (documentFeatures.EnableDocumentFileAttachments)
                this.LoadFileAttachments();

            if (documentFeatures.EnableDocumentNamedDestinations)
                this.LoadNamedDestinations();

            if (documentFeatures.EnableDocumentJavaScriptBlocks)
                this.LoadJavaScriptBlocks();


            this.LoadPageLabelingRanges();

            this.LoadActions();

            this.LoadOutputIntents();

            this.LoadOptionalContent();

            this.LoadDocumentInformation();

            PdfCosDictionary dssDict = this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.DSS] as PdfCosDictionary;
            if (dssDict != null)
                this.documentSecurityStore = new PdfDocumentSecurityStore(dssDict);

            // Load-time edits, such as the Perms removal, the AF array or the outline placeholder,
            // are followed by clearing the catalog's SplitCommand flag.
            this.pdfFile.ChangeResource.SplitCommand = false;

            // 1 for documents loaded without features; with features, numbering starts from
            // NavigateForm.CheckFunction.
            startObjectNumber = 1;
            if (this.documentFeatures != null)
                startObjectNumber = this.pdfFile.NavigateForm.CheckFunction;

            // The snapshot records each entry's ReferencedObject as it stands at this moment.
            if (this.pdfFile.NavigateForm != null)
            {
                this.cosObjects = new PdfCosObject[this.pdfFile.NavigateForm.OpenNetwork.Length];
                for (int i = 0; i < this.cosObjects.Length; i++)
                {
                    if (this.pdfFile.NavigateForm.OpenNetwork[i] != null)
                        this.cosObjects[i] = this.pdfFile.NavigateForm.OpenNetwork[i].ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Only the ADBE entry is read, and only when both it and Extensions are dictionaries.
        /// </summary>
        private void LoadVersionExtension()
        {
            var extensions = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Extensions] as PdfCosDictionary;
            if (extensions != null)
            {
                var extension = extensions[MivaFen.Core.PdfNames.ADBE] as PdfCosDictionary;
                if (extension != null)
                    this.versionExtension = new PdfVersionExtension(extension);
            }
        }

        /// <summary>
        /// Calls ReplaceStore on each page and then binds link destinations to page objects. For a
        /// GoTo action whose destination is not named, the first array item is resolved with
        /// Pages.ResolveServer; -1 or an index past the end leaves it unbound. In every other case,
        /// including a named action destination or no GoTo action, the link's own direct
        /// destination is bound the same way.
        /// </summary>
        private void LoadPageAnnotations()
        {
            for (int i = 0; i < this.pages.Count; i++)
            {
                this.pages[i].ReplaceStore(pdfFile.NavigateForm);

                PdfAnnotationCollection annotCol = this.pages[i].Annotations;
                for (int j = 0; j < annotCol.Count; j++)
                {
                    PdfLinkAnnotation linkAnnot = annotCol[j] as PdfLinkAnnotation;
                    if (linkAnnot != null)
                    {
                        PdfGoToAction action = linkAnnot.Action as PdfGoToAction;
                        if (action != null && action.Destination != null && action.Destination.Type != PdfDestinationType.NamedDestination)
                        {
                            PdfCosDictionary pageDict = action.Destination.DeleteAddin[0] as PdfCosDictionary;
                            if (pageDict != null)
                            {
                                int pageIndex = this.Pages.ResolveServer(pageDict);
                                if (pageIndex != -1)
                                {
                                    if (pageIndex < this.Pages.Count)
                                        (action.Destination as PdfPageDirectDestination).Page = this.Pages[pageIndex];
                                }
                            }
                        }
                        else
                        {
                            PdfPageDirectDestination pageDest = linkAnnot.Destination as PdfPageDirectDestination;
                            if (pageDest != null)
                            {
                                PdfCosDictionary pageDict = pageDest.DeleteAddin[0] as PdfCosDictionary;
                                if (pageDict != null)
                                {
                                    int pageIndex = this.Pages.ResolveServer(pageDict);
                                    if (pageIndex != -1)
                                    {
                                        if (pageIndex < this.Pages.Count)
                                            pageDest.Page = this.Pages[pageIndex];
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds an outline collection with this document as EditAspect. An existing Outlines
        /// dictionary is loaded from its First item with cycle protection. A missing one is
        /// replaced by a placeholder with Type, Count 0 and the NavigateProcess(14616) key set to
        /// true, which CleanupOutlines recognizes later. SplitCommand is cleared in both cases.
        /// </summary>
        private void LoadOutline()
        {
            this.outline = new PdfOutlineItemCollection(null);
            this.outline.EditAspect = this;

            var outlines = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Outlines] as PdfCosDictionary;
            if (outlines != null)
            {
                var firstOutline = outlines[MivaFen.Core.PdfNames.First] as PdfCosDictionary;
                Dictionary<PdfCosDictionary, PdfCosDictionary> cycledDictionaries = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
                this.LoadOutlineItems(firstOutline, this.outline, cycledDictionaries);
                outlines.SplitCommand = false;
            }
            else
            {
                outlines = new PdfCosDictionaryContainer();
                outlines[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Outlines;
                outlines[MivaFen.Core.PdfNames.Count] = new PdfCosNumber(0.0);
                outlines[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14616)] = new PdfCosBoolean(true);
                outlines.SplitCommand = false;
                this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Outlines] = outlines;
            }
        }

        /// <summary>
        /// Loads the sibling chain that starts at dictionary into parent and recurses into each
        /// item's First child. cycledDictionaries, shared across the recursion, holds chain heads
        /// already entered; previousDictionaries holds siblings already seen in this chain. The
        /// walk stops when Next reaches either set, so A.Next = B with B.Next = A loads A and B
        /// once each. parent.DeleteAddin is true while items are added.
        /// </summary>
        private void LoadOutlineItems(PdfCosDictionary dictionary, PdfOutlineItemCollection parent, Dictionary<PdfCosDictionary, PdfCosDictionary> cycledDictionaries)
        {
            if (dictionary != null)
            {
                if (cycledDictionaries.ContainsKey(dictionary))
                    return;
                else
                    cycledDictionaries[dictionary] = dictionary;
            }

            Dictionary<PdfCosDictionary, PdfCosDictionary> previousDictionaries = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            parent.DeleteAddin = true;

            while (dictionary != null)
            {
                // Next is read first and followed only after this item's children are loaded.
                var nextDictionary = dictionary[MivaFen.Core.PdfNames.Next] as PdfCosDictionary;
                PdfOutlineItem outlineItem = new PdfOutlineItem(dictionary);
                parent.Add(outlineItem);

                if (parent.ResolveServer != null)
                    parent.ResolveServer.DeleteAddin.SplitCommand = false;

                // Direct destinations are bound by reference equality between the first array item
                // and a page's ContentStreamContainer. The first match wins, and no match leaves
                // the destination unbound. The GoTo action is checked only when the item has no
                // direct destination.
                var pageDest = outlineItem.Destination as PdfPageDirectDestination;
                if (pageDest != null)
                {
                    PdfCosDictionary pageDict = pageDest.DeleteAddin[0] as PdfCosDictionary;
                    if (pageDict != null)
                    {
                        for (int i = 0; i < this.Pages.Count; i++)
                        {
                            if (pageDict == this.Pages[i].ContentStreamContainer)
                            {
                                pageDest.Page = this.Pages[i];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    var goToAction = outlineItem.Action as PdfGoToAction;
                    if (goToAction != null)
                    {
                        pageDest = goToAction.Destination as PdfPageDirectDestination;
                        if (pageDest != null)
                        {
                            PdfCosDictionary pageDict = pageDest.DeleteAddin[0] as PdfCosDictionary;
                            if (pageDict != null)
                            {
                                for (int i = 0; i < this.Pages.Count; i++)
                                {
                                    if (pageDict == this.Pages[i].ContentStreamContainer)
                                    {
                                        pageDest.Page = this.Pages[i];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Children load before the next sibling, so the whole tree is read depth first.
                this.LoadOutlineItems(dictionary[MivaFen.Core.PdfNames.First] as PdfCosDictionary, outlineItem.Items, cycledDictionaries);

                dictionary = nextDictionary;
                // Each item's SplitCommand is cleared once its children are loaded.
                outlineItem.DeleteAddin.SplitCommand = false;

                if (dictionary != null)
                {
                    if (cycledDictionaries.ContainsKey(dictionary) || previousDictionaries.ContainsKey(dictionary))
                        return;
                    else
                        previousDictionaries[dictionary] = dictionary;
                }
            }

            parent.DeleteAddin = false;

            if (dictionary != null)
                cycledDictionaries.Remove(dictionary);
        }

        private void LoadForm(PdfCosDictionary catalog)
        {
            this.form = new PdfForm(this, catalog);
            // DisconnectPartition runs right after construction.
            form.DisconnectPartition();
        }

        /// <summary>
        /// The open action is kept whatever its kind. Each AA entry is cast to a JavaScript action
        /// and becomes null when it is any other kind.
        /// </summary>
        private void LoadActions()
        {
            PdfCosDictionary openActionDict = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.OpenAction] as PdfCosDictionary;
            if (openActionDict != null)
                this.openAction = PdfAction.CreateAction(openActionDict);

            PdfCosDictionary additionalActionContainer = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.AA] as PdfCosDictionary;
            if (additionalActionContainer != null)
            {
                PdfCosDictionary wc = additionalActionContainer[MivaFen.Core.PdfNames.WC] as PdfCosDictionary;
                if (wc != null)
                    this.beforeCloseAction = PdfAction.CreateAction(wc) as PdfJavaScriptAction;

                PdfCosDictionary ws = additionalActionContainer[MivaFen.Core.PdfNames.WS] as PdfCosDictionary;
                if (ws != null)
                    this.beforeSaveAction = PdfAction.CreateAction(ws) as PdfJavaScriptAction;

                PdfCosDictionary ds = additionalActionContainer[MivaFen.Core.PdfNames.DS] as PdfCosDictionary;
                if (ds != null)
                    this.afterSaveAction = PdfAction.CreateAction(ds) as PdfJavaScriptAction;

                PdfCosDictionary wp = additionalActionContainer[MivaFen.Core.PdfNames.WP] as PdfCosDictionary;
                if (wp != null)
                    this.beforePrintAction = PdfAction.CreateAction(wp) as PdfJavaScriptAction;

                PdfCosDictionary dp = additionalActionContainer[MivaFen.Core.PdfNames.DP] as PdfCosDictionary;
                if (dp != null)
                    this.afterPrintAction = PdfAction.CreateAction(dp) as PdfJavaScriptAction;
            }
        }

        /// <summary>
        /// Each part is created only when its catalog entry exists with the expected type; Metadata
        /// must be a stream.
        /// </summary>
        private void LoadDocumentInformation()
        {
            if (this.FreeToolbar.FreeAddin != null)
                this.documentInformation = new PdfDocumentInformation(this.FreeToolbar.FreeAddin);

            PdfCosDictionary viewerPrefsDictionary = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.ViewerPreferences] as PdfCosDictionary;
            if (viewerPrefsDictionary != null)
                this.viewerPreferences = new PdfViewerPreferences(viewerPrefsDictionary);

            PdfCosStream metadataStream = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.Metadata] as PdfCosStream;
            if (metadataStream != null)
                this.xmpMetadata = new PdfXmpMetadata(metadataStream);
        }

        private void LoadJavaScriptBlocks()
        {
            this.javaScriptBlocks = new PdfJavaScriptBlockCollection(pdfFile.ChangeResource);
        }

        /// <summary>
        /// Loads named destinations with false as the second argument, where InsertFile's
        /// extraction passes true, and binds direct destinations to pages.
        /// NavigateForm.ReplaceContext maps the page dictionary's JoinView to a page index, and a
        /// negative result leaves the destination unbound.
        /// </summary>
        private void LoadNamedDestinations()
        {
            this.namedDestinations = new PdfNamedDestinationCollection(pdfFile.ChangeResource, false);

            for (int i = 0; i < this.namedDestinations.Count; i++)
            {
                PdfPageDirectDestination pageDest = this.namedDestinations[i].Destination as PdfPageDirectDestination;
                if (pageDest != null)
                {
                    PdfCosDictionaryContainer pageDict = pageDest.DeleteAddin[0] as PdfCosDictionaryContainer;
                    if (pageDict != null)
                    {
                        int pageIndex = this.pdfFile.NavigateForm.ReplaceContext(pageDict.JoinView);
                        if (pageIndex >= 0)
                            pageDest.Page = this.Pages[pageIndex];
                    }
                }
            }
        }

        /// <summary>
        /// An AF array is added when missing, before the collection reads the catalog; InitDocument
        /// clears SplitCommand afterwards.
        /// </summary>
        private void LoadFileAttachments()
        {
            if (this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.AF] == null)
                this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.AF] = new PdfCosArray();

            this.fileAttachments = new PdfDocumentFileAttachmentCollection(this.pdfFile.ChangeResource);
        }

        private void LoadOutputIntents()
        {
            var intentArray = this.FreeToolbar.ChangeResource[MivaFen.Core.PdfNames.OutputIntents] as PdfCosArray;
            if (intentArray != null)
                this.outputIntents = new PdfOutputIntentCollection(intentArray);
        }

        /// <summary>
        /// Builds the properties from OCProperties and maps each page's Resources/Properties
        /// entries to objects. Entries typed NavigateProcess(12739) map to an existing group
        /// through GetOptionalContentGroupForCosObject. Entries typed NavigateProcess(12748) become
        /// PdfOptionalContentSet objects. The page's OptionalContentGroups.ResolveServer is true
        /// while entries are added and false afterwards. Other types, and groups with no match, are
        /// skipped.
        /// </summary>
        private void LoadOptionalContent()
        {
            var optContentDictionary = this.pdfFile.ChangeResource[MivaFen.Core.PdfNames.OCProperties] as PdfCosDictionary;
            if (optContentDictionary != null)
            {
                this.optionalContentProperties = new PdfOptionalContentProperties(optContentDictionary);

                for (int i = 0; i < this.pages.Count; i++)
                {
                    var page = this.pages[i];
                    var resources = page.CosDictionary[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        var properties = resources[MivaFen.Core.PdfNames.Properties] as PdfCosDictionary;
                        if (properties != null)
                        {
                            page.OptionalContentGroups.ResolveServer = true;
                            foreach (string key in properties.Keys)
                            {
                                PdfCosDictionary d = properties[key] as PdfCosDictionary;
                                if (d != null)
                                {
                                    string typeName = d.GetKeyValueAsString(MivaFen.Core.PdfNames.Type, "");
                                    if (typeName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(12739))
                                    {
                                        PdfOptionalContentGroup optionalContentGroup = this.optionalContentProperties.BuildPage.GetOptionalContentGroupForCosObject(d);
                                        if (optionalContentGroup != null)
                                            page.OptionalContentGroups.DeleteAddin(key, optionalContentGroup);
                                    }
                                    else if (typeName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(12748))
                                    {
                                        PdfOptionalContentSet optionalContentSet = new PdfOptionalContentSet(d);
                                        var ocgs = d[MivaFen.Core.PdfNames.OCGs] as PdfCosArray;
                                        // A set's OCGs may be a single dictionary rather than an
                                        // array; it is wrapped in a one-element array so both
                                        // forms go through the same loop.
                                        if (ocgs == null)
                                        {
                                            var dict = d[MivaFen.Core.PdfNames.OCGs] as PdfCosDictionary;
                                            if (dict != null)
                                            {
                                                ocgs = new PdfCosArray();
                                                ocgs.Add(dict);
                                            }
                                        }

                                        if (ocgs != null)
                                        {
                                            for (int j = 0; j < ocgs.Length; j++)
                                            {
                                                PdfOptionalContentGroup optionalContentGroup = this.optionalContentProperties.BuildPage.GetOptionalContentGroupForCosObject(ocgs[j]);
                                                if (optionalContentGroup != null)
                                                    optionalContentSet.OptionalContentGroups.Add(optionalContentGroup);
                                            }
                                        }

                                        page.OptionalContentGroups.DeleteAddin(key, optionalContentSet);
                                    }
                                }
                            }

                            page.OptionalContentGroups.ResolveServer = false;
                        }
                    }
                }
            }
        }

        private void LoadPageLabelingRanges()
        {
            // Created at every load so CleanupPageLabels can read Count without a null check.
            this.pageLabelingRanges = new PdfPageLabelingRangeCollection(pdfFile.ChangeResource);
        }
        #endregion
    }
}
