using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Destinations;
using MivaFen.Actions;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a flow document that can be dynamically generated and represent 
    /// the result as a fixed document (PdfFixedDocument).
    /// </summary>
    public class PdfFlowDocument : PdfDocument
    {
        PdfFixedDocument m_fixedDocument; //create changeable document
        PdfStructureElement m_flowStructRoot = null; //used if tagged document feature is on
        PdfFlowDocumentDefaults m_documentDefaults;
        PdfFlowPageDefaults m_currentPageFlowDefaults;

        Dictionary<PdfPage, PdfFlowPageContent> m_flowPagesCache; //map page to flow content

        //stuff for processing content flow
        PdfPage m_currentPage; //flowcursor
        int m_implicitPageIndex; //Index of implicit page if currentpage is null (cursor backup)
        bool m_flowStarted; //content was drawn on current page
        double m_spaceOccupiedHeight;
        List<PdfFlowHeadingContent> m_headingContentList; //used for document outlines and contents
        //flow initial events
        EventHandler<PdfFlowPageCreatedEventArgs> m_pageCreatedEvent = null;
        EventHandler<PdfFlowPageEventArgs> m_pageCompletedEvent = null;
        //flow drawing events
        EventHandler<PdfFlowContentDrawEventArgs> m_beforeContentDrawEvent;
        EventHandler<PdfFlowContentDrawEventArgs> m_afterContentDrawEvent;
        //current page was completed (page completed event raised)
        bool m_pageCompleted = false;
        PdfFlowDocumentHeadersFooters m_headersFooters;

        /// <summary>
        /// Initializes a new instance of PdfFlowDocument class.
        /// </summary>
        public PdfFlowDocument() : this(new PdfFlowDocumentDefaults()) { }

        /// <summary>
        /// Initializes a new instance of PdfFlowDocument class.
        /// </summary>
        /// <param name="documentDefaults">PdfFlowDocumentDefaults instance to automate some PdfFlowDocument features.</param>
        public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
        {
            if (documentDefaults == null)
            {
                throw new ArgumentNullException("documentDefaults");
            }

            m_documentDefaults = documentDefaults;
            m_fixedDocument = new PdfFixedDocument();

            //new PDF DOM as type of flow document
            if (documentDefaults.EnableAutomaticTagging)
            {
                // Tagging builds the tree Root → Div. All flow content is attached under the Div
                // unless ParentStructureElementForContent replaces it.
                m_fixedDocument.MarkInformation = new PdfMarkInformation();
                m_fixedDocument.MarkInformation.IsTaggedPdf = true;
                m_fixedDocument.StructureTree = new PdfStructureTree();
                m_fixedDocument.StructureTree.StructureElements = new PdfStructureElement("Root"); //Document structure root element (not to be confused with structure tree root).
                m_flowStructRoot = new PdfStructureElement("Div"); //Base container to store all flow structure content elements.
                ((PdfStructureElement)m_fixedDocument.StructureTree.StructureElements).Children = m_flowStructRoot;
            }

            //create default page flow defaults, and designate it as current page flow defaults
            m_currentPageFlowDefaults = new PdfFlowPageDefaults(documentDefaults.PageDefaults);
            m_headingContentList = new List<PdfFlowHeadingContent>();
            m_headersFooters = new PdfFlowDocumentHeadersFooters();
            m_flowPagesCache = new Dictionary<PdfPage, PdfFlowPageContent>();

            // Index 0 with no current page makes the first content go to the end of the document,
            // which is page 0 when the document is empty.
            m_implicitPageIndex = 0;
        }

        /// <summary>
        /// Gets or sets structure element of flow content when automatic tagging is enabled.
        /// Automatic tagging is controlled via PdfFlowDocumentDefaults class.
        /// </summary>
        public PdfStructureElement ParentStructureElementForContent
        {
            get
            {
                return m_flowStructRoot;
            }
            set
            {
                // Null is rejected because tagged content and the contents page fall back to this
                // element as their parent.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                m_flowStructRoot = value;
            }
        }

        /// <summary>
        /// Event occurs when new page is created enabling ability to change default
        /// settings for current page (defined in the flow page defaults class) and 
        /// filling event arguments with appropriate PdfFlowPageDefaults values.
        /// </summary>
        public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated
        {
            add { m_pageCreatedEvent = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Combine(m_pageCreatedEvent, value); }
            remove { m_pageCreatedEvent = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Remove(m_pageCreatedEvent, value); }
        }

        /// <summary>
        /// Event occurs when PDF page with all flow content is created.
        /// </summary>
        public event EventHandler<PdfFlowPageEventArgs> PageCompleted
        {
            add { m_pageCompletedEvent = (EventHandler<PdfFlowPageEventArgs>)Delegate.Combine(m_pageCompletedEvent, value); }
            remove { m_pageCompletedEvent = (EventHandler<PdfFlowPageEventArgs>)Delegate.Remove(m_pageCompletedEvent, value); }
        }

        /// <summary>
        /// Event occurs before content is drawn on flow document page allowing to change
        /// the way content is drawn on the page. Setting ContentBounds property of event 
        /// arguments to the rectangle equal or smaller then current content bounds, content 
        /// can be forced to have desired bounds.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
        {
            add { m_beforeContentDrawEvent = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(m_beforeContentDrawEvent, value); }
            remove { m_beforeContentDrawEvent = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(m_beforeContentDrawEvent, value); }
        }

        /// <summary>
        /// Event occurs after content is drawn on flow document page while having the ability 
        /// to draw another content above the original one, using event sender (flow document) 
        /// and event argument properties (PdfContentDrawEventArgs Page property) to access 
        /// various PdfGraphics class members as a DrawText and DrawPath methods for example.
        /// </summary>
        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
        {
            add { m_afterContentDrawEvent = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(m_afterContentDrawEvent, value); }
            remove { m_afterContentDrawEvent = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(m_afterContentDrawEvent, value); }
        }

        /// <summary>
        /// Gets or sets the mandatory document version.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get { return m_fixedDocument.PdfVersion; }
            set { m_fixedDocument.PdfVersion = value; }
        }

        /// <summary>
        /// Gets or sets the extension to the PDF version.
        /// </summary>
        public PdfVersionExtension VersionExtension
        {
            get { return m_fixedDocument.VersionExtension; }
            set { m_fixedDocument.VersionExtension = value; }
        }

        /// <summary>
        /// An optional outline item collection can provide a visual table of viewer navigation.
        /// Each item in the document's outline item collection is the start of a simple, linear list.
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get { return m_fixedDocument.Outline; }
        }

        /// <summary>
        /// The optional - for form entries program executed in JavaScript interpreter 
        /// included within any modern PDF viewer.
        /// </summary>
        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get { return m_fixedDocument.JavaScriptBlocks; }
        }

        /// <summary>
        /// Gets or sets a collection of document embedded files. All the files in this 
        /// collection are to be included in the embedded files name tree.
        /// Files specified in file attachments collection are not viewable to 
        /// end user, and are meant to be blind container of document meta data.
        /// For visible to the end user attachments one need to use the appropriate
        /// pdf annotation and such as file attachment annotation,
        /// </summary>
        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get { return m_fixedDocument.FileAttachments; }
        }

        /// <summary>
        /// Gets or sets a collection of output intents describe the nature of the document's intended output
        /// or destination. One intent be defined independently of any other,
        /// or the individual intents can be aggregated to describe a single destination. 
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return m_fixedDocument.OutputIntents; }
            set { m_fixedDocument.OutputIntents = value; }
        }

        /// <summary>
        /// Gets or sets a collection of page labeling ranges are intended for display to the 
        /// end user. These labels serve as a way of logically identifying the page.
        /// </summary>
        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get { return m_fixedDocument.PageLabelingRanges; }
        }


        /// <summary>
        /// Gets or sets XMP meta data object providing the way to extend and customize the 
        /// properties dictionary with information specific to particular document domains.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return m_fixedDocument.XmpMetadata; }
            set { m_fixedDocument.XmpMetadata = value; }
        }

        /// <summary>
        /// Gets or sets the document's open action that specifies a destination to be displayed or an 
        /// action to be performed when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return m_fixedDocument.OpenAction; }
            set { m_fixedDocument.OpenAction = value; }
        }

        /// <summary>
        /// Gets or sets the document's before close action that specifies JavaScript script to be executed 
        /// before closing document.
        /// </summary>
        public PdfJavaScriptAction BeforeCloseAction
        {
            get { return m_fixedDocument.BeforeCloseAction; }
            set { m_fixedDocument.BeforeCloseAction = value; }
        }

        /// <summary>
        /// Gets or sets the document's before save action that specifies JavaScript script to be executed 
        /// before saving document.
        /// </summary>
        public PdfJavaScriptAction BeforeSaveAction
        {
            get { return m_fixedDocument.BeforeSaveAction; }
            set { m_fixedDocument.BeforeSaveAction = value; }
        }

        /// <summary>
        /// Gets or sets the document's after save action that specifies JavaScript script to be executed 
        /// after saving document.
        /// </summary>
        public PdfJavaScriptAction AfterSaveAction
        {
            get { return m_fixedDocument.AfterSaveAction; }
            set { m_fixedDocument.AfterSaveAction = value; }
        }

        /// <summary>
        /// Gets or sets the document's before print action that specifies JavaScript script to be executed 
        /// before printing document.
        /// </summary>
        public PdfJavaScriptAction BeforePrintAction
        {
            get { return m_fixedDocument.BeforePrintAction; }
            set { m_fixedDocument.BeforePrintAction = value; }
        }

        /// <summary>
        /// Gets or sets the document's after print action that specifies JavaScript script to be executed 
        /// after printing document.
        /// </summary>
        public PdfJavaScriptAction AfterPrintAction
        {
            get { return m_fixedDocument.AfterPrintAction; }
            set { m_fixedDocument.AfterPrintAction = value; }
        }

        /// <summary>
        /// Gets or sets the optional document information dictionary. This dictionary provides an 
        /// extensible facility for associating information with a document as a whole, 
        /// such as the document title and author.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get { return m_fixedDocument.DocumentInformation; }
            set { m_fixedDocument.DocumentInformation = value; }
        }

        /// <summary>
        /// Gets or sets the optional viewer preferences dictionary. It extends and customizes the 
        /// catalog dictionary with information that controls the way the document is presented on the screen.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return m_fixedDocument.ViewerPreferences; }
            set { m_fixedDocument.ViewerPreferences = value; }
        }

        /// <summary>
        /// Gets or sets the optional document mode subject of effect when the document is opened.
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get { return m_fixedDocument.DisplayMode; }
            set { m_fixedDocument.DisplayMode = value; }
        }

        /// <summary>
        /// Gets or sets the optional document's page layout when the document is opened.
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get { return m_fixedDocument.PageLayout; }
            set { m_fixedDocument.PageLayout = value; }
        }

        /// <summary>
        /// Gets document headers and footers.
        /// </summary>
        public PdfFlowDocumentHeadersFooters HeadersFooters
        {
            get { return m_headersFooters; }
        }

        /// <summary>
        /// Gets or sets the natural language specification unit for form fields and the entire document content.
        /// Language identifier should follow Language-Country convention, i.e. en-US for United States English, fr-CA for Canadian French.
        /// If non-NULL string value is provided, language of the document is set to represent it.
        /// If NULL is specified as value, language of the document is removed.
        /// </summary>
        public override string Language
        {
            get { return m_fixedDocument.Language; }
            set { m_fixedDocument.Language = value; }
        }

        /// <summary>
        /// Provides access to the mark information dictionary containing information about
        /// the document's conformance to Tagged PDF conventions.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get { return m_fixedDocument.MarkInformation; }
            set { m_fixedDocument.MarkInformation = value; }
        }

        /// <summary>
        /// Gets or sets a structure tree containing all the structure elements defined in this document.
        /// </summary>
        public PdfStructureTree StructureTree
        {
            get { return m_fixedDocument.StructureTree; }
            set { m_fixedDocument.StructureTree = value; }
        }


        //if currentPage is not already draw, draw it first
        void ExecuteFirstCurrentPage(int currentPageIndex)
        {
            bool pageFound = false;
            // The scan starts at the requested index. It stops at the first page that is not a
            // flow page, where a new page is inserted, or at a flow page still marked Writeable,
            // which is reused. Flow pages that are not writable are skipped.
            if (currentPageIndex < m_fixedDocument.Pages.Count)
            {
                while (currentPageIndex < m_fixedDocument.Pages.Count)
                {
                    //first page to write on page that doesn't have flow content and that wasn't already draw
                    if (!m_flowPagesCache.ContainsKey(m_fixedDocument.Pages[currentPageIndex]))
                    {
                        break;
                    }
                    else
                    {
                        //flow page has to be processed for content, got it, stop looping
                        if (m_flowPagesCache[m_fixedDocument.Pages[currentPageIndex]].Writeable)
                        {
                            m_currentPage = m_fixedDocument.Pages[currentPageIndex];
                            pageFound = true;
                            break;

                        }
                    }
                    currentPageIndex++;
                }
            }

            //no content drawn on the flow cursor page yet
            m_flowStarted = false;

            // A new page takes its size and rotation from fresh copies of the document page
            // defaults. Changes made to the previous page's defaults do not carry over.
            if (!pageFound) //create new implicit page if needed for new, yet unused page
            {
                //PdfSettings for new page. Select defaults from document page defaults setting.
                m_currentPageFlowDefaults = new PdfFlowPageDefaults(m_documentDefaults.PageDefaults);

                //new page creation, new page is added after current page
                m_currentPage = new PdfPage();
                // The page is inserted at the index where the scan stopped. When that index equals
                // the page count, the page is appended at the end.
                m_fixedDocument.Pages.Insert(currentPageIndex, m_currentPage);
                m_currentPage.Width = m_currentPageFlowDefaults.Width;
                m_currentPage.Height = m_currentPageFlowDefaults.Height;
                m_currentPage.Rotation = m_currentPageFlowDefaults.Rotation;
            }

            //turn on tagging for the page
            if (m_documentDefaults.EnableAutomaticTagging)
            {
                m_currentPage.TabOrder = PdfPageTabOrder.Structure;
            }

            double addedSpace = 0;
            //user can change the page settings for the new page
            if (m_pageCreatedEvent != null && !pageFound)
            {
                m_spaceOccupiedHeight = m_currentPageFlowDefaults.Margins.Top;
                double width = m_currentPage.Width;
                double height = m_currentPage.Height;
                int rotation = m_currentPage.Rotation;
                double cursorBefore = m_spaceOccupiedHeight;
                PdfFlowPageCreatedEventArgs eventArgs = new PdfFlowPageCreatedEventArgs(m_currentPage, m_currentPageFlowDefaults);
                m_pageCreatedEvent(this, eventArgs);
                addedSpace = m_spaceOccupiedHeight - cursorBefore;
                //user didn't change the dimensions, reset to default
                if (width == m_currentPage.Width)
                {
                    m_currentPage.Width = m_currentPageFlowDefaults.Width;
                }
                if (height == m_currentPage.Height)
                {
                    m_currentPage.Height = m_currentPageFlowDefaults.Height;
                }
                if (rotation == m_currentPage.Rotation)
                {
                    m_currentPage.Rotation = m_currentPageFlowDefaults.Rotation;
                }
            }

            // The cursor starts at the top margin of the page's defaults as they stand after the
            // handler ran, moved down by any space the handler added.
            m_spaceOccupiedHeight = m_currentPageFlowDefaults.Margins.Top + addedSpace;
            m_pageCompleted = false;

            //draw headers and footers
            if (!pageFound)
            {
                DrawHeadersFooters(m_currentPage, true, true);
            }

            //update currentpage
            m_implicitPageIndex = m_fixedDocument.Pages.IndexOf(m_currentPage);
        }

        //complete flow page: invoke page completed event and compress page graphics
        void ExecuteCurrentPage()
        {
            // This is set first so that CloseCurrentPage, StartNewPage and Save do not complete
            // the same page twice.
            m_pageCompleted = true;

            if (m_pageCompletedEvent != null)
            {
                PdfFlowPageEventArgs eventArgs = new PdfFlowPageEventArgs(m_currentPage);
                m_pageCompletedEvent(this, eventArgs);
            }
            // Graphics are compressed once the page is complete. Anything a PageCompleted handler
            // draws is included.
            m_currentPage.Graphics.Compress();

            //update currentpage
            m_implicitPageIndex = m_fixedDocument.Pages.IndexOf(m_currentPage);
        }

        private void DrawHeadersFooters(PdfPage pageDrawn, bool drawHeader, bool drawFooter)
        {
            bool isFirstPage = m_fixedDocument.Pages.IndexOf(pageDrawn) == 0;
            // With 0-based indexes, index 1 (the second page) gives isOddPage true, and so does
            // every other odd index.
            bool isOddPage = (m_fixedDocument.Pages.IndexOf(pageDrawn) % 2) == 1; //evenism algorithm, rounding part of division, odd page is even number because it has zero based page count

            //footers are processed first at least in reference to contents
            PdfFlowDocumentFooter flowDocumentFooter;

            PdfCosDictionary mapTag;
            // The footer's artifact span opens even when no footer is drawn. It is always closed
            // below, so Begin and End calls stay paired whenever tagging is on.
            if (m_documentDefaults.EnableAutomaticTagging)
            {
                mapTag = new PdfCosDictionary();
                mapTag[PdfNames.Type] = PdfNames.Pagination;
                mapTag[PdfNames.Subtype] = PdfNames.Footer;
                pageDrawn.Graphics.BeginMarkedContent("Artifact", mapTag);
            }

            // The footer is drawn before the header because drawing the header leaves the cursor
            // where body content begins.
            flowDocumentFooter = m_headersFooters.CheckBuilder(isFirstPage, isOddPage);

            if (drawFooter && flowDocumentFooter != null)
            {
                double origBottomMargin = m_currentPageFlowDefaults.Margins.Bottom;
                double origLeftMargin = m_currentPageFlowDefaults.Margins.Left;
                double origRightMargin = m_currentPageFlowDefaults.Margins.Right;

                m_currentPageFlowDefaults.Margins.Bottom = flowDocumentFooter.BottomMargin;
                // Subtracting ExtendLeft and ExtendRight from the margins widens the area the
                // footer can use beyond the body margins.
                m_currentPageFlowDefaults.Margins.Left = origLeftMargin - flowDocumentFooter.ExtendLeft;
                m_currentPageFlowDefaults.Margins.Right = origRightMargin - flowDocumentFooter.ExtendRight;

                //Need to calculate footer top margin differntly then header top margin, top margin 
                //is actually distance from bottom margin to the top of the footer and can't be less then 
                //footer total height
                double calculatedTopMargin = 0;

                // The footer's height is its total content height at the current available width,
                // which already includes the extended margins.
                for (int i = 0; i < flowDocumentFooter.Content.Count; i++)
                {
                    calculatedTopMargin += flowDocumentFooter.Content[i].GetContentHeight(this.AvailableWidth);
                }

                // The footer is placed by its height rather than by its top. For example, a page
                // height of 842, a BottomMargin of 20 and content totalling 30 put its top at 792.
                m_spaceOccupiedHeight = pageDrawn.Height - flowDocumentFooter.BottomMargin - calculatedTopMargin;

                //Need to take in consideration font height, which can be bigger then top margin, which was the last value set 
                //height is correct, positioned correctly, but can move percent ascent distance more up, taking a lot of space (large font, small top margin)
                //Or not deliver top to bottom distance (small font, large top margin), because of percent ascent font padding.
                //Setting everything to correct height for the content, but still allowing bigger paddings then 
                //user prefers.

                if (pageDrawn.Height - m_spaceOccupiedHeight > origBottomMargin)
                {
                    origBottomMargin = pageDrawn.Height - m_spaceOccupiedHeight;
                }

                for (int i = 0; i < flowDocumentFooter.Content.Count; i++)
                {
                    DrawPrivateContent(flowDocumentFooter.Content[i], false);
                }

                // The margins are restored, with the bottom one possibly raised, and the cursor
                // goes back to the top margin before the header is drawn.
                m_currentPageFlowDefaults.Margins.Bottom = origBottomMargin;
                m_currentPageFlowDefaults.Margins.Left = origLeftMargin;
                m_currentPageFlowDefaults.Margins.Right = origRightMargin;
                m_spaceOccupiedHeight = m_currentPageFlowDefaults.Margins.Top;
            }

            if (m_documentDefaults.EnableAutomaticTagging)
            {
                pageDrawn.Graphics.EndMarkedContent();
            }

            //draw headers
            PdfCosDictionary mapHead;
            if (m_documentDefaults.EnableAutomaticTagging)
            {
                mapHead = new PdfCosDictionary();
                mapHead[PdfNames.Type] = PdfNames.Pagination;
                mapHead[PdfNames.Subtype] = PdfNames.Header;
                pageDrawn.Graphics.BeginMarkedContent("Artifact", mapHead);
            }

            PdfFlowDocumentHeader flowDocumentHeader;
            flowDocumentHeader = m_headersFooters.SelectActivator(isFirstPage, isOddPage);

            if (drawHeader && flowDocumentHeader != null)
            {
                // The header starts at its own TopMargin, not the page's top margin.
                m_spaceOccupiedHeight = flowDocumentHeader.TopMargin;

                double origLeftMargin = m_currentPageFlowDefaults.Margins.Left;
                double origRightMargin = m_currentPageFlowDefaults.Margins.Right;

                m_currentPageFlowDefaults.Margins.Left = origLeftMargin - flowDocumentHeader.ExtendLeft;
                m_currentPageFlowDefaults.Margins.Right = origRightMargin - flowDocumentHeader.ExtendRight;
                for (int i = 0; i < flowDocumentHeader.Content.Count; i++)
                {
                    DrawPrivateContent(flowDocumentHeader.Content[i], false);
                }

                m_currentPageFlowDefaults.Margins.Left = origLeftMargin;
                m_currentPageFlowDefaults.Margins.Right = origRightMargin;

                // After the header, the cursor stays below the header content. It moves up to the
                // page's top margin only when the header is shorter than that margin.
                if (m_spaceOccupiedHeight < m_currentPageFlowDefaults.Margins.Top)
                {
                    m_spaceOccupiedHeight = m_currentPageFlowDefaults.Margins.Top;
                }
            }

            if (m_documentDefaults.EnableAutomaticTagging)
            {
                pageDrawn.Graphics.EndMarkedContent();
            }
        }

        /// <summary>
        /// Builds document outline items from heading contents.
        /// </summary>
        /// <param name="tocSettings"></param>
        private void BuildDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)
        {
            Dictionary<PdfFlowHeadingContent, PdfOutlineItem> levelMap = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();
            PdfOutlineItemCollection container = null;
            for (int i = 0; i < m_headingContentList.Count; i++)
            {
                // A maximum level of 0 means no limit. Otherwise, headings deeper than the maximum
                // are left out of the outline.
                if (m_headingContentList[i].Level <= tocSettings.MaxHeadingLevelForDocumentOutline || tocSettings.MaxHeadingLevelForDocumentOutline == 0)
                {
                    // Each heading starts at the top-level outline and moves under its parent's
                    // items only when it has a parent.
                    container = m_fixedDocument.Outline;

                    PdfOutlineItem contentItem = new PdfOutlineItem();

                    contentItem.Title = m_headingContentList[i].ToString();

                    PdfNamedDestination documentDestination = new PdfNamedDestination();
                    documentDestination.Name = m_headingContentList[i].LoadGroup;
                    contentItem.Destination = documentDestination;

                    //ongoing process of adding outline items
                    if (m_headingContentList[i].QuoteSymbol != null)
                    {
                        // The parent's outline item is looked up in levelMap. The parent must
                        // therefore have been added earlier in this same loop.
                        container = levelMap[m_headingContentList[i].QuoteSymbol].Items;
                    }

                    container.Add(contentItem);

                    levelMap[m_headingContentList[i]] = contentItem;
                }
            }
            levelMap.Clear();
        }

        /// <summary>
        /// Contents page content order based heading flow content.
        /// </summary>
        /// <param name="tocSettings"></param>
        private void BuildContentsPage(PdfFlowDocumentTOCSettings tocSettings)
        {
            //backup pdf current page index and loose the reference
            PdfPage currentPageBack = m_currentPage;
            // The cursor state is saved because building the contents moves the cursor onto other
            // pages. It is restored at the end, so later AddContent calls continue where the body
            // flow left off.
            PdfFlowPageDefaults currentPageFlowDefaultsBack = m_currentPageFlowDefaults;

            double spaceOccupiedHeightBack = m_spaceOccupiedHeight;
            bool pageCompletedBack = m_pageCompleted;

            // With no headings, nothing is drawn and the saved state is written back unchanged.
            if (m_headingContentList.Count > 0)
            {
                PdfStructureElement containerMap = tocSettings.ParentStructureElementForTableOfContents;
                if (containerMap == null)
                {
                    containerMap = m_flowStructRoot;
                }

                // The contents are laid out twice. The first pass draws them on scratch pages at
                // the end of the document only to count how many pages they take. Those pages are
                // removed afterwards.
                int oldPageCount = m_fixedDocument.Pages.Count;
                ExecuteFirstCurrentPage(m_fixedDocument.Pages.Count);

                PdfFormattedContent formattedContent = new PdfFormattedContent();

                for (int i = 0; i < m_headingContentList.Count; i++)
                {
                    if (m_headingContentList[i].Level <= tocSettings.MaxHeadingLevelForContentsPage || tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        PdfFormattedTextBlock contentTextBlock = new PdfFormattedTextBlock(m_headingContentList[i].BuildMethod.ToString(), tocSettings.ContentsTextFont);
                        contentTextBlock.TextColor = tocSettings.ContentsTextColor;

                        // The page numbers in this first pass only shape the layout for measuring.
                        // The final numbers are computed in the second pass.
                        string pageNumberString = string.Format("{0}", m_fixedDocument.Pages.IndexOf(m_headingContentList[i].ShowProcess) + 1);

                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_headingContentList[i].ShowProcess))
                            {
                                pageNumberString = tocSettings.ContentsPageNumbers[m_headingContentList[i].ShowProcess];
                            }
                        }

                        IconProvider contentPageNumber = new IconProvider(pageNumberString, tocSettings.ContentsTextFont);
                        contentPageNumber.TextColor = tocSettings.ContentsTextColor;
                        contentPageNumber.CloneDevice = tocSettings.ContentsEntryFiller;

                        PdfFormattedParagraph contentParagraph = new PdfFormattedParagraph();
                        contentParagraph.Blocks.Add(contentTextBlock);
                        contentParagraph.Blocks.Add(contentPageNumber);

                        contentParagraph.LeftIndentation = (m_headingContentList[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        contentParagraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        contentParagraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;
                        formattedContent.Paragraphs.Add(contentParagraph);
                    }
                }

                //write title if exists
                string tocSettingsContentsTitleParentDestBackup = null;
                if (tocSettings.ContentsTitle != null)
                {
                    tocSettingsContentsTitleParentDestBackup = tocSettings.ContentsTitle.DestinationName;
                    // The title's destination name is cleared for the measuring pass and restored
                    // before the real draw. This keeps the discarded pass from producing output
                    // under that name.
                    tocSettings.ContentsTitle.DestinationName = null; //force to not display as part of contents ins user title
                    //no tagging support because flow content here is discarded (only PdfFlowTextContent created)
                    DrawContent(tocSettings.ContentsTitle, false);
                }

                //no tagging support because flow content here is discarded (only PdfFlowTextContent created)
                PdfFlowTextContent wrappedFormattedContent = new PdfFlowTextContent(formattedContent);
                DrawContent(wrappedFormattedContent, false);
                // Completing the last measuring page raises PageCompleted and compresses its
                // graphics, so handlers also see pages that are removed right after.
                ExecuteCurrentPage();

                // This is the number of pages the contents will take when drawn for real. The
                // second pass uses it to shift the numbers of headings that end up after the
                // contents.
                int contentsPageCount = m_fixedDocument.Pages.Count - oldPageCount;

                //remove temp content pages
                while (oldPageCount < m_fixedDocument.Pages.Count)
                {
                    m_fixedDocument.Pages.RemoveAt(oldPageCount);
                }

                // A negative or out-of-range position places the contents at the end of the
                // document.
                int insertAfterPage = tocSettings.ContentsPagePosition;
                if (tocSettings.ContentsPagePosition < 0 || tocSettings.ContentsPagePosition >= m_fixedDocument.Pages.Count)
                {
                    insertAfterPage = m_fixedDocument.Pages.Count;
                }

                // This inserts the first contents page at insertAfterPage before the page numbers
                // are read. From here on, every page from that index onward sits one position
                // later than it did before.
                ExecuteFirstCurrentPage(insertAfterPage);

                //2nd pass for inserting navigation destinations

                //create structure elements for contents, related to structure tree 
                //that will contain all depth levels of fixed outline items,
                //only one structure element is created for every logical contents item
                //no need for storing structure elements per heading level
                PdfStructureElement pdfContentsElement = new PdfStructureElement("Div");
                Stack<PdfStructureElement> levelMapStack = new Stack<PdfStructureElement>();
                levelMapStack.Push(pdfContentsElement);
                Stack<int> levelStack = new Stack<int>();
                levelStack.Push(0);

                formattedContent = new PdfFormattedContent();
                for (int i = 0; i < m_headingContentList.Count; i++)
                {
                    if (m_headingContentList[i].Level <= tocSettings.MaxHeadingLevelForContentsPage || tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {
                        PdfStructureElement rowContainer = null;
                        if (m_documentDefaults.EnableAutomaticTagging)
                        {
                            // The stack mirrors heading depth. Going back up pops the containers
                            // pushed for headings of the same or a deeper level, so the entry lands
                            // in the container of its parent. For levels 1, 3, 1, the one
                            // container pushed for the first heading is popped.
                            if (i > 0)
                            {
                                if (m_headingContentList[i].Level < m_headingContentList[i - 1].Level)
                                {
                                    while (levelStack.Peek() >= m_headingContentList[i].Level)
                                    {
                                        levelStack.Pop();
                                        levelMapStack.Pop();
                                    }
                                }
                            }
                            PdfStructureElement tempElement = levelMapStack.Peek();

                            PdfStructureElement tocSection = new PdfStructureElement("TOCI"); //table of content item
                            tempElement.AppendChild(tocSection);

                            PdfStructureElement tocReferenceSection = new PdfStructureElement("Reference"); //row with page number
                            tocSection.AppendChild(tocReferenceSection);

                            PdfStructureElement tocPageReference = new PdfStructureElement("NonStruct"); //page number object tied to outline element destination
                            tocReferenceSection.AppendChild(tocPageReference);

                            //used as clickable destination within document
                            rowContainer = new PdfStructureElement("Link");
                            tocPageReference.AppendChild(rowContainer);

                            // A nested Div is pushed only when the next heading is deeper. Entries
                            // of that deeper level then become children of this TOCI, not
                            // siblings.
                            if (i + 1 < m_headingContentList.Count)
                            {
                                if (m_headingContentList[i + 1].Level > m_headingContentList[i].Level)
                                {
                                    PdfStructureElement structElement = new PdfStructureElement("Div");
                                    levelMapStack.Push(structElement);
                                    levelStack.Push(m_headingContentList[i].Level);
                                    tocSection.AppendChild(structElement);
                                }
                            }
                        }

                        PdfNamedDestination destination = new PdfNamedDestination();
                        destination.Name = m_headingContentList[i].LoadGroup;
                        PdfGoToAction goToAction = new PdfGoToAction();
                        goToAction.Destination = destination;

                        PdfFormattedTextBlock contentTextBlock = new PdfFormattedTextBlock(m_headingContentList[i].BuildMethod.ToString(), tocSettings.ContentsTextFont);
                        contentTextBlock.TextColor = tocSettings.ContentsTextColor;

                        contentTextBlock.Action = goToAction;
                        contentTextBlock.StructureElement = rowContainer;

                        // An example: the contents take 2 pages and are inserted at index 2. A
                        // heading originally at index 5 is now found at 6, and 6 + 2 = 8 is its
                        // 1-based number once both contents pages exist. Headings at or before the
                        // insertion point are only converted from 0-based to 1-based.
                        int spacer = m_fixedDocument.Pages.IndexOf(m_headingContentList[i].ShowProcess);
                        //add just initial content page count if before content pages
                        if (spacer > insertAfterPage)
                        {
                            spacer += contentsPageCount;
                        }
                        else
                        {
                            spacer++; //offset from 0 based to 1 based
                        }

                        string pageNumberString = string.Format("{0}", spacer);
                        // A page listed in ContentsPageNumbers shows the text supplied there
                        // instead of the computed number. This applies in both passes, so the
                        // measured layout and the drawn layout stay consistent.
                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(m_headingContentList[i].ShowProcess))
                            {
                                pageNumberString = tocSettings.ContentsPageNumbers[m_headingContentList[i].ShowProcess];
                            }
                        }

                        IconProvider contentPageNumber = new IconProvider(pageNumberString, tocSettings.ContentsTextFont);

                        contentPageNumber.TextColor = tocSettings.ContentsTextColor;
                        contentPageNumber.CloneDevice = tocSettings.ContentsEntryFiller;
                        contentPageNumber.Action = goToAction;
                        contentPageNumber.StructureElement = rowContainer;

                        PdfFormattedParagraph contentParagraph = new PdfFormattedParagraph();
                        contentParagraph.Blocks.Add(contentTextBlock);
                        contentParagraph.Blocks.Add(contentPageNumber);

                        contentParagraph.LeftIndentation = (m_headingContentList[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        contentParagraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        contentParagraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;

                        formattedContent.Paragraphs.Add(contentParagraph);
                    }
                }

                //write title if exists
                if (tocSettings.ContentsTitle != null)
                {
                    if (m_documentDefaults.EnableAutomaticTagging)
                    {
                        tocSettings.ContentsTitle.UncheckPane(containerMap);

                        //health check to prevent structure element containing no visible content
                        tocSettings.ContentsTitle.GetContentHeight(999999, true);

                    }
                    tocSettings.ContentsTitle.DestinationName = tocSettingsContentsTitleParentDestBackup;
                    DrawContent(tocSettings.ContentsTitle, false);
                }

                //children are added only if at least one content was drawn, same rule as for content
                if (m_documentDefaults.EnableAutomaticTagging)
                {
                    // The contents structure is attached only when tagging is on. Without tagging,
                    // the elements built above are not linked into the tree.
                    containerMap.AppendChild(pdfContentsElement);
                }

                wrappedFormattedContent = new PdfFlowTextContent(formattedContent);
                DrawContent(wrappedFormattedContent, false);
                ExecuteCurrentPage();
            }

            //restore backups
            m_currentPage = currentPageBack;
            m_currentPageFlowDefaults = currentPageFlowDefaultsBack;
            m_spaceOccupiedHeight = spaceOccupiedHeightBack;
            m_pageCompleted = pageCompletedBack;
        }

        /// <summary>
        /// Gets available space on document where content can be drawn.
        /// </summary>
        public PdfSize GetAvailableSpace()
        {
            // Before the first page exists, the space is worked out from the document page
            // defaults. For example, a width of 595 with margins of 50 each gives 495.
            if (m_currentPage == null)
            {
                return new PdfSize(m_documentDefaults.PageDefaults.Width - m_documentDefaults.PageDefaults.Margins.Left -
                    m_documentDefaults.PageDefaults.Margins.Right, m_documentDefaults.PageDefaults.Height -
                    m_documentDefaults.PageDefaults.Margins.Top - m_documentDefaults.PageDefaults.Margins.Bottom);
            }
            return new PdfSize(AvailableWidth, AvailableHeight);
        }

        /// <summary>
        /// Adds height to document. This method can be used in PageCreated event to create space for header and footer objects.
        /// </summary>
        public void AddSpace(double height)
        {
            // The height is added to the cursor directly, with no check against the page's
            // remaining height.
            m_spaceOccupiedHeight += height;
        }

        /// <summary>
        /// Adds flow content to flow document, triggered by user.
        /// PdfFlowPage and PdfFlowTextBox objects can be added.
        /// </summary>
        public void AddContent(PdfFlowContent flowContent)
        {
            DrawContent(flowContent, m_documentDefaults.EnableAutomaticTagging);
        }

        /// <summary>
        /// Used internally by library.
        /// Adds and draws flow content to flow document, allow breaking from tagging
        /// while table of content is generated by library.
        /// PdfFlowPage and PdfFlowTextBox objects can be added.
        /// </summary>
        private void DrawContent(PdfFlowContent flowContent, bool enableTagging)
        {

            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }

            if (flowContent is PdfFlowPageContent)
            {
                PdfFlowPageContent flowPageContent = (PdfFlowPageContent)flowContent;

                //page added to end of document
                if (m_fixedDocument.Pages.Count == 0)
                {
                    m_fixedDocument.Pages.Add(flowPageContent.Page);
                }
                else //page added and inserted in-between existing pages
                {
                    // An explicit page is inserted after the page the cursor last used. It is
                    // appended only when the document is still empty.
                    m_fixedDocument.Pages.Insert(m_implicitPageIndex + 1, flowPageContent.Page); //+1 is used to add page after current page, and not before
                }

                //needed if user cancel page creation
                if (m_pageCreatedEvent != null)
                {
                    // The handler receives null defaults here because an explicit page brings its
                    // own settings.
                    PdfFlowPageCreatedEventArgs eventArgs = new PdfFlowPageCreatedEventArgs(flowPageContent.Page, null);
                    m_pageCreatedEvent(this, eventArgs);
                }

                //write header and footer if explicit or implicit page flow content contains enable header and footer
                //it will not try to write where not needed
                if (flowPageContent.EnableFlowDocumentHeader || flowPageContent.EnableFlowDocumentFooter)
                {
                    PdfPage currentPageBack = m_currentPage;
                    double spaceOccupiedHeightBack = m_spaceOccupiedHeight;
                    double bottomMarginBack = m_currentPageFlowDefaults.Margins.Bottom;
                    // AvailableWidth and AvailableHeight read m_currentPage. The added page stands
                    // in for it just for the header and footer, then the cursor goes back to the
                    // previous page with its cursor and bottom margin, or to null when no page was
                    // current.
                    m_currentPage = flowPageContent.Page;

                    DrawHeadersFooters(flowPageContent.Page, flowPageContent.EnableFlowDocumentHeader, flowPageContent.EnableFlowDocumentFooter);

                    m_currentPage = currentPageBack;
                    if (currentPageBack != null)
                    {
                        m_spaceOccupiedHeight = spaceOccupiedHeightBack;
                        m_currentPageFlowDefaults.Margins.Bottom = bottomMarginBack;
                    }
                }

                //map page to flow page content
                m_flowPagesCache[flowPageContent.Page] = flowPageContent;
                m_implicitPageIndex = m_fixedDocument.Pages.IndexOf(flowPageContent.Page);

                //setci flow defaults for page, note that page is then internally provided type, not new one, defaults provided only once
                if (m_currentPage == null && flowPageContent.Writeable)
                {
                    ExecuteFirstCurrentPage(m_implicitPageIndex);
                }
                return;
            }

            //prepares the flow document for first content draw
            if (m_currentPage == null)
            {
                //when content doesn't start on the 1st page, get currentpage from flow cursor position index, if it's -1 current page index is 0
                int drawingIndex = m_fixedDocument.Pages.Count; //default next postion if at the end
                // With no current page, flow resumes after the last used page when its index is
                // valid. An index of 0 or one past the end appends a new page at the end.
                if (m_implicitPageIndex > 0) //current flow end position wasn't on 0-position
                {
                    if (m_implicitPageIndex < m_fixedDocument.Pages.Count)
                    {
                        drawingIndex = m_implicitPageIndex + 1; //go to next page if end of currentpageindex equals new page arguments for new page setup event
                    }
                }

                ExecuteFirstCurrentPage(drawingIndex);
            }

            PdfFlowHeadingContent flowDocumentHeadingContent = flowContent as PdfFlowHeadingContent;
            if (flowDocumentHeadingContent != null)
            {
                //link heading content to prevoius heading content
                for (int i = m_headingContentList.Count - 1; i >= 0; i--)
                {
                    if (m_headingContentList[i].Level < flowDocumentHeadingContent.Level)
                    {
                        flowDocumentHeadingContent.QuoteSymbol = m_headingContentList[i];
                        break;
                    }
                }

                // The heading must be in the list before ApplyAutoNumbering runs, because that
                // method starts its search one entry before the end.
                m_headingContentList.Add(flowDocumentHeadingContent); //add heading to headings collection
                // The name is built from the list count after the Add, so the first heading gets
                // suffix 1 and the third gets "[flowDocumentHeadingContent3". BuildDocumentOutline
                // and BuildContentsPage use this name to link entries to the destination
                // registered when the heading is drawn. Every heading must therefore keep a unique
                // name.
                flowDocumentHeadingContent.LoadGroup = "[flowDocumentHeadingContent" + m_headingContentList.Count.ToString();

                if (flowDocumentHeadingContent.AutoNumber)
                {
                    ApplyAutoNumbering(flowDocumentHeadingContent);
                }

                //make copy as PdfHeading content type to be draw by draw content (to prevent double triggering drawing header while content page drawing same as other headers)
                flowContent = new PdfFlowHeadingContent(flowDocumentHeadingContent);
            }

            if (enableTagging)
            {
                // Tagging attaches the content under m_flowStructRoot before layout. DrawContent
                // calls from the contents page pass false so their discarded content is not
                // tagged.
                flowContent.UncheckPane(m_flowStructRoot);
            }

            bool firstDraw = false; //first drawing execute to setup bounds for outlines and sticky positions (headings draw)
            int result = 0;
            double contentheight = 0d;
            PdfVisualRectangle[] visualBounds = new PdfVisualRectangle[3]{ new PdfVisualRectangle(),
                                                                           new PdfVisualRectangle(), new PdfVisualRectangle()};

            //flow content health check
            flowContent.BuildAssembly();

            // The loop runs at least once per content and once more for every page break. It ends
            // only when a pass returns 1.
            do //draw all content - process can loop few times if flow needs to break on multiple pages
            {
                if (AvailableHeight > 0)
                {
                    // OrderTeltanex reports how the content fits the space left on this page. 1
                    // means the rest of it fit and the loop ends. 0 means part of it fit and the
                    // remainder goes on the next page. -1 means nothing fit. contentheight comes
                    // back as the height used on this page, and it is added to the cursor once
                    // drawing is done.
                    result = flowContent.OrderTeltanex(m_currentPageFlowDefaults.Margins.Left, m_spaceOccupiedHeight, AvailableWidth, AvailableHeight,
                                    visualBounds, ref contentheight);
                }
                else
                {
                    // A cursor already at or below the bottom margin counts as a page with no
                    // room, so the content moves on without calling OrderTeltanex with a zero or
                    // negative height.
                    result = -1;
                }

                //content added to current page
                if (result == 0 || result == 1)
                {
                    // The named destination is registered only on the first pass that draws
                    // something. A heading split across pages therefore links to where it starts.
                    // Top is the cursor before this pass's height is added, so it points at the
                    // top of the heading.
                    if (!firstDraw && flowDocumentHeadingContent != null) //new page - heading destination
                    {
                        firstDraw = true;
                        // ShowProcess is set on the heading kept in m_headingContentList, not on
                        // the copy being drawn. The table of contents reads page numbers from it.
                        flowDocumentHeadingContent.ShowProcess = m_currentPage;

                        //register heading content as named destination
                        PdfPageDirectDestination newDestination = new PdfPageDirectDestination();
                        newDestination.Page = m_currentPage;
                        newDestination.ZoomMode = PdfDestinationZoomMode.XYZ;
                        newDestination.Left = 0;
                        newDestination.Top = m_spaceOccupiedHeight;
                        newDestination.Zoom = 0;

                        PdfNamedDestination documentDestination = new PdfNamedDestination();
                        documentDestination.Name = flowDocumentHeadingContent.LoadGroup;
                        documentDestination.Destination = newDestination;

                        m_fixedDocument.NamedDestinations.Add(documentDestination);
                    }

                    if (m_beforeContentDrawEvent != null)
                    {
                        PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                        // The before-draw handler gets copies of the bounds, so changing them
                        // cannot affect the arrays passed to SavePackage below.
                        eventArgs.ContentBounds = new PdfVisualRectangle(visualBounds[0]);
                        eventArgs.ContentInnerBounds = new PdfVisualRectangle(visualBounds[1]);
                        eventArgs.ContentOuterBounds = new PdfVisualRectangle(visualBounds[2]);
                        m_beforeContentDrawEvent(this, eventArgs);

                    }

                    //draws flow content bounds and all of the content lines
                    flowContent.SavePackage(m_currentPage.Graphics, m_currentPageFlowDefaults.Margins.Left, m_spaceOccupiedHeight, AvailableWidth, AvailableHeight,
                                     visualBounds);

                    m_flowStarted = true;
                    if (m_afterContentDrawEvent != null)
                    {
                        PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                        // The after-draw handler gets the same rectangle instances that
                        // SavePackage used, not copies.
                        eventArgs.ContentBounds = visualBounds[0];
                        eventArgs.ContentInnerBounds = visualBounds[1];
                        eventArgs.ContentOuterBounds = visualBounds[2];
                        m_afterContentDrawEvent(this, eventArgs);
                    }
                    // The cursor moves down only after both events have run, so handlers see the
                    // position where the content starts.
                    m_spaceOccupiedHeight += contentheight;
                }
                //content is too large to fit on empty page, exception is thrown
                else if (result == -1 && !m_flowStarted)
                {
                    throw new PdfInvalidFlowLayoutException("Content would not fit on space provided.");
                }

                //hit bottom of page content, continue on next page
                if (result == -1 || result == 0)
                {
                    ExecuteCurrentPage();
                    // The next page is the one right after the completed page, not the end of the
                    // document. This lets flow continue into pages that already exist or were
                    // inserted between others.
                    ExecuteFirstCurrentPage(m_fixedDocument.Pages.IndexOf(m_currentPage) + 1);
                }
            }
            while (result != 1);
        }

        /// <summary>
        /// Used internally by library.
        /// Draws header or footer flow content on current page without breaking it on next page.
        /// </summary>
        private void DrawPrivateContent(PdfFlowContent flowContent, bool enableTagging)
        {

            if (flowContent == null)
            {
                throw new ArgumentNullException("flowContent");
            }

            if (enableTagging)
            {
                flowContent.UncheckPane(m_flowStructRoot);
            }

            // Header and footer content is laid out in a single pass with no page break. If it
            // does not fit, result stays -1 and nothing is drawn, without an exception.
            int result = -1;
            double contentheight = 0d;
            PdfVisualRectangle[] visualBounds = new PdfVisualRectangle[3]{ new PdfVisualRectangle(),
                                                                           new PdfVisualRectangle(), new PdfVisualRectangle()};

            //flow content health check
            flowContent.BuildAssembly();

            if (AvailableHeight > 0)
            {
                result = flowContent.OrderTeltanex(m_currentPageFlowDefaults.Margins.Left, m_spaceOccupiedHeight, AvailableWidth, AvailableHeight,
                                                      visualBounds, ref contentheight);
            }

            //content added to current page
            if (result == 0 || result == 1)
            {
                if (m_beforeContentDrawEvent != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                    eventArgs.ContentBounds = new PdfVisualRectangle(visualBounds[0]);
                    eventArgs.ContentInnerBounds = new PdfVisualRectangle(visualBounds[1]);
                    eventArgs.ContentOuterBounds = new PdfVisualRectangle(visualBounds[2]);
                    m_beforeContentDrawEvent(this, eventArgs);

                }

                //draws flow content bounds and all of the content lines
                flowContent.SavePackage(m_currentPage.Graphics, m_currentPageFlowDefaults.Margins.Left, m_spaceOccupiedHeight, AvailableWidth, AvailableHeight,
                                 visualBounds);

                if (m_afterContentDrawEvent != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(m_currentPage, flowContent);
                    eventArgs.ContentBounds = visualBounds[0];
                    eventArgs.ContentInnerBounds = visualBounds[1];
                    eventArgs.ContentOuterBounds = visualBounds[2];
                    m_afterContentDrawEvent(this, eventArgs);
                }
                // The cursor advances so that the next header or footer block is placed below this
                // one.
                m_spaceOccupiedHeight += contentheight;
            }
        }

        /// <summary>
        /// Closes current page.
        /// </summary>
        public void CloseCurrentPage()
        {
            // Closing clears the cursor but keeps the page index. The next AddContent continues on
            // the following page, not on this one.
            if (!m_pageCompleted && m_currentPage != null)
            {
                ExecuteCurrentPage();
            }

            if (m_currentPage != null)
            {
                m_implicitPageIndex = m_fixedDocument.Pages.IndexOf(m_currentPage);
            }
            m_currentPage = null;
        }

        /// <summary>
        /// Forces creation of new page.
        /// </summary>
        public void StartNewPage()
        {
            // A page already completed is not completed again. Either way, the new page is always
            // appended at the end of the document.
            if (!m_pageCompleted)
            {
                if (m_currentPage != null)
                {
                    ExecuteCurrentPage();
                }
            }

            ExecuteFirstCurrentPage(m_fixedDocument.Pages.Count);
        }

        /// <summary>
        /// Gets underlying fixed document.
        /// </summary>
        public PdfFixedDocument GetFixedDocument()
        {
            return m_fixedDocument;
        }

        /// <summary>
        /// Generates table of contents in table of contents page and document outline, using default settings.
        /// </summary>
        public void GenerateTableOfContents()
        {
            GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
        }

        /// <summary>
        /// Generates table of contents in table of contents page and document outline, using provided settings.
        /// </summary>
        /// <param name="tocSettings"></param>
        public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)
        {
            if (tocSettings == null)
            {
                throw new ArgumentNullException("tocSettings");
            }

            //process content for outlines
            if (tocSettings.GenerateDocumentOutline)
            {
                BuildDocumentOutline(tocSettings);
            }

            //process content for table of contents
            if (tocSettings.GenerateContentsPage)
            {
                BuildContentsPage(tocSettings);
            }
        }

        /// <summary>
        /// Saves flow document to stream.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            // The last page is completed before saving so its PageCompleted event runs and its
            // graphics are compressed.
            if (!m_pageCompleted && m_currentPage != null)
            {
                ExecuteCurrentPage();
            }
            m_fixedDocument.Save(stream, securityHandler, enableObjectCompression);
        }

        #region Content Flow algorithms
        //available horizontal and vertical space on current page
        double AvailableWidth
        {
            get
            {
                // Margins reduced by header or footer extension while they draw widen this width
                // for that drawing only.
                return m_currentPage.Width - m_currentPageFlowDefaults.Margins.Left - m_currentPageFlowDefaults.Margins.Right;
            }
        }

        double AvailableHeight
        {
            get
            {
                // This can be zero or negative once the cursor passes the bottom margin.
                // DrawContent treats that as a full page.
                return m_currentPage.Height - m_spaceOccupiedHeight - m_currentPageFlowDefaults.Margins.Bottom;
            }
        }

        private void ApplyAutoNumbering(PdfFlowHeadingContent flowDocumentHeadingContent)
        {
            int i = 0;

            bool fromHeaderingAutoNum = false;
            bool fromCut = false;

            //find parent heading for autonumbering
            //search parent heading or level parent heading
            for (i = m_headingContentList.Count - 2; i >= 0; i--)
            {
                if (m_headingContentList[i].Level == flowDocumentHeadingContent.Level)
                {
                    if (m_headingContentList[i].AutoNumber)
                    {
                        fromHeaderingAutoNum = true;
                        break;
                    }
                }
                if (m_headingContentList[i].Level < flowDocumentHeadingContent.Level)
                {
                    fromCut = true;
                    break;
                }
            }

            flowDocumentHeadingContent.CloneView = new int[flowDocumentHeadingContent.Level];

            if (fromCut || fromHeaderingAutoNum)
            {
                // CloneView holds one counter per level. A same-level source has the same length,
                // while a parent is shorter. For example, a previous same-level heading [2,3]
                // gives [2,4]. A level-1 parent [2] with a new level-3 heading gives [2,1,1].
                Array.Copy(m_headingContentList[i].CloneView, flowDocumentHeadingContent.CloneView, m_headingContentList[i].CloneView.Length);

                if (fromCut)
                {
                    // Only the levels deeper than the parent are filled, each starting at 1. The
                    // parent's own counters stay as copied.
                    i = m_headingContentList[i].CloneView.Length;
                    while (i < flowDocumentHeadingContent.CloneView.Length)
                    {
                        flowDocumentHeadingContent.CloneView[i] = 1;
                        i++;
                    }
                }
                else
                {
                    flowDocumentHeadingContent.CloneView[flowDocumentHeadingContent.Level - 1]++;
                }
            }
            else
            {
                // With no numbered sibling and no parent before it, every level starts at 1. A
                // first level-2 heading gets [1,1].
                i = 0;
                while (i < flowDocumentHeadingContent.CloneView.Length)
                {

                    flowDocumentHeadingContent.CloneView[i] = 1;
                    i++;
                }
            }

            // The number block copies the formatting of the first block of the first paragraph.
            // That block must be a PdfFormattedTextBlock and the heading must have at least one
            // paragraph with one block.
            PdfFormattedTextBlock formattedTextBlock = new PdfFormattedTextBlock(
                flowDocumentHeadingContent.BuildMethod.Paragraphs[0].Blocks[0] as PdfFormattedTextBlock);

            // The number text is followed by a space and inserted in front of the heading text, so
            // it is drawn before the title on the same line.
            formattedTextBlock.Text = flowDocumentHeadingContent.JoinForm + " ";

            flowDocumentHeadingContent.BuildMethod.Paragraphs[0].Blocks.Insert(0, formattedTextBlock);
        }
        #endregion
    }
}
