/*
 * Lays flow content out from top to bottom across the pages of a wrapped PdfFixedDocument, opening
 * a new page whenever the current one runs out of room, and forwards document-level properties to
 * that fixed document. AddContent is the hub. It opens a page through OpenPage when none is open,
 * measures content with InsertBookmark, draws it with ReplaceTreeNode, advances verticalPosition,
 * and calls FinishPage and OpenPage as content spills over. The fields currentPage, pageDefaults,
 * verticalPosition, currentPageIndex, contentWritten and pageFinished form a shared cursor that
 * the page-building methods read and move, so BuildContentsPage and the page-content path of
 * AddContent save and restore it. Headings are collected as they are added and later feed
 * GenerateTableOfContents, and Save finishes any open page before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Android;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents flow document that support content format layout.
    /// </summary>
    public class PdfFlowDocument : PdfDocument
    {
        #region Fields

        /// <summary>
        /// Owns every page, and all page building and saving goes through it.
        /// </summary>
        private PdfFixedDocument fixedDocument = null; // root fixed document
        /// <summary>
        /// Passed to FormatForm whenever tagging is applied, so auto-tagged flow content is placed
        /// under this element.
        /// </summary>
        private PdfStructureElement contentParent = null; // structure element used as parent for content (when autotagging is enabled).
        /// <summary>
        /// Kept for the life of the document: OpenPage rebuilds page defaults from its PageDefaults
        /// for each page it creates, and its EnableAutomaticTagging flag switches tagging on or off
        /// in every layout method.
        /// </summary>
        private PdfFlowDocumentDefaults flowDocumentDefaults = null; // document defaults
        /// <summary>
        /// Asked for the footer and header matching a page's first-page and even-page position each
        /// time DrawHeaderFooter runs.
        /// </summary>
        private PdfFlowDocumentHeadersFooters headersFooters = null; // document headers & footers

        // tmp data

        // current page defaults
        private PdfFlowPageDefaults pageDefaults = null;

        // current page
        private PdfPage currentPage = null;

        // current flow content vertical position in page
        private double verticalPosition = 0;

        // current page index in document structure
        private int currentPageIndex = 0;

        // page contents added to document
        private Dictionary<PdfPage, PdfFlowPageContent> pageContents = null;

        /// <summary>
        /// Set by AddContent only when flow content is drawn and cleared by OpenPage; headers and
        /// footers drawn through DrawFixedContent leave it false, so it means flow content exists
        /// on this page.
        /// </summary>
        private bool contentWritten = false; // content written on current page

        // current page finished
        private bool pageFinished = false;

        /// <summary>
        /// Kept in the order headings were added; NumberHeading and the EditView lookup search it
        /// backwards, while the outline and the contents page walk it forwards.
        /// </summary>
        private List<PdfFlowHeadingContent> headings;  // list of headings added to document

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Create new instance of a PDF flow document.
        /// </summary>
        public PdfFlowDocument() : this(new PdfFlowDocumentDefaults())
        {
        }

        /// <summary>
        /// Create new instance of a PDF flow document using custom document defaults.
        /// </summary>
        /// <param name="documentDefaults">Document defaults.</param>
        public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
        {
            // Defaults are required because every page opened later is built from them.
            if (documentDefaults == null)
            {
                throw new ArgumentNullException("documentDefaults");
            }

            flowDocumentDefaults = documentDefaults;

            fixedDocument = new PdfFixedDocument();

            // With tagging on, the document is marked as tagged and given a structure tree whose
            // Root element has a single Content child, and that Content element becomes
            // contentParent.
            if (documentDefaults.EnableAutomaticTagging == true)
            {
                fixedDocument.MarkInformation = new PdfMarkInformation();
                fixedDocument.MarkInformation.IsTaggedPdf = true;
                fixedDocument.StructureTree = new PdfStructureTree();
                fixedDocument.StructureTree.StructureElements = new PdfStructureElement("Root");

                contentParent = new PdfStructureElement("Content");
                (fixedDocument.StructureTree.StructureElements as PdfStructureElement).Children = contentParent;
            }

            // Serves the first page; OpenPage replaces it with a fresh object built the same way
            // for each page it creates.
            pageDefaults = new PdfFlowPageDefaults(documentDefaults.PageDefaults);
            headings = new List<PdfFlowHeadingContent>();
            headersFooters = new PdfFlowDocumentHeadersFooters();
            pageContents = new Dictionary<PdfPage, PdfFlowPageContent>();
            // With no pages yet, index 0 makes the first AddContent append a page at the end.
            currentPageIndex = 0;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Get or set structure element that is used as a parent for document flow content.
        /// </summary>
        /// <remarks>
        /// This element can be set only before adding any content.<br />
        /// This property is effective only when automatic tagging is enabled (<see cref="PdfFlowDocumentDefaults.EnableAutomaticTagging"/>).
        /// </remarks>
        public PdfStructureElement ParentStructureElementForContent
        {
            get
            {
                return contentParent;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                // Only the reference is swapped; the element is not attached to the structure tree
                // here.
                contentParent = value;
            }
        }

        private double AvailableWidth
        {
            get
            {
                // This is the width between the left and right margins of the current page, so
                // currentPage must be set; for example, 595 wide with margins of 50 and 40 gives
                // 505.
                double width = currentPage.Width - pageDefaults.Margins.Left - pageDefaults.Margins.Right;
                return width;
            }
        }

        private double AvailableHeight
        {
            get
            {
                // verticalPosition is measured down from the page top, so this is the room between
                // it and the bottom margin: an 842-high page at position 700 with a bottom margin
                // of 72 leaves 70. At zero or below, AddContent treats the page as full.
                double height = currentPage.Height - verticalPosition - pageDefaults.Margins.Bottom;
                return height;
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// This event is triggered when page is newly created.
        /// </summary>
        public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated;

        /// <summary>
        /// This event is triggered when page is finished.
        /// </summary>
        /// <remarks>
        /// This event is not triggered for page created by document and not containing any content written.
        /// </remarks>
        public event EventHandler<PdfFlowPageEventArgs> PageCompleted;

        /// <summary>
        /// This event is triggered before flow content is drawn in page.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw;

        /// <summary>
        /// This event is triggered when flow content is drawn in page.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw;

        #endregion Events

        #region Document properties

        /// <summary>
        /// Get or set PDF document version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                // The document-level properties in this region read and write the wrapped fixed
                // document directly, and Save writes that same object.
                return fixedDocument.PdfVersion;
            }

            set
            {
                fixedDocument.PdfVersion = value;
            }
        }

        /// <summary>
        /// Get or set PDF document version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return fixedDocument.VersionExtension;
            }

            set
            {
                fixedDocument.VersionExtension = value;
            }
        }

        /// <summary>
        /// Get document outline. If document outline is not initialized, then empty outline is created.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get
            {
                return fixedDocument.Outline;
            }
        }

        /// <summary>
        /// Get document JavaScript blocks.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get
            {
                return fixedDocument.JavaScriptBlocks;
            }
        }

        /// <summary>
        /// Get file attachments of a PDF document. If file attachment collection is not initialized, then empty collection is created.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get
            {
                return fixedDocument.FileAttachments;
            }
        }

        /// <summary>
        /// Get or set output intents of a PDF document.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get
            {
                return fixedDocument.OutputIntents;
            }

            set
            {
                fixedDocument.OutputIntents = value;
            }
        }

        /// <summary>
        /// Get page labeling ranges of a PDF document. If page labeling ranges collection is not initialized, then empty collection is created.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get
            {
                return fixedDocument.PageLabelingRanges;
            }
        }

        /// <summary>
        /// Get or set XMP metadata associated with a PDF document.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return fixedDocument.XmpMetadata;
            }

            set
            {
                fixedDocument.XmpMetadata = value;
            }
        }

        /// <summary>
        /// Get or set the open action that should be performed when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get
            {
                return fixedDocument.OpenAction;
            }

            set
            {
                fixedDocument.OpenAction = value;
            }
        }

        /// <summary>
        /// Get or set the JavaScript action to be performed before closing a PDF document.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get
            {
                return fixedDocument.BeforeCloseAction;
            }

            set
            {
                fixedDocument.BeforeCloseAction = value;
            }
        }

        /// <summary>
        /// Get or set the JavaScript action to be performed before saving a PDF document.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get
            {
                return fixedDocument.BeforeSaveAction;
            }

            set
            {
                fixedDocument.BeforeSaveAction = value;
            }
        }

        /// <summary>
        /// Get or set the JavaScript action to be performed after saving a PDF document.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get
            {
                return fixedDocument.AfterSaveAction;
            }

            set
            {
                fixedDocument.AfterSaveAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the JavaScript action to be performed before printing a PDF document.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get
            {
                return fixedDocument.BeforePrintAction;
            }

            set
            {
                fixedDocument.BeforePrintAction = value;
            }
        }

        /// <summary>
        /// Get or set the JavaScript action to be performed after printing a PDF document.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get
            {
                return fixedDocument.AfterPrintAction;
            }

            set
            {
                fixedDocument.AfterPrintAction = value;
            }
        }

        /// <summary>
        /// Get or set document information dictionary. If document information is not initialized, then empty information is created.
        /// </summary>
        /// <remarks>
        /// This property is rarely used, because document information can be retrieved/updated using methods: GetInformationValue, SetInformationValue.
        /// </remarks>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return fixedDocument.DocumentInformation;
            }

            set
            {
                fixedDocument.DocumentInformation = value;
            }
        }

        /// <summary>
        /// Get or set viewer preferences of a PDF document. If viewer preferences are not initialized, then empty viewer preferences are created.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get
            {
                return fixedDocument.ViewerPreferences;
            }

            set
            {
                fixedDocument.ViewerPreferences = value;
            }
        }

        /// <summary>
        /// Get or set how the document should be displayed when opened.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                return fixedDocument.DisplayMode;
            }

            set
            {
                fixedDocument.DisplayMode = value;
            }
        }

        /// <summary>
        /// Get or set the page layout to be used when the document is opened.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                return fixedDocument.PageLayout;
            }

            set
            {
                fixedDocument.PageLayout = value;
            }
        }

        /// <summary>
        /// Get document headers and footers.
        /// </summary>
        public PdfFlowDocumentHeadersFooters HeadersFooters
        {
            get
            {
                return headersFooters;
            }
        }

        /// <summary>
        /// Get or set document natural language as BCP 47 language tag.
        /// </summary>
        public override string Language
        {
            get
            {
                return fixedDocument.Language;
            }

            set
            {
                fixedDocument.Language = value;
            }
        }

        /// <summary>
        /// Get or set document mark information.
        /// </summary>
        /// <remarks>
        /// Use this property to create tagged document.
        /// </remarks>
        public PdfMarkInformation MarkInformation
        {
            get
            {
                return fixedDocument.MarkInformation;
            }

            set
            {
                fixedDocument.MarkInformation = value;
            }
        }

        /// <summary>
        /// Get or set document structure tree root.
        /// </summary>
        /// <remarks>
        /// Use this property to create tagged document.
        /// </remarks>
        public PdfStructureTree StructureTree
        {
            get
            {
                return fixedDocument.StructureTree;
            }

            set
            {
                fixedDocument.StructureTree = value;
            }
        }

        #endregion Document properties

        #region Public methods

        #region Page building methods

        #region Held for internal use

        /// <summary>
        /// Makes a page current for flow content, starting at pageIndex. It walks forward over
        /// pages added as page content, reuses the first writeable one, and otherwise inserts a new
        /// page where the walk stopped. With pages [flow, fixed page content, writeable page
        /// content], OpenPage(1) skips index 1 and reuses index 2, while OpenPage(0) meets an
        /// ordinary flow page at once and inserts a new page before it.
        /// </summary>
        private void OpenPage(int pageIndex)
        {
            bool pageFound = false;

            if (pageIndex < fixedDocument.Pages.Count)
            {
                while (pageIndex < fixedDocument.Pages.Count)
                {
                    // A page missing from pageContents is an ordinary flow page that is never
                    // reused, so the search ends and any new page goes in at this index.
                    if (!pageContents.ContainsKey(fixedDocument.Pages[pageIndex]))
                    {
                        break;
                    }

                    // Page content that is not writeable is stepped over, so flow never draws onto
                    // it.
                    if (pageContents[fixedDocument.Pages[pageIndex]].Writeable)
                    {
                        currentPage = fixedDocument.Pages[pageIndex];
                        pageFound = true;
                        break;
                    }

                    pageIndex++;
                }
            }

            // Reset for both reused and new pages; the no-fit check in AddContent depends on it.
            contentWritten = false;

            if (!pageFound)
            {
                // Only new pages get a fresh defaults object and take their size and rotation from
                // it; a reused page keeps its own size.
                pageDefaults = new PdfFlowPageDefaults(flowDocumentDefaults.PageDefaults);
                currentPage = new PdfPage();
                fixedDocument.Pages.Insert(pageIndex, currentPage);

                currentPage.Width = pageDefaults.Width;
                currentPage.Height = pageDefaults.Height;
                currentPage.Rotation = pageDefaults.Rotation;
            }

            // Structure tab order makes tab navigation on the page follow the structure tree.
            if (flowDocumentDefaults.EnableAutomaticTagging == true)
            {
                currentPage.TabOrder = PdfPageTabOrder.Structure;
            }

            // Raised only for pages created here; page content raised its own event when
            // AddContent inserted it.
            if ((PageCreated != null) && (pageFound == false))
            {
                // Set before the event so a handler sees where content would start.
                verticalPosition = pageDefaults.Margins.Top;

                double initialWidth = currentPage.Width;
                double initialHeight = currentPage.Height;
                int initialRotation = currentPage.Rotation;

                PdfFlowPageCreatedEventArgs pageCreateEventArgs = new PdfFlowPageCreatedEventArgs(currentPage, pageDefaults);
                PageCreated(this, pageCreateEventArgs);

                // A handler may change the page or the pageDefaults in the event arguments. Each
                // dimension it left untouched on the page is re-read from pageDefaults, so edits
                // to the defaults take effect, while a value set directly on the page wins. If a
                // handler sets pageDefaults.Width to 842 and leaves the page at 595, the page ends
                // up 842 wide.
                if (initialWidth == currentPage.Width)
                {
                    currentPage.Width = pageDefaults.Width;
                }

                if (initialHeight == currentPage.Height)
                {
                    currentPage.Height = pageDefaults.Height;
                }

                if (initialRotation == currentPage.Rotation)
                {
                    currentPage.Rotation = pageDefaults.Rotation;
                }
            }

            // Read again after the event because a handler may have changed the top margin.
            verticalPosition = pageDefaults.Margins.Top;
            pageFinished = false;

            // Headers and footers are drawn only on new pages; page content got its own, if
            // enabled, when AddContent inserted it.
            if (pageFound == false)
            {
                DrawHeaderFooter(currentPage, true, true);
            }

            // Recomputed from the page list, since the page may have been inserted at or found
            // past pageIndex.
            currentPageIndex = fixedDocument.Pages.IndexOf(currentPage);
        }

        /// <summary>
        /// Marks the page done, lets PageCompleted handlers draw on it, then compresses its
        /// graphics. It does not clear currentPage, so callers either open the next page or set it
        /// to null.
        /// </summary>
        private void FinishPage()
        {
            pageFinished = true;

            if (PageCompleted != null)
            {
                PdfFlowPageEventArgs pageEventArgs = new PdfFlowPageEventArgs(currentPage);
                PageCompleted(this, pageEventArgs);
            }

            // Compression comes after the event so anything the handlers drew is included.
            currentPage.Graphics.Compress();

            currentPageIndex = fixedDocument.Pages.IndexOf(currentPage);
        }

        /// <summary>
        /// Draws the footer and then the header onto a page that must also be currentPage, because
        /// DrawFixedContent and AvailableWidth both use currentPage. The footer pass may leave the
        /// bottom margin raised to clear the footer and resets verticalPosition to the top margin.
        /// The header pass then leaves verticalPosition where the body starts.
        /// </summary>
        private void DrawHeaderFooter(PdfPage page, bool drawHeader, bool drawFooter)
        {
            // Parity uses 1-based numbers: index 0 is page 1 (first), index 1 is page 2 (even),
            // index 2 is page 3 (odd).
            bool isFirstPage = (fixedDocument.Pages.IndexOf(page) == 0);
            bool isEvenPage = ((fixedDocument.Pages.IndexOf(page) % 2) == 1);

            // When tagging, each block is wrapped in an Artifact marked-content sequence with a
            // Pagination type and a Footer or Header subtype, keeping it out of the tagged
            // content. The sequence is opened and closed even when nothing is drawn inside it.
            if (flowDocumentDefaults.EnableAutomaticTagging == true)
            {
                PdfCosDictionary attributes = new PdfCosDictionary();
                attributes[PdfNames.Type] = PdfNames.Pagination;
                attributes[PdfNames.Subtype] = PdfNames.Footer;
                page.Graphics.BeginMarkedContent("Artifact", attributes);
            }

            // Chosen by first-page and even-page position; null means no footer applies.
            PdfFlowDocumentFooter footer = headersFooters.RebuildToolbar(isFirstPage, isEvenPage);

            if ((drawFooter == true) && (footer != null))
            {
                // The footer is laid out with its own bottom margin and widened sides, so the body
                // margins are saved first; only the bottom margin may keep a changed value
                // afterwards.
                double oldBottomMargin = pageDefaults.Margins.Bottom;
                double oldLeftMargin = pageDefaults.Margins.Left;
                double oldRightMargin = pageDefaults.Margins.Right;

                pageDefaults.Margins.Bottom = footer.BottomMargin;
                // ExtendLeft and ExtendRight widen the area: a left margin of 50 with ExtendLeft
                // 20 lays the footer out from 30.
                pageDefaults.Margins.Left = oldLeftMargin - footer.ExtendLeft;
                pageDefaults.Margins.Right = oldRightMargin - footer.ExtendRight;

                double footerHeight = 0;

                // Total footer height at the footer's width, used to anchor the footer above its
                // bottom margin.
                for (int itemIndex = 0; itemIndex < footer.Content.Count; itemIndex++)
                {
                    footerHeight += footer.Content[itemIndex].GetContentHeight(AvailableWidth);
                }

                // Places the footer so its last item ends BottomMargin above the page bottom: on
                // an 842 page with a footer margin of 20 and 30 of content, it starts at 792.
                verticalPosition = page.Height - footer.BottomMargin - footerHeight;

                // If the footer reaches higher than the body's bottom margin, the body margin
                // grows to cover it. In the example above the footer takes 50 from the bottom, so
                // a bottom margin of 36 becomes 50 and flow content stops above the footer.
                if ((page.Height - verticalPosition) > oldBottomMargin)
                {
                    oldBottomMargin = page.Height - verticalPosition;
                }

                for (int itemIndex = 0; itemIndex < footer.Content.Count; itemIndex++)
                {
                    // Drawn untagged, since it sits inside the Artifact sequence.
                    DrawFixedContent(footer.Content[itemIndex], false);
                }

                pageDefaults.Margins.Bottom = oldBottomMargin;
                pageDefaults.Margins.Left = oldLeftMargin;
                pageDefaults.Margins.Right = oldRightMargin;

                // The body start for now; the header pass may move it lower.
                verticalPosition = pageDefaults.Margins.Top;
            }

            if (flowDocumentDefaults.EnableAutomaticTagging == true)
            {
                page.Graphics.EndMarkedContent();
            }

            if (flowDocumentDefaults.EnableAutomaticTagging == true)
            {
                PdfCosDictionary attributes = new PdfCosDictionary();
                attributes[PdfNames.Type] = PdfNames.Pagination;
                attributes[PdfNames.Subtype] = PdfNames.Header;
                page.Graphics.BeginMarkedContent("Artifact", attributes);
            }

            PdfFlowDocumentHeader header = headersFooters.EnableMenu(isFirstPage, isEvenPage);

            if ((drawHeader == true) && (header != null))
            {
                // The header starts at its own top margin, not the body's.
                verticalPosition = header.TopMargin;

                double oldLeftMargin = pageDefaults.Margins.Left;
                double oldRightMargin = pageDefaults.Margins.Right;

                pageDefaults.Margins.Left = oldLeftMargin - header.ExtendLeft;
                pageDefaults.Margins.Right = oldRightMargin - header.ExtendRight;

                for (int itemIndex = 0; itemIndex < header.Content.Count; itemIndex++)
                {
                    DrawFixedContent(header.Content[itemIndex], false);
                }

                pageDefaults.Margins.Left = oldLeftMargin;
                pageDefaults.Margins.Right = oldRightMargin;

                // After drawing, verticalPosition is the end of the header, and the body starts
                // there or at the top margin, whichever is lower: a header ending at 60 with a top
                // margin of 72 leaves the body starting at 72.
                if (verticalPosition < pageDefaults.Margins.Top)
                {
                    verticalPosition = pageDefaults.Margins.Top;
                }
            }

            if (flowDocumentDefaults.EnableAutomaticTagging == true)
            {
                page.Graphics.EndMarkedContent();
            }
        }

        /// <summary>
        /// Fills heading.DeleteBuilder with one counter per level and puts a block holding
        /// heading.UpdateDisk in front of the heading text. The heading must already be the last
        /// item in headings, which is why the backward scan starts at Count - 2.
        /// </summary>
        private void NumberHeading(PdfFlowHeadingContent heading)
        {
            int itemIndex = 0;
            bool autoNumber = false;
            bool newSublist = false;

            // A same-level auto-numbered heading continues its sequence, a same-level heading
            // without auto-numbering is passed over, and a shallower heading starts a sublist
            // under it. If neither is found, itemIndex ends at -1.
            for (itemIndex = headings.Count - 2; itemIndex >= 0; itemIndex--)
            {
                if (headings[itemIndex].Level == heading.Level)
                {
                    if (headings[itemIndex].AutoNumber == true)
                    {
                        autoNumber = true;
                        break;
                    }
                }

                if (headings[itemIndex].Level < heading.Level)
                {
                    newSublist = true;
                    break;
                }
            }

            heading.DeleteBuilder = new int[heading.Level];

            if (newSublist | autoNumber)
            {
                // Both cases copy the counters of the heading found; a parent has fewer counters
                // than this heading has levels.
                Array.Copy(headings[itemIndex].DeleteBuilder, heading.DeleteBuilder, headings[itemIndex].DeleteBuilder.Length);

                if (newSublist == true)
                {
                    // The start value reads the parent's counter count before itemIndex is reused
                    // as the loop variable. Levels below the parent start at 1, so a level-3
                    // heading under a level-1 heading numbered [2] gets [2, 1, 1].
                    for (itemIndex = headings[itemIndex].DeleteBuilder.Length; itemIndex < heading.DeleteBuilder.Length; itemIndex++)
                    {
                        heading.DeleteBuilder[itemIndex] = 1;
                    }
                }
                else
                {
                    // For a sibling, the counters are copied and the last one advanced, so [2, 1]
                    // is followed by [2, 2].
                    heading.DeleteBuilder[heading.Level - 1]++;
                }
            }
            else
            {
                // With no earlier sibling or parent, every level starts at 1, so the first level-1
                // heading gets [1].
                for (itemIndex = 0; itemIndex < heading.DeleteBuilder.Length; itemIndex++)
                {
                    heading.DeleteBuilder[itemIndex] = 1;
                }
            }

            // The number block is built from the first block of the first paragraph, so it shares
            // that block's formatting, and two spaces separate it from the text. The heading
            // therefore needs at least one paragraph that has a first block.
            PdfFormattedTextBlock numberBlock = new PdfFormattedTextBlock(heading.CopyTeltanex.Paragraphs[0].Blocks[0] as PdfFormattedTextBlock);
            numberBlock.Text = heading.UpdateDisk + "  ";
            heading.CopyTeltanex.Paragraphs[0].Blocks.Insert(0, numberBlock);
        }

        /// <summary>
        /// Each heading within the level limit, or every heading when the limit is 0, becomes an
        /// outline item titled with the heading's ToString text and pointing at the named
        /// destination AddContent registered under EnableImage.
        /// </summary>
        private void BuildDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)
        {
            Dictionary<PdfFlowHeadingContent, PdfOutlineItem> outlineItems = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();
            PdfOutlineItemCollection parentItems = null;

            for (int itemIndex = 0; itemIndex < headings.Count; itemIndex++)
            {
                if ((headings[itemIndex].Level <= tocSettings.MaxHeadingLevelForDocumentOutline) || (tocSettings.MaxHeadingLevelForDocumentOutline == 0))
                {
                    parentItems = fixedDocument.Outline;

                    PdfOutlineItem item = new PdfOutlineItem();
                    item.Title = headings[itemIndex].ToString();
                    PdfNamedDestination target = new PdfNamedDestination();
                    target.Name = headings[itemIndex].EnableImage;
                    item.Destination = target;

                    // EditView holds the nearest earlier heading of lower level, set in
                    // AddContent. Its level is lower than this heading's, so it passed the same
                    // filter and its item is already in the map.
                    if (headings[itemIndex].EditView != null)
                    {
                        PdfOutlineItem parent = outlineItems[(headings[itemIndex].EditView as PdfFlowHeadingContent)];
                        parentItems = parent.Items;
                    }

                    parentItems.Add(item);

                    outlineItems[headings[itemIndex]] = item;
                }
            }

            outlineItems.Clear();
        }

        /// <summary>
        /// Builds the contents page in two passes. The first lays the entries out on pages appended
        /// at the end, only to learn how many pages they take, and those pages are then removed.
        /// The second lays the entries out again at the chosen position, with links, tags and page
        /// numbers shifted by that count. The flow cursor is saved first and restored at the end so
        /// normal content continues where it stopped.
        /// </summary>
        private void BuildContentsPage(PdfFlowDocumentTOCSettings tocSettings)
        {
            // save current page, page defaults and vertical position
            PdfPage initialPage = currentPage;
            PdfFlowPageDefaults tmpDefaults = pageDefaults;
            double tmpVerticalPos = verticalPosition;
            bool tmpPageFinished = pageFinished;

            // must have at least one heading to generate TOC
            if (headings.Count > 0)
            {
                // Contents tags go under the element from the settings, or under contentParent
                // when none is given.
                PdfStructureElement structContentsRoot = tocSettings.ParentStructureElementForTableOfContents;

                if (structContentsRoot == null)
                {
                    structContentsRoot = contentParent;
                }

                // The page count before the first pass; every page from this index on belongs to
                // the measuring layout.
                int tmpIndex = fixedDocument.Pages.Count;

                // create new pages for content structure
                OpenPage(fixedDocument.Pages.Count);

                // first pass, create TOC without structure and get page numbers
                PdfFormattedContent contents = new PdfFormattedContent();

                PdfFlowTextContent flowContent;

                for (int itemIndex = 0; itemIndex < headings.Count; itemIndex++)
                {
                    if ((headings[itemIndex].Level <= tocSettings.MaxHeadingLevelForContentsPage) || (tocSettings.MaxHeadingLevelForContentsPage == 0))
                    {
                        // Entry text comes from CopyTeltanex. Page numbers in this pass count
                        // positions with the contents still absent, and they matter only for how
                        // much room the entries need.
                        PdfFormattedTextBlock headingBlock = new PdfFormattedTextBlock(headings[itemIndex].CopyTeltanex.ToString(), tocSettings.ContentsTextFont);
                        headingBlock.TextColor = tocSettings.ContentsTextColor;

                        string destinationPage = String.Format("{0}", fixedDocument.Pages.IndexOf(headings[itemIndex].CheckOutline) + 1);

                        // A ContentsPageNumbers entry for the heading's page replaces the computed
                        // number with the given text.
                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(headings[itemIndex].CheckOutline))
                            {
                                destinationPage = tocSettings.ContentsPageNumbers[headings[itemIndex].CheckOutline];
                            }
                        }

                        FunctionProvider pageNumberBlock = new FunctionProvider(destinationPage, tocSettings.ContentsTextFont);
                        pageNumberBlock.TextColor = tocSettings.ContentsTextColor;
                        pageNumberBlock.RegisterTreeNode = tocSettings.ContentsEntryFiller;

                        PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
                        paragraph.Blocks.Add(headingBlock);
                        paragraph.Blocks.Add(pageNumberBlock);
                        // Indentation grows with level: with an indent of 10, a level-3 entry is
                        // indented 20.
                        paragraph.LeftIndentation = (headings[itemIndex].Level - 1) * tocSettings.ContentsHeadingIndent;
                        paragraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        paragraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;

                        contents.Paragraphs.Add(paragraph);
                    }
                }

                string tmpTitle = null;

                if (tocSettings.ContentsTitle != null)
                {
                    // title could be destination of outline item, save and restore it later
                    tmpTitle = tocSettings.ContentsTitle.DestinationName;
                    tocSettings.ContentsTitle.DestinationName = null;

                    // Both passes add content without tagging; the second pass tags explicitly.
                    AddContent(tocSettings.ContentsTitle, false);
                }

                flowContent = new PdfFlowTextContent(contents);
                AddContent(flowContent, false);
                FinishPage();

                // remove pages for content without structure
                int pagesInsertedForTOC = fixedDocument.Pages.Count;
                // The first operand is the total page count after measuring, so the difference is
                // the pages the contents took: 12 pages after measuring with 10 before gives 2.
                int pagesOffsetForTOC = pagesInsertedForTOC - tmpIndex;

                // Removing at the same index deletes every measuring page, because the list shifts
                // down each time.
                while (tmpIndex < fixedDocument.Pages.Count)
                {
                    fixedDocument.Pages.RemoveAt(tmpIndex);
                }

                int tocPagePosition = tocSettings.ContentsPagePosition;

                // Negative or past-the-end positions put the contents at the end: -1 with 10 pages
                // gives 10.
                if ((tocSettings.ContentsPagePosition < 0) || (tocSettings.ContentsPagePosition >= fixedDocument.Pages.Count))
                {
                    tocPagePosition = fixedDocument.Pages.Count;
                }

                // reopen new pages for content structure
                OpenPage(tocPagePosition);

                // second pass with correct page numbers and structure
                PdfStructureElement structContentsPart = new PdfStructureElement("TOC");

                // Follows heading depth for nested TOC elements; its top is the TOC element that
                // receives the next entry.
                Stack<PdfStructureElement> partitionDefinition = new Stack<PdfStructureElement>();
                partitionDefinition.Push(structContentsPart);

                contents = new PdfFormattedContent();

                for (int itemIndex = 0; itemIndex < headings.Count; itemIndex++)
                {
                    if ((headings[itemIndex].Level <= tocSettings.MaxHeadingLevelForContentsPage) || (tocSettings.MaxHeadingLevelForContentsPage == 0))
                    {
                        PdfStructureElement referenceElement = null;

                        if (flowDocumentDefaults.EnableAutomaticTagging == true)
                        {
                            if (itemIndex > 0)
                            {
                                // When the level drops from the previous heading in the list, one
                                // element is popped per level, so going from level 3 to level 1
                                // pops two.
                                if (headings[itemIndex].Level < headings[itemIndex - 1].Level)
                                {
                                    for (int levelIndex = headings[itemIndex - 1].Level - headings[itemIndex].Level; levelIndex > 0; levelIndex--)
                                    {
                                        partitionDefinition.Pop();
                                    }
                                }
                            }

                            PdfStructureElement structItemPart = partitionDefinition.Peek();

                            // Each entry is tagged as P containing Link, Lbl and Reference, and
                            // both blocks of the entry carry that Reference element.
                            PdfStructureElement structParagraphPart = new PdfStructureElement("P");
                            structItemPart.AppendChild(structParagraphPart);

                            PdfStructureElement linkElement = new PdfStructureElement("Link");
                            structParagraphPart.AppendChild(linkElement);

                            PdfStructureElement labelElement = new PdfStructureElement("Lbl");
                            linkElement.AppendChild(labelElement);

                            referenceElement = new PdfStructureElement("Reference");
                            labelElement.AppendChild(referenceElement);

                            if (itemIndex + 1 < headings.Count)
                            {
                                // If the next heading is deeper, a nested TOC element opens inside
                                // this entry's P and receives the following entries.
                                if (headings[itemIndex + 1].Level > headings[itemIndex].Level)
                                {
                                    PdfStructureElement childContentsPart = new PdfStructureElement("TOC");
                                    partitionDefinition.Push(childContentsPart);
                                    structParagraphPart.AppendChild(childContentsPart);
                                }
                            }
                        }

                        // Targets the named destination registered for the heading in AddContent,
                        // so the link still lands correctly after pages shift.
                        PdfNamedDestination destination = new PdfNamedDestination();
                        destination.Name = headings[itemIndex].EnableImage;

                        PdfGoToAction goToAction = new PdfGoToAction();
                        goToAction.Destination = destination;

                        PdfFormattedTextBlock headingBlock = new PdfFormattedTextBlock(headings[itemIndex].CopyTeltanex.ToString(), tocSettings.ContentsTextFont);
                        headingBlock.TextColor = tocSettings.ContentsTextColor;
                        headingBlock.Action = goToAction;
                        headingBlock.StructureElement = referenceElement;

                        // The index now counts the page OpenPage inserted at tocPagePosition, so a
                        // heading page originally at or after that position has moved up by one,
                        // and adding the offset gives its final 1-based number. With contents at 0
                        // taking 2 pages, a heading at index 3 is found at 4 and numbered 6, which
                        // is its final index 5 plus one. Earlier pages are numbered index + 1.
                        int pageNumber = fixedDocument.Pages.IndexOf(headings[itemIndex].CheckOutline);
                        if (pageNumber > tocPagePosition)
                        {
                            pageNumber += pagesOffsetForTOC;
                        }
                        else
                        {
                            pageNumber++;
                        }

                        string destinationPage = String.Format("{0}", pageNumber);

                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(headings[itemIndex].CheckOutline))
                            {
                                destinationPage = tocSettings.ContentsPageNumbers[headings[itemIndex].CheckOutline];
                            }
                        }

                        FunctionProvider pageNumberBlock = new FunctionProvider(destinationPage, tocSettings.ContentsTextFont);
                        pageNumberBlock.TextColor = tocSettings.ContentsTextColor;
                        pageNumberBlock.RegisterTreeNode = tocSettings.ContentsEntryFiller;
                        pageNumberBlock.Action = goToAction;
                        pageNumberBlock.StructureElement = referenceElement;

                        PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
                        paragraph.Blocks.Add(headingBlock);
                        paragraph.Blocks.Add(pageNumberBlock);
                        paragraph.LeftIndentation = (headings[itemIndex].Level - 1) * tocSettings.ContentsHeadingIndent;
                        paragraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        paragraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;

                        contents.Paragraphs.Add(paragraph);
                    }
                }

                // The title gets its destination name back. With tagging on, it is tagged under
                // the contents root before layout, because AddContent here applies no tagging.
                if (tocSettings.ContentsTitle != null)
                {
                    if (flowDocumentDefaults.EnableAutomaticTagging == true)
                    {
                        tocSettings.ContentsTitle.FormatForm(structContentsRoot);
                        tocSettings.ContentsTitle.GetContentHeight(999999, true);
                    }

                    tocSettings.ContentsTitle.DestinationName = tmpTitle;

                    // add title on first page
                    AddContent(tocSettings.ContentsTitle, false);
                }

                if (flowDocumentDefaults.EnableAutomaticTagging == true)
                {
                    // The TOC tree is attached to the root after the title has been tagged.
                    structContentsRoot.AppendChild(structContentsPart);
                }

                // Pages the contents spill onto are opened right after the current one, so they
                // stay together at the chosen position.
                flowContent = new PdfFlowTextContent(contents);
                AddContent(flowContent, false);
                FinishPage();
            }

            // restore current page, page defaults and vertical position
            currentPage = initialPage;
            // Restores the cursor so flow content continues on the page that was open before.
            pageDefaults = tmpDefaults;
            verticalPosition = tmpVerticalPos;
            pageFinished = tmpPageFinished;
        }

        #endregion

        /// <summary>
        /// Get page available space.
        /// </summary>
        /// <returns>Available space.</returns>
        /// <remarks>
        /// Return page/footer/header width and height reduced by the height of the content written so far.
        /// </remarks>
        public PdfSize GetAvailableSpace()
        {
            // With no page open, the answer comes from document defaults as the full area between
            // the margins: 595 by 842 with margins of 36 gives 523 by 770.
            if (currentPage == null)
            {
                return new PdfSize(
                    flowDocumentDefaults.PageDefaults.Width - flowDocumentDefaults.PageDefaults.Margins.Left - flowDocumentDefaults.PageDefaults.Margins.Right,
                    flowDocumentDefaults.PageDefaults.Height - flowDocumentDefaults.PageDefaults.Margins.Top - flowDocumentDefaults.PageDefaults.Margins.Bottom);
            }

            // With a page open, the height is only what remains below the current position.
            return new PdfSize(AvailableWidth, AvailableHeight);
        }

        /// <summary>
        /// Increase current position on page (moves content down).
        /// </summary>
        /// <param name="height">Height to move down content.</param>
        public void AddSpace(double height)
        {
            // The position may pass the bottom margin. The next AddContent then finds no room and
            // moves to a new page, or throws if no flow content is on this page. With no page
            // open, OpenPage resets the position to the top margin, so the space is lost.
            verticalPosition += height;
        }

        /// <summary>
        /// Add new flow content to document.
        /// </summary>
        /// <param name="flowContent">Flow content.</param>
        public void AddContent(PdfFlowContent flowContent)
        {
            // Public calls tag according to the document defaults; the contents-page passes call
            // the private overload with false.
            AddContent(flowContent, flowDocumentDefaults.EnableAutomaticTagging);
        }

        #region Held for internal use

        /// <summary>
        /// Adds either a ready-made page, as page content, or flowing content that is laid out
        /// across as many pages as it needs. Headings are also recorded for numbering, the outline
        /// and the contents page.
        /// </summary>
        private void AddContent(PdfFlowContent flowContent, bool applyTagging)
        {
            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }

            // Page content is not laid out. Its page is inserted right after currentPageIndex and
            // registered in pageContents, so OpenPage can later reuse it if it is writeable.
            if (flowContent is PdfFlowPageContent)
            {
                PdfFlowPageContent pageContent = (PdfFlowPageContent)flowContent;

                if (fixedDocument.Pages.Count == 0)
                {
                    fixedDocument.Pages.Add(pageContent.Page);
                }
                else
                {
                    // With currentPageIndex 2, the page goes in at index 3.
                    fixedDocument.Pages.Insert(currentPageIndex + 1, pageContent.Page);
                }

                if (PageCreated != null)
                {
                    // The event gets null defaults, since this page is not built from page
                    // defaults.
                    PdfFlowPageCreatedEventArgs pageCreateEventArgs = new PdfFlowPageCreatedEventArgs(pageContent.Page, null);
                    PageCreated(this, pageCreateEventArgs);
                }

                if (pageContent.EnableFlowDocumentHeader || pageContent.EnableFlowDocumentFooter)
                {
                    bool markWritingPage = false;
                    // DrawHeaderFooter works on currentPage and moves verticalPosition and the
                    // bottom margin, so the writing page's cursor is saved and put back
                    // afterwards.
                    PdfPage writingPage = currentPage;
                    double writingPosition = verticalPosition;
                    double writingBottomMargin = pageDefaults.Margins.Bottom;

                    if (currentPage == null)
                    {
                        markWritingPage = true;
                    }

                    currentPage = pageContent.Page;

                    DrawHeaderFooter(pageContent.Page, pageContent.EnableFlowDocumentHeader, pageContent.EnableFlowDocumentFooter);

                    // If no page was open before, currentPage returns to null; the position is not
                    // restored, since OpenPage will set it.
                    if (markWritingPage == true)
                    {
                        currentPage = null;
                    }
                    else
                    {
                        currentPage = writingPage;
                        verticalPosition = writingPosition;
                        pageDefaults.Margins.Bottom = writingBottomMargin;
                    }
                }

                pageContents[pageContent.Page] = pageContent;
                // Later page content goes after this page, and a closed flow continues after it.
                currentPageIndex = fixedDocument.Pages.IndexOf(pageContent.Page);

                // With no flow page open, a writeable page becomes the current flow page; OpenPage
                // finds it registered and writeable at this index.
                if (currentPage == null)
                {
                    if (pageContent.Writeable == true)
                    {
                        OpenPage(currentPageIndex);
                    }
                }

                return;
            }

            if (currentPage == null)
            {
                // The default is to append. After CloseCurrentPage recorded index 2, the next page
                // opens at index 3, while an index of 0 also appends.
                int pageIndex = fixedDocument.Pages.Count;

                if (currentPageIndex > 0)
                {
                    if (currentPageIndex < fixedDocument.Pages.Count)
                    {
                        pageIndex = currentPageIndex + 1;
                    }
                }

                OpenPage(pageIndex);
            }

            PdfFlowHeadingContent headingContent = flowContent as PdfFlowHeadingContent;
            if (headingContent != null)
            {
                // EditView becomes the nearest earlier heading of lower level, which later serves
                // as the outline parent; without one it is left unset.
                for (int headingIndex = headings.Count - 1; headingIndex >= 0; headingIndex--)
                {
                    if (headings[headingIndex].Level < headingContent.Level)
                    {
                        headingContent.EditView = headings[headingIndex];
                        break;
                    }
                }

                headings.Add(headingContent);
                // Uses the 1-based position in the list, so the third heading gets
                // "flowdocumenthead3". Headings are added only here, so each name is different.
                headingContent.EnableImage = "flowdocumenthead" + headings.Count.ToString();

                if (headingContent.AutoNumber == true)
                {
                    // Numbered after being added, as NumberHeading expects.
                    NumberHeading(headingContent);
                }

                // A new PdfFlowHeadingContent built from the heading is laid out, while the
                // original stays in headings and receives the page and destination data.
                flowContent = new PdfFlowHeadingContent(headingContent);
            }

            if (applyTagging == true)
            {
                // Tagging happens before any measuring or drawing.
                flowContent.FormatForm(contentParent);
            }

            bool headingPlaced = false;
            int layoutResult = 0;
            double contentHeight = 0;
            // Three rectangles are reused on every pass, filled by InsertBookmark and handed to
            // the draw events as bounds, inner bounds and outer bounds.
            PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            // Called once before the loop, not once per page.
            flowContent.DeleteMemory();

            // The result is used like this: 1 means the rest fits and ends the loop, 0 means part
            // fits and is drawn before moving to the next page, and -1 means nothing fits and the
            // page is left. Content needing two and a half pages gives 0, 0, then 1.
            do
            {
                if (AvailableHeight > 0)
                {
                    layoutResult = flowContent.InsertBookmark(pageDefaults.Margins.Left, verticalPosition, AvailableWidth, AvailableHeight, bounds, ref contentHeight);
                }
                else
                {
                    // With no room, measuring is skipped and treated as nothing fitting.
                    layoutResult = -1;
                }

                if ((layoutResult == 0) || (layoutResult == 1))
                {
                    // When any part of a heading is first drawn, its page is recorded and a named
                    // destination is added at that spot (left 0, top verticalPosition, zoom 0), so
                    // outline and contents links land on the heading's start.
                    if ((headingPlaced == false) && (headingContent != null))
                    {
                        headingPlaced = true;
                        headingContent.CheckOutline = currentPage;

                        PdfPageDirectDestination pageDestination = new PdfPageDirectDestination();
                        pageDestination.Page = currentPage;
                        pageDestination.ZoomMode = PdfDestinationZoomMode.XYZ;
                        pageDestination.Left = 0;
                        pageDestination.Top = verticalPosition;
                        pageDestination.Zoom = 0;

                        PdfNamedDestination namedDestination = new PdfNamedDestination();
                        namedDestination.Name = headingContent.EnableImage;
                        namedDestination.Destination = pageDestination;

                        fixedDocument.NamedDestinations.Add(namedDestination);
                    }

                    if (BeforeContentDraw != null)
                    {
                        PdfFlowContentDrawEventArgs drawEventArgs = new PdfFlowContentDrawEventArgs(currentPage, flowContent);
                        // Before-draw handlers get copies of the bounds; after-draw handlers
                        // receive the rectangles themselves.
                        drawEventArgs.ContentBounds = new PdfVisualRectangle(bounds[0]);
                        drawEventArgs.ContentInnerBounds = new PdfVisualRectangle(bounds[1]);
                        drawEventArgs.ContentOuterBounds = new PdfVisualRectangle(bounds[2]);
                        BeforeContentDraw(this, drawEventArgs);
                    }

                    // Draws with the same geometry that was just measured.
                    flowContent.ReplaceTreeNode(currentPage.Graphics, pageDefaults.Margins.Left, verticalPosition, AvailableWidth, AvailableHeight, bounds);
                    contentWritten = true;

                    if (AfterContentDraw != null)
                    {
                        PdfFlowContentDrawEventArgs drawEventArgs = new PdfFlowContentDrawEventArgs(currentPage, flowContent);
                        drawEventArgs.ContentBounds = bounds[0];
                        drawEventArgs.ContentInnerBounds = bounds[1];
                        drawEventArgs.ContentOuterBounds = bounds[2];
                        AfterContentDraw(this, drawEventArgs);
                    }

                    // contentHeight is the height placed on this page by InsertBookmark.
                    verticalPosition = verticalPosition + contentHeight;
                }

                // Nothing fits on a page that holds no flow content, so the exception stops the
                // loop instead of opening page after page.
                if ((layoutResult == -1) && (contentWritten == false))
                {
                    throw new PdfInvalidFlowLayoutException("Flow content does not fit in page");
                }

                if ((layoutResult == -1) || (layoutResult == 0))
                {
                    FinishPage();

                    // The next page is sought right after the current one, where a writeable
                    // page-content page can be reused.
                    OpenPage(fixedDocument.Pages.IndexOf(currentPage) + 1);
                }
            }
            while (layoutResult != 1);
        }

        /// <summary>
        /// Draws content once at the current position without paging: if nothing fits, nothing is
        /// drawn, and if only part fits, the rest is dropped. contentWritten is left unchanged.
        /// </summary>
        private void DrawFixedContent(PdfFlowContent flowContent, bool applyTagging)
        {
            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }

            if (applyTagging == true)
            {
                flowContent.FormatForm(contentParent);
            }

            // Starts at -1 so that no room skips drawing.
            int layoutResult = -1;
            double contentHeight = 0;
            PdfVisualRectangle[] bounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            flowContent.DeleteMemory();

            if (AvailableHeight > 0)
            {
                layoutResult = flowContent.InsertBookmark(pageDefaults.Margins.Left, verticalPosition, AvailableWidth, AvailableHeight, bounds, ref contentHeight);
            }

            if ((layoutResult == 0) || (layoutResult == 1))
            {
                if (BeforeContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs drawEventArgs = new PdfFlowContentDrawEventArgs(currentPage, flowContent);
                    drawEventArgs.ContentBounds = new PdfVisualRectangle(bounds[0]);
                    drawEventArgs.ContentInnerBounds = new PdfVisualRectangle(bounds[1]);
                    drawEventArgs.ContentOuterBounds = new PdfVisualRectangle(bounds[2]);
                    BeforeContentDraw(this, drawEventArgs);
                }

                flowContent.ReplaceTreeNode(currentPage.Graphics, pageDefaults.Margins.Left, verticalPosition, AvailableWidth, AvailableHeight, bounds);

                if (AfterContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs drawEventArgs = new PdfFlowContentDrawEventArgs(currentPage, flowContent);
                    drawEventArgs.ContentBounds = bounds[0];
                    drawEventArgs.ContentInnerBounds = bounds[1];
                    drawEventArgs.ContentOuterBounds = bounds[2];
                    AfterContentDraw(this, drawEventArgs);
                }

                verticalPosition = verticalPosition + contentHeight;
            }
        }

        #endregion

        /// <summary>
        /// Close current page so next content will be written to next page.
        /// </summary>
        public void CloseCurrentPage()
        {
            // Finishes the page unless already finished, records its index so the next AddContent
            // opens the page after it, then leaves no page open.
            if (pageFinished == false)
            {
                FinishPage();
            }

            if (currentPage != null)
            {
                currentPageIndex = fixedDocument.Pages.IndexOf(currentPage);
            }

            currentPage = null;
        }

        /// <summary>
        /// Create new empty page so next content will be written to newly created page.
        /// </summary>
        public void StartNewPage()
        {
            // The current page is finished only if it is open and unfinished. A new page is always
            // appended at the end, since OpenPage with the page count skips the reuse search.
            if (pageFinished == false)
            {
                if (currentPage != null)
                {
                    FinishPage();
                }
            }

            OpenPage(fixedDocument.Pages.Count);
        }

        /// <summary>
        /// Get current fixed document with all pages including headers, footers and contents pages.
        /// </summary>
        /// <remarks>
        /// This method should be called only when working with fixed document.<br />
        /// For save/export use Save/Export methods.
        /// </remarks>
        public PdfFixedDocument GetFixedDocument()
        {
            // Returns the live instance, so changes made to it show up in this document and its
            // saved output.
            return fixedDocument;
        }

        /// <summary>
        /// Generate table of contents with default formatting.
        /// </summary>
        /// <remarks>
        /// This method should be called after flow document is complete.
        /// </remarks>
        public void GenerateTableOfContents()
        {
            GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
        }

        /// <summary>
        /// Generate table of contents using custom settings.
        /// </summary>
        /// <param name="tocSettings">TOC settings.</param>
        /// <remarks>
        /// This method should be called after flow document is complete.
        /// </remarks>
        public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)
        {
            if (tocSettings == null)
            {
                throw new ArgumentNullException("tocSettings");
            }

            // The outline and the contents page both read headings and their named destinations,
            // so they reflect only content added before this call.
            if (tocSettings.GenerateDocumentOutline == true)
            {
                BuildDocumentOutline(tocSettings);
            }

            if (tocSettings.GenerateContentsPage == true)
            {
                BuildContentsPage(tocSettings);
            }
        }

        /// <summary>
        /// Save document to file.
        /// </summary>
        /// <param name="stream">Output data stream used to write document.</param>
        /// <param name="securityHandler">Document security handler.</param>
        /// <param name="enableObjectCompression">A flag indicating whether document objects should be compressed.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // Finishing the open page first lets PageCompleted handlers run and compresses its
            // graphics before the document is written.
            if ((pageFinished == false) && (currentPage != null))
            {
                FinishPage();
            }

            fixedDocument.Save(stream, securityHandler, enableObjectCompression);
        }

        #endregion Page building methods

        #endregion Public methods
    }
}
