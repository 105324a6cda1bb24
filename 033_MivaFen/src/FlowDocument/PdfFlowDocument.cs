/*
 * Lays flowing content onto the pages of an inner fixed PDF document, starting a new page whenever
 * content no longer fits, and saves through that fixed document. The open page (m_CurrentPage) and
 * a vertical cursor (m_TopMargin) are shared by all methods. GetPage opens or reuses a page and
 * resets the cursor. RenderContent runs each content's PrepareLayout, PerformLayout and
 * PerformDrawing loop and moves the cursor down. PageContentClosing finishes a page before the
 * next one opens. Headings are recorded, numbered and given named destinations as they are
 * rendered, so GenerateTableOfContents must come after the last heading to build the outline and
 * contents page from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Destinations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Core.Exceptions;
using MivaFen.LogicalStructure;
using MivaFen.Uwp;

namespace MivaFen.FlowDocument
{
    /// <summary>
	/// Reflow PDF document.
	/// </summary>
    public class PdfFlowDocument : PdfDocument
    {
        /// <summary>
        /// Receives every page and document-level setting; flow content is drawn into its pages and
        /// Save writes it out.
        /// </summary>
        PdfFixedDocument m_FixedDocument;
        /// <summary>
        /// Structure element that AddContent builds content structure under. With automatic tagging
        /// on it is a "Part" under the "Document" root; otherwise it is null unless set through the
        /// property.
        /// </summary>
        PdfStructureElement m_ParentStructureElementForContent;
        PdfFlowDocumentDefaults m_DocumentDefaults;
        /// <summary>
        /// Page settings for the current page. GetPage replaces them with a new instance built from
        /// the document's page defaults each time it creates a page. Header and footer drawing
        /// changes their margins for that page.
        /// </summary>
        PdfFlowPageDefaults m_PageDefaults;
        /// <summary>
        /// Fixed pages added as PdfFlowPageContent, keyed by page. In GetPage, a page that is not a
        /// key ends the search and a new page is inserted before it. A writeable page is reused,
        /// and a non-writeable one is skipped.
        /// </summary>
        Dictionary<PdfPage, PdfFlowPageContent> m_FlowPageContent;
        /// <summary>
        /// Page that flow content is drawn on. It is null before the first content and after
        /// CloseCurrentPage, which makes the next content open a page.
        /// </summary>
        PdfPage m_CurrentPage;
        /// <summary>
        /// Index of the page last opened, closed or inserted. It decides where a PdfFlowPageContent
        /// page is inserted and where flow resumes after CloseCurrentPage.
        /// </summary>
        int indexOfLastPage;
        /// <summary>
        /// Set when anything is drawn on the current page and cleared by GetPage. It lets
        /// RenderContent tell content that is too big for an empty page from content that only
        /// needs a page break.
        /// </summary>
        bool bContentDrawnOnPage;
        /// <summary>
        /// Set by PageContentClosing and cleared by GetPage. CloseCurrentPage, StartNewPage and
        /// Save check it so they do not close an already closed page again.
        /// </summary>
        bool bOnPageCloseExecuted;
        /// <summary>
        /// Vertical cursor: the distance from the top edge of the current page where the next
        /// content starts. It begins at the top margin or below a header, grows by each content's
        /// layout height and by AddSpace, and feeds AvailableHeight.
        /// </summary>
        double m_TopMargin;
        /// <summary>
        /// Every heading rendered so far, in order. A heading's 1-based position here forms its
        /// destination name, and numbering, outline and contents page all read from this list.
        /// </summary>
        List<PdfFlowHeadingContent> m_Headings;
        PdfFlowDocumentHeadersFooters m_HeadersFooters;

        /// <summary>
		/// Initializes a new instance of the <see cref="PdfFlowDocument" /> class.
		/// </summary>
        public PdfFlowDocument():this(new PdfFlowDocumentDefaults())
        {
            
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="PdfFlowDocument" /> class.
		/// </summary>
		/// <param name="documentDefaults">Flow document defaults.</param>
		/// <exception cref="ArgumentNullException">documentDefaults cannot be null.</exception>
        public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
        {
            if (documentDefaults == null)
            {
                throw new ArgumentNullException("documentDefaults cannot be null");
            }
            m_DocumentDefaults = documentDefaults;
            m_FixedDocument = new PdfFixedDocument();
            // With tagging on, the fixed document is marked as tagged and gets a structure tree
            // whose root "Document" element holds one "Part" element. Content structure is later
            // built under that Part.
            if (documentDefaults.EnableAutomaticTagging)
            {
                m_FixedDocument.MarkInformation = new PdfMarkInformation();
                m_FixedDocument.MarkInformation.IsTaggedPdf = true;
                m_FixedDocument.StructureTree = new PdfStructureTree();
                m_FixedDocument.StructureTree.StructureElements = new PdfStructureElement("Document");
                m_ParentStructureElementForContent =  new PdfStructureElement("Part");
                (m_FixedDocument.StructureTree.StructureElements as PdfStructureElement).Children = m_ParentStructureElementForContent;
            }
            // Working page settings start from the document's page defaults; GetPage rebuilds them
            // for every page it creates.
            m_PageDefaults = new PdfFlowPageDefaults(documentDefaults.PageDefaults);
            m_Headings = new List<PdfFlowHeadingContent>();
            m_HeadersFooters = new PdfFlowDocumentHeadersFooters();
            m_FlowPageContent = new Dictionary<PdfPage, PdfFlowPageContent>();
            // Zero, so content added with no open page goes to the end of the page list (see
            // RenderContent).
            indexOfLastPage = 0;
        }

        /// <summary>
        /// Gets or sets parent structure element for flow content.
        /// </summary>
        public PdfStructureElement ParentStructureElementForContent
        {
            get
            {
                return m_ParentStructureElementForContent;
            }
            set
            {
                // Null is rejected because structure for added content is built under this
                // element.
                if (value == null)
                {
                    throw new ArgumentNullException("ParentStructureElementForContent");
                }
                m_ParentStructureElementForContent = value;
            }
        }

        /// <summary>
        /// Width between the left and right margins of the current page. For example, a page 612
        /// wide with 36-point side margins gives 540. It needs an open page, and header and footer
        /// drawing widens it by lowering the side margins.
        /// </summary>
        double AvailableWidth { get { return m_CurrentPage.Width - m_PageDefaults.Margins.Left - m_PageDefaults.Margins.Right; } }

        /// <summary>
        /// Height left from the cursor down to the bottom margin. For example, a page 792 high with
        /// the cursor at 300 and a bottom margin of 36 gives 456. Once the cursor passes the bottom
        /// margin this is zero or less, which RenderContent treats as no room.
        /// </summary>
        double AvailableHeight { get { return m_CurrentPage.Height - m_TopMargin - m_PageDefaults.Margins.Bottom; } }

        /// <summary>
        /// Occurs when new page is created and inserted in pdf document.
        /// </summary>
        public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated;

        /// <summary>
        /// Occurs when page content is completed.
        /// </summary>
        public event EventHandler<PdfFlowPageEventArgs> PageCompleted;

        /// <summary>
        /// Occurs after flow content locations are defined but before content is drawn.
        /// You can use it to draw background behind flow content.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw;

        /// <summary>
        /// Occurs after flow content is drawn.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw;

        /// <summary>
        /// Gets or sets PDF version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            // Like most properties below, this is read from and stored on the fixed document that
            // Save writes.
            get
            {
                return m_FixedDocument.PdfVersion;
            }
            set
            {
                m_FixedDocument.PdfVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets extension level for PDF version supported by this document.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get
            {
                return m_FixedDocument.VersionExtension;
            }
            set
            {
                m_FixedDocument.VersionExtension = value;
            }
        }

        /// <summary>
        /// Gets a collection of outline (bookmark) items.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get
            {
                return m_FixedDocument.Outline;
            }
        }

        /// <summary>
        /// Gets a collection of JavaScript blocks.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get
            {
                return m_FixedDocument.JavaScriptBlocks;
            }
        }

        /// <summary>
        /// Gets a collection of document attachments.
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get
            {
                return m_FixedDocument.FileAttachments;
            }
        }

        /// <summary>
        /// Gets or sets output intents.
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get
            {
                return m_FixedDocument.OutputIntents;
            }
            set
            {
                m_FixedDocument.OutputIntents = value;
            }
        }

        /// <summary>
        /// Gets a collection of page labeling ranges.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get
            {
                return m_FixedDocument.PageLabelingRanges;
            }
        }

        /// <summary>
        /// Gets or sets xmp metadata.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return m_FixedDocument.XmpMetadata;
            }
            set
            {
                m_FixedDocument.XmpMetadata = value;
            }
        }

        /// <summary>
        /// Gets or sets document open action. Action will be automatically performed when document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get
            {
                return m_FixedDocument.OpenAction;
            }
            set
            {
                m_FixedDocument.OpenAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document before close action. Action will be automatically performed before document is closed.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get
            {
                return m_FixedDocument.BeforeCloseAction;
            }
            set
            {
                m_FixedDocument.BeforeCloseAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document before save action.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get
            {
                return m_FixedDocument.BeforeSaveAction;
            }
            set
            {
                m_FixedDocument.BeforeSaveAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document after save action.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get
            {
                return m_FixedDocument.AfterSaveAction;
            }
            set
            {
                m_FixedDocument.AfterSaveAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document before print action.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get
            {
                return m_FixedDocument.BeforePrintAction;
            }
            set
            {
                m_FixedDocument.BeforePrintAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document after print action.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get
            {
                return m_FixedDocument.AfterPrintAction;
            }
            set
            {
                m_FixedDocument.AfterPrintAction = value;
            }
        }

        /// <summary>
        /// Gets or sets document information.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return m_FixedDocument.DocumentInformation;
            }
            set
            {
                m_FixedDocument.DocumentInformation = value;
            }
        }

        /// <summary>
        /// Gets or sets preferences for the viewer application.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get
            {
                return m_FixedDocument.ViewerPreferences;
            }
            set
            {
                m_FixedDocument.ViewerPreferences = value;
            }
        }

        /// <summary>
        /// Gets or sets document display mode.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                return m_FixedDocument.DisplayMode;
            }
            set
            {
                m_FixedDocument.DisplayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets page layout to be used when document is opened.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                return m_FixedDocument.PageLayout;
            }
            set
            {
                m_FixedDocument.PageLayout = value;
            }
        }

        /// <summary>
        /// Gets flow document headers and footers configuration.
        /// </summary>
        public PdfFlowDocumentHeadersFooters HeadersFooters
        {
            get
            {
                // Read each time a page gets headers and footers, so changes only affect pages
                // drawn after them.
                return m_HeadersFooters;
            }
        }

        /// <summary>
        /// Gets or sets a human-readable natural language for the document.
        /// </summary>
        public override string Language
        {
            get
            {
                // Stored on the fixed document, like the other forwarding properties.
                return m_FixedDocument.Language; 
            }
            set
            {
                m_FixedDocument.Language  = value;
            }
        }

        /// <summary>
        /// Gets or sets mark information dictionary containing information about the document’s conformance
        /// with Tagged PDF conventions.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get
            {
                return m_FixedDocument.MarkInformation;
            }
            set
            {
                m_FixedDocument.MarkInformation = value;
            }
        }

        /// <summary>
        /// Gets or sets structure tree containing the document’s structure hierarchy.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get
            {
                // Replacing the tree does not change ParentStructureElementForContent, which still
                // points at the element the constructor created when tagging is on.
                return m_FixedDocument.StructureTree;
            }
            set
            {
                m_FixedDocument.StructureTree = value;
            }
        }

        /// <summary>
        /// Adds new page or writes to existing page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        private void GetPage(int pageIndex)
        {
            // Ends true only when an existing writeable fixed page is reused. In that case no page
            // is created, PageCreated is not raised and no headers or footers are drawn here.
            bool pageFound = false;

            // Walk forward from pageIndex. Example: registered fixed pages F1 (non-writeable) at 0
            // and F2 (writeable) at 1, and GetPage(0): F1 is skipped and F2 is reused. If index 1
            // held an ordinary page instead, the loop would stop there and a new page would be
            // inserted at index 1.
            if (pageIndex < m_FixedDocument.Pages.Count)
            {
                while (pageIndex < m_FixedDocument.Pages.Count)
                {
                    if (!m_FlowPageContent.ContainsKey(m_FixedDocument.Pages[pageIndex]))
                    {
                        break;
                    }
                    else if (m_FlowPageContent[m_FixedDocument.Pages[pageIndex]].Writeable)
                    {
                        m_CurrentPage = m_FixedDocument.Pages[pageIndex];
                        pageFound = true;
                        break;
                    }
                    else
                    {
                        pageIndex++;
                    }
                }
            }

            // A reused fixed page counts as empty for the too-big check in RenderContent, even if
            // it already holds drawing.
            bContentDrawnOnPage = false;
            if (!pageFound)
            {
                // A created page gets fresh settings from the document's page defaults and takes
                // its size and rotation from them.
                m_PageDefaults = new PdfFlowPageDefaults(m_DocumentDefaults.PageDefaults);
                m_CurrentPage  = new PdfPage();
                // Inserting at pageIndex puts the page before the page found there, or at the end
                // when pageIndex equals the count.
                m_FixedDocument.Pages.Insert(pageIndex, m_CurrentPage);
                m_CurrentPage.Width = m_PageDefaults.Width;
                m_CurrentPage.Height = m_PageDefaults.Height;
                m_CurrentPage.Rotation = m_PageDefaults.Rotation;
            }

            if (m_DocumentDefaults.EnableAutomaticTagging)
            {
                // With tagging on, form fields and links are visited in structure order.
                m_CurrentPage.TabOrder = PdfPageTabOrder.Structure;
            }                        

            if (PageCreated != null && !pageFound)
            {
                // The cursor is set to the new page's top margin before the event. A handler that
                // calls GetAvailableSpace then measures this page, not the previous page's cursor.
                m_TopMargin = m_PageDefaults.Margins.Top;

                // Page values are remembered so that, after the handler runs, a value the handler
                // set directly on the page wins. Otherwise the page takes the value from
                // m_PageDefaults, which is passed in the event arguments and may have been changed
                // there.
                double width = m_CurrentPage.Width;
                double height = m_CurrentPage.Height;
                int rotation = m_CurrentPage.Rotation;

                PdfFlowPageCreatedEventArgs pageCreatedEventArgs = new PdfFlowPageCreatedEventArgs(m_CurrentPage, m_PageDefaults);

                PageCreated(this, pageCreatedEventArgs);

                // For example, if the handler sets the page width to 842 the check fails and 842
                // stays. If it leaves the width alone, the width is reread from m_PageDefaults.
                if (width == m_CurrentPage.Width)
                {
                    m_CurrentPage.Width = m_PageDefaults.Width;
                }
                if (height == m_CurrentPage.Height)
                {
                    m_CurrentPage.Height = m_PageDefaults.Height;
                }
                if (rotation == m_CurrentPage.Rotation)
                {
                    m_CurrentPage.Rotation = m_PageDefaults.Rotation;
                }
            }            

            // Read again after the event so a top margin changed by the handler applies. Headers
            // drawn next may move the cursor further down.
            m_TopMargin = m_PageDefaults.Margins.Top;
            bOnPageCloseExecuted = false;

            if (!pageFound)
            {
                // Only created pages get document headers and footers here; inserted fixed pages
                // get them when added, if enabled. m_CurrentPage must already be this page,
                // because the header and footer code draws on it and measures its width.
                HandleHeadersFootersForPage(m_CurrentPage, true, true);
            }

            indexOfLastPage = m_FixedDocument.Pages.IndexOf(m_CurrentPage);
        }

        /// <summary>
        /// Called when flow page content will be closed.
        /// </summary>
        private void PageContentClosing()
        {
            // The closed flag is set first. PageCompleted is raised before the page graphics are
            // compressed.
            bOnPageCloseExecuted = true;
            if (PageCompleted != null)
            {
                PdfFlowPageEventArgs pageEventArgs = new PdfFlowPageEventArgs(m_CurrentPage);
                PageCompleted(this, pageEventArgs);
            }
            m_CurrentPage.Graphics.Compress();
            // Records the closed page's position so content added after CloseCurrentPage resumes
            // after it.
            indexOfLastPage = m_FixedDocument.Pages.IndexOf(m_CurrentPage);
        }

        /// <summary>
        /// Handles headers footers for page.
        /// </summary>
        /// <param name="page">PDF page.</param>
        /// <param name="enableHeader">Specify if the document header is drawn on the page.</param>
        /// <param name="enableFooter">Specify if the document footer is drawn on the page.</param>
        private void HandleHeadersFootersForPage(PdfPage page, bool enableHeader, bool enableFooter)
        {
            // Uses the zero-based page index: index 0 is the first page, and odd indexes (page
            // numbers 2, 4 and so on) count as even pages. The page must be m_CurrentPage, since
            // margins, AvailableWidth and RenderContentShort all work on the current page.
            bool isFirstPage = m_FixedDocument.Pages.IndexOf(page) == 0;
            bool isEvenPage = m_FixedDocument.Pages.IndexOf(page) % 2 == 1;

            // With tagging on, footer drawing is wrapped in an Artifact marked-content sequence of
            // type Pagination and subtype Footer. The sequence is opened and closed even when
            // there is no footer.
            if (m_DocumentDefaults.EnableAutomaticTagging)
            {
                PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
                pdfCosDictionary[PdfNames.Type] = PdfNames.Pagination;
                pdfCosDictionary[PdfNames.Subtype] = PdfNames.Footer;
                page.Graphics.BeginMarkedContent("/Artifact", pdfCosDictionary);
            }

            var footer = m_HeadersFooters.GetFooter(isFirstPage, isEvenPage);
            if (enableFooter && footer != null)
            {
                // Side margins shrink by the footer's Extend values so the footer can be wider
                // than the body, and the bottom margin becomes the footer's own. Left and right
                // margins are restored afterwards.
                double oldBottomMargin = m_PageDefaults.Margins.Bottom;
                double oldLeftMargin = m_PageDefaults.Margins.Left;
                double oldRightMargin = m_PageDefaults.Margins.Right;

                m_PageDefaults.Margins.Bottom = footer.BottomMargin;
                m_PageDefaults.Margins.Left = oldLeftMargin - footer.ExtendLeft;
                m_PageDefaults.Margins.Right = oldRightMargin - footer.ExtendRight;

                // The footer is stacked upward from its bottom margin: the total height of its
                // items at the footer width fixes where the cursor starts. Example: a page 792
                // high, a footer bottom margin of 20 and items 30 high give a cursor of 742, so
                // the footer fills 742 to 772.
                double actualContentHeight = 0;
                for (int i = 0; i < footer.Content.Count; i++)
                {
                    actualContentHeight = actualContentHeight + footer.Content[i].GetContentHeight(AvailableWidth);
                }
                m_TopMargin = page.Height - footer.BottomMargin - actualContentHeight;
                // If the footer band (page height minus cursor, 50 in the example) is taller than
                // the page's bottom margin, the bottom margin is raised to it. Body content then
                // stops above the footer for the rest of this page.
                if (page.Height - m_TopMargin > oldBottomMargin)
                {
                    oldBottomMargin = page.Height - m_TopMargin;
                }

                for (int i = 0; i < footer.Content.Count; i++)
                {
                    // RenderContentShort makes a single layout pass with no page break, so footer
                    // items that do not fit are left out or drawn only in part.
                    RenderContentShort(footer.Content[i], false);
                }

                m_PageDefaults.Margins.Bottom = oldBottomMargin;
                m_PageDefaults.Margins.Left = oldLeftMargin;
                m_PageDefaults.Margins.Right = oldRightMargin;

                // The cursor goes back to the top margin, and a header below sets it again. The
                // footer is drawn first because this reset would otherwise throw away the cursor
                // position left by the header.
                m_TopMargin = m_PageDefaults.Margins.Top;
            }

            if (m_DocumentDefaults.EnableAutomaticTagging)
            {
                page.Graphics.EndMarkedContent();
            }

            // The header gets its own Artifact sequence with subtype Header, opened and closed
            // even when there is no header.
            if (m_DocumentDefaults.EnableAutomaticTagging)
            {
                PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
                pdfCosDictionary[PdfNames.Type] = PdfNames.Pagination;
                pdfCosDictionary[PdfNames.Subtype] = PdfNames.Header;
                page.Graphics.BeginMarkedContent("/Artifact", pdfCosDictionary);
            }

            // The header is drawn down from its own top margin with widened sides. The cursor is
            // left below it, but never above the page's top margin. Example: header top margin 20
            // and height 40 leave the cursor at 60, which is raised to 72 if the top margin is 72.
            // A header 70 high leaves it at 90.
            var header = m_HeadersFooters.GetHeader(isFirstPage, isEvenPage);
            if (enableHeader && header != null)
            {                
                m_TopMargin = header.TopMargin;

                double oldLeftMargin = m_PageDefaults.Margins.Left;
                double oldRightMargin = m_PageDefaults.Margins.Right;

                m_PageDefaults.Margins.Left = oldLeftMargin - header.ExtendLeft;
                m_PageDefaults.Margins.Right = oldRightMargin - header.ExtendRight;

                for (int i = 0; i < header.Content.Count; i++)
                {
                    RenderContentShort(header.Content[i], false);
                }

                m_PageDefaults.Margins.Left = oldLeftMargin;
                m_PageDefaults.Margins.Right = oldRightMargin;
                if (m_TopMargin < m_PageDefaults.Margins.Top)
                {
                    m_TopMargin = m_PageDefaults.Margins.Top;
                }
            }

            if (m_DocumentDefaults.EnableAutomaticTagging)
            {
                page.Graphics.EndMarkedContent();
            }
        }

        /// <summary>
        /// Handles content headings.
        /// </summary>
        /// <param name="headingContent">Heading content.</param>
        void HandleHeadings(PdfFlowHeadingContent headingContent)
        {
            int index = 0;
            bool foundSameLevel = false;
            bool foundParentLevel = false;
            // The new heading is already the last item of m_Headings, so the search starts one
            // before it. It walks back to the nearest earlier heading that is either an
            // auto-numbered heading of the same level or any heading of a lower level.
            index = m_Headings.Count - 2;
            for (; index >= 0; index--)
            {
                // A same-level heading without AutoNumber is passed over, so numbering continues
                // from the last numbered sibling unless a lower-level heading comes first.
                if (m_Headings[index].Level == headingContent.Level)
                {
                    if (m_Headings[index].AutoNumber)
                    {
                        foundSameLevel = true;
                        break;
                    }
                }
                if (m_Headings[index].Level < headingContent.Level)
                {
                    foundParentLevel = true;
                    break;
                }
            }
            // One counter per level, so a level 3 heading holds three numbers.
            headingContent.NumberingLevels = new int[headingContent.Level];
            if (foundParentLevel | foundSameLevel)
            {
                // The found heading's counters are copied. After a parent, the deeper levels start
                // at 1; after a sibling, the last counter goes up by one. Example: parent [2] and
                // a level 3 heading give [2,1,1]; sibling [1,1] and a level 2 heading give [1,2].
                Array.Copy(m_Headings[index].NumberingLevels, headingContent.NumberingLevels, m_Headings[index].NumberingLevels.Length);
                if (foundParentLevel)
                {
                    index = m_Headings[index].NumberingLevels.Length;
                    for (; index < headingContent.NumberingLevels.Length; index++)
                    {
                        headingContent.NumberingLevels[index] = 1;
                    }
                }
                else
                {
                    headingContent.NumberingLevels[headingContent.Level - 1]++;
                }
            }
            else
            {
                // No earlier parent or numbered sibling, so every level starts at 1; for example,
                // the first level 2 heading in a document gets [1,1].
                index = 0;
                for (; index < headingContent.NumberingLevels.Length; index++)
                {
                    headingContent.NumberingLevels[index] = 1;
                }
            }
            // The number text, NumberingText plus a space, goes into a new block built from the
            // heading's first block and inserted in front of it. The heading's first paragraph
            // must start with a text block. This changes the heading the caller added, before
            // RenderContent makes the copy it draws.
            PdfFormattedTextBlock formattedTextBlock = new PdfFormattedTextBlock(headingContent.FormattedContent.Paragraphs[0].Blocks[0] as PdfFormattedTextBlock);
            formattedTextBlock.Text = headingContent.NumberingText + " ";
            headingContent.FormattedContent.Paragraphs[0].Blocks.Insert(0, formattedTextBlock);
        }

        /// <summary>
        /// Generates document outline.
        /// </summary>
        /// <param name="tocSettings">Table of contents settings.</param>
        void HandleDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)
        {
            // Maps each heading placed in the outline to its item, so children can be added under
            // their parent's item.
            Dictionary<PdfFlowHeadingContent, PdfOutlineItem> dictionary = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();
            PdfOutlineItemCollection outlineItemCollection = null;
            for (int i = 0; i < m_Headings.Count; i++)
            {
                // A limit of 0 means all levels. A heading's ParentHead has a lower level and
                // comes earlier, so whenever a heading passes the limit its parent passed too and
                // is already in the map.
                if (m_Headings[i].Level <= tocSettings.MaxHeadingLevelForDocumentOutline ||
                        tocSettings.MaxHeadingLevelForDocumentOutline == 0)
                {
                    outlineItemCollection = m_FixedDocument.Outline;
                    PdfOutlineItem outlineItem = new PdfOutlineItem();
                    outlineItem.Title = m_Headings[i].ToString();
                    // The item points at the heading by name; RenderContent registered a named
                    // destination with that name when the heading was first drawn.
                    PdfNamedDestination namedDestination = new PdfNamedDestination();
                    namedDestination.Name = m_Headings[i].NamedDestinationName;
                    outlineItem.Destination = namedDestination;
                    if (m_Headings[i].ParentHead != null)
                    {
                        outlineItemCollection = dictionary[m_Headings[i].ParentHead].Items;
                    }
                    outlineItemCollection.Add(outlineItem);
                    dictionary[m_Headings[i]] = outlineItem;
                }
            }
            dictionary.Clear();
        }

        /// <summary>
        /// Generates table of contents.
        /// </summary>
        /// <param name="tocSettings">Table of contents settings.</param>
        private void HandleContentsPage(PdfFlowDocumentTOCSettings tocSettings)
        {
            // The cursor state is saved because the contents pages are produced out of band; the
            // open page, its settings and the cursor are restored at the end.
            PdfPage PdfPageOld = m_CurrentPage;
            PdfFlowPageDefaults oldPageDefaults = m_PageDefaults;
            double topMargin = m_TopMargin;
            bool isClosed = bOnPageCloseExecuted;

            if (m_Headings.Count > 0)
            {
                PdfStructureElement parentStructureElementForContent = tocSettings.ParentStructureElementForTableOfContents;
                if (parentStructureElementForContent == null)
                {
                    parentStructureElementForContent = m_ParentStructureElementForContent;
                }
                // First pass: lay the contents out on new pages at the end only to count how many
                // pages they need. Page numbers here are unshifted, and this pass builds no
                // structure and no links.
                int countPages = m_FixedDocument.Pages.Count;
                GetPage(m_FixedDocument.Pages.Count);
                PdfFormattedContent content = new PdfFormattedContent();
                for (int i = 0; i < m_Headings.Count; i++)
                {
                    if (m_Headings[i].Level <= tocSettings.MaxHeadingLevelForContentsPage ||
                            tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        PdfFormattedTextBlock formattedTextBlock = new PdfFormattedTextBlock(m_Headings[i].FormattedContent.ToString(),
                                                                        tocSettings.ContentsTextFont);
                        formattedTextBlock.TextColor = tocSettings.ContentsTextColor;
                        string text = string.Format("{0}", m_FixedDocument.Pages.IndexOf(m_Headings[i].Page) + 1);
                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_Headings[i].Page))
                            {
                                text = tocSettings.ContentsPageNumbers[m_Headings[i].Page];
                            }
                        }
                        PdfFormattedTextBlockRightAligned pdfFormattedTextBlockRightAligned = new PdfFormattedTextBlockRightAligned(text, tocSettings.ContentsTextFont);
                        pdfFormattedTextBlockRightAligned.TextColor = tocSettings.ContentsTextColor;
                        pdfFormattedTextBlockRightAligned.Filler = tocSettings.ContentsEntryFiller;
                        PdfFormattedParagraph item = new PdfFormattedParagraph();
                        item.Blocks.Add(formattedTextBlock);
                        item.Blocks.Add(pdfFormattedTextBlockRightAligned);
                        item.LeftIndentation = (m_Headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        item.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        item.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;
                        content.Paragraphs.Add(item);
                    }
                }
                // The title's destination name is taken off for the measuring pass and put back
                // before the final render, so only the final title uses it.
                string contentsTitleDestinationName = null;
                if (tocSettings.ContentsTitle != null)
                {
                    contentsTitleDestinationName = tocSettings.ContentsTitle.DestinationName;
                    tocSettings.ContentsTitle.DestinationName = null;
                    RenderContent(tocSettings.ContentsTitle, false);
                }
                PdfFlowTextContent pdfFlowTextContent = new PdfFlowTextContent(content);
                RenderContent(pdfFlowTextContent, false);
                PageContentClosing();
                // Count the contents pages, then remove them, which returns the page list to its
                // earlier length. Example: 5 pages and contents needing 2 pages give tempPageCount
                // 2 and 5 pages again.
                int tempPageCount = m_FixedDocument.Pages.Count - countPages;
                while (countPages < m_FixedDocument.Pages.Count)
                {
                    m_FixedDocument.Pages.RemoveAt(countPages);
                }
                // A position that is negative or past the last page puts the contents at the end.
                int contentsPageIndex = tocSettings.ContentsPagePosition;
                if (tocSettings.ContentsPagePosition < 0 || tocSettings.ContentsPagePosition >= m_FixedDocument.Pages.Count)
                {
                    contentsPageIndex = m_FixedDocument.Pages.Count;
                }
                // Second pass: GetPage inserts the first contents page at the chosen index, which
                // shifts later pages by one before the numbers below are computed.
                GetPage(contentsPageIndex);
                // Root of the tagged contents list, kept on the stack with level 0. The pop loop
                // always leaves one item, so the root is never popped.
                PdfStructureElement tocElement = new PdfStructureElement("TOC");
                Stack<PdfStructureElement> stack = new Stack<PdfStructureElement>();
                stack.Push(tocElement);
                Stack<int> stackLevels = new Stack<int>();
                stackLevels.Push(0);
                content = new PdfFormattedContent();
                for (int i = 0; i < m_Headings.Count; i++)
                {
                    if (!(m_Headings[i].Level > tocSettings.MaxHeadingLevelForContentsPage) ||
                        tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        PdfStructureElement linkElement = null;
                        if (m_DocumentDefaults.EnableAutomaticTagging)
                        {
                            // Tagging keeps one "TOC" element per opened heading on the stack,
                            // with that heading's level. Elements opened at this level or deeper
                            // are popped, so the entry lands in its ancestor's list.
                            while (stack.Count > 1 && stackLevels.Peek() >= m_Headings[i].Level)
                            {
                                stack.Pop();
                                stackLevels.Pop();
                            }
                            PdfStructureElement parentTocElement = stack.Peek();
                            PdfStructureElement tocItemElement = new PdfStructureElement("TOCI");
                            parentTocElement.AppendChild(tocItemElement);
                            PdfStructureElement paragraphElement = new PdfStructureElement("P");
                            tocItemElement.AppendChild(paragraphElement);
                            PdfStructureElement referenceElement = new PdfStructureElement("Reference");
                            paragraphElement.AppendChild(referenceElement);
                            linkElement = new PdfStructureElement("Link");
                            referenceElement.AppendChild(linkElement);
                            // An entry followed by a deeper heading gets its own nested TOC
                            // element, pushed with the entry's level, so the next entries nest
                            // inside it.
                            if (i + 1 < m_Headings.Count)
                            {
                                if (m_Headings[i + 1].Level > m_Headings[i].Level)
                                {
                                    PdfStructureElement childTocElement = new PdfStructureElement("TOC");
                                    stack.Push(childTocElement);
                                    stackLevels.Push(m_Headings[i].Level);
                                    tocItemElement.AppendChild(childTocElement);
                                }
                            }
                        }
                        // Both blocks of an entry go to the heading's named destination and share
                        // one Link structure element, which is null when tagging is off.
                        PdfNamedDestination pdfNamedDestination = new PdfNamedDestination();
                        pdfNamedDestination.Name = m_Headings[i].NamedDestinationName;
                        PdfGoToAction pdfGoToAction = new PdfGoToAction();
                        pdfGoToAction.Destination = pdfNamedDestination;
                        PdfFormattedTextBlock entryTextBlock = new PdfFormattedTextBlock(m_Headings[i].FormattedContent.ToString(),
                                                                                                tocSettings.ContentsTextFont);
                        entryTextBlock.TextColor = tocSettings.ContentsTextColor;
                        entryTextBlock.Action = pdfGoToAction;
                        entryTextBlock.StructureElement = linkElement;
                        // Only the first contents page is in the list so far, so a heading after
                        // it already sits one index further on, and adding tempPageCount gives its
                        // final 1-based number. Example: 5 pages, contents at index 1,
                        // tempPageCount 2. A heading first at index 3 is now at 4 and shows 6,
                        // matching its final index 5. Headings before index 1 show their index
                        // plus one.
                        int pageNumber = m_FixedDocument.Pages.IndexOf(m_Headings[i].Page);
                        if (pageNumber > contentsPageIndex)
                        {
                            pageNumber += tempPageCount;
                        }
                        else
                        {
                            pageNumber++;
                        }
                        string text = string.Format("{0}", pageNumber);
                        // A custom label for the heading's page replaces the computed number.
                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_Headings[i].Page))
                            {
                                text = tocSettings.ContentsPageNumbers[m_Headings[i].Page];
                            }
                        }
                        PdfFormattedTextBlockRightAligned pdfFormattedTextBlockRightAligned = new PdfFormattedTextBlockRightAligned(text, tocSettings.ContentsTextFont);
                        pdfFormattedTextBlockRightAligned.TextColor = tocSettings.ContentsTextColor;
                        pdfFormattedTextBlockRightAligned.Filler = tocSettings.ContentsEntryFiller;
                        pdfFormattedTextBlockRightAligned.Action = pdfGoToAction;
                        pdfFormattedTextBlockRightAligned.StructureElement = linkElement;
                        PdfFormattedParagraph item = new PdfFormattedParagraph();
                        item.Blocks.Add(entryTextBlock);
                        item.Blocks.Add(pdfFormattedTextBlockRightAligned);
                        item.LeftIndentation = (m_Headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        item.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        item.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;
                        content.Paragraphs.Add(item);
                    }
                }
                if (tocSettings.ContentsTitle != null)
                {
                    // With tagging on, the title's structure is built under the contents parent
                    // element before it is rendered, because the render call itself builds no
                    // structure.
                    if (m_DocumentDefaults.EnableAutomaticTagging)
                    {
                        tocSettings.ContentsTitle.BuildStructure(parentStructureElementForContent);
                        tocSettings.ContentsTitle.GetContentHeight(999999.0, true);
                    }
                    tocSettings.ContentsTitle.DestinationName = contentsTitleDestinationName;
                    RenderContent(tocSettings.ContentsTitle, false);
                }
                if (m_DocumentDefaults.EnableAutomaticTagging)
                {
                    // Appended after the title's structure, so the TOC list follows the title in
                    // the tree.
                    parentStructureElementForContent.AppendChild(tocElement);
                }
                pdfFlowTextContent = new PdfFlowTextContent(content);
                RenderContent(pdfFlowTextContent, false);
                PageContentClosing();
            }

            // Restore the saved state so later AddContent continues on the page and at the cursor
            // it had before. indexOfLastPage is left pointing at the last contents page.
            m_CurrentPage = PdfPageOld;
            m_PageDefaults = oldPageDefaults;
            m_TopMargin = topMargin;
            bOnPageCloseExecuted = isClosed;
        }

        /// <summary>
        /// Gets available space in the current page.
        /// </summary>
        /// <returns><see cref="PdfSize"/>.</returns>
        public PdfSize GetAvailableSpace()
        {
            // With no open page, the size comes from the document's page defaults. For example,
            // 612 by 792 with 36-point margins gives 540 by 720. With an open page, it is the room
            // left below the cursor.
            if (m_CurrentPage == null)
            {
                return new PdfSize(m_DocumentDefaults.PageDefaults.Width - m_DocumentDefaults.PageDefaults.Margins.Left - m_DocumentDefaults.PageDefaults.Margins.Right,
                                 m_DocumentDefaults.PageDefaults.Height - m_DocumentDefaults.PageDefaults.Margins.Top - m_DocumentDefaults.PageDefaults.Margins.Bottom);
            }
            else
            {
                return new PdfSize(AvailableWidth, AvailableHeight);
            }
        }

        /// <summary>
        /// Adds vertical space in the pdf document.
        /// </summary>
        /// <param name="height">Space height.</param>
        public void AddSpace(double height)
        {
            // Moves the cursor down without checking room. If no height is left, the next
            // RenderContent gets -1: it starts a new page if something was drawn here and throws
            // otherwise. With no page open the value is lost, because GetPage resets the cursor to
            // the top margin.
            m_TopMargin = m_TopMargin + height;
        }

        /// <summary>
        /// Adds content to flow document.
        /// </summary>
        /// <param name="flowContent">PDF flow content.</param>
        public void AddContent(PdfFlowContent flowContent)
        {
            // Structure is built for added content only when automatic tagging is on; internal
            // calls for titles, headers and contents pass false.
            RenderContent(flowContent, m_DocumentDefaults.EnableAutomaticTagging);
        }

        /// <summary>
        /// Initiates an internal rendering process.
        /// </summary>
        /// <param name="flowContent">The pdf flow content.</param>
        /// <param name="buildStructure">Determines if the structure elements of the content should be built.</param>
        void RenderContent(PdfFlowContent flowContent, bool buildStructure)
        {
            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }
            // Kept as the caller's heading object. This is the one recorded in m_Headings and
            // given its page, while a copy is laid out and drawn.
            PdfFlowHeadingContent pdfFlowHeadingContentOld = flowContent as PdfFlowHeadingContent;
            // A PdfFlowPageContent brings a finished page that is inserted, not laid out. It goes
            // right after the last page touched; for example, with indexOfLastPage 2 it goes to
            // index 3. The next page break then continues on it if it is writeable, or skips past
            // it.
            if (flowContent is PdfFlowPageContent)
            {
                PdfFlowPageContent pdfFlowPageContent = (PdfFlowPageContent)flowContent;
                if (m_FixedDocument.Pages.Count == 0)
                {
                    m_FixedDocument.Pages.Add(pdfFlowPageContent.Page);
                }
                else
                {
                    m_FixedDocument.Pages.Insert(indexOfLastPage + 1, pdfFlowPageContent.Page);
                }
                // Raised with null page defaults, since inserted pages are not sized from them.
                if (PageCreated != null)
                {
                    PdfFlowPageCreatedEventArgs pageCreatedEventArgs = new PdfFlowPageCreatedEventArgs(pdfFlowPageContent.Page, null);
                    PageCreated(this, pageCreatedEventArgs);
                }
                if (pdfFlowPageContent.EnableFlowDocumentHeader || pdfFlowPageContent.EnableFlowDocumentFooter)
                {
                    // Drawing headers and footers reads m_CurrentPage for its width and graphics.
                    // The fixed page is made current for that call only. An open page keeps its
                    // cursor and bottom margin; a writeable fixed page opened next keeps the footer's.
                    PdfPage oldCurrentPage = m_CurrentPage;
                    double oldTopMargin = m_TopMargin;
                    double oldBottomMargin = m_PageDefaults.Margins.Bottom;
                    m_CurrentPage = pdfFlowPageContent.Page;
                    HandleHeadersFootersForPage(pdfFlowPageContent.Page, pdfFlowPageContent.EnableFlowDocumentHeader, pdfFlowPageContent.EnableFlowDocumentFooter);
                    m_CurrentPage = oldCurrentPage;
                    if (oldCurrentPage != null)
                    {
                        m_TopMargin = oldTopMargin;
                        m_PageDefaults.Margins.Bottom = oldBottomMargin;
                    }
                }
                // Registering the page lets GetPage decide later whether flow may write on it.
                m_FlowPageContent[pdfFlowPageContent.Page] = pdfFlowPageContent;
                indexOfLastPage = m_FixedDocument.Pages.IndexOf(pdfFlowPageContent.Page);
                // With no open page, a writeable inserted page becomes current: GetPage finds it
                // at that index and reuses it. Otherwise flow stays on the open page.
                if (m_CurrentPage == null)
                {
                    if (pdfFlowPageContent.Writeable)
                    {
                        GetPage(indexOfLastPage);
                    }
                }
            }
            else
            {
                // No open page: open one at the end, or right after indexOfLastPage when that is a
                // valid index above 0. Example: after CloseCurrentPage on index 2 of 5 pages, the
                // next content goes to index 3, reusing a writeable fixed page there or inserting
                // a new page.
                if (m_CurrentPage == null)
                {
                    int pageIndex = m_FixedDocument.Pages.Count;
                    if (indexOfLastPage > 0 && indexOfLastPage < m_FixedDocument.Pages.Count)
                    {
                        pageIndex = indexOfLastPage + 1;
                    }
                    GetPage(pageIndex);
                }
                if (pdfFlowHeadingContentOld != null)
                {
                    // The parent is the nearest earlier heading with a lower level; for levels 1,
                    // 2, 2, 3, the level 3 heading's parent is the second level 2.
                    for (int i = m_Headings.Count - 1; i >= 0; i--)
                    {
                        if (m_Headings[i].Level < pdfFlowHeadingContentOld.Level)
                        {
                            pdfFlowHeadingContentOld.ParentHead = m_Headings[i];
                            break;
                        }
                    }
                    m_Headings.Add(pdfFlowHeadingContentOld);
                    // Names follow the heading's 1-based position (HC1 for the first), so they are
                    // distinct within the document. Outline and contents entries link to them.
                    pdfFlowHeadingContentOld.NamedDestinationName = "HC" + m_Headings.Count.ToString();
                    if (pdfFlowHeadingContentOld.AutoNumber)
                    {
                        HandleHeadings(pdfFlowHeadingContentOld);
                    }
                    // Layout and drawing use a copy, while the original in m_Headings keeps its
                    // page and name for the outline and contents page.
                    flowContent = new PdfFlowHeadingContent(pdfFlowHeadingContentOld);
                }
                if (buildStructure)
                {
                    flowContent.BuildStructure(m_ParentStructureElementForContent);
                }

                bool headingProcessed = false;
                int flowContentLayoutInfo = 0;
                double layoutHeight = 0;
                // Filled by PerformLayout and reused by PerformDrawing and the draw events: index
                // 0 is the content bounds, 1 the inner bounds and 2 the outer bounds.
                PdfVisualRectangle[] boundsBox = { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
                // Called once; the loop then calls PerformLayout once for each page the content
                // spans.
                flowContent.PrepareLayout();
                do
                {
                    // The returned code drives the loop. 1 means the content finished on this
                    // page, 0 that part was laid out here and the rest goes to the next page, and
                    // -1 that nothing fits. No height left counts as -1.
                    if (AvailableHeight > 0)
                    {
                        flowContentLayoutInfo = flowContent.PerformLayout(m_PageDefaults.Margins.Left, m_TopMargin, AvailableWidth, AvailableHeight, boundsBox, ref layoutHeight);
                    }
                    else
                    {
                        flowContentLayoutInfo = -1;
                    }
                    if (flowContentLayoutInfo == 0 || flowContentLayoutInfo == 1) //pdf flow content layout can be performed
                    {
                        // The destination is made on the first pass that actually lays something
                        // out. It therefore points at the page and cursor where the heading
                        // starts, never at a page it did not fit on.
                        if (!headingProcessed && pdfFlowHeadingContentOld != null) //create named destination for heading
                        {
                            headingProcessed = true;
                            pdfFlowHeadingContentOld.Page = m_CurrentPage;
                            PdfPageDirectDestination directDestination = new PdfPageDirectDestination();
                            directDestination.Page = m_CurrentPage;
                            directDestination.ZoomMode = PdfDestinationZoomMode.XYZ;
                            directDestination.Left = 0;
                            directDestination.Top = m_TopMargin;
                            directDestination.Zoom = 0;
                            PdfNamedDestination namedDestination = new PdfNamedDestination();
                            namedDestination.Name = pdfFlowHeadingContentOld.NamedDestinationName;
                            namedDestination.Destination = directDestination;
                            m_FixedDocument.NamedDestinations.Add(namedDestination); 
                        }
                        if (BeforeContentDraw != null)
                        {
                            PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_CurrentPage, flowContent);
                            eventArgs.ContentBounds = new PdfVisualRectangle(boundsBox[0]);
                            eventArgs.ContentInnerBounds = new PdfVisualRectangle(boundsBox[1]);
                            eventArgs.ContentOuterBounds = new PdfVisualRectangle(boundsBox[2]);
                            BeforeContentDraw(this, eventArgs);
                        }
                        flowContent.PerformDrawing(m_CurrentPage.Graphics, m_PageDefaults.Margins.Left, m_TopMargin, AvailableWidth, AvailableHeight, boundsBox);
                        bContentDrawnOnPage = true;
                        if (AfterContentDraw != null)
                        {
                            PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_CurrentPage, flowContent);
                            eventArgs.ContentBounds = boundsBox[0];
                            eventArgs.ContentInnerBounds = boundsBox[1];
                            eventArgs.ContentOuterBounds = boundsBox[2];
                            AfterContentDraw(this, eventArgs);
                        }
                        // The cursor moves below what was just drawn, by the height PerformLayout
                        // reported.
                        m_TopMargin = m_TopMargin + layoutHeight;
                    }
                    // On a page with nothing drawn yet, -1 means the content does not fit even on
                    // an empty page, so it throws rather than add empty pages forever. Example:
                    // content needing 900 points where 720 are available.
                    if (flowContentLayoutInfo == -1 && !bContentDrawnOnPage)
                    {
                        throw new PdfInvalidFlowLayoutException("Flow content layout cannot be performed because it cannot be fitted in the available space.");
                    }
                    // A partial fit and a failed fit both close the page and continue on the next
                    // one. There GetPage reuses a writeable fixed page, skips non-writeable ones,
                    // or inserts a new page.
                    if ((flowContentLayoutInfo == -1 || flowContentLayoutInfo == 0))
                    {
                        PageContentClosing();
                        GetPage(m_FixedDocument.Pages.IndexOf(m_CurrentPage) + 1);
                    }
                }
                while (flowContentLayoutInfo != 1);
            }
        }

        /// <summary>
        /// Renders the nested pdf flow content to the flow document.
        /// </summary>
        /// <param name="flowContent">Content to be rendered in the flow document.</param>
        /// <param name="buildStructure">Determines if the structure elements of the content should be built.</param>
        void RenderContentShort(PdfFlowContent flowContent, bool buildStructure)
        {
            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }
            if (buildStructure)
            {
                flowContent.BuildStructure(m_ParentStructureElementForContent);
            }
            // Starts at -1, so nothing is drawn when no height is left. Unlike RenderContent, this
            // makes one pass only: no page break, no exception, no named destination, and
            // bContentDrawnOnPage is not touched.
            int flowContentLayoutInfo = -1;
            double layoutHeight = 0;
            PdfVisualRectangle[] boundsBox = { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
            flowContent.PrepareLayout();
            if (AvailableHeight > 0)
            {
                flowContentLayoutInfo = flowContent.PerformLayout(m_PageDefaults.Margins.Left, m_TopMargin, AvailableWidth, AvailableHeight, boundsBox, ref layoutHeight);
            }
            if (flowContentLayoutInfo == 0 || flowContentLayoutInfo == 1) //pdf flow content layout can be performed
            {
                if (BeforeContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_CurrentPage, flowContent);
                    eventArgs.ContentBounds = new PdfVisualRectangle(boundsBox[0]);
                    eventArgs.ContentInnerBounds = new PdfVisualRectangle(boundsBox[1]);
                    eventArgs.ContentOuterBounds = new PdfVisualRectangle(boundsBox[2]);
                    BeforeContentDraw(this, eventArgs);
                }
                flowContent.PerformDrawing(m_CurrentPage.Graphics, m_PageDefaults.Margins.Left, m_TopMargin, AvailableWidth, AvailableHeight, boundsBox);
                if (AfterContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_CurrentPage, flowContent);
                    eventArgs.ContentBounds = boundsBox[0];
                    eventArgs.ContentInnerBounds = boundsBox[1];
                    eventArgs.ContentOuterBounds = boundsBox[2];
                    AfterContentDraw(this, eventArgs);
                }
                m_TopMargin = m_TopMargin + layoutHeight;
            }
        }

        /// <summary>
        /// Closes the current page.
        /// </summary>
        public void CloseCurrentPage()
        {
            // Closes the page unless it is already closed, then drops it, so the next content
            // opens a page right after this one (see RenderContent).
            if (!bOnPageCloseExecuted && m_CurrentPage != null)
            {
                PageContentClosing();
            }
            if (m_CurrentPage != null)
            {
                indexOfLastPage = m_FixedDocument.Pages.IndexOf(m_CurrentPage);
            }
            m_CurrentPage = null;
        }

        /// <summary>
        /// Starts new page.
        /// </summary>
        public void StartNewPage()
        {
            // Closes the open page if it is still open, then appends a page at the end. GetPage
            // with the page count never reuses a page, so it always creates one, raises
            // PageCreated and draws headers and footers.
            if (!bOnPageCloseExecuted)
            {
                if (m_CurrentPage != null)
                {
                    PageContentClosing();
                }
            }
            GetPage(m_FixedDocument.Pages.Count);
        }

        /// <summary>
        /// Gets PDF document.
        /// </summary>
        /// <returns><see cref="PdfFixedDocument"/>.</returns>
        public PdfFixedDocument GetFixedDocument()
        {
            // Returns the document the flow pages are written into.
            return m_FixedDocument;
        }

        /// <summary>
        /// Generates table of contents.
        /// </summary>
        public void GenerateTableOfContents()
        {
            GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
        }

        /// <summary>
        /// Generates table of contents.
        /// </summary>
        /// <param name="tocSettings">Table of contents settings.</param>
        /// <exception cref="ArgumentNullException">tocSettings cannot be null.</exception>
        public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)
        {            
            // Only headings added so far are read, so call this after the last heading. The
            // outline is built before the contents page.
            if (tocSettings == null)
            {
                throw new ArgumentNullException("tocSettings");
            }
            if (tocSettings.GenerateDocumentOutline)
            {
                HandleDocumentOutline(tocSettings);
			}
            if (tocSettings.GenerateContentsPage)
            {
                HandleContentsPage(tocSettings);
            }
        }      

        /// <summary>
        /// Saves the document to given stream.
        /// </summary>
        /// <param name="stream">The stream to save the document to.</param>
        /// <param name="securityHandler">The security handler.</param>
        /// <param name="enableObjectCompression">Determines if compression of objects should be performed.</param>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {  
            // An open page is closed first so PageCompleted runs and its graphics are compressed.
            // The page stays current, and the closed flag stops a second Save from closing it
            // again.
            if (!bOnPageCloseExecuted && m_CurrentPage != null)
            {
                PageContentClosing();
            }
            m_FixedDocument.Save(stream, securityHandler, enableObjectCompression);
            
        }
    }
}
