/*
 * Lays out flow content down successive pages of an internal PdfFixedDocument, breaking to a new
 * page when content does not fit below the current position. AddContent passes each item to
 * FormatAndDrawFlowContent, which alternates LayoutContent and DrawContent, advances m_currentY,
 * and at page breaks calls CurrentPageCompleted and AppendContentPage. AppendContentPage draws
 * headers and footers through the same routine, with the margins changed for the duration.
 * Headings are recorded, numbered and given named destinations as they pass, so
 * GenerateTableOfContents can later build an outline and contents pages from them. Most properties
 * forward to the fixed document, and Save completes any open page first.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.FlowDocument;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents the flow document that can be used for dynamic formatting of content.
    /// </summary>
    public class PdfFlowDocument : PdfDocument
    {
        #region Private Members

        /// <summary>
        /// Fixed document instance, that will be a result of dynamic content formatting.
        /// </summary>
        private PdfFixedDocument m_fixedDocument;

        /// <summary>
        /// Structure element for document 'Part' element.
        /// </summary>
        private PdfStructureElement m_structureElement;

        /// <summary>
        /// Flow document defaults.
        /// </summary>
        private PdfFlowDocumentDefaults m_documentDefaults;

        /// <summary>
        /// Default page attributes.
        /// </summary>
        private PdfFlowPageDefaults m_pageDefaults;

        /// <summary>
        /// Current page.
        /// </summary>
        private PdfPage m_currentPage;

        /// <summary>
        /// Flag indicating that current page is completed.
        /// </summary>
        private bool m_currentPageCompleted;

        /// <summary>
        /// Current vertical position.
        /// </summary>
        private double m_currentY;

        /// <summary>
        /// List of headings.
        /// </summary>
        private List<PdfFlowHeadingContent> m_headings;

        /// <summary>
        /// Event raised when PdfPage instance is created.
        /// </summary>
        private EventHandler<PdfFlowPageCreatedEventArgs> m_pageCreated;

        /// <summary>
        /// Event raised when PdfPage content is complete. Raised once per PdfPage.
        /// </summary>
        private EventHandler<PdfFlowPageEventArgs> m_pageCompleted;

        /// <summary>
        /// Event raised before content is drawed.
        /// </summary>
        private EventHandler<PdfFlowContentDrawEventArgs> m_beforeContentDraw;

        /// <summary>
        /// Event raised after content is drawed.
        /// </summary>
        private EventHandler<PdfFlowContentDrawEventArgs> m_afterContentDraw;

        /// <summary>
        /// Headers and footers.
        /// </summary>
        private PdfFlowDocumentHeadersFooters m_headersFooters;

        #endregion

        #region public PdfFlowDocument()

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocument class.
        /// </summary>
        public PdfFlowDocument() :
            this(new PdfFlowDocumentDefaults())
        {

        }

        #endregion

        #region public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)

        /// <summary>
        /// Initializes a new instance of the PdfFlowDocument class with specified default settings.
        /// </summary>
        /// <param name="documentDefaults">Specifies the document defaults.</param>
        public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
        {
            // Null is rejected because every later page takes its size, rotation and margins from
            // these defaults, and the tagging flag is read throughout formatting.
            if (documentDefaults == null)
            {
                throw new ArgumentNullException("documentDefaults cannot be null");
            }

            // Kept so that AppendContentPage can build new page defaults from it for every page.
            m_documentDefaults = documentDefaults;

            // Pages, named destinations and outline items produced by formatting are all added to
            // this fixed document, which Save writes out.
            m_fixedDocument = new PdfFixedDocument();

            // With tagging, the tree gets a Document root holding one Part element, and
            // m_structureElement points at Part so that AddContent attaches content there. Without
            // tagging, m_structureElement stays null.
            if (documentDefaults.EnableAutomaticTagging)
            {
                m_fixedDocument.MarkInformation = new PdfMarkInformation();
                m_fixedDocument.MarkInformation.IsTaggedPdf = true;
                m_fixedDocument.StructureTree = new PdfStructureTree();
                m_fixedDocument.StructureTree.StructureElements = new PdfStructureElement("Document");

                m_structureElement = new PdfStructureElement("Part");
                (m_fixedDocument.StructureTree.StructureElements as PdfStructureElement).Children = m_structureElement;
            }

            // Defaults for the first page. AppendContentPage replaces this object with a new one
            // for every page, so a change made to it while one page is being set up is dropped
            // when the next page starts.
            m_pageDefaults = new PdfFlowPageDefaults(documentDefaults.PageDefaults);

            // Headings in the order they were added. A heading's position here fixes its
            // destination name and its place in the outline and on the contents page.
            m_headings = new List<PdfFlowHeadingContent>();

            m_headersFooters = new PdfFlowDocumentHeadersFooters();
        }

        #endregion

        #region public PdfStructureElement ParentStructureElementForContent

        /// <summary>
        /// Gets or sets the structure element that will be the parent for content structure elements.
        /// </summary>
        public PdfStructureElement ParentStructureElementForContent
        {
            get
            {
                // Returns the Part element made by the constructor unless it was replaced. It is
                // null when tagging is off and nothing has been set.
                return m_structureElement;
            }
            set
            {
                // Null is refused because FormatAndDrawFlowContent and the contents page pass this
                // element as a parent for new structure elements. A new value affects only content
                // added afterwards.
                if (value == null)
                {
                    throw new ArgumentNullException("ParentStructureElementForContent");
                }

                m_structureElement = value;
            }
        }

        #endregion

        #region private double CurrentReferenceWidth

        /// <summary>
        /// Gets the width available for content on the current page.
        /// </summary>
        private double CurrentReferenceWidth
        {
            get
            {
                // Width between the left and right margins: a 612-wide page with 72 margins gives
                // 468. Both reference properties read m_currentPage, so they need an open page.
                // DrawHeaderFooter widens the result by changing the margins while it draws.
                return m_currentPage.Width - m_pageDefaults.Margins.Left - m_pageDefaults.Margins.Right;
            }
        }

        #endregion

        #region private double CurrentReferenceHeight

        /// <summary>
        /// Gets the height available for content below the current vertical position.
        /// </summary>
        private double CurrentReferenceHeight
        {
            get
            {
                // m_currentY is measured down from the top edge, so the room left is page height
                // minus position minus bottom margin: 792 - 100 - 72 = 620. Zero or less means
                // nothing more fits, and FormatAndDrawFlowContent treats that as a page break.
                return m_currentPage.Height - m_currentY - m_pageDefaults.Margins.Bottom;
            }
        }

        #endregion

        #region public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated

        /// <summary>
        /// Event raised when PdfPage instance is created.
        /// </summary>
        public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated
        {
            add
            {
                // Subscribes without a lock. The new invocation list is built from a snapshot and
                // stored only if the field still holds that snapshot; otherwise the loop retries,
                // so concurrent subscriptions are not lost.
                EventHandler<PdfFlowPageCreatedEventArgs> _new;
                EventHandler<PdfFlowPageCreatedEventArgs> _old;
                do
                {
                    _old = m_pageCreated;
                    _new = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Combine(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_pageCreated, _new, _old) != _old);
            }
            remove
            {
                // Removal uses the same snapshot-and-swap retry as add.
                EventHandler<PdfFlowPageCreatedEventArgs> _new;
                EventHandler<PdfFlowPageCreatedEventArgs> _old;
                do
                {
                    _old = m_pageCreated;
                    _new = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Remove(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_pageCreated, _new, _old) != _old);
            }
        }

        #endregion

        #region public event EventHandler<PdfFlowPageEventArgs> PageCompleted

        /// <summary>
        /// Event raised when PdfPage content is complete. Raised once per PdfPage.
        /// </summary>
        public event EventHandler<PdfFlowPageEventArgs> PageCompleted
        {
            add
            {
                // Same lock-free compare-and-swap pattern as PageCreated, applied to the
                // page-completed handlers.
                EventHandler<PdfFlowPageEventArgs> _new;
                EventHandler<PdfFlowPageEventArgs> _old;
                do
                {
                    _old = m_pageCompleted;
                    _new = (EventHandler<PdfFlowPageEventArgs>)Delegate.Combine(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_pageCompleted, _new, _old) != _old);
            }
            remove
            {
                EventHandler<PdfFlowPageEventArgs> _new;
                EventHandler<PdfFlowPageEventArgs> _old;
                do
                {
                    _old = m_pageCompleted;
                    _new = (EventHandler<PdfFlowPageEventArgs>)Delegate.Remove(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_pageCompleted, _new, _old) != _old);
            }
        }

        #endregion

        #region public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw

        /// <summary>
        /// Event raised before content is drawed.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
        {
            add
            {
                // Same compare-and-swap retry as the other events, for handlers run just before
                // each drawing pass.
                EventHandler<PdfFlowContentDrawEventArgs> _new;
                EventHandler<PdfFlowContentDrawEventArgs> _old;
                do
                {
                    _old = m_beforeContentDraw;
                    _new = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_beforeContentDraw, _new, _old) != _old);
            }
            remove
            {
                EventHandler<PdfFlowContentDrawEventArgs> _new;
                EventHandler<PdfFlowContentDrawEventArgs> _old;
                do
                {
                    _old = m_beforeContentDraw;
                    _new = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_beforeContentDraw, _new, _old) != _old);
            }
        }

        #endregion

        #region public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw

        /// <summary>
        /// Event raised after content is drawed.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
        {
            add
            {
                // Same compare-and-swap retry, for handlers run just after each drawing pass.
                EventHandler<PdfFlowContentDrawEventArgs> _new;
                EventHandler<PdfFlowContentDrawEventArgs> _old;
                do
                {
                    _old = m_afterContentDraw;
                    _new = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_afterContentDraw, _new, _old) != _old);
            }
            remove
            {
                EventHandler<PdfFlowContentDrawEventArgs> _new;
                EventHandler<PdfFlowContentDrawEventArgs> _old;
                do
                {
                    _old = m_afterContentDraw;
                    _new = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(_old, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref m_afterContentDraw, _new, _old) != _old);
            }
        }

        #endregion

        #region public PdfVersion PdfVersion

        /// <summary>
        /// Gets or sets a document version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                // Like most properties that follow, this passes straight through to the fixed
                // document that receives the formatted pages.
                return m_fixedDocument.PdfVersion;
            }
            set
            {
                m_fixedDocument.PdfVersion = value;
            }
        }

        #endregion

        #region public PdfVersionExtension VersionExtension

        /// <summary>
        /// Gets or sets a document version extension.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return m_fixedDocument.VersionExtension;
            }
            set
            {
                m_fixedDocument.VersionExtension = value;
            }
        }

        #endregion

        #region public PdfOutlineItemCollection Outline

        /// <summary>
        /// Gets document outline item collection.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get
            {
                return m_fixedDocument.Outline;
            }
        }

        #endregion

        #region public PdfJavaScriptBlockCollection JavaScriptBlocks

        /// <summary>
        /// Gets JavaScript block collection.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get
            {
                return m_fixedDocument.JavaScriptBlocks;
            }
        }

        #endregion

        #region public PdfDocumentFileAttachmentCollection FileAttachments

        /// <summary>
        /// Gets document file attachment collection.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get
            {
                return m_fixedDocument.FileAttachments;
            }
        }

        #endregion

        #region public PdfOutputIntentCollection OutputIntents

        /// <summary>
        /// Gets or sets document output intent collection.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get
            {
                return m_fixedDocument.OutputIntents;
            }
            set
            {
                m_fixedDocument.OutputIntents = value;
            }
        }

        #endregion

        #region public PdfPageLabelingRangeCollection PageLabelingRanges

        /// <summary>
        /// Gets page labeling ranges collection.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get
            {
                return m_fixedDocument.PageLabelingRanges;
            }
        }

        #endregion

        #region public PdfXmpMetadata XmpMetadata

        /// <summary>
        /// Gets a document XMP meatadata.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return m_fixedDocument.XmpMetadata;
            }
            set
            {
                m_fixedDocument.XmpMetadata = value;
            }
        }

        #endregion

        #region public PdfAction OpenAction

        /// <summary>
        /// Gets or sets action that will be performed when document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get
            {
                return m_fixedDocument.OpenAction;
            }
            set
            {
                m_fixedDocument.OpenAction = value;
            }
        }

        #endregion

        #region public PdfJavaScriptAction BeforeCloseAction

        /// <summary>
        /// Gets or sets action that will be performed before document closes.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get
            {
                return m_fixedDocument.BeforeCloseAction;
            }
            set
            {
                m_fixedDocument.BeforeCloseAction = value;
            }
        }

        #endregion

        #region public PdfJavaScriptAction BeforeSaveAction

        /// <summary>
        /// Gets or sets action that will be performed before document is saved.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get
            {
                return m_fixedDocument.BeforeSaveAction;
            }
            set
            {
                m_fixedDocument.BeforeSaveAction = value;
            }
        }

        #endregion

        #region public PdfJavaScriptAction AfterSaveAction

        /// <summary>
        /// Gets or sets action that will be performed after document has been saved.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get
            {
                return m_fixedDocument.AfterSaveAction;
            }
            set
            {
                m_fixedDocument.AfterSaveAction = value;
            }
        }

        #endregion

        #region public PdfJavaScriptAction BeforePrintAction

        /// <summary>
        /// Gets or sets action that will be performed before document is printed.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get
            {
                return m_fixedDocument.BeforePrintAction;
            }
            set
            {
                m_fixedDocument.BeforePrintAction = value;
            }
        }

        #endregion

        #region public PdfJavaScriptAction AfterPrintAction

        /// <summary>
        /// Gets or sets action that will be performed after document is printed.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get
            {
                return m_fixedDocument.AfterPrintAction;
            }
            set
            {
                m_fixedDocument.AfterPrintAction = value;
            }
        }

        #endregion

        #region public PdfDocumentInformation DocumentInformation

        /// <summary>
        /// Gets or sets document information.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return m_fixedDocument.DocumentInformation;
            }
            set
            {
                m_fixedDocument.DocumentInformation = value;
            }
        }

        #endregion

        #region public PdfViewerPreferences ViewerPreferences

        /// <summary>
        /// Gets or sets viewer application preferences.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get
            {
                return m_fixedDocument.ViewerPreferences;
            }
            set
            {
                m_fixedDocument.ViewerPreferences = value;
            }
        }

        #endregion

        #region public PdfDisplayMode DisplayMode

        /// <summary>
        /// Gets or sets a mode indicating how document should be displayed.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                return m_fixedDocument.DisplayMode;
            }
            set
            {
                m_fixedDocument.DisplayMode = value;
            }
        }

        #endregion

        #region public PdfPageLayout PageLayout

        /// <summary>
        /// Gets or sets a mode indicating page layout.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                return m_fixedDocument.PageLayout;
            }
            set
            {
                m_fixedDocument.PageLayout = value;
            }
        }

        #endregion

        #region public PdfFlowDocumentHeadersFooters HeadersFooters

        /// <summary>
        /// Gets headers and footers.
        /// </summary>
        public PdfFlowDocumentHeadersFooters HeadersFooters
        {
            get
            {
                // DrawHeaderFooter looks headers and footers up in this collection each time a
                // page is created, so changes apply to pages created afterwards.
                return m_headersFooters;
            }
        }

        #endregion

        #region public override string Language

        /// <summary>
        /// Gets or sets the default language.
        /// </summary>
        public override string Language
        {
            get
            {
                // Stored on the fixed document, since Save writes that document.
                return m_fixedDocument.Language;
            }
            set
            {
                m_fixedDocument.Language = value;
            }
        }

        #endregion

        #region public PdfMarkInformation MarkInformation

        /// <summary>
        /// Gets or sets document mark information dictionary.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get
            {
                return m_fixedDocument.MarkInformation;
            }
            set
            {
                m_fixedDocument.MarkInformation = value;
            }
        }

        #endregion

        #region public PdfStructureTree StructureTree

        /// <summary>
        /// Gets or sets document structure tree.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                return m_fixedDocument.StructureTree;
            }
            set
            {
                m_fixedDocument.StructureTree = value;
            }
        }

        #endregion

        #region private void AppendContentPage(int info)

        /// <summary>
        /// Adds new content page.
        /// </summary>
        /// <param name="info">Page index.</param>
        private void AppendContentPage(int info)
        {
            // Builds a new defaults object for every page, so changes made to the previous page's
            // defaults do not carry over. Those changes can come from a PageCreated handler or
            // from header and footer drawing.
            m_pageDefaults = new PdfFlowPageDefaults(m_documentDefaults.PageDefaults);

            m_currentPage = new PdfPage();
            // The page is inserted at the given index rather than appended. Body overflow goes
            // right after the current page, and the contents page goes at its chosen position.
            m_fixedDocument.Pages.Insert(info, m_currentPage);
            m_currentPage.Width = m_pageDefaults.Width;
            m_currentPage.Height = m_pageDefaults.Height;
            m_currentPage.Rotation = m_pageDefaults.Rotation;

            if (m_documentDefaults.EnableAutomaticTagging)
            {
                // Tagged output sets the tab order to follow the structure tree.
                m_currentPage.TabOrder = PdfPageTabOrder.Structure;
            }

            if (m_pageCreated != null)
            {
                // The page's size and rotation are recorded so that, after the handlers run, the
                // code can tell which of them a handler changed on the page itself.
                var w = m_currentPage.Width;
                var h = m_currentPage.Height;
                var rotation = m_currentPage.Rotation;

                var pageCreatedEventArgs = new PdfFlowPageCreatedEventArgs(m_currentPage, m_pageDefaults);

                m_pageCreated(this, pageCreatedEventArgs);

                // A value the handler left unchanged on the page is taken from m_pageDefaults,
                // which the handler may have edited; a value set on the page directly wins. If a
                // handler sets the defaults' width to 842 and leaves the page at 612, the page
                // becomes 842. If it sets the page to 500, the page stays 500.
                if (w == m_currentPage.Width)
                {
                    m_currentPage.Width = m_pageDefaults.Width;
                }

                if (h == m_currentPage.Height)
                {
                    m_currentPage.Height = m_pageDefaults.Height;
                }

                if (rotation == m_currentPage.Rotation)
                {
                    m_currentPage.Rotation = m_pageDefaults.Rotation;
                }
            }

            // Reset after the event so that a top margin changed by a handler applies to this
            // page.
            m_currentY = m_pageDefaults.Margins.Top;
            m_currentPageCompleted = false;
            // Headers and footers are drawn before any body content. This call may move m_currentY
            // below the header.
            DrawHeaderFooter(m_currentPage);
        }

        #endregion

        #region private void CurrentPageCompleted()

        /// <summary>
        /// Completes current page.
        /// </summary>
        private void CurrentPageCompleted()
        {
            // Set first so that CloseCurrentPage, StartNewPage and Save do not complete the same
            // page twice.
            m_currentPageCompleted = true;

            // Handlers run before the page graphics are compressed.
            if (m_pageCompleted != null)
            {
                var pageCompletedEventArgs = new PdfFlowPageEventArgs(m_currentPage);
                m_pageCompleted(this, pageCompletedEventArgs);
            }

            // Runs once per completed page, after the header, footer, body and handler drawing for
            // that page.
            m_currentPage.Graphics.Compress();
        }

        #endregion

        #region private void DrawHeaderFooter(PdfPage page)

        /// <summary>
        /// Draws header and footer for the specified page.
        /// </summary>
        /// <param name="page">PDF file page.</param>
        private void DrawHeaderFooter(PdfPage page)
        {
            // The position comes from the fixed document's page list, so a page inserted
            // mid-document, such as a contents page, is classed by where it sits.
            var isFirstPage = m_fixedDocument.Pages.IndexOf(page) == 0;
            // Index parity gives one-based page numbers. Index 1 is page 2 and counts as even;
            // index 0 is page 1, which is odd and also first.
            var isEvenPage = m_fixedDocument.Pages.IndexOf(page) % 2 == 1;

            double clipWidth, clipLeft, clipRight;

            // With tagging, the footer is wrapped in an Artifact marked-content sequence of type
            // Pagination. The sequence is opened even when no footer applies to this page.
            if (m_documentDefaults.EnableAutomaticTagging)
            {
                var dictionary = new PdfCosDictionary();
                dictionary[PdfNames.Type] = PdfNames.Pagination;
                dictionary[PdfNames.Subtype] = PdfNames.Footer;

                page.Graphics.BeginMarkedContent("/Artifact", dictionary);
            }

            var footer = m_headersFooters.GetFooter(isFirstPage, isEvenPage);

            // Building footers.
            if (footer != null)
            {
                // The three margins are saved here and restored after drawing; clipWidth holds the
                // bottom margin.
                clipWidth = m_pageDefaults.Margins.Bottom;
                clipLeft = m_pageDefaults.Margins.Left;
                clipRight = m_pageDefaults.Margins.Right;

                // The footer's own bottom margin replaces the page's while it is drawn, so footer
                // content can reach into the body's bottom margin.
                m_pageDefaults.Margins.Bottom = footer.BottomMargin;

                // Subtracting the Extend values widens the drawing area beyond the body margins: a
                // left margin of 72 with ExtendLeft 20 becomes 52.
                m_pageDefaults.Margins.Left = clipLeft - footer.ExtendLeft;
                m_pageDefaults.Margins.Right = clipRight - footer.ExtendRight;

                // Total footer height is measured at the widened width so the footer block can be
                // placed against its bottom margin.
                var currentHeight = 0.0;

                for (var i = 0; i < footer.Content.Count; i++)
                {
                    currentHeight += footer.Content[i].GetContentHeight(CurrentReferenceWidth);
                }

                // Places the top of the footer so that its content ends at the footer's bottom
                // margin. On a 792 page with footer bottom margin 20 and content height 30,
                // m_currentY becomes 741.8, and CurrentReferenceHeight works out to 30.2, the
                // content height plus the 0.2 allowance.
                m_currentY = page.Height - footer.BottomMargin - currentHeight - 0.2;

                for (var i = 0; i < footer.Content.Count; ++i)
                {
                    // Footer items are drawn with updateParent false, so they are not attached to
                    // the content structure element.
                    FormatAndDrawFlowContent(footer.Content[i], false);
                }

                // Restoring the margins matters because CurrentReferenceWidth and
                // CurrentReferenceHeight read them for all body content on this page.
                m_pageDefaults.Margins.Bottom = clipWidth;
                m_pageDefaults.Margins.Left = clipLeft;
                m_pageDefaults.Margins.Right = clipRight;

                // Body content starts at the top margin unless the header pushes it lower.
                m_currentY = m_pageDefaults.Margins.Top;
            }

            if (m_documentDefaults.EnableAutomaticTagging)
            {
                page.Graphics.EndMarkedContent();
            }

            // The footer artifact has just been closed; a separate artifact of subtype Header is
            // opened here.
            if (m_documentDefaults.EnableAutomaticTagging)
            {
                var dictionary = new PdfCosDictionary();
                dictionary[PdfNames.Type] = PdfNames.Pagination;
                dictionary[PdfNames.Subtype] = PdfNames.Header;

                page.Graphics.BeginMarkedContent("/Artifact", dictionary);
            }

            var header = m_headersFooters.GetHeader(isFirstPage, isEvenPage);

            // Building headers.
            if (header != null)
            {
                // Header content starts at the header's own top margin, measured from the page
                // top.
                m_currentY = header.TopMargin;

                clipLeft = m_pageDefaults.Margins.Left;
                clipRight = m_pageDefaults.Margins.Right;

                // Only the side margins are widened for the header. The bottom margin stays the
                // page's, so the header gets the full page height below its start.
                m_pageDefaults.Margins.Left = clipLeft - header.ExtendLeft;
                m_pageDefaults.Margins.Right = clipRight - header.ExtendRight;

                for (var i = 0; i < header.Content.Count; ++i)
                {
                    FormatAndDrawFlowContent(header.Content[i], false);
                }

                m_pageDefaults.Margins.Left = clipLeft;
                m_pageDefaults.Margins.Right = clipRight;

                // Body content starts at the lower of the top margin and the header's end. With a
                // top margin of 72 and a header starting at 20 that uses 70, m_currentY stays at
                // 90. A header that uses 30 ends at 50 and is raised to 72.
                if (m_currentY < m_pageDefaults.Margins.Top)
                {
                    m_currentY = m_pageDefaults.Margins.Top;
                }
            }

            if (m_documentDefaults.EnableAutomaticTagging)
            {
                page.Graphics.EndMarkedContent();
            }
        }

        #endregion

        #region private void GenerateHeadingContentRegister(PdfFlowHeadingContent headingContent)

        /// <summary>
        /// Generates register for heading content.
        /// </summary>
        /// <param name="headingContent">Heading content.</param>
        private void GenerateHeadingContentRegister(PdfFlowHeadingContent headingContent)
        {
            var i = 0;

            var found = false;
            var sameLevel = false;

            // The new heading was already appended to m_headings, so the search starts at Count -
            // 2 and walks backwards past it.
            for (i = m_headings.Count - 2; i >= 0; --i)
            {
                // An earlier auto-numbered heading of the same level is the previous sibling. A
                // same-level heading without auto-numbering is skipped and the search goes on.
                if (m_headings[i].Level == headingContent.Level)
                {
                    if (m_headings[i].AutoNumber)
                    {
                        found = true;
                        break;
                    }
                }

                // Reaching a lower-level heading first means the new heading is the first child
                // under that parent. Deeper headings in between are skipped.
                if (m_headings[i].Level < headingContent.Level)
                {
                    sameLevel = true;
                    break;
                }
            }

            // One number per level, so a level-3 heading gets three numbers.
            headingContent.HeadingNumbers = new int[headingContent.Level];

            if (sameLevel || found)
            {
                // Copies the matched heading's numbers: all levels for a sibling, or only the
                // parent's levels for a first child.
                Array.Copy(m_headings[i].HeadingNumbers, headingContent.HeadingNumbers, m_headings[i].HeadingNumbers.Length);

                if (sameLevel)
                {
                    // For a first child, the levels below the parent start at 1, so after [1,2] a
                    // new level-3 heading becomes [1,2,1].
                    for (i = m_headings[i].HeadingNumbers.Length; i < headingContent.HeadingNumbers.Length; ++i)
                    {
                        headingContent.HeadingNumbers[i] = 1;
                    }
                }
                else
                {
                    // For a sibling, only the last level is incremented, so [1,1] followed by
                    // another level-2 heading gives [1,2]. A level-1 heading after [1,2,1] walks
                    // back to the earlier [1] and becomes [2].
                    ++headingContent.HeadingNumbers[headingContent.Level - 1];
                }
            }
            else
            {
                // When neither a sibling nor a parent is found, as with the first heading, every
                // level is 1, so a first level-2 heading is [1,1].
                for (i = 0; i < headingContent.HeadingNumbers.Length; ++i)
                {
                    headingContent.HeadingNumbers[i] = 1;
                }
            }

            // A new text block is made from the heading's first block, given the number string
            // plus a space, and inserted ahead of it. This expects the first paragraph to begin
            // with a PdfFormattedTextBlock.
            var headerContentRegister = new PdfFormattedTextBlock(headingContent.FormattedContent.Paragraphs[0].Blocks[0] as PdfFormattedTextBlock);
            headerContentRegister.Text = headingContent.HeadingNumberString + " ";
            headingContent.FormattedContent.Paragraphs[0].Blocks.Insert(0, headerContentRegister);
        }

        #endregion

        #region private void GenerateDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)

        /// <summary>
        /// Generates document outline that corresponds to headings outline.
        /// </summary>
        /// <param name="tocSettings">TOC settings.</param>
        private void GenerateDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)
        {
            // Maps each heading already placed in the outline to its item, so that child headings
            // can find their parent's item.
            var theDictionary = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();

            PdfOutlineItemCollection outlineItemCollection = null;

            for (var i = 0; i < m_headings.Count; ++i)
            {
                // A limit of 0 means every level; otherwise deeper headings are left out.
                if (m_headings[i].Level <= tocSettings.MaxHeadingLevelForDocumentOutline ||
                    tocSettings.MaxHeadingLevelForDocumentOutline == 0)
                {
                    // Items go to the top-level outline by default; this is replaced below when
                    // the heading has a parent.
                    outlineItemCollection = m_fixedDocument.Outline;

                    var outlineItem = new PdfOutlineItem();
                    // Each item jumps to its heading through the named destination (HC1, HC2, ...)
                    // that was registered when the heading was laid out.
                    outlineItem.Title = m_headings[i].ToString();

                    var namedDestination = new PdfNamedDestination();
                    namedDestination.Name = m_headings[i].DestinationName;

                    outlineItem.Destination = namedDestination;

                    // SourceHeadingContent is the nearest earlier heading of lower level. It comes
                    // earlier and passes the same level filter, so it is already in the dictionary
                    // when its child is reached.
                    if (m_headings[i].SourceHeadingContent != null)
                    {
                        outlineItemCollection = theDictionary[m_headings[i].SourceHeadingContent].Items;
                    }

                    outlineItemCollection.Add(outlineItem);

                    theDictionary[m_headings[i]] = outlineItem;
                }
            }

            theDictionary.Clear();
        }

        #endregion

        #region private void GenerateTableOfContentsPage(PdfFlowDocumentTOCSettings tocSettings)

        /// <summary>
        /// Generates table of contents page.
        /// </summary>
        /// <param name="tocSettings">TOC settings.</param>
        private void GenerateTableOfContentsPage(PdfFlowDocumentTOCSettings tocSettings)
        {
            // The flow position is saved here and restored at the end, so content added after the
            // contents page continues on the same page and at the same height.
            var currentPage = m_currentPage;
            var pageDefaults = m_pageDefaults;
            var currentY = m_currentY;
            var currentPageCompleted = m_currentPageCompleted;

            if (m_headings.Count > 0)
            {
                // Get StructureElement
                var parentTocStructureElement = tocSettings.ParentStructureElementForTableOfContents;
                // Without an explicit parent, the contents structure goes under the current
                // content parent element.
                if (parentTocStructureElement == null)
                {
                    parentTocStructureElement = m_structureElement;
                }

                var formattedContent = new PdfFormattedContent();

                // First pass: the contents are laid out on pages appended at the end only to count
                // how many pages they need, and those pages are then removed. PageCreated and
                // PageCompleted handlers still run for these pages.
                var newPageIndex = m_fixedDocument.Pages.Count;
                AppendContentPage(m_fixedDocument.Pages.Count);
                for (var i = 0; i < m_headings.Count; ++i)
                {
                    if (m_headings[i].Level <= tocSettings.MaxHeadingLevelForContentsPage ||
                        tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        // Same entries as the final pass but without links or tags, because only
                        // the page count matters here.
                        var insertPageFmtBlock = new PdfFormattedTextBlock(m_headings[i].FormattedContent.ToString(), tocSettings.ContentsTextFont);
                        insertPageFmtBlock.TextColor = tocSettings.ContentsTextColor;

                        // The default label is the one-based index of the page where the heading
                        // was first drawn.
                        var destinationPageNumber = string.Format("{0}", m_fixedDocument.Pages.IndexOf(m_headings[i].TargetPage) + 1);

                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            // A label given for that page in ContentsPageNumbers replaces the
                            // computed number.
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_headings[i].TargetPage))
                            {
                                destinationPageNumber = tocSettings.ContentsPageNumbers[m_headings[i].TargetPage];
                            }
                        }

                        var destinationPageNumberBlock = new CharacterTextBlock(destinationPageNumber, tocSettings.ContentsTextFont);
                        destinationPageNumberBlock.TextColor = tocSettings.ContentsTextColor;
                        destinationPageNumberBlock.ExtractedChar = tocSettings.ContentsEntryFiller;

                        var contentsTocFormattedParagraph = new PdfFormattedParagraph();
                        contentsTocFormattedParagraph.Blocks.Add(insertPageFmtBlock);
                        contentsTocFormattedParagraph.Blocks.Add(destinationPageNumberBlock);
                        // Indents by level: level 1 gets none, and level 3 with an indent of 10
                        // gets 20.
                        contentsTocFormattedParagraph.LeftIndentation = (m_headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        contentsTocFormattedParagraph.SpacingAfter = 3.0;

                        formattedContent.Paragraphs.Add(contentsTocFormattedParagraph);
                    }
                }

                // The title is drawn in this pass too, so the measured page count includes it.
                if (tocSettings.ContentsTitle != null)
                {
                    FormatAndDrawFlowContent(tocSettings.ContentsTitle, false);
                }

                var textContent = new PdfFlowTextContent(formattedContent);
                FormatAndDrawFlowContent(textContent, false);

                // Completes the last measurement page; pages filled before it were completed
                // during formatting.
                CurrentPageCompleted();

                // The number of pages the contents needed: 12 pages after measuring against 10
                // before gives 2.
                var removedPagesCount = m_fixedDocument.Pages.Count - newPageIndex;
                while (newPageIndex < m_fixedDocument.Pages.Count)
                {
                    m_fixedDocument.Pages.RemoveAt(newPageIndex);
                }

                var tocPagePosition = tocSettings.ContentsPagePosition;

                // A negative position, or one past the last page, appends the contents at the end.
                // With 10 pages, a position of 15 becomes 10.
                if (tocSettings.ContentsPagePosition < 0 ||
                    tocSettings.ContentsPagePosition >= m_fixedDocument.Pages.Count)
                {
                    tocPagePosition = m_fixedDocument.Pages.Count;
                }

                // Second pass: the first contents page is inserted at the chosen position.
                // Overflow pages follow it directly because FormatAndDrawFlowContent inserts each
                // new page after the current one.
                AppendContentPage(tocPagePosition);

                // Root TOC element of the tagged contents. The two stacks hold the nested TOC
                // elements currently open and the heading level that opened each one.
                var tocStructureElement = new PdfStructureElement("TOC");
                var structureStack = new Stack<PdfStructureElement>();
                structureStack.Push(tocStructureElement);
                var levelStack = new Stack<int>();

                formattedContent = new PdfFormattedContent();
                for (var i = 0; i < m_headings.Count; ++i)
                {
                    if (m_headings[i].Level <= tocSettings.MaxHeadingLevelForContentsPage ||
                        tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        PdfStructureElement linkStructureElement = null;

                        // This keeps the tag tree nested like the headings. A step up in level
                        // pops the nested TOC elements opened at that level or deeper. A nested TOC element is
                        // pushed under the current TOCI only when the next heading goes deeper.
                        // The Link element is shared by the title block and the page-number block,
                        // so both tag as one link.
                        if (m_documentDefaults.EnableAutomaticTagging)
                        {
                            // For levels 1, 2, 2, 1, the first heading opens a nested TOC recorded
                            // with level 1, and the second and third go inside it. The fourth has
                            // level 1, so that entry is popped and the fourth lands back in the
                            // root TOC.
                            if (i > 0)
                            {
                                if (m_headings[i].Level < m_headings[i - 1].Level)
                                {
                                    while (levelStack.Count > 0 && levelStack.Peek() >= m_headings[i].Level)
                                    {
                                        structureStack.Pop();
                                        levelStack.Pop();
                                    }
                                }
                            }

                            var parentStructure = structureStack.Peek();
                            var tocIStructureElement = new PdfStructureElement("TOCI");
                            parentStructure.AppendChild(tocIStructureElement);

                            var pStructureElement = new PdfStructureElement("P");
                            tocIStructureElement.AppendChild(pStructureElement);

                            var referenceStructureElement = new PdfStructureElement("Reference");
                            pStructureElement.AppendChild(referenceStructureElement);

                            linkStructureElement = new PdfStructureElement("Link");
                            referenceStructureElement.AppendChild(linkStructureElement);

                            if ((i + 1) < m_headings.Count)
                            {
                                if (m_headings[i + 1].Level > m_headings[i].Level)
                                {
                                    var childrenStructureelement = new PdfStructureElement("TOC");
                                    structureStack.Push(childrenStructureelement);
                                    levelStack.Push(m_headings[i].Level);
                                    tocIStructureElement.AppendChild(childrenStructureelement);
                                }
                            }
                        }

                        // Title and page number share one GoTo action, so clicking either jumps to
                        // the heading's named destination.
                        var destination = new PdfNamedDestination();
                        destination.Name = m_headings[i].DestinationName;

                        var goToAction = new PdfGoToAction();
                        goToAction.Destination = destination;

                        var insertPageFmtBlock = new PdfFormattedTextBlock(m_headings[i].FormattedContent.ToString(), tocSettings.ContentsTextFont);
                        insertPageFmtBlock.TextColor = tocSettings.ContentsTextColor;
                        insertPageFmtBlock.Action = goToAction;
                        insertPageFmtBlock.StructureElement = linkStructureElement;

                        // The first contents page is already inserted, so pages that were at or
                        // after the insertion point now have an index greater than
                        // tocPagePosition.
                        var destinationPageIndex = m_fixedDocument.Pages.IndexOf(m_headings[i].TargetPage);

                        // Those pages end up after all the contents pages, so adding the measured
                        // count to the shifted index gives the one-based number. With contents at
                        // position 1 needing 2 pages, a heading first on index 4 (page 5) now has
                        // index 5 and is labelled 7.
                        if (destinationPageIndex > tocPagePosition)
                        {
                            destinationPageIndex += removedPagesCount;
                        }
                        else
                        {
                            // Pages before the insertion point keep their index, so one is added
                            // to make the number one-based.
                            ++destinationPageIndex;
                        }

                        var destinationPageNumber = string.Format("{0}", destinationPageIndex);

                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_headings[i].TargetPage))
                            {
                                destinationPageNumber = tocSettings.ContentsPageNumbers[m_headings[i].TargetPage];
                            }
                        }

                        var destinationPageNumberBlock = new CharacterTextBlock(destinationPageNumber, tocSettings.ContentsTextFont);
                        destinationPageNumberBlock.TextColor = tocSettings.ContentsTextColor;
                        destinationPageNumberBlock.ExtractedChar = tocSettings.ContentsEntryFiller;
                        destinationPageNumberBlock.Action = goToAction;
                        destinationPageNumberBlock.StructureElement = linkStructureElement;

                        var contentsTocFormattedParagraph = new PdfFormattedParagraph();
                        contentsTocFormattedParagraph.Blocks.Add(insertPageFmtBlock);
                        contentsTocFormattedParagraph.Blocks.Add(destinationPageNumberBlock);
                        contentsTocFormattedParagraph.LeftIndentation = (m_headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        contentsTocFormattedParagraph.SpacingAfter = 3.0;

                        formattedContent.Paragraphs.Add(contentsTocFormattedParagraph);
                    }
                }

                if (tocSettings.ContentsTitle != null)
                {
                    // Assign the parent structure element to the title content.
                    if (m_documentDefaults.EnableAutomaticTagging)
                    {
                        // The title's structure element is built under the contents parent before
                        // drawing. The title is then drawn with updateParent false, so it is not
                        // also attached to the content parent.
                        tocSettings.ContentsTitle.BuildStructureElement(parentTocStructureElement);
                        var height = tocSettings.ContentsTitle.GetContentHeight(999999, true); // this will ensure content tagging is done.
                    }

                    // Add actual title content
                    FormatAndDrawFlowContent(tocSettings.ContentsTitle, false);
                }

                if (m_documentDefaults.EnableAutomaticTagging)
                {
                    // Add toc to the parent only
                    parentTocStructureElement.AppendChild(tocStructureElement);
                }

                // Add actual text content
                textContent = new PdfFlowTextContent(formattedContent);
                FormatAndDrawFlowContent(textContent, false);

                // Completes the last contents page before the saved state is put back.
                CurrentPageCompleted();
            }

            // Restores the state saved at the start. With no headings nothing was added, and the
            // state is unchanged.
            m_currentPage = currentPage;
            m_pageDefaults = pageDefaults;
            m_currentY = currentY;
            m_currentPageCompleted = currentPageCompleted;
        }

        #endregion

        #region public PdfSize GetAvailableSpace()

        /// <summary>
        /// Gets available space for the content.
        /// </summary>
        /// <returns>
        /// A PdfSize representing available space.
        /// </returns>
        public PdfSize GetAvailableSpace()
        {
            // Width and height left at the current position. This needs an open page, since both
            // properties read m_currentPage, which is null before the first content and after
            // CloseCurrentPage.
            return new PdfSize(CurrentReferenceWidth, CurrentReferenceHeight);
        }

        #endregion

        #region public void AddContent(PdfFlowContent flowContent)

        /// <summary>
        /// Formats and adds the flow content to the document.
        /// </summary>
        /// <param name="flowContent">FlowContent object.</param>
        public void AddContent(PdfFlowContent flowContent)
        {
            // User content is tagged under the content parent only when tagging is on. Internal
            // callers pass false for headers, footers and contents entries.
            FormatAndDrawFlowContent(flowContent, m_documentDefaults.EnableAutomaticTagging);
        }

        #endregion

        #region private void FormatAndDrawFlowContent(PdfFlowContent flowContent, bool updateParent)

        /// <summary>
        /// Formats current content.
        /// </summary>
        /// <param name="flowContent">Flow content.</param>
        /// <param name="updateParent">Specifies if the content gets the document's parent structure element.</param>
        private void FormatAndDrawFlowContent(PdfFlowContent flowContent, bool updateParent)
        {
            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }

            // Creates the first page on demand, or a new page at the end after CloseCurrentPage.
            if (m_currentPage == null)
            {
                AppendContentPage(m_fixedDocument.Pages.Count);
            }

            var headingContent = flowContent as PdfFlowHeadingContent;

            if (headingContent != null)
            {
                int i;
                // The nearest earlier heading of lower level becomes this heading's outline
                // parent; with none, it stays at the top level.
                for (i = m_headings.Count - 1; i >= 0; --i)
                {
                    if (m_headings[i].Level < headingContent.Level)
                    {
                        headingContent.SourceHeadingContent = m_headings[i];
                        break;
                    }
                }

                m_headings.Add(headingContent);
                // Destination names follow the count: the first heading is HC1 and the third is
                // HC3.
                headingContent.DestinationName = "HC" + m_headings.Count;

                // Numbering runs after the heading is appended, which
                // GenerateHeadingContentRegister relies on when it skips the last entry.
                if (headingContent.AutoNumber)
                {
                    GenerateHeadingContentRegister(headingContent);
                }

                // clone heading (to prevent outline referencing heading formatted content)
                flowContent = new PdfFlowHeadingContent(headingContent);
            }

            if (updateParent)
            {
                flowContent.BuildStructureElement(m_structureElement);
            }

            bool addDestination = false;
            bool addHeadingDestination = false;
            var rc = 0;
            double usedHeight = 0;

            // Indexes 0, 1 and 2 are passed to LayoutContent and DrawContent and reach the draw
            // events as ContentBounds, ContentInnerBounds and ContentOuterBounds.
            var contentBounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            // rc: 1 - content fully formatted, 0 - content partially formatted, -1 - no room on the current page.
            flowContent.ResetLayoutState();
            do
            {
                // With no height left, layout is skipped and the pass counts as no room, which
                // forces a page break.
                if (CurrentReferenceHeight > 0)
                {
                    rc = flowContent.LayoutContent(m_pageDefaults.Margins.Left, m_currentY, CurrentReferenceWidth, CurrentReferenceHeight, contentBounds, ref usedHeight);
                }
                else
                {
                    rc = -1;
                }

                // Destinations, drawing and draw events happen only when something was placed on
                // this page; a -1 pass draws nothing.
                if (rc == 0 || rc == 1)
                {
                    // add content named destination
                    if (!addDestination)
                    {
                        // Each destination is added once, on the first pass that places content,
                        // so it points to the page and height where the content starts. If the
                        // first page had no room, that is the next page.
                        var destinationName = flowContent.DestinationName;

                        if (destinationName != null)
                        {
                            // A null or blank name adds no destination.
                            if (destinationName.Trim() != string.Empty)
                            {
                                addDestination = true;

                                var pageDirectDestination = new PdfPageDirectDestination();
                                pageDirectDestination.Page = m_currentPage;
                                pageDirectDestination.ZoomMode = PdfDestinationZoomMode.XYZ;

                                pageDirectDestination.Left = 0;
                                pageDirectDestination.Top = m_currentY;
                                pageDirectDestination.Zoom = 0;

                                var namedDestination = new PdfNamedDestination();
                                namedDestination.Name = destinationName;
                                namedDestination.Destination = pageDirectDestination;

                                m_fixedDocument.NamedDestinations.Add(namedDestination);
                            }
                        }
                    }

                    // add heading named destination
                    if (!addHeadingDestination)
                    {
                        if (headingContent != null)
                        {
                            addHeadingDestination = true;

                            // TargetPage is the page where the heading starts; the contents page
                            // uses it for page numbers.
                            headingContent.TargetPage = m_currentPage;

                            var pageDirectDestination = new PdfPageDirectDestination();
                            pageDirectDestination.Page = m_currentPage;
                            pageDirectDestination.ZoomMode = PdfDestinationZoomMode.XYZ;

                            pageDirectDestination.Left = 0;
                            pageDirectDestination.Top = m_currentY;
                            pageDirectDestination.Zoom = 0;

                            var namedDestination = new PdfNamedDestination();
                            namedDestination.Name = headingContent.DestinationName;
                            namedDestination.Destination = pageDirectDestination;

                            m_fixedDocument.NamedDestinations.Add(namedDestination);
                        }
                    }

                    if (m_beforeContentDraw != null)
                    {
                        var contentDrawEventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                        contentDrawEventArgs.ContentBounds = new PdfVisualRectangle(contentBounds[0]);
                        contentDrawEventArgs.ContentInnerBounds = new PdfVisualRectangle(contentBounds[1]);
                        contentDrawEventArgs.ContentOuterBounds = new PdfVisualRectangle(contentBounds[2]);
                        m_beforeContentDraw(this, contentDrawEventArgs);
                    }

                    // CurrentReferenceHeight is read before m_currentY advances, so it is the same
                    // room that LayoutContent was given.
                    flowContent.DrawContent(m_currentPage.Graphics, m_pageDefaults.Margins.Left, m_currentY,
                        CurrentReferenceWidth, CurrentReferenceHeight, contentBounds);

                    if (m_afterContentDraw != null)
                    {
                        var contentDrawEventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                        contentDrawEventArgs.ContentBounds = contentBounds[0];
                        contentDrawEventArgs.ContentInnerBounds = contentBounds[1];
                        contentDrawEventArgs.ContentOuterBounds = contentBounds[2];
                        m_afterContentDraw(this, contentDrawEventArgs);
                    }

                    // usedHeight, set by LayoutContent for this pass, moves the position down for
                    // the next fragment or item.
                    m_currentY += usedHeight;
                }

                // Partial content (0) or no room (-1) completes the page and continues on a new
                // one. The layout state is reset only before the loop, not between passes.
                if (rc == -1 || rc == 0)
                {
                    CurrentPageCompleted();
                    // The next page goes right after the current one, not at the end, so content
                    // formatted on an inserted page, as in the contents pass, keeps its pages
                    // together.
                    AppendContentPage(m_fixedDocument.Pages.IndexOf(m_currentPage) + 1);
                }
            }
            while (rc != 1);
        }

        #endregion

        #region public void CloseCurrentPage()

        /// <summary>
        /// Closes current page. If necessary, next content will be added to the next page.
        /// </summary>
        public void CloseCurrentPage()
        {
            // Completes the page once, then drops it, so the next content or StartNewPage begins a
            // new page at the end. A second call changes nothing.
            if (!m_currentPageCompleted && m_currentPage != null)
            {
                CurrentPageCompleted();
            }

            m_currentPage = null;
        }

        #endregion

        #region public void StartNewPage()

        /// <summary>
        /// Closes currrent page and adds the next colntent to the new page.
        /// </summary>
        public void StartNewPage()
        {
            if (!m_currentPageCompleted)
            {
                if (m_currentPage != null)
                {
                    CurrentPageCompleted();
                }
            }

            // Unlike CloseCurrentPage, the new page is created now, so PageCreated runs and
            // headers and footers are drawn even if no content follows.
            AppendContentPage(m_fixedDocument.Pages.Count);
        }

        #endregion

        #region public PdfFixedDocument GetFixedDocument()

        /// <summary>
        /// Gets result document.
        /// </summary>
        /// <returns>PdfFixedDocument instance.</returns>
        public PdfFixedDocument GetFixedDocument()
        {
            // The current page may still be open, with PageCompleted not yet raised and its
            // graphics not yet compressed; Save or CloseCurrentPage completes it.
            return m_fixedDocument;
        }

        #endregion

        #region public void GenerateTableOfContents()

        /// <summary>
        /// Generates TOC and document outline.
        /// </summary>
        public void GenerateTableOfContents()
        {
            // Uses default settings for both the outline and the contents page.
            GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
        }

        #endregion

        #region public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)

        /// <summary>
        /// Generates TOC and/or document outline.
        /// </summary>
        /// <param name="tocSettings">TOC settings.</param>
        public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)
        {
            if (tocSettings == null)
            {
                throw new ArgumentNullException("tocSettings");
            }

            // Both parts use only the headings added so far, so call this after all content. The
            // contents page also needs each heading's TargetPage, which is set during layout.
            if (tocSettings.GenerateDocumentOutline)
            {
                GenerateDocumentOutline(tocSettings);
            }

            if (tocSettings.GenerateContentsPage)
            {
                GenerateTableOfContentsPage(tocSettings);
            }
        }

        #endregion

        #region public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)

        /// <summary>
        /// Save the PDF document to specified stream.
        /// </summary>
        /// <param name="stream">The stream to save PDF document to.</param>
        /// <param name="securityHandler">PdfSecurityHandler instance, that is used for protecting document.</param>
        /// <param name="enableObjectCompression">Specifies if streams and strings should be compressed.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // Completes an open page first, so PageCompleted fires and the page graphics are
            // compressed before writing.
            if (!m_currentPageCompleted && m_currentPage != null)
            {
                CurrentPageCompleted();
            }

            m_fixedDocument.Save(stream, securityHandler, enableObjectCompression);
        }

        #endregion
    }
}
