/*
 * Loads, edits and writes a fixed-layout PDF document, exposing pages, outline, form, name-tree
 * collections, actions and document settings as objects kept in step with the underlying COS
 * dictionaries. A constructor hands a PdfFile to InitDocument, which builds each part enabled by
 * the PdfDocumentFeatures and snapshots the file's initial objects. Most property setters write
 * straight into RemoveDomain.UncheckAssembly or pdfFile.UncheckAssembly, while the collections are
 * written back only at save time by the Update* methods. Save, or the BeginSave/EndSave pair, runs
 * those updates, writes the file, then patches signature byte ranges and contents into the written
 * stream. InsertFile merges another PDF's pages, outline, destinations, scripts, attachments and
 * optional-content order into this one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
using MivaFen.Uwp;

namespace MivaFen
{
    /// <summary>
    ///  The class represents a PDF document with a fixed layout.
    /// </summary>
    /// <remarks>
    /// The class represents the root of the PDF document object hierarchy.
    /// </remarks>
    public class PdfFixedDocument : PdfDocument
    {
        /// <summary>
        /// Output context created by BeginSave and used by EndSave; it stays null until BeginSave
        /// runs, so EndSave must follow a BeginSave call.
        /// </summary>
        private GroupSet saveContext;
        /// <summary>
        /// Features passed to a loading constructor. Besides choosing what InitDocument loads, null
        /// versus non-null picks the save path: null writes the whole file anew, non-null appends
        /// an update after the existing bytes using saveOffset.
        /// </summary>
        private PdfDocumentFeatures documentFeatures;
        /// <summary>
        /// Offset handed to the writer for incremental and BeginSave output; InitDocument sets it
        /// to 1, or to pdfFile.CleanServer.DisableDeployment when documentFeatures is set.
        /// </summary>
        private long saveOffset;
        /// <summary>
        /// Snapshot, indexed by object number, of the objects referenced by the file's BuildStore
        /// entries at initialization; slots stay null where BuildStore had no entry. Read only by
        /// the diagnostic GetCosObject* methods.
        /// </summary>
        private PdfCosObject[] initialCosObjects;
        /// <summary>
        /// Maps structure element dictionaries to their wrapper objects; created empty by
        /// InitDocument and exposed through BuildStore.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfStructureElement> structureElements;
        /// <summary>
        /// Holds the extension read from the PdfNames.ADBE entry of /Extensions, or the value last
        /// assigned through VersionExtension.
        /// </summary>
        private PdfVersionExtension versionExtension;
        /// <summary>
        /// Null when the features disable pages; UncheckOptions and InitOptionalContent guard
        /// against that case.
        /// </summary>
        private PdfPageCollection pages;
        /// <summary>
        /// Created by InitOutline only when outlines are enabled; AppendFile reads its Count.
        /// </summary>
        private PdfOutlineItemCollection outline;
        private PdfForm form;
        private PdfNamedDestinationCollection namedDestinations;
        /// <summary>
        /// Null unless JavaScript blocks are enabled at load; UpdateJavaScriptBlocks treats null
        /// the same as an empty collection.
        /// </summary>
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        /// <summary>
        /// Same null rule as the script blocks: UpdateFileAttachments removes /EmbeddedFiles when
        /// this is null or empty.
        /// </summary>
        private PdfDocumentFileAttachmentCollection fileAttachments;
        private PdfOutputIntentCollection outputIntents;
        /// <summary>
        /// Always created by InitPageLabelingRanges regardless of features, so UpdatePageLabels
        /// reads Count without a null check.
        /// </summary>
        private PdfPageLabelingRangeCollection pageLabelingRanges;
        /// <summary>
        /// Null when the source has no /OCProperties dictionary; InsertFile imports display-tree
        /// order only when this is already set.
        /// </summary>
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfXmpMetadata xmpMetadata;
        /// <summary>
        /// The action fields mirror /OpenAction and the /AA triggers: InitActions fills them from
        /// the file, and each setter writes the matching entry, so field and dictionary stay in
        /// step.
        /// </summary>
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

        #region Constructors

        /// <summary>
        /// Initializes a new empty document.
        /// </summary>
        public PdfFixedDocument()
        {
            // The parameterless constructor leaves documentFeatures null, so InitDocument loads
            // with a PdfDocumentFeatures constructed with true and Save later writes a complete
            // new file.
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Loads a document from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        public PdfFixedDocument(string fileName) : this(fileName, null, null)
        {
        }

        /// <summary>
        /// Loads a document from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        /// <param name="documentFeatures">Document features to load.</param>
        public PdfFixedDocument(string fileName, PdfDocumentFeatures documentFeatures) : this(fileName, null, documentFeatures)
        {
        }

        /// <summary>
        /// Loads a document from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        /// <param name="password">Password used to open the document.</param>
        public PdfFixedDocument(string fileName, string password) : this(fileName, password, null)
        {
        }

        /// <summary>
        /// Loads a document from a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        /// <param name="password">Password used to open the document.</param>
        /// <param name="documentFeatures">Document features to load.</param>
        public PdfFixedDocument(string fileName, string password, PdfDocumentFeatures documentFeatures)
        {
            // Opened read-only with FileShare.Read; the using block disposes the stream when the
            // constructor returns, so it is not read from afterwards.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                pdfFile = new PdfFile(stream, password, documentFeatures);
                // Stored before InitDocument because InitDocument reads documentFeatures to choose
                // what to load and which saveOffset to use.
                this.documentFeatures = documentFeatures;
                InitDocument(pdfFile);
                stream.Close();
            }
        }

        /// <summary>
        /// Loads a document from a stream.
        /// </summary>
        /// <param name="stream">Stream to read the document from.</param>
        public PdfFixedDocument(Stream stream) : this(stream, null, null)
        {
        }

        /// <summary>
        /// Loads a document from a stream.
        /// </summary>
        /// <param name="stream">Stream to read the document from.</param>
        /// <param name="documentFeatures">Document features to load.</param>
        public PdfFixedDocument(Stream stream, PdfDocumentFeatures documentFeatures) : this(stream, null, documentFeatures)
        {
        }

        /// <summary>
        /// Loads a document from a stream.
        /// </summary>
        /// <param name="stream">Stream to read the document from.</param>
        /// <param name="password">Password used to open the document.</param>
        public PdfFixedDocument(Stream stream, string password) : this(stream, password, null)
        {
        }

        /// <summary>
        /// Loads a document from a stream.
        /// </summary>
        /// <param name="stream">Stream to read the document from.</param>
        /// <param name="password">Password used to open the document.</param>
        /// <param name="documentFeatures">Document features to load.</param>
        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures documentFeatures)
        {
            // The caller keeps ownership of stream; it is neither closed nor disposed here.
            pdfFile = new PdfFile(stream, password, documentFeatures);
            // Must be assigned before InitDocument runs, as in the file constructor.
            this.documentFeatures = documentFeatures;
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Wraps an already parsed PdfFile; documentFeatures stays null, so everything is loaded
        /// and saving rewrites the whole file.
        /// </summary>
        internal PdfFixedDocument(PdfFile file)
        {
            pdfFile = file;
            InitDocument(file);
        }

        #endregion

        #region Append and insert files

        /// <summary>
        /// Appends the content of a PDF file at the end of this document.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        public void AppendFile(string fileName)
        {
            // The source file is disposed once the insertion finishes.
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                AppendFile(stream);
            }
        }

        /// <summary>
        /// Inserts the content of a PDF file into this document.
        /// </summary>
        /// <param name="pageIndex">Position where the pages are inserted.</param>
        /// <param name="outlineIndex">Position where the outline items are inserted.</param>
        /// <param name="fileName">Path to the file.</param>
        public void InsertFile(int pageIndex, int outlineIndex, string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                InsertFile(pageIndex, outlineIndex, stream);
            }
        }

        /// <summary>
        /// Appends the content of a PDF stream at the end of this document.
        /// </summary>
        /// <param name="stream">Stream to read the document from.</param>
        public void AppendFile(Stream stream)
        {
            // Appending is insertion at the current ends: with 5 pages and 2 outline items, new
            // pages start at index 5 and new items at index 2. Pages and Outline are dereferenced,
            // so both must have been loaded.
            InsertFile(Pages.Count, Outline.Count, stream);
        }

        /// <summary>
        /// Inserts the content of a PDF stream into this document.
        /// </summary>
        /// <param name="pageIndex">Position where the pages are inserted.</param>
        /// <param name="outlineIndex">Position where the outline items are inserted.</param>
        /// <param name="stream">Stream to read the document from.</param>
        public void InsertFile(int pageIndex, int outlineIndex, Stream stream)
        {
            // The source is opened without a password.
            PdfFile file = new PdfFile(stream);
            // One-element array reused so that each SelectLine call extracts a single page.
            int[] pageNumbers = new int[1];

            for (int i = 0; i < file.PageCount; i++)
            {
                pageNumbers[0] = i;
                // Page i of the source goes to pageIndex + i: inserting 3 pages at index 2 places
                // them at 2, 3 and 4 and shifts the later pages back.
                PdfPage page = file.SelectLine(pageNumbers, true)[0];
                Pages.Insert(pageIndex + i, page);
            }

            PdfOutlineItemCollection importedOutline = file.ExtractOutlines();
            // Destinations are extracted before any reference is rewritten; their page numbers are
            // still relative to the source file.
            PdfNamedDestinationCollection importedDestinations = file.ExtractNamedDestinations(true);

            for (int i = 0; i < importedDestinations.Count; i++)
            {
                PdfPageNumberDestination pageNumberDest = importedDestinations[i].Destination as PdfPageNumberDestination;

                if (pageNumberDest != null)
                {
                    // Converts a source page number into this document's numbering: source page 1
                    // inserted at pageIndex 4 becomes page 5.
                    pageNumberDest.PageNumber = pageNumberDest.PageNumber + pageIndex;
                }
            }

            // Links on the inserted pages are rewritten first, then the imported outline items,
            // both against the already shifted named destinations; items join Outline only after
            // their destinations are fixed.
            UpdateImportedAnnotationDestinations(this, pageIndex, file.PageCount, importedDestinations);
            UpdateImportedOutlineDestinations(this, pageIndex, importedOutline, importedDestinations);

            for (int i = 0; i < importedOutline.Count; i++)
            {
                // Keeps source order from outlineIndex on: source items 0 and 1 land at
                // outlineIndex and outlineIndex + 1.
                Outline.Insert(i + outlineIndex, importedOutline[i]);
            }

            // rename imported blocks whose names already exist in this document
            PdfJavaScriptBlockCollection importedScripts = file.ExtractJavaScriptFragments();
            // Reset for every block below, so each renamed block starts again at suffix 0.
            int suffix = 0;

            for (int i = 0; i < importedScripts.Count; i++)
            {
                suffix = 0;

                if (JavaScriptBlocks[importedScripts[i].Name] != null)
                {
                    // Suffixes accumulate on the current name instead of replacing the last one:
                    // if "init" and "init_0" both exist, the block becomes "init_0", then
                    // "init_0_1", and, if that also exists, "init_0_1_2".
                    importedScripts[i].Name = importedScripts[i].Name + "_" + suffix.ToString();

                    while (JavaScriptBlocks[importedScripts[i].Name] != null)
                    {
                        suffix++;
                        importedScripts[i].Name = importedScripts[i].Name + "_" + suffix.ToString();
                    }
                }

                // Each imported block is added before the next is checked, so later imports are
                // also compared against earlier ones.
                JavaScriptBlocks.Add(importedScripts[i]);
            }

            PdfDocumentFileAttachmentCollection importedAttachments = file.ExtractFileAttachments();

            for (int i = 0; i < importedAttachments.Count; i++)
            {
                suffix = 0;

                // Attachments are keyed by ToggleView.Value and renamed with the same accumulating
                // suffix scheme as the script blocks.
                if (FileAttachments[importedAttachments[i].ToggleView.Value] != null)
                {
                    importedAttachments[i].ToggleView.Value = importedAttachments[i].ToggleView.Value + "_" + suffix.ToString();

                    while (FileAttachments[importedAttachments[i].ToggleView.Value] != null)
                    {
                        suffix++;
                        importedAttachments[i].ToggleView.Value = importedAttachments[i].ToggleView.Value + "_" + suffix.ToString();
                    }
                }

                FileAttachments.Add(importedAttachments[i]);
            }

            // Optional-content order is merged only when this document already has optional
            // content properties; otherwise the source's order is dropped.
            if (this.optionalContentProperties != null)
            {
                if (file.CleanServer.IncreaseAssistant != null)
                {
                    // Reads /D from file.CleanServer.IncreaseAssistant as a dictionary; a missing
                    // step or a value of another type skips the merge.
                    PdfCosDictionary defaultConfig = file.CleanServer.IncreaseAssistant[PdfNames.D] as PdfCosDictionary;

                    if (defaultConfig != null)
                    {
                        PdfCosArray order = defaultConfig[PdfNames.Order] as PdfCosArray;

                        if (order != null)
                        {
                            // A throwaway root collects the top level of the source's order so its
                            // children can be appended one by one to this document's display tree;
                            // the root itself is never added.
                            PdfOptionalContentDisplayTreeNode rootNode = new PdfOptionalContentDisplayTreeNode("dummy");
                            ImportDisplayTreeNodes(rootNode, order);

                            for (int i = 0; i < rootNode.Nodes.Count; i++)
                            {
                                this.optionalContentProperties.DisplayTree.Nodes.Add(rootNode.Nodes[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one display-tree level from an /Order array. Indirect references become nodes
        /// for the groups in this document's RegisterView whose OriginalObjectNumber equals the
        /// reference's object number; strings become label nodes; a nested array becomes the
        /// children of the most recently added node. Example: [ref 5, [ref 6], "Extras"] gives the
        /// group numbered 5 with group 6 beneath it, followed by a label node "Extras". Elements of
        /// other types are ignored.
        /// </summary>
        private void ImportDisplayTreeNodes(PdfOptionalContentDisplayTreeNode parentNode, PdfCosArray order)
        {
            // Starts at the parent, so a nested array appearing before any node at this level is
            // attached to the parent itself.
            PdfOptionalContentDisplayTreeNode lastNode = parentNode;

            for (int i = 0; i < order.Length; i++)
            {
                PdfCosIndirectReference ocgReference = order[i] as PdfCosIndirectReference;

                if (ocgReference != null)
                {
                    // No break: every matching group adds a node, and a reference that matches
                    // none adds nothing and leaves lastNode unchanged.
                    for (int j = 0; j < this.optionalContentProperties.RegisterView.Count; j++)
                    {
                        PdfCosDictionaryContainer ocgDic = this.optionalContentProperties.RegisterView[j].EnableClient as PdfCosDictionaryContainer;

                        if (ocgDic.OriginalObjectNumber == ocgReference.ObjectNumber)
                        {
                            lastNode = new PdfOptionalContentDisplayTreeNode(this.optionalContentProperties.RegisterView[j]);
                            parentNode.Nodes.Add(lastNode);
                        }
                    }
                }
                else
                {
                    PdfCosString label = order[i] as PdfCosString;

                    if (label != null)
                    {
                        lastNode = new PdfOptionalContentDisplayTreeNode(label.Value);
                        parentNode.Nodes.Add(lastNode);
                    }
                    else
                    {
                        PdfCosArray childOrder = order[i] as PdfCosArray;

                        if (childOrder != null)
                        {
                            ImportDisplayTreeNodes(lastNode, childOrder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a direct destination over a new array holding the same elements as the
        /// page-number destination's RebuildActivity; callers then assign Page to it.
        /// </summary>
        private PdfPageDirectDestination CreateImportedPageDestination(PdfPageNumberDestination pageNumberDest)
        {
            PdfCosArray destArray = new PdfCosArray();

            for (int i = 0; i < pageNumberDest.RebuildActivity.Length; i++)
            {
                destArray.Add(pageNumberDest.RebuildActivity[i]);
            }

            return new PdfPageDirectDestination(destArray);
        }

        /// <summary>
        /// Walks link annotations on the pageCount pages just inserted at pageIndex. Named
        /// destinations are replaced by the imported destination of that name, or left as they are
        /// if the name is unknown; page-number destinations become direct destinations to the page
        /// at pageIndex + PageNumber, or null when that index is past the end. Links without their
        /// own destination get the same treatment for a GoTo action's destination.
        /// </summary>
        private void UpdateImportedAnnotationDestinations(PdfFixedDocument document, int pageIndex, int pageCount, PdfNamedDestinationCollection importedDestinations)
        {
            for (int pageNumber = 0; pageNumber < pageCount; pageNumber++)
            {
                PdfAnnotationCollection annots = Pages[pageNumber + pageIndex].Annotations;

                for (int i = 0; i < annots.Count; i++)
                {
                    PdfLinkAnnotation linkAnnot = annots[i] as PdfLinkAnnotation;

                    if (linkAnnot != null)
                    {
                        if (linkAnnot.Destination != null)
                        {
                            if (linkAnnot.Destination.Type == PdfDestinationType.NamedDestination)
                            {
                                PdfNamedDestination namedDest = importedDestinations[(linkAnnot.Destination as PdfNamedDestination).Name];

                                if (namedDest != null)
                                {
                                    linkAnnot.Destination = namedDest.Destination;
                                }
                            }
                            else if (linkAnnot.Destination.Type == PdfDestinationType.PageNumberDestination)
                            {
                                PdfPageNumberDestination pageNumberDest = linkAnnot.Destination as PdfPageNumberDestination;
                                PdfPageDirectDestination directDest = null;

                                // Range check: with 10 pages, pageIndex 8 and PageNumber 3, index
                                // 11 is out of range and the link's destination becomes null.
                                if (pageIndex + pageNumberDest.PageNumber < document.Pages.Count)
                                {
                                    directDest = CreateImportedPageDestination(pageNumberDest);
                                    directDest.Page = document.Pages[pageIndex + pageNumberDest.PageNumber];
                                }

                                linkAnnot.Destination = directDest;
                            }
                        }
                        else
                        {
                            PdfGoToAction goToAction = linkAnnot.Action as PdfGoToAction;

                            if (goToAction != null && goToAction.Destination != null)
                            {
                                if (goToAction.Destination.Type == PdfDestinationType.NamedDestination)
                                {
                                    PdfNamedDestination namedDest = importedDestinations[(goToAction.Destination as PdfNamedDestination).Name];

                                    if (namedDest != null)
                                    {
                                        goToAction.Destination = namedDest.Destination;
                                    }
                                }
                                else if (goToAction.Destination.Type == PdfDestinationType.PageNumberDestination)
                                {
                                    PdfPageNumberDestination pageNumberDest = goToAction.Destination as PdfPageNumberDestination;
                                    PdfPageDirectDestination directDest = null;

                                    if (pageIndex + pageNumberDest.PageNumber < document.Pages.Count)
                                    {
                                        directDest = CreateImportedPageDestination(pageNumberDest);
                                        directDest.Page = document.Pages[pageIndex + pageNumberDest.PageNumber];
                                    }

                                    goToAction.Destination = directDest;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rewriting as for annotations, applied recursively to each outline item and its
        /// children. Page-number destinations here are resolved without a range check, so pageIndex
        /// + PageNumber must be a valid index into Pages.
        /// </summary>
        private void UpdateImportedOutlineDestinations(PdfFixedDocument document, int pageIndex, PdfOutlineItemCollection items, PdfNamedDestinationCollection importedDestinations)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Destination != null)
                {
                    if (items[i].Destination.Type == PdfDestinationType.NamedDestination)
                    {
                        PdfNamedDestination namedDest = importedDestinations[(items[i].Destination as PdfNamedDestination).Name];

                        if (namedDest != null)
                        {
                            items[i].Destination = namedDest.Destination;
                        }
                    }
                    else if (items[i].Destination.Type == PdfDestinationType.PageNumberDestination)
                    {
                        PdfPageNumberDestination pageNumberDest = items[i].Destination as PdfPageNumberDestination;
                        PdfPageDirectDestination directDest = CreateImportedPageDestination(pageNumberDest);
                        directDest.Page = document.Pages[pageIndex + pageNumberDest.PageNumber];
                        items[i].Destination = directDest;
                    }
                }
                else
                {
                    PdfGoToAction goToAction = items[i].Action as PdfGoToAction;

                    if (goToAction != null && goToAction.Destination != null)
                    {
                        if (goToAction.Destination.Type == PdfDestinationType.NamedDestination)
                        {
                            PdfNamedDestination namedDest = importedDestinations[(goToAction.Destination as PdfNamedDestination).Name];

                            if (namedDest != null)
                            {
                                goToAction.Destination = namedDest.Destination;
                            }
                        }
                        else if (goToAction.Destination.Type == PdfDestinationType.PageNumberDestination)
                        {
                            PdfPageNumberDestination pageNumberDest = goToAction.Destination as PdfPageNumberDestination;
                            PdfPageDirectDestination directDest = CreateImportedPageDestination(pageNumberDest);
                            directDest.Page = document.Pages[pageIndex + pageNumberDest.PageNumber];
                            goToAction.Destination = directDest;
                        }
                    }
                }

                // Recurses into child items with the same page offset and destination set.
                if (items[i].Items.Count > 0)
                {
                    UpdateImportedOutlineDestinations(document, pageIndex, items[i].Items, importedDestinations);
                }
            }
        }

        #endregion

        /// <summary>
        /// Saves this document to a file.
        /// </summary>
        /// <param name="fileName">Path to the file.</param>
        /// <param name="securityHandler">The security handler.</param>
        /// <param name="enableObjectCompression">if set to <c>true</c> [enable object compression].</param>
        public override void Save(string fileName, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // documentFeatures decides whether the existing file is reopened for an appended
            // update or created fresh; FileMode.Create truncates any existing file.
            FileMode mode = this.documentFeatures != null ? FileMode.Open : FileMode.Create;

            // ReadWrite access lets signature patching seek back and rewrite bytes after the main
            // write.
            using (FileStream fileStream = new FileStream(fileName, mode, FileAccess.ReadWrite, FileShare.Read))
            {
                if (this.documentFeatures != null)
                {
                    // loaded documents are updated incrementally at the end of the file
                    fileStream.Seek(0, SeekOrigin.End);
                    Save(fileStream, securityHandler, enableObjectCompression);
                    fileStream.Flush();
                    fileStream.Close();
                    return;
                }

                // 8388608 bytes is an 8 MiB write buffer around the new file; it is flushed before
                // the file stream so every buffered byte reaches the file before disposal.
                BufferedStream bufferedStream = new BufferedStream(fileStream, 8388608);
                Save(bufferedStream, securityHandler, enableObjectCompression);
                bufferedStream.Flush();
                fileStream.Flush();
            }
        }

        #region Properties

        /// <summary>
        /// Exposes saveContext, which is null until BeginSave runs.
        /// </summary>
        internal GroupSet ResolveTemplate
        {
            get { return this.saveContext; }
        }

        /// <summary>
        /// Exposes documentFeatures; null for documents created empty, wrapped from a PdfFile, or
        /// loaded without features.
        /// </summary>
        internal PdfDocumentFeatures QuoteMenuItem
        {
            get { return this.documentFeatures; }
        }

        /// <summary>
        /// Exposes the structure element map created in InitDocument.
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfStructureElement> BuildStore
        {
            get { return this.structureElements; }
        }

        /// <summary>
        /// Gets or sets the PDF version of the document.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">The version is set to unknown.</exception>
        public PdfVersion PdfVersion
        {
            // Reads /Version from RemoveDomain.UncheckAssembly; when absent (the empty-string
            // default), it falls back to "/" prefixed to pdfFile.CleanServer.ViewDialog. Any
            // string other than the nine listed names yields Unknown.
            get
            {
                PdfVersion version = PdfVersion.Unknown;
                string versionName = RemoveDomain.UncheckAssembly.GetKeyValueAsString(PdfNames.Version, "");

                if (versionName == "")
                {
                    versionName = "/" + pdfFile.CleanServer.ViewDialog;
                }

                switch (versionName)
                {
                    case "/1.0":
                        version = PdfVersion.Version10;
                        break;
                    case "/1.1":
                        version = PdfVersion.Version11;
                        break;
                    case "/1.2":
                        version = PdfVersion.Version12;
                        break;
                    case "/1.3":
                        version = PdfVersion.Version13;
                        break;
                    case "/1.4":
                        version = PdfVersion.Version14;
                        break;
                    case "/1.5":
                        version = PdfVersion.Version15;
                        break;
                    case "/1.6":
                        version = PdfVersion.Version16;
                        break;
                    case "/1.7":
                        version = PdfVersion.Version17;
                        break;
                    case "/2.0":
                        version = PdfVersion.Version20;
                        break;
                }

                return version;
            }
            // Unknown is rejected; every other value is written as a name into /Version, with
            // "/1.4" kept for any enum value not listed below.
            set
            {
                if (value == PdfVersion.Unknown)
                {
                    throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
                }

                string versionName = "/1.4";

                switch (value)
                {
                    case PdfVersion.Version10:
                        versionName = "/1.0";
                        break;
                    case PdfVersion.Version11:
                        versionName = "/1.1";
                        break;
                    case PdfVersion.Version12:
                        versionName = "/1.2";
                        break;
                    case PdfVersion.Version13:
                        versionName = "/1.3";
                        break;
                    case PdfVersion.Version14:
                        versionName = "/1.4";
                        break;
                    case PdfVersion.Version15:
                        versionName = "/1.5";
                        break;
                    case PdfVersion.Version16:
                        versionName = "/1.6";
                        break;
                    case PdfVersion.Version17:
                        versionName = "/1.7";
                        break;
                    case PdfVersion.Version20:
                        versionName = "/2.0";
                        break;
                }

                RemoveDomain.UncheckAssembly[PdfNames.Version] = new PdfCosName(versionName);
            }
        }

        /// <summary>
        /// Gets or sets the version extension of the document.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            // The setter does nothing when given the same instance.
            get { return this.versionExtension; }
            set
            {
                if (this.versionExtension != value)
                {
                    this.versionExtension = value;

                    if (this.versionExtension != null)
                    {
                        // /Extensions is created on demand.
                        PdfCosDictionary extensions = RemoveDomain.UncheckAssembly[PdfNames.Extensions] as PdfCosDictionary;

                        if (extensions == null)
                        {
                            extensions = new PdfCosDictionary();
                            RemoveDomain.UncheckAssembly[PdfNames.Extensions] = extensions;
                        }

                        // With no entry under the extension's developer ID, the extension's own
                        // EnableClient dictionary is stored; otherwise only /ExtensionLevel and
                        // /BaseVersion are copied into the existing entry, which keeps its other
                        // keys.
                        PdfCosDictionary developerExtension = extensions[this.versionExtension.ExtensionDeveloperID] as PdfCosDictionary;

                        if (developerExtension == null)
                        {
                            extensions[this.versionExtension.ExtensionDeveloperID] = this.versionExtension.EnableClient;
                        }
                        else
                        {
                            developerExtension[PdfNames.ExtensionLevel] = this.versionExtension.EnableClient[PdfNames.ExtensionLevel];
                            developerExtension[PdfNames.BaseVersion] = this.versionExtension.EnableClient[PdfNames.BaseVersion];
                        }
                    }
                    else
                    {
                        // Clearing removes /ExtensionLevel and /BaseVersion from the PdfNames.ADBE
                        // entry only; that entry, /Extensions and entries under other developer
                        // IDs remain.
                        PdfCosDictionary extensions = RemoveDomain.UncheckAssembly[PdfNames.Extensions] as PdfCosDictionary;

                        if (extensions != null)
                        {
                            PdfCosDictionary adobe = extensions[PdfNames.ADBE] as PdfCosDictionary;

                            if (adobe != null)
                            {
                                adobe[PdfNames.ExtensionLevel] = null;
                                adobe[PdfNames.BaseVersion] = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the pages of the document.
        /// </summary>
        public PdfPageCollection Pages
        {
            get { return this.pages; }
        }

        /// <summary>
        /// Gets the outline of the document.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get { return this.outline; }
        }

        /// <summary>
        /// Gets the interactive form of the document.
        /// </summary>
        public PdfForm Form
        {
            get { return this.form; }
        }

        /// <summary>
        /// Gets the named destinations of the document.
        /// </summary>
        public PdfNamedDestinationCollection NamedDestinations
        {
            get { return this.namedDestinations; }
        }

        /// <summary>
        /// Gets the document level JavaScript blocks.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get { return this.javaScriptBlocks; }
        }

        /// <summary>
        /// Gets the document level file attachments.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get { return this.fileAttachments; }
        }

        /// <summary>
        /// Gets or sets the output intents of the document.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return this.outputIntents; }
            set
            {
                // Stores the collection and writes its UnregisterClient into /OutputIntents of
                // pdfFile.UncheckAssembly, or removes the key for null.
                this.outputIntents = value;

                if (this.outputIntents != null)
                {
                    pdfFile.UncheckAssembly[PdfNames.OutputIntents] = this.outputIntents.UnregisterClient;
                }
                else
                {
                    pdfFile.UncheckAssembly[PdfNames.OutputIntents] = null;
                }
            }
        }

        /// <summary>
        /// Gets the page labeling ranges of the document.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get { return this.pageLabelingRanges; }
        }

        /// <summary>
        /// Gets or sets the optional content properties of the document.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get { return this.optionalContentProperties; }
            set
            {
                // CosOptionalContentCProperties goes into /OCProperties; UpdateOptionalContent
                // rebuilds its default configuration at save time.
                this.optionalContentProperties = value;

                if (this.optionalContentProperties != null)
                {
                    pdfFile.UncheckAssembly[PdfNames.OCProperties] = this.optionalContentProperties.CosOptionalContentCProperties;
                }
                else
                {
                    pdfFile.UncheckAssembly[PdfNames.OCProperties] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the XMP metadata of the document.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return this.xmpMetadata; }
            set
            {
                // The metadata stream (ClearStub) goes into /Metadata; at save, UpdateXmpMetadata
                // refreshes it from DocumentInformation when both are set.
                this.xmpMetadata = value;

                if (this.xmpMetadata != null)
                {
                    pdfFile.UncheckAssembly[PdfNames.Metadata] = this.xmpMetadata.ClearStub;
                }
                else
                {
                    pdfFile.UncheckAssembly[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the action executed when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return this.openAction; }
            set
            {
                // OpenAction accepts any PdfAction, while the triggers below take JavaScript
                // actions only.
                this.openAction = value;

                if (this.openAction != null)
                {
                    RemoveDomain.UncheckAssembly[PdfNames.OpenAction] = this.openAction.CosAction;
                }
                else
                {
                    RemoveDomain.UncheckAssembly[PdfNames.OpenAction] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the action executed before the document is closed.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get { return this.beforeCloseAction; }
            set
            {
                // Each trigger setter stores the action and delegates to SetAdditionalAction with
                // its /AA key: /WC here, then /WS, /DS, /WP and /DP below.
                this.beforeCloseAction = value;
                SetAdditionalAction(PdfNames.WC, this.beforeCloseAction);
            }
        }

        /// <summary>
        /// Gets or sets the action executed before the document is saved.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get { return this.beforeSaveAction; }
            set
            {
                this.beforeSaveAction = value;
                SetAdditionalAction(PdfNames.WS, this.beforeSaveAction);
            }
        }

        /// <summary>
        /// Gets or sets the action executed after the document is saved.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get { return this.afterSaveAction; }
            set
            {
                this.afterSaveAction = value;
                SetAdditionalAction(PdfNames.DS, this.afterSaveAction);
            }
        }

        /// <summary>
        /// Gets or sets the action executed before the document is printed.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get { return this.beforePrintAction; }
            set
            {
                this.beforePrintAction = value;
                SetAdditionalAction(PdfNames.WP, this.beforePrintAction);
            }
        }

        /// <summary>
        /// Gets or sets the action executed after the document is printed.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get { return this.afterPrintAction; }
            set
            {
                this.afterPrintAction = value;
                SetAdditionalAction(PdfNames.DP, this.afterPrintAction);
            }
        }

        /// <summary>
        /// Gets or sets the document information.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get { return this.documentInformation; }
            set
            {
                // Assigning the same instance does nothing; a new instance replaces
                // RebuildAssembly on RemoveDomain.
                if (this.documentInformation != value)
                {
                    this.documentInformation = value;

                    if (this.documentInformation != null)
                    {
                        RemoveDomain.RebuildAssembly = this.documentInformation.UnregisterClient;
                    }
                    else
                    {
                        // Clearing the information also clears /Metadata from
                        // RemoveDomain.UncheckAssembly.
                        RemoveDomain.RebuildAssembly = null;
                        RemoveDomain.UncheckAssembly[PdfNames.Metadata] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the viewer preferences.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return this.viewerPreferences; }
            set
            {
                // Same-instance assignment is ignored; otherwise the preferences' CosDictionary is
                // written to /ViewerPreferences, or the key removed for null.
                if (this.viewerPreferences != value)
                {
                    this.viewerPreferences = value;

                    if (this.viewerPreferences != null)
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.ViewerPreferences] = this.viewerPreferences.CosDictionary;
                    }
                    else
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.ViewerPreferences] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the display mode of the document.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                // A missing /PageMode reads as "/UseNone", and an unrecognized name also yields
                // UseNone.
                PdfDisplayMode displayMode = PdfDisplayMode.UseNone;
                string pageMode = RemoveDomain.UncheckAssembly.GetKeyValueAsString(PdfNames.PageMode, "/UseNone");

                if (pageMode == "/UseNone")
                {
                    displayMode = PdfDisplayMode.UseNone;
                }
                else if (pageMode == "/UseOutlines")
                {
                    displayMode = PdfDisplayMode.UseOutlines;
                }
                else if (pageMode == "/UseThumbs")
                {
                    displayMode = PdfDisplayMode.UseThumbs;
                }
                else if (pageMode == "/FullScreen")
                {
                    displayMode = PdfDisplayMode.FullScreen;
                }
                else if (pageMode == "/UseOC")
                {
                    displayMode = PdfDisplayMode.UseOC;
                }
                else if (pageMode == "/UseAttachments")
                {
                    displayMode = PdfDisplayMode.UseAttachments;
                }

                return displayMode;
            }
            set
            {
                // Writes only when the current value differs, so assigning UseNone to a document
                // without /PageMode adds no key. The enum name is used verbatim: UseAttachments
                // becomes /UseAttachments.
                if (DisplayMode != value)
                {
                    RemoveDomain.UncheckAssembly[PdfNames.PageMode] = new PdfCosName("/" + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets the page layout of the document.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                // Missing or unrecognized /PageLayout names read as ReaderDefault.
                PdfPageLayout pageLayout = PdfPageLayout.ReaderDefault;
                string layoutName = RemoveDomain.UncheckAssembly.GetKeyValueAsString(PdfNames.PageLayout, "");

                if (layoutName == "/SinglePage")
                {
                    pageLayout = PdfPageLayout.SinglePage;
                }
                else if (layoutName == "/OneColumn")
                {
                    pageLayout = PdfPageLayout.OneColumn;
                }
                else if (layoutName == "/TwoColumnLeft")
                {
                    pageLayout = PdfPageLayout.TwoColumnLeft;
                }
                else if (layoutName == "/TwoColumnRight")
                {
                    pageLayout = PdfPageLayout.TwoColumnRight;
                }
                else if (layoutName == "/TwoPageLeft")
                {
                    pageLayout = PdfPageLayout.TwoPageLeft;
                }
                else if (layoutName == "/TwoPageRight")
                {
                    pageLayout = PdfPageLayout.TwoPageRight;
                }

                return pageLayout;
            }
            set
            {
                // ReaderDefault is expressed by calling SaveConfig with "/PageLayout" rather than
                // writing a name; other values are written as "/" plus the enum name, such as
                // /TwoPageLeft.
                if (value == PdfPageLayout.ReaderDefault)
                {
                    RemoveDomain.UncheckAssembly.SaveConfig("/PageLayout");
                    return;
                }

                RemoveDomain.UncheckAssembly[PdfNames.PageLayout] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the logical structure tree of the document.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                // Created lazily from /StructTreeRoot on first read and cached; while no such
                // dictionary exists it stays null and is looked up again on the next read.
                if (this.structureTree == null)
                {
                    PdfCosDictionary structTreeRoot = RemoveDomain.UncheckAssembly[PdfNames.StructTreeRoot] as PdfCosDictionary;

                    if (structTreeRoot != null)
                    {
                        this.structureTree = new PdfStructureTree(structTreeRoot, this);
                        // RemoveProject links the tree back to this document, here and in the
                        // setter alike.
                        this.structureTree.RemoveProject = this;
                    }
                }

                return this.structureTree;
            }
            set
            {
                this.structureTree = value;

                if (this.structureTree != null)
                {
                    // The tree's Allocate dictionary becomes /StructTreeRoot; Save later calls
                    // SelectLine on the tree before writing.
                    RemoveDomain.UncheckAssembly[PdfNames.StructTreeRoot] = this.structureTree.Allocate;
                    this.structureTree.RemoveProject = this;
                }
                else
                {
                    RemoveDomain.UncheckAssembly[PdfNames.StructTreeRoot] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the mark information of the document.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get { return this.markInformation; }
            set
            {
                // The mark information's UnregisterClient is written to /MarkInfo, or the key
                // removed for null.
                this.markInformation = value;

                if (this.markInformation != null)
                {
                    RemoveDomain.UncheckAssembly[PdfNames.MarkInfo] = this.markInformation.UnregisterClient;
                }
                else
                {
                    RemoveDomain.UncheckAssembly[PdfNames.MarkInfo] = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes or removes one trigger in /AA. A non-null action creates /AA if needed and stores
        /// the action's CosAction under trigger; a null action removes that trigger and then drops
        /// /AA once no triggers remain. Example: clearing /WC when /AA holds only /WC removes /AA
        /// entirely.
        /// </summary>
        private void SetAdditionalAction(PdfCosName trigger, PdfAction action)
        {
            if (action != null)
            {
                PdfCosDictionary additionalActions = RemoveDomain.UncheckAssembly[PdfNames.AA] as PdfCosDictionary;

                if (additionalActions == null)
                {
                    additionalActions = new PdfCosDictionary();
                    RemoveDomain.UncheckAssembly[PdfNames.AA] = additionalActions;
                }

                additionalActions[trigger] = action.CosAction;
            }
            else
            {
                PdfCosDictionary additionalActions = RemoveDomain.UncheckAssembly[PdfNames.AA] as PdfCosDictionary;

                if (additionalActions != null)
                {
                    additionalActions[trigger] = null;

                    if (additionalActions.Count == 0)
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.AA] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the save session ID to each page's CleanContext; Save and EndSave call it after
        /// the document-level updates, and it does nothing when pages were not loaded.
        /// </summary>
        internal void UncheckOptions(int sessionID)
        {
            if (this.pages != null)
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    Pages[i].CleanContext(sessionID);
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Before writing, folds each top-level field's /DR into the form's /DR with
        /// IconTree.RebuildActivity and stores the result on the form. Only /Fields entries that
        /// are dictionaries are visited; entries of other types are skipped. Nothing happens when
        /// no form was loaded.
        /// </summary>
        private void MergeFormDefaultResources()
        {
            if (Form != null)
            {
                PdfCosDictionary defaultResourceDic = this.Form.CosDictionary[PdfNames.DR] as PdfCosDictionary;

                if (Form != null)
                {
                    PdfCosArray fields = this.Form.CosDictionary[PdfNames.Fields] as PdfCosArray;

                    if (fields != null)
                    {
                        for (int i = 0; i < fields.Length; ++i)
                        {
                            PdfCosDictionary formFieldDic = fields[i] as PdfCosDictionary;

                            if (formFieldDic != null)
                            {
                                //fix #3709: there are some Adobe forms, where the root-level fields (not terminal) have a digital signature field 
                                //written as a dictionary, but not as a reference to an indirect object. But the librray adds "/Parent" explicitly. That results in a circular reference. 
                                //So, we will try to eliminate a circular reference completely by removing "/Parent" keys for fields, which are referenced directly. This change does not affect any well-formed Mivoza-generated PDF.
                                //NOTE: this fix is fully compatible with importing forms, because it does not break existing references to field dictionaries. If removed, the "/Parent" key will be added automatically in a correct way.
                                var undoLock = formFieldDic.IncreaseAssistant;
                                // IncreaseAssistant is saved before /Parent is cleared and
                                // restored afterwards, so the removal leaves that flag as it was.
                                formFieldDic[PdfNames.Parent] = null;
                                formFieldDic.IncreaseAssistant = undoLock;

                                PdfCosDictionary field_DR = formFieldDic[PdfNames.DR] as PdfCosDictionary;

                                if (field_DR != null)
                                {
                                    // Merging accumulates: each field's resources combine with the
                                    // result of the previous merge, starting from the form's own
                                    // /DR.
                                    defaultResourceDic = IconTree.RebuildActivity(defaultResourceDic, field_DR);
                                }
                            }
                        }
                    }

                    // Written back even when no field had /DR, in which case the value read at the
                    // start is stored again.
                    this.Form.CosDictionary[PdfNames.DR] = defaultResourceDic;
                }
            }
        }

        /// <summary>
        /// Writes the script blocks into /Names /JavaScript, creating either dictionary when
        /// missing; with none to save, it removes /JavaScript and then /Names if that left it
        /// empty.
        /// </summary>
        private void UpdateJavaScriptBlocks()
        {
            // are there any JavaScript blocks to save?
            if (javaScriptBlocks != null && javaScriptBlocks.Count > 0)
            {
                PdfCosDictionary names = pdfFile.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();
                    pdfFile.UncheckAssembly[PdfNames.Names] = names;
                }

                PdfCosDictionary javaScript = names[PdfNames.JavaScript] as PdfCosDictionary;

                if (javaScript == null)
                {
                    javaScript = new PdfCosDictionaryContainer();
                    names[PdfNames.JavaScript] = javaScript;
                }

                // have to make a name tree, names must be sorted in alphabetical order
                this.javaScriptBlocks.CloseConnection();
                // CloseConnection is called on the collection before its UnregisterClient array is
                // taken.
                javaScript[PdfNames.Names] = this.javaScriptBlocks.UnregisterClient;
            }
            else
            {
                // there are no JavaScript blocks, so remove JavaScript entry if it exists
                PdfCosDictionary names = RemoveDomain.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.JavaScript] = null;

                    // remove from catalog, only if it is empty
                    if (names.Count == 0)
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Same add-or-remove pattern as UpdateJavaScriptBlocks, applied to /Names /Dests.
        /// </summary>
        private void UpdateNamedDestinations()
        {
            // are there any named destinations to save?
            if (namedDestinations != null && namedDestinations.Count > 0)
            {
                PdfCosDictionary names = pdfFile.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();
                    pdfFile.UncheckAssembly[PdfNames.Names] = names;
                }

                PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;

                if (dests == null)
                {
                    dests = new PdfCosDictionaryContainer();
                    names[PdfNames.Dests] = dests;
                }

                // RegisterView is called before CloseConnection is read. /Kids is cleared because
                // a name-tree node holds either /Names or /Kids, so a loaded tree with /Kids is
                // replaced by one flat /Names array.
                namedDestinations.RegisterView();
                dests[PdfNames.Names] = namedDestinations.CloseConnection;
                dests[PdfNames.Kids] = null;
            }
            else
            {
                // there are no named destinations, so remove Dests entry if it exists
                PdfCosDictionary names = RemoveDomain.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.Dests] = null;

                    // remove from catalog, only if it is empty
                    if (names.Count == 0)
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the names dictionary with embedded file information.
        /// </summary>
        protected override void UpdateFileAttachments()
        {
            // are there any file attachments to save?
            if (fileAttachments != null && fileAttachments.Count > 0)
            {
                // Same pattern for /Names /EmbeddedFiles; this override works on
                // RemoveDomain.UncheckAssembly and calls HideRegistry on the collection before its
                // EnableClient array is stored.
                PdfCosDictionary names = RemoveDomain.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names == null)
                {
                    names = new PdfCosDictionary();
                    RemoveDomain.UncheckAssembly[PdfNames.Names] = names;
                }

                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;

                if (embeddedFiles == null)
                {
                    embeddedFiles = new PdfCosDictionaryContainer();
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                }

                this.fileAttachments.HideRegistry();
                embeddedFiles[PdfNames.Names] = this.fileAttachments.EnableClient;
            }
            else
            {
                // there are no file attachments to save, so remove entry if it exists
                PdfCosDictionary names = RemoveDomain.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;

                if (names != null)
                {
                    names[PdfNames.EmbeddedFiles] = null;

                    // remove from catalog, only if it is empty
                    if (names.Count == 0)
                    {
                        RemoveDomain.UncheckAssembly[PdfNames.Names] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the placeholder InitOutline creates for documents without outlines, recognized by
        /// its marker key. If the outline is still empty at save time, /Outlines is removed; in
        /// either case the marker key is dropped before writing. Outline is non-null here because
        /// InitOutline created both.
        /// </summary>
        private void UpdateOutline()
        {
            PdfCosDictionary outlines = this.pdfFile.UncheckAssembly[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines != null)
            {
                if (outlines["/Source:MIVOZA.Pdf"] != null)
                {
                    // IncreaseAssistant is saved and restored around these edits so they leave
                    // that flag as it was.
                    bool undoStorelock1 = this.pdfFile.UncheckAssembly.IncreaseAssistant;

                    if (Outline.Count == 0)
                    {
                        this.pdfFile.UncheckAssembly[PdfNames.Outlines] = null;
                    }

                    outlines["/Source:MIVOZA.Pdf"] = null;
                    this.pdfFile.UncheckAssembly.IncreaseAssistant = undoStorelock1;
                }
            }
        }

        private void UpdatePageLabels()
        {
            // /PageLabels is removed when no ranges remain, with the same save-and-restore of
            // IncreaseAssistant; nothing is done here for a non-empty collection.
            if (pageLabelingRanges.Count == 0)
            {
                bool undoStoreLock1 = this.pdfFile.UncheckAssembly.IncreaseAssistant;
                RemoveDomain.UncheckAssembly[PdfNames.PageLabels] = null;
                this.pdfFile.UncheckAssembly.IncreaseAssistant = undoStoreLock1;
            }
        }

        /// <summary>
        /// Refreshes XMP metadata from the document information; it needs both objects and runs
        /// after the other updates in Save and EndSave.
        /// </summary>
        private void UpdateXmpMetadata()
        {
            if (xmpMetadata != null)
            {
                if (documentInformation != null)
                {
                    xmpMetadata.RebuildAssembly(documentInformation);
                }
            }
        }

        /// <summary>
        /// Rebuilds the default configuration of /OCProperties from the groups in RegisterView: the
        /// On and Off lists from each DefaultState, the locked list, /Order from DisplayTree, and
        /// an /AS array of usage entries for view, print and export. With no properties object or
        /// no groups, /OCProperties is removed. IncreaseAssistant on pdfFile.UncheckAssembly is
        /// restored at the end.
        /// </summary>
        private void UpdateOptionalContent()
        {
            bool undoStoreLock = pdfFile.UncheckAssembly.IncreaseAssistant;

            // are there any OCGs to save?
            if (optionalContentProperties != null)
            {
                if (optionalContentProperties.RegisterView.Count > 0)
                {
                    PdfCosArray viewOCGs = new PdfCosArray();
                    PdfCosArray printOCGs = new PdfCosArray();
                    PdfCosArray exportOCGs = new PdfCosArray();

                    // default configuration

                    optionalContentProperties.ExtractResource.Clear();
                    optionalContentProperties.ExtractResource.IsInitialization = true;

                    optionalContentProperties.Allocate.Clear();
                    optionalContentProperties.Allocate.IsInitialization = true;

                    for (int i = 0; i < optionalContentProperties.RegisterView.Count; i++)
                    {
                        // A group goes to ExtractResource when On, to Allocate when Off, and to
                        // neither for any other DefaultState.
                        if (optionalContentProperties.RegisterView[i].DefaultState == PdfOptionalContentGroupDefaultState.On)
                        {
                            optionalContentProperties.ExtractResource.Add(optionalContentProperties.RegisterView[i]);
                        }
                        else if (optionalContentProperties.RegisterView[i].DefaultState == PdfOptionalContentGroupDefaultState.Off)
                        {
                            optionalContentProperties.Allocate.Add(optionalContentProperties.RegisterView[i]);
                        }

                        if (optionalContentProperties.RegisterView[i].Locked)
                        {
                            optionalContentProperties.RemoveProject.Add(optionalContentProperties.RegisterView[i]);
                        }

                        // A group joins the view, print or export array for each of those states
                        // that is not Unset, so one group can appear in all three.
                        if (optionalContentProperties.RegisterView[i].VisibilityState != PdfOptionalContentGroupVisibilityState.Unset)
                        {
                            viewOCGs.Add(optionalContentProperties.RegisterView[i].EnableClient);
                        }

                        if (optionalContentProperties.RegisterView[i].PrintState != PdfOptionalContentGroupVisibilityState.Unset)
                        {
                            printOCGs.Add(optionalContentProperties.RegisterView[i].EnableClient);
                        }

                        if (optionalContentProperties.RegisterView[i].ExportState != PdfOptionalContentGroupVisibilityState.Unset)
                        {
                            exportOCGs.Add(optionalContentProperties.RegisterView[i].EnableClient);
                        }
                    }

                    optionalContentProperties.ExtractResource.IsInitialization = false;
                    optionalContentProperties.Allocate.IsInitialization = false;

                    PdfCosDictionary ocgDefault = optionalContentProperties.CosOptionalContentCProperties[PdfNames.D] as PdfCosDictionary;
                    // /D must be a dictionary here, since it is indexed without a check; its
                    // /Order is replaced by the display tree's nodes.
                    ocgDefault[PdfNames.Order] = optionalContentProperties.DisplayTree.Nodes.EnableClient();

                    // typical category names and events
                    PdfCosArray autocategoryNames = null;

                    // /AS is created only when at least one array is non-empty; otherwise any
                    // existing /AS is left untouched. Example: two groups, one with PrintState set
                    // and none with view or export states, give /AS one dictionary with /Event
                    // /Print, /OCGs [that group] and /Category [/Print].
                    if (viewOCGs.Length > 0 || printOCGs.Length > 0 || exportOCGs.Length > 0)
                    {
                        autocategoryNames = new PdfCosArray();
                        ocgDefault[PdfNames.AS] = autocategoryNames;
                    }

                    if (viewOCGs.Length > 0)
                    {
                        PdfCosArray viewCategory = new PdfCosArray();
                        viewCategory.Add(PdfNames.View);

                        PdfCosDictionary autoViewDic = new PdfCosDictionary();
                        autoViewDic[PdfNames.Event] = PdfNames.View;
                        autoViewDic[PdfNames.OCGs] = viewOCGs;
                        autoViewDic[PdfNames.Category] = viewCategory;

                        autocategoryNames.Add(autoViewDic);
                    }

                    if (printOCGs.Length > 0)
                    {
                        PdfCosArray printCategory = new PdfCosArray();
                        printCategory.Add(PdfNames.Print);

                        PdfCosDictionary autoPrintDic = new PdfCosDictionary();
                        autoPrintDic[PdfNames.Event] = PdfNames.Print;
                        autoPrintDic[PdfNames.OCGs] = printOCGs;
                        autoPrintDic[PdfNames.Category] = printCategory;

                        autocategoryNames.Add(autoPrintDic);
                    }

                    if (exportOCGs.Length > 0)
                    {
                        PdfCosArray exportCategory = new PdfCosArray();
                        exportCategory.Add(PdfNames.Export);

                        PdfCosDictionary autoExportDic = new PdfCosDictionary();
                        autoExportDic[PdfNames.Event] = PdfNames.Export;
                        autoExportDic[PdfNames.OCGs] = exportOCGs;
                        autoExportDic[PdfNames.Category] = exportCategory;

                        autocategoryNames.Add(autoExportDic);
                    }
                }
                else
                {
                    // A properties object without groups removes /OCProperties just like a null
                    // one.
                    pdfFile.UncheckAssembly[PdfNames.OCProperties] = null;
                }
            }
            else
            {
                pdfFile.UncheckAssembly[PdfNames.OCProperties] = null;
            }

            pdfFile.UncheckAssembly.IncreaseAssistant = undoStoreLock;
        }

        #endregion

        /// <summary>
        /// Saves this instance of PdfDocument to a stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="securityHandler">The security handler.</param>
        /// <param name="enableObjectCompression">if set to <c>true</c> [enable object compression].</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is null.</exception>
        /// <exception cref="System.NotSupportedException">Stream does not support overwrite. </exception>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // session allows us to track objects that are shared between pages, so that they are stored in the document only once
            if (this.sessionID == 0)
            {
                // Zero means no session: a random value is drawn from the generator returned by
                // pdfFile.EditToolbar, and Save resets it to 0 when finished.
                Random rnd = pdfFile.EditToolbar();
                this.sessionID = rnd.Next();
            }

            // Each page's AllocateView runs before the structure tree and document-level updates;
            // pages is indexed directly, so Save needs pages to be loaded.
            for (var i = 0; i < this.pages.Count; ++i)
            {
                this.pages[i].AllocateView();
            }

            // process tagging tree
            if (this.structureTree != null)
            {
                this.structureTree.SelectLine();
            }

            // Collections are written into their dictionaries, page contexts are cleaned with the
            // session ID and signatures are prepared, all before the security handler is set up
            // and any bytes are written.
            MergeFormDefaultResources();
            UpdateOutline();
            UpdatePageLabels();
            UpdateJavaScriptBlocks();
            UpdateNamedDestinations();
            UpdateFileAttachments();
            UpdateOptionalContent();
            UpdateXmpMetadata();
            UncheckOptions(this.sessionID);
            PrepareSignatures();

            if (securityHandler != null)
            {
                // The handler receives id1 and is initialized with InsertCommand before the writer
                // sees it.
                securityHandler.ConnectDrive = this.id1;
                securityHandler.InsertCommand();
            }

            if (this.documentFeatures == null)
            {
                // this is a new pdf document
                pdfFile.ClearPlugin(stream, this.id1, this.id2, securityHandler, enableObjectCompression, this.sessionID);
            }
            else
            {
                // Feature-loaded documents go through ChangeComponent with saveOffset, which takes
                // neither the object-compression flag nor the session ID.
                pdfFile.ChangeComponent(stream, this.id1, this.id2, securityHandler, this.saveOffset);
            }

            // Signatures are patched last, treating the stream's position after writing as the end
            // of the written data, so the stream must support seeking.
            ComputeSignatures(stream);
            this.sessionID = 0;
        }

        #region Document begin/end save methods

        /// <summary>
        /// Initiates document saving operation. Saves document to the provided writeable stream.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="stream"/> is not writable.</exception>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public void BeginSave(Stream stream)
        {
            // Shortcut with no security handler.
            this.BeginSave(stream, (PdfSecurityHandler)null);
        }

        /// <summary>
        /// Initiates document saving operation. Saves document to the provided writeable stream.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <param name="securityHandler">Security handler to use to encrypt the document.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="stream"/> is not writable.</exception>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        public void BeginSave(Stream stream, PdfSecurityHandler securityHandler)
        {
            // Starts a session for the BeginSave/EndSave pair; unlike Save, a new session ID is
            // drawn even if one is already set.
            Random rnd = pdfFile.EditToolbar();
            this.sessionID = rnd.Next();

            if (securityHandler != null)
            {
                securityHandler.ConnectDrive = this.id1;
                securityHandler.InsertCommand();
            }

            // SearchDrive receives the stream, handler, saveOffset and session ID and returns the
            // context EndSave later completes.
            this.saveContext = pdfFile.SearchDrive(stream, securityHandler, this.saveOffset, this.sessionID);
        }

        /// <summary>
        /// Initiates document saving operation. Saves document to the provided writeable stream.
        /// </summary>
        /// <param name="stream">Stream to save the document to.</param>
        /// <param name="standardFormatter">Optional. Pdf output formatter to produce standards compliant pdf documents.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="stream"/> is not writable.</exception>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public void BeginSave(Stream stream, PdfStandardFormatter standardFormatter)
        {
            // Formatter variant: no security handler is used, and the formatter is stored as the
            // context's ExtractResource so EndSave can call it.
            Random rnd = pdfFile.EditToolbar();
            this.sessionID = rnd.Next();

            this.saveContext = pdfFile.SearchDrive(stream, null, this.saveOffset, this.sessionID);
            this.saveContext.ExtractResource = standardFormatter;
        }

        /// <summary>
        /// Finalizes document saving operation.
        /// </summary>
        public void EndSave()
        {
            // Needs a prior BeginSave, since saveContext is dereferenced below. The same
            // document-level updates as Save run here, while Save's page AllocateView loop and
            // structure-tree step are not part of this path.
            MergeFormDefaultResources();
            UpdateOutline();
            UpdatePageLabels();
            UpdateJavaScriptBlocks();
            UpdateNamedDestinations();
            UpdateFileAttachments();
            UpdateOptionalContent();

            // The formatter's Allocate runs once after the collection updates and again at the
            // end, after ExtractResource(this, true).
            if (this.saveContext.ExtractResource != null)
            {
                this.saveContext.ExtractResource.Allocate(this);
            }

            UpdateXmpMetadata();

            // save all document pages
            UncheckOptions(this.sessionID);

            PrepareSignatures();

            if (this.saveContext.ExtractResource != null)
            {
                this.saveContext.ExtractResource.ExtractResource(this, true);
                this.saveContext.ExtractResource.Allocate(this);
            }

            // AddTextFile finishes the output with id1 and id2; the context's RemoveProject stream
            // is flushed before signatures are patched into it.
            pdfFile.AddTextFile(this.saveContext, this.id1, this.id2);
            this.saveContext.RemoveProject.Flush();

            ComputeSignatures(this.saveContext.RemoveProject);
        }

        #endregion

        #region GetCosObject and GetCosObjectByNumber

        /// <summary>
        /// Returns a number of initialized PDF objects in the cross reference table for diagnostic purposes.
        /// </summary>
        public int GetCosObjectCount()
        {
            // Counts snapshot slots, empty ones included; 0 when no snapshot was taken.
            int count = 0;

            if (initialCosObjects != null)
            {
                count = initialCosObjects.Length;
            }

            return count;
        }

        /// <summary>
        /// Returns PDF object for diagnostic purposes.
        /// </summary>
        /// <param name="objectNumber">Object number of the object to search for.</param>
        /// <param name="loadStreamContent">Indicates if stream objects should be returned with unprocessed contents. Used to accelerate search for embedded fonts, as streams may be big.</param>
        /// <returns>PDF object or null if the object has not been initialized.</returns>
        public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
        {
            // Returns the snapshot entry, falling back to pdfFile when the slot is null, or when
            // it holds a stream with TestDevice set and loadStreamContent is true. Out-of-range
            // numbers return null without consulting the file: with 10 slots, number 10 gives
            // null. With loadStreamContent false, a stream is returned from the snapshot as it
            // stands.
            PdfCosObject result = null;

            if (this.initialCosObjects != null && objectNumber < this.initialCosObjects.Length)
            {
                result = this.initialCosObjects[objectNumber];
                var streamObject = result as PdfCosStream;
                bool loadContent = streamObject != null && streamObject.TestDevice && loadStreamContent;

                if (result == null || loadContent)
                {
                    result = this.pdfFile.GetCosObjectByNumber(objectNumber, loadStreamContent);
                }
            }

            return result;
        }

        /// <returns>Search result</returns>
        public HashSet<PdfCosDictionary> GetDocumentFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
        {
            // Delegates to FormDesigner.ConnectDatabase with the two inclusion flags.
            return FormDesigner.ConnectDatabase(this, includeEmbeddedFont, includeNonEmbeddedFonts);
        }

        #endregion

        #region Private initialization methods

        /// <summary>
        /// Builds the wrappers from the file in a fixed order: pages, version extension, outline,
        /// form, page annotations, attachments, named destinations, scripts, then the steps that
        /// always run. Pages precede every step that resolves page references, and the form
        /// precedes annotations. Finally IncreaseAssistant is cleared, saveOffset chosen and the
        /// object snapshot taken.
        /// </summary>
        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);

            // The loaded file's security handler is adopted for this document.
            securityHandler = file.SecurityHandler;

            this.structureElements = new Dictionary<PdfCosDictionary, PdfStructureElement>();

            // Without given features, a PdfDocumentFeatures constructed with true is used;
            // documentFeatures itself stays null.
            PdfDocumentFeatures features = this.documentFeatures ?? new PdfDocumentFeatures(true);

            file.UncheckAssembly[PdfNames.Perms] = null; // remove permissions - fix #3870 - interactive forms do not work after being forced to flaten

            // init document pages
            if (features.EnablePages)
            {
                // The page collection receives the graphics, annotation and form-field flags.
                this.pages = new PdfPageCollection(this, features.EnablePageGraphics, features.EnablePageAnnotations, features.EnableDocumentFormFields);
            }

            InitVersionExtension();

            // init document root interactive elements collection
            if (features.EnableDocumentOutline)
            {
                InitOutline();
            }

            // init document forms
            if (features.EnablePages)
            {
                if (features.EnableDocumentFormFields)
                {
                    InitForm(file.UncheckAssembly);
                }
            }

            // init page annotations - reformat annotations after initializing forms
            if (features.EnablePages)
            {
                if (features.EnablePageAnnotations)
                {
                    InitPageAnnotations();
                }
            }

            // init document file attachments
            if (features.EnableDocumentFileAttachments)
            {
                InitFileAttachments();
            }

            // init document named destinations
            if (features.EnableDocumentNamedDestinations)
            {
                InitNamedDestinations();
            }

            // init document JavaScript blocks
            if (features.EnableDocumentJavaScriptBlocks)
            {
                InitJavaScriptBlocks();
            }

            // These run regardless of the features argument. Note that InitOptionalContent skips
            // the page resources when pages are disabled, because this.pages is then null.
            InitPageLabelingRanges();
            InitActions();
            InitOutputIntents();
            InitOptionalContent();
            InitDocumentProperties();

            // A /DSS dictionary, when present, is wrapped as the documentSecurityStore.
            PdfCosDictionary dssDic = pdfFile.UncheckAssembly[PdfNames.DSS] as PdfCosDictionary;
        
            if (dssDic != null)
            {
                documentSecurityStore = new PdfDocumentSecurityStore(dssDic);
            }

            // Set false once every wrapper has been built; the Update* methods later restore this
            // value after their own edits.
            pdfFile.UncheckAssembly.IncreaseAssistant = false;

            // 1 for documents without features; for feature-loaded documents,
            // CleanServer.DisableDeployment supplies the offset for incremental and BeginSave
            // writes.
            this.saveOffset = 1;

            if (this.documentFeatures != null)
            {
                this.saveOffset = pdfFile.CleanServer.DisableDeployment;
            }

            if (pdfFile.CleanServer != null)
            {
                // Sized to BuildStore; slots whose entry is null stay null, and
                // GetCosObjectByNumber then asks pdfFile instead.
                this.initialCosObjects = new PdfCosObject[pdfFile.CleanServer.BuildStore.Length];

                for (int i = 0; i < this.initialCosObjects.Length; i++)
                {
                    if (pdfFile.CleanServer.BuildStore[i] != null)
                    {
                        this.initialCosObjects[i] = pdfFile.CleanServer.BuildStore[i].ReferencedObject;
                    }
                }
            }
        }

        /// <summary>
        /// Only the PdfNames.ADBE entry of /Extensions is read; entries under other developer IDs
        /// are not wrapped.
        /// </summary>
        private void InitVersionExtension()
        {
            PdfCosDictionary extensions = RemoveDomain.UncheckAssembly[PdfNames.Extensions] as PdfCosDictionary;

            if (extensions != null)
            {
                PdfCosDictionary adobe = extensions[PdfNames.ADBE] as PdfCosDictionary;

                if (adobe != null)
                {
                    this.versionExtension = new PdfVersionExtension(adobe);
                }
            }
        }

        /// <summary>
        /// Calls ToggleMethod on each page with CleanServer, then binds link destinations to
        /// PdfPage objects. A GoTo action whose destination is not named is resolved through its
        /// first RebuildActivity element; otherwise the link's own direct destination is. Lookup
        /// uses pages.ToggleView, and -1 or an index at or past Count leaves the destination
        /// unbound.
        /// </summary>
        private void InitPageAnnotations()
        {
            for (int pageIndex = 0; pageIndex < this.pages.Count; pageIndex++)
            {
                this.pages[pageIndex].ToggleMethod(this.pdfFile.CleanServer);

                // process page annotations
                PdfAnnotationCollection annots = this.pages[pageIndex].Annotations;

                for (int i = 0; i < annots.Count; i++)
                {
                    PdfLinkAnnotation linkAnnot = annots[i] as PdfLinkAnnotation;

                    if (linkAnnot != null)
                    {
                        // process annotation destinations and actions, because they use PageNumberDestination and PageRef
                        PdfGoToAction goToAction = linkAnnot.Action as PdfGoToAction;

                        if (goToAction != null && goToAction.Destination != null && goToAction.Destination.Type != PdfDestinationType.NamedDestination)
                        {
                            // Element 0 of a destination array is the page reference; when it is
                            // not a dictionary, nothing is bound.
                            PdfCosDictionary pageRef = goToAction.Destination.RebuildActivity[0] as PdfCosDictionary;

                            if (pageRef != null)
                            {
                                int referencedPageNumber = this.pages.ToggleView(pageRef);

                                if (referencedPageNumber != -1 && referencedPageNumber < this.pages.Count)
                                {
                                    (goToAction.Destination as PdfPageDirectDestination).Page = this.pages[referencedPageNumber];
                                }
                            }
                        }
                        else
                        {
                            PdfPageDirectDestination dest = linkAnnot.Destination as PdfPageDirectDestination;

                            if (dest != null)
                            {
                                PdfCosDictionary pageRef = dest.RebuildActivity[0] as PdfCosDictionary;

                                if (pageRef != null)
                                {
                                    int referencedPageNumber = this.pages.ToggleView(pageRef);

                                    if (referencedPageNumber != -1 && referencedPageNumber < this.pages.Count)
                                    {
                                        dest.Page = this.pages[referencedPageNumber];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the root collection and fills it from /Outlines. Without /Outlines, a
        /// placeholder dictionary with /Count 0 and a marker key is stored so items can be added
        /// later; UpdateOutline removes the marker, and the whole entry when the outline is still
        /// empty.
        /// </summary>
        private void InitOutline()
        {
            this.outline = new PdfOutlineItemCollection(null);
            this.outline.HideRegistry = this;

            PdfCosDictionary outlines = RemoveDomain.UncheckAssembly[PdfNames.Outlines] as PdfCosDictionary;

            if (outlines != null)
            {
                PdfCosDictionary firstItem = outlines[PdfNames.First] as PdfCosDictionary;
                Dictionary<PdfCosDictionary, PdfCosDictionary> visitedItems = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

                // visitedItems is shared across the whole recursion so cycles between levels are
                // caught.
                LoadOutlineItems(firstItem, this.outline, visitedItems);

                outlines.IncreaseAssistant = false;
            }
            else
            {
                // create empty outlines dictionary
                outlines = new PdfCosDictionaryContainer();
                outlines[PdfNames.Type] = PdfNames.Outlines;
                outlines[PdfNames.Count] = new PdfCosNumber(0);
                outlines["/Source:MIVOZA.Pdf"] = new PdfCosBoolean(true);

                outlines.IncreaseAssistant = false;
                RemoveDomain.UncheckAssembly[PdfNames.Outlines] = outlines;
            }
        }

        /// <summary>
        /// Loads one sibling chain starting at visitingObjectRef by following /Next, recursing into
        /// each item's /First for its children. visitedItems holds the first item of every chain
        /// entered, and localItems the items of this chain, so a /Next or /First that loops back
        /// ends the walk without adding a duplicate. Each direct or GoTo destination is bound to
        /// the page whose ContentStreamContainer is the referenced dictionary. A null start adds
        /// nothing.
        /// </summary>
        private void LoadOutlineItems(PdfCosDictionary visitingObjectRef, PdfOutlineItemCollection items, Dictionary<PdfCosDictionary, PdfCosDictionary> visitedItems)
        {
            if (visitingObjectRef != null)
            {
                if (visitedItems.ContainsKey(visitingObjectRef))
                {
                    // terminate recursive references, but do not add any outline item
                    return;
                }

                visitedItems[visitingObjectRef] = visitingObjectRef;
            }

            Dictionary<PdfCosDictionary, PdfCosDictionary> localItems = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

            // RebuildActivity is held true while items are added and set false when the chain ends
            // by reaching a null /Next.
            items.RebuildActivity = true;

            while (visitingObjectRef != null)
            {
                PdfCosDictionary nextItem = visitingObjectRef[PdfNames.Next] as PdfCosDictionary;
                PdfOutlineItem item = new PdfOutlineItem(visitingObjectRef);
                items.Add(item);

                if (items.CloseConnection != null)
                {
                    items.CloseConnection.RebuildActivity.IncreaseAssistant = false;
                }

                PdfPageDirectDestination pageDest = item.Destination as PdfPageDirectDestination;

                if (pageDest != null)
                {
                    PdfCosDictionary pageRef = pageDest.RebuildActivity[0] as PdfCosDictionary;

                    if (pageRef != null)
                    {
                        // Linear search where the first match wins; with no match, Page stays
                        // unset.
                        for (int j = 0; j < this.pages.Count; j++)
                        {
                            if (pageRef == this.pages[j].ContentStreamContainer)
                            {
                                pageDest.Page = this.pages[j];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    PdfGoToAction goToAlrt = item.Action as PdfGoToAction;

                    if (goToAlrt != null)
                    {
                        pageDest = goToAlrt.Destination as PdfPageDirectDestination;

                        if (pageDest != null)
                        {
                            PdfCosDictionary pageRef = pageDest.RebuildActivity[0] as PdfCosDictionary;

                            if (pageRef != null)
                            {
                                for (int j = 0; j < this.pages.Count; j++)
                                {
                                    if (pageRef == this.pages[j].ContentStreamContainer)
                                    {
                                        pageDest.Page = this.pages[j];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                LoadOutlineItems(visitingObjectRef[PdfNames.First] as PdfCosDictionary, item.Items, visitedItems);

                visitingObjectRef = nextItem;
                // The item's IncreaseAssistant is cleared only after its children have been
                // loaded.
                item.RebuildActivity.IncreaseAssistant = false;

                // do not revisit same object again
                if (visitingObjectRef != null)
                {
                    // Example: a chain A -> B -> A stops after B, because A was recorded in
                    // visitedItems when the chain was entered.
                    if (visitedItems.ContainsKey(visitingObjectRef) || localItems.ContainsKey(visitingObjectRef))
                    {
                        // terminate recursive references, but do not add any outline item
                        return;
                    }

                    localItems[visitingObjectRef] = visitingObjectRef;
                }
            }

            items.RebuildActivity = false;

            if (visitingObjectRef != null)
            {
                visitedItems.Remove(visitingObjectRef);
            }
        }

        /// <summary>
        /// Wraps the given dictionary as the form and calls SelectLine at once, before page
        /// annotations are processed.
        /// </summary>
        private void InitForm(PdfCosDictionary catalog)
        {
            this.form = new PdfForm(this, catalog);
            this.form.SelectLine();
        }

        /// <summary>
        /// Rebuilds action wrappers from /OpenAction and the five /AA triggers; a trigger whose
        /// action is not JavaScript ends up null because of the as-cast.
        /// </summary>
        private void InitActions()
        {
            PdfCosDictionary openActionDic = RemoveDomain.UncheckAssembly[PdfNames.OpenAction] as PdfCosDictionary;

            if (openActionDic != null)
            {
                this.openAction = PdfAction.CreateAction(openActionDic);
            }

            PdfCosDictionary addAA = RemoveDomain.UncheckAssembly[PdfNames.AA] as PdfCosDictionary;

            if (addAA != null)
            {
                PdfCosDictionary docWillCloseAction = addAA[PdfNames.WC] as PdfCosDictionary;

                if (docWillCloseAction != null)
                {
                    this.beforeCloseAction = PdfAction.CreateAction(docWillCloseAction) as PdfJavaScriptAction;
                }

                PdfCosDictionary docWillSaveAction = addAA[PdfNames.WS] as PdfCosDictionary;

                if (docWillSaveAction != null)
                {
                    this.beforeSaveAction = PdfAction.CreateAction(docWillSaveAction) as PdfJavaScriptAction;
                }

                PdfCosDictionary docDidSaveAction = addAA[PdfNames.DS] as PdfCosDictionary;

                if (docDidSaveAction != null)
                {
                    this.afterSaveAction = PdfAction.CreateAction(docDidSaveAction) as PdfJavaScriptAction;
                }

                PdfCosDictionary docWillPrintAction = addAA[PdfNames.WP] as PdfCosDictionary;

                if (docWillPrintAction != null)
                {
                    this.beforePrintAction = PdfAction.CreateAction(docWillPrintAction) as PdfJavaScriptAction;
                }

                PdfCosDictionary docDidPrintAction = addAA[PdfNames.DP] as PdfCosDictionary;

                if (docDidPrintAction != null)
                {
                    this.afterPrintAction = PdfAction.CreateAction(docDidPrintAction) as PdfJavaScriptAction;
                }
            }
        }

        /// <summary>
        /// Wraps the information dictionary, /ViewerPreferences and a /Metadata stream when
        /// present; a /Metadata entry that is not a stream is ignored.
        /// </summary>
        private void InitDocumentProperties()
        {
            if (RemoveDomain.RebuildAssembly != null)
            {
                this.documentInformation = new PdfDocumentInformation(RemoveDomain.RebuildAssembly);
            }

            PdfCosDictionary viewerPreferencesDic = RemoveDomain.UncheckAssembly[PdfNames.ViewerPreferences] as PdfCosDictionary;

            if (viewerPreferencesDic != null)
            {
                viewerPreferences = new PdfViewerPreferences(viewerPreferencesDic);
            }

            PdfCosStream metadataStream = RemoveDomain.UncheckAssembly[PdfNames.Metadata] as PdfCosStream;

            if (metadataStream != null)
            {
                this.xmpMetadata = new PdfXmpMetadata(metadataStream);
            }
        }

        private void InitJavaScriptBlocks()
        {
            this.javaScriptBlocks = new PdfJavaScriptBlockCollection(pdfFile.UncheckAssembly);
        }

        private void InitNamedDestinations()
        {
            // Loads named destinations with false as the second argument, then binds each direct
            // destination's page through CleanServer.ProcessDirectory on the page dictionary's
            // EnableProject; a negative result leaves Page unset. pages is indexed directly, so
            // pages must be loaded whenever named destinations are.
            this.namedDestinations = new PdfNamedDestinationCollection(pdfFile.UncheckAssembly, false);

            for (int i = 0; i < this.namedDestinations.Count; i++)
            {
                PdfPageDirectDestination dest = this.namedDestinations[i].Destination as PdfPageDirectDestination;

                if (dest != null)
                {
                    PdfCosDictionaryContainer pageCosObject = dest.RebuildActivity[0] as PdfCosDictionaryContainer;

                    if (pageCosObject != null)
                    {
                        int pageIndex = this.pdfFile.CleanServer.ProcessDirectory(pageCosObject.EnableProject);

                        if (pageIndex >= 0)
                        {
                            dest.Page = this.pages[pageIndex];
                        }
                    }
                }
            }
        }

        private void InitFileAttachments()
        {
            // /AF is ensured as an empty array before the collection is built over the same
            // dictionary.
            if (pdfFile.UncheckAssembly[PdfNames.AF] == null)
            {
                pdfFile.UncheckAssembly[PdfNames.AF] = new PdfCosArray();
            }

            this.fileAttachments = new PdfDocumentFileAttachmentCollection(this.pdfFile.UncheckAssembly);
        }

        private void InitOutputIntents()
        {
            PdfCosArray outputIntentsArray = RemoveDomain.UncheckAssembly[PdfNames.OutputIntents] as PdfCosArray;

            if (outputIntentsArray != null)
            {
                this.outputIntents = new PdfOutputIntentCollection(outputIntentsArray);
            }
        }

        /// <summary>
        /// Wraps /OCProperties and maps each page's /Resources /Properties entries to groups or
        /// membership sets. /OCG entries map to the matching group and are skipped when none
        /// matches; /OCMD entries become sets whose /OCGs may be an array or a single dictionary,
        /// the latter wrapped in a one-element array. Example: /OCGs pointing at one group
        /// dictionary yields a set holding that single group.
        /// </summary>
        private void InitOptionalContent()
        {
            PdfCosDictionary ocPropertiesDic = pdfFile.UncheckAssembly[PdfNames.OCProperties] as PdfCosDictionary;

            if (ocPropertiesDic != null)
            {
                this.optionalContentProperties = new PdfOptionalContentProperties(ocPropertiesDic);

                for (int pageIndex = 0; this.pages != null && pageIndex < this.pages.Count; pageIndex++)
                {
                    PdfCosDictionary pageResources = this.pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                    if (pageResources != null)
                    {
                        PdfCosDictionary pageProperties = pageResources[PdfNames.Properties] as PdfCosDictionary;

                        if (pageProperties != null)
                        {
                            PdfCosDictionary ocgDic;
                            PdfOptionalContentGroup ocg;
                            PdfOptionalContentSet ocSet;
                            PdfCosArray ocgArray;

                            // CloseConnection is true while the page's table is filled through
                            // RebuildActivity and reset to false afterwards.
                            this.pages[pageIndex].OptionalContentGroups.CloseConnection = true;

                            foreach (string ocKey in pageProperties.Keys)
                            {
                                if ((ocgDic = (pageProperties[ocKey] as PdfCosDictionary)) != null)
                                {
                                    string ocType = ocgDic.GetKeyValueAsString(PdfNames.Type, "");

                                    if (ocType == "/OCG")
                                    {
                                        ocg = this.optionalContentProperties.RegisterView.GetOptionalContentGroupForCosObject(ocgDic);

                                        if (ocg != null)
                                        {
                                            this.pages[pageIndex].OptionalContentGroups.RebuildActivity(ocKey, ocg);
                                        }
                                    }
                                    else if (ocType == "/OCMD")
                                    {
                                        ocSet = new PdfOptionalContentSet(ocgDic);
                                        ocgArray = ocgDic[PdfNames.OCGs] as PdfCosArray;

                                        if (ocgArray == null)
                                        {
                                            PdfCosDictionary ocgCosDic = ocgDic[PdfNames.OCGs] as PdfCosDictionary;

                                            if (ocgCosDic != null)
                                            {
                                                ocgArray = new PdfCosArray();
                                                ocgArray.Add(ocgCosDic);
                                            }
                                        }

                                        if (ocgArray != null)
                                        {
                                            for (int i = 0; i < ocgArray.Length; i++)
                                            {
                                                ocg = this.optionalContentProperties.RegisterView.GetOptionalContentGroupForCosObject(ocgArray[i]);

                                                if (ocg != null)
                                                {
                                                    ocSet.OptionalContentGroups.Add(ocg);
                                                }
                                            }
                                        }

                                        // The set is added even when none of its groups matched or
                                        // /OCGs is missing.
                                        this.pages[pageIndex].OptionalContentGroups.RebuildActivity(ocKey, ocSet);
                                    }
                                }
                            }

                            this.pages[pageIndex].OptionalContentGroups.CloseConnection = false;
                        }
                    }
                }
            }
        }

        private void InitPageLabelingRanges()
        {
            pageLabelingRanges = new PdfPageLabelingRangeCollection(pdfFile.UncheckAssembly);
        }

        #endregion

        /// <summary>
        /// Sets /SigFlags for signature fields and prepares signatures that must be computed. Bit 1
        /// is set for any signature field, and bit 2 added for PdfDigitalSignature or
        /// PdfCustomDigitalSignature. The flags are re-read for each field, so bits accumulate:
        /// from 0, one digital-signature field yields 3. A PdfDigitalSignature with a certificate,
        /// or one that is a PdfDocumentTimeStamp, runs ShowPlugin then BuildAction. Only entries of
        /// Form.Fields are examined.
        /// </summary>
        private void PrepareSignatures()
        {
            if (this.Form == null)
            {
                return;
            }

            // postprocess signatures, set /SigFlags, compute signature if required
            for (int i = 0; i < this.Form.Fields.Count; ++i)
            {
                PdfSignatureField signatureField = this.Form.Fields[i] as PdfSignatureField;

                if (signatureField != null)
                {
                    int sigFlags = this.Form.CosDictionary.HideIcon(PdfNames.SigFlags, 0);
                    sigFlags |= 1; // SignatureExists flag
                    this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(sigFlags);

                    // if there is at least one not timestamp signature or custom signature
                    if (((signatureField.Signature is PdfDigitalSignature) || (signatureField.Signature is PdfCustomDigitalSignature)))
                    {
                        // AppendOnly SigFlag
                        sigFlags |= 2;
                        this.Form.CosDictionary[PdfNames.SigFlags] = new PdfCosNumber(sigFlags);
                    }

                    // compute simple digital signatures
                    PdfDigitalSignature ds = signatureField.Signature as PdfDigitalSignature;

                    if (ds != null)
                    {
                        // we must compute signature if we have certificate (field is already signed) or signature is Timestamp and we know that we are creating new field (field does not exist in the field list)
                        if (ds.Certificate != null || (signatureField.Signature is PdfDocumentTimeStamp))
                        {
                            ds.ShowPlugin();
                            ds.BuildAction();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the file is written. For each signature field it writes the byte-range text
        /// at the offset from ds.RemoveProject and, when a signature must be computed, writes the
        /// string form of its bytes at the offset from ds.ExtractResource. The stream's position on
        /// entry marks the end of the written data.
        /// </summary>
        private void ComputeSignatures(Stream stream)
        {
            // compute signatures and update /ByteRange entries inside /Sig objects
            if (this.Form == null)
            {
                return;
            }

            long streamPosition = stream.Position;

            for (int i = 0; i < this.Form.Fields.Count; ++i)
            {
                PdfSignatureField signatureField = this.Form.Fields[i] as PdfSignatureField;

                if (signatureField != null)
                {
                    if (signatureField.Signature != null)
                    {
                        PdfBaseDigitalSignature ds = signatureField.Signature;

                        long byteRangeOffset = ds.ExtractResource;
                        long byteRangeLength = ds.Allocate;
                        // restOffset is the written length minus Allocate. Example: position 9000,
                        // ExtractResource 1000 and Allocate 5000 give restOffset 4000 and the text
                        // "[0 1000 5000 4000]".
                        long restOffset = streamPosition - byteRangeLength;
                        long contentsOffset = ds.RemoveProject;

                        if (byteRangeOffset > 0)
                        {
                            // update ByteRange array in /Sig
                            string byteRangePaddedString = string.Format(CultureInfo.InvariantCulture, "[0 {0} {1} {2}]", byteRangeOffset, byteRangeLength, restOffset);

                            // Text shorter than 34 characters is padded with spaces to 34, longer
                            // text is written as is; the 18-character example above gets 16
                            // spaces.
                            if (byteRangePaddedString.Length < 34)
                            {
                                byteRangePaddedString = byteRangePaddedString.PadRight(34, ' ');
                            }

                            stream.Seek(contentsOffset, SeekOrigin.Begin);

                            var byteRangePaddedBytes = StreamTree.CloneProcess.UncheckAssembly(byteRangePaddedString);
                            stream.Write(byteRangePaddedBytes, 0, byteRangePaddedBytes.Length);
                        }

                        // compute digital signatures
                        var cmsDS = signatureField.Signature as PdfCmsDigitalSignature;
                        var computeCMS = cmsDS != null && cmsDS.OnComputeSignature != null;
                        bool isComputed = ds is PdfComputedDigitalSignature;

                        // Computed when the signature is not a PdfComputedDigitalSignature and has
                        // a certificate with a private key or a compute callback, or when it is a
                        // timestamp or custom signature regardless of certificate.
                        if ((!isComputed && ds.Certificate != null && (ds.Certificate.HasPrivateKey || computeCMS)) || (signatureField.Signature is PdfDocumentTimeStamp || signatureField.Signature is PdfCustomDigitalSignature))
                        {
                            // PathToken receives the stream and the same four byte-range numbers
                            // written above.
                            var provider = new PathToken(stream, new long[] { 0, byteRangeOffset, byteRangeLength, restOffset });
                            byte[] contents = ds.EnableClient(provider);

                            if (contents != null)
                            {
                                // Short results are zero-padded to RegisterView bytes, while
                                // longer ones are kept whole.
                                if (contents.Length < ds.RegisterView)
                                {
                                    byte[] result = new byte[ds.RegisterView];
                                    Array.Copy(contents, result, contents.Length);
                                    contents = result;
                                }

                                string contentsHex = WindowTree.HideRegistry(contents);

                                stream.Seek(byteRangeOffset, SeekOrigin.Begin);

                                var contentsHexBytes = StreamTree.CloneProcess.UncheckAssembly(contentsHex);
                                stream.Write(contentsHexBytes, 0, contentsHexBytes.Length);
                            }
                        }
                    }
                }
            }
        }

        #region PdfFixedDocument: digital signatures and document certification

        /// <summary>
        /// Certifies the document using the specified changes.
        /// </summary>
        /// <param name="signatureField">Signature field, which contains the PdfDigitalSignature to use.</param>
        /// <param name="allowedChanges">Changes allowed after the document was certified.</param>
        /// <exception cref="System.ArgumentException">Signature field does not contain any digital signature.</exception>
        public void CertifyDocument(PdfSignatureField signatureField, PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            // Only a null signature is rejected here; the signature is then used as a
            // PdfDigitalSignature to record allowedChanges.
            if (signatureField.Signature == null)
            {
                throw new ArgumentException("The signature field does not include a valid signature.");
            }

            (signatureField.Signature as PdfDigitalSignature).RebuildAssembly(allowedChanges);

            // /Perms is created when missing; InitDocument removes any /Perms present at load, so
            // after loading it holds only what this method adds.
            PdfCosDictionary pardDic = pdfFile.UncheckAssembly[PdfNames.Perms] as PdfCosDictionary;

            if (pardDic == null)
            {
                pardDic = new PdfCosDictionary();
                pdfFile.UncheckAssembly[PdfNames.Perms] = pardDic;
            }

            // The signature's RebuildActivity becomes the /DocMDP entry.
            pardDic[PdfNames.DocMDP] = signatureField.Signature.RebuildActivity;
        }

        #endregion
    }
}
