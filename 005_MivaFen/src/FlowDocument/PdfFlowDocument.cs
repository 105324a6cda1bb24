/*
 * Lays out flowing content across the pages of a wrapped fixed document. It tracks a current page
 * and a vertical offset, and starts new pages when content no longer fits. Most document-level
 * properties forward straight to that fixed document. AddContent either inserts a prepared page or
 * measures and draws content in a loop, using FlowPage and AddPage to break pages; AddPage also
 * draws headers and footers through BuildPages. Headings are collected as they flow, so that
 * GenerateTableOfContents can later build outline items and a contents page. Save completes the
 * open page before writing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using MivaFen.Actions;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.FlowDocument;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Keeps all output in a private fixed document. Callers add content in order and then either
    /// save or take the fixed document from GetFixedDocument.
    /// </summary>
    public class PdfFlowDocument : PdfDocument
    {
        #region fields

        /// <summary>
        /// Receives every page, named destination and structure element. It is only assigned in the
        /// constructor.
        /// </summary>
        PdfFixedDocument _document = null;

        /// <summary>
        /// Structure element that flowed content is tagged under through ExtractDirectory. When
        /// tagging is on it is the "Part" child of "Document"; otherwise it stays null unless the
        /// property setter is used.
        /// </summary>
        PdfStructureElement _flowParentStructureElement = null;

        /// <summary>
        /// Document-level defaults. AddPage rebuilds _pageDefaults from their PageDefaults for
        /// every freshly inserted page.
        /// </summary>
        PdfFlowDocumentDefaults _flowDocumentDefaults = null;

        /// <summary>
        /// Working defaults for the current page. PageCreated handlers receive it, and BuildPages
        /// temporarily rewrites its margins while drawing headers and footers.
        /// </summary>
        PdfFlowPageDefaults _pageDefaults = null;

        /// <summary>
        /// Maps pages inserted as PdfFlowPageContent to that content. AddPage reuses such a page
        /// only when its Writeable flag is set.
        /// </summary>
        Dictionary<PdfPage, PdfFlowPageContent> _pagesContent = null;

        /// <summary>
        /// Page that receives flowed content. It is null before the first content and after
        /// CloseCurrentPage; the next non-page content then makes FlowContent add a page.
        /// </summary>
        PdfPage _flowPage = null;
        /// <summary>
        /// Index of the last page touched. FlowContent uses it to place prepared pages and, when no
        /// page is open, to place the next new page right after it.
        /// </summary>
        int _pageIndex = 0;

        /// <summary>
        /// Set once anything is drawn on the current page. If content reports no room on a page
        /// where nothing was drawn yet, FlowContent throws instead of adding pages forever.
        /// </summary>
        bool _pageWasStarted = false;
        /// <summary>
        /// Keeps FlowPage from running twice for one page when CloseCurrentPage, StartNewPage and
        /// Save are called in turn.
        /// </summary>
        bool _pageCompleteInvoked = false;
        /// <summary>
        /// Distance from the page top where the next content starts. ActualHeight is measured from
        /// here down to the bottom margin.
        /// </summary>
        double _currentPageOffset = 0;

        /// <summary>
        /// Headings in the order they were flowed. A heading's position gives its destination name
        /// number, and this order is also the outline and contents order.
        /// </summary>
        List<PdfFlowHeadingContent> _headings = null;

        /// <summary>
        /// Backing delegates for the custom event accessors below. They are invoked directly after
        /// a null check.
        /// </summary>
        EventHandler<PdfFlowPageCreatedEventArgs> _pageCreated;
        EventHandler<PdfFlowPageEventArgs> _pageCompleted;
        EventHandler<PdfFlowContentDrawEventArgs> _beforeContentDraw;
        EventHandler<PdfFlowContentDrawEventArgs> _afterContentDraw;

        /// <summary>
        /// Header and footer definitions that BuildPages consults whenever a page is created.
        /// </summary>
        PdfFlowDocumentHeadersFooters _headersFooters = null;

        #endregion fields

        #region ctor

        public PdfFlowDocument()
            : this(new PdfFlowDocumentDefaults())
        {
        }

        /// <summary>
        /// A null argument is rejected before anything is built. The fixed document is created
        /// first because the tagging setup writes into it.
        /// </summary>
        public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
        {

            if (documentDefaults == null)
                throw new ArgumentNullException("documentDefaults");

            _flowDocumentDefaults = documentDefaults;

            _document = new PdfFixedDocument();

            // With tagging on, the document is marked as tagged and given the tree Document >
            // Part. Flowed content is attached under Part unless ParentStructureElementForContent
            // is changed.
            if (documentDefaults.EnableAutomaticTagging)
            {
                _document.MarkInformation = new PdfMarkInformation();
                _document.MarkInformation.IsTaggedPdf = true;

                _document.StructureTree = new PdfStructureTree();
                _document.StructureTree.StructureElements = new PdfStructureElement("Document");
                _flowParentStructureElement = new PdfStructureElement("Part");
                ((PdfStructureElement)_document.StructureTree.StructureElements).Children = _flowParentStructureElement;
            }

            _pageDefaults = new PdfFlowPageDefaults(documentDefaults.PageDefaults);

            _headings = new List<PdfFlowHeadingContent>();

            _headersFooters = new PdfFlowDocumentHeadersFooters();

            _pagesContent = new Dictionary<PdfPage, PdfFlowPageContent>();

            // No page exists yet. _flowPage stays null, so the first AddContent creates one.
            _pageIndex = 0;

        }

        #endregion ctor

        #region properties

        /// <summary>
        /// Redirects where content flowed from now on is tagged. Null is rejected, though the
        /// exception names the parameter "structureElement".
        /// </summary>
        public PdfStructureElement ParentStructureElementForContent
        {
            get
            {
                return _flowParentStructureElement;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("structureElement");

                _flowParentStructureElement = value;
            }
        }

        /// <summary>
        /// Page width minus the left and right margins: a 612-wide page with 72 margins gives 468.
        /// It needs _flowPage to be set. BuildPages narrows the margins temporarily, which gives
        /// header and footer content a wider value.
        /// </summary>
        double ActualWidth
        {
            get
            {
                return _flowPage.Width - _pageDefaults.Margins.Left - _pageDefaults.Margins.Right;
            }
        }

        /// <summary>
        /// Space left from the current offset to the bottom margin: height 792, offset 100 and
        /// bottom margin 72 give 620. It can be zero or negative, and FlowContent treats that as no
        /// room.
        /// </summary>
        double ActualHeight
        {
            get
            {
                return _flowPage.Height - _currentPageOffset - _pageDefaults.Margins.Bottom;
            }
        }

        #endregion properties

        #region events

        /// <summary>
        /// Custom accessors combine and remove handlers on the private delegate field instead of
        /// using a compiler-generated event field.
        /// </summary>
        public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated
        {
            add
            {
                _pageCreated = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Combine(_pageCreated, value);
            }

            remove
            {
                _pageCreated = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Remove(_pageCreated, value);
            }
        }

        public event EventHandler<PdfFlowPageEventArgs> PageCompleted
        {
            add
            {
                _pageCompleted = (EventHandler<PdfFlowPageEventArgs>)Delegate.Combine(_pageCompleted, value);
            }

            remove
            {
                _pageCompleted = (EventHandler<PdfFlowPageEventArgs>)Delegate.Remove(_pageCompleted, value);
            }
        }

        public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
        {
            add
            {
                _beforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(_beforeContentDraw, value);
            }

            remove
            {
                _beforeContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(_beforeContentDraw, value);
            }
        }

        public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
        {
            add
            {
                _afterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(_afterContentDraw, value);
            }

            remove
            {
                _afterContentDraw = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(_afterContentDraw, value);
            }
        }

        #endregion events

        #region flow document information

        /// <summary>
        /// This and the following document-information properties read and write the wrapped fixed
        /// document directly. They keep no state of their own.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                return _document.PdfVersion;
            }

            set
            {
                _document.PdfVersion = value;
            }
        }

        public PdfVersionExtension VersionExtension
        {
            get
            {
                return _document.VersionExtension;
            }
            set
            {
                _document.VersionExtension = value;
            }
        }

        public PdfOutlineItemCollection Outline
        {
            get
            {
                return _document.Outline;
            }
        }

        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get
            {
                return _document.JavaScriptBlocks;
            }
        }

        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get
            {
                return _document.FileAttachments;
            }
        }

        public PdfOutputIntentCollection OutputIntents
        {
            get
            {
                return _document.OutputIntents;
            }

            set
            {
                _document.OutputIntents = value;
            }
        }

        public PdfPageLabelingRangeCollection PageLabelingRanges
        {
            get
            {
                return _document.PageLabelingRanges;
            }
        }

        public PdfXmpMetadata XmpMetadata
        {
            get
            {
                return _document.XmpMetadata;
            }

            set
            {
                _document.XmpMetadata = value;
            }
        }

        public PdfAction OpenAction
        {
            get
            {
                return _document.OpenAction;
            }
            set
            {
                _document.OpenAction = value;
            }
        }

        public PdfJavaScriptAction BeforeCloseAction
        {
            get
            {
                return _document.BeforeCloseAction;
            }
            set
            {
                _document.BeforeCloseAction = value;
            }
        }

        public PdfJavaScriptAction BeforeSaveAction
        {
            get
            {
                return _document.BeforeSaveAction;
            }
            set
            {
                _document.BeforeSaveAction = value;
            }
        }

        public PdfJavaScriptAction AfterSaveAction
        {
            get
            {
                return _document.AfterSaveAction;
            }
            set
            {
                _document.AfterSaveAction = value;
            }
        }

        public PdfJavaScriptAction BeforePrintAction
        {
            get
            {
                return _document.BeforePrintAction;
            }
            set
            {
                _document.BeforePrintAction = value;
            }
        }

        public PdfJavaScriptAction AfterPrintAction
        {
            get
            {
                return _document.AfterPrintAction;
            }
            set
            {
                _document.AfterPrintAction = value;
            }
        }

        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return _document.DocumentInformation;
            }
            set
            {
                _document.DocumentInformation = value;
            }
        }

        public PdfViewerPreferences ViewerPreferences
        {
            get
            {
                return _document.ViewerPreferences;
            }
            set
            {
                _document.ViewerPreferences = value;
            }
        }

        public PdfDisplayMode DisplayMode
        {
            get
            {
                return _document.DisplayMode;
            }
            set
            {
                _document.DisplayMode = value;
            }
        }

        public PdfPageLayout PageLayout
        {
            get
            {
                return _document.PageLayout;
            }
            set
            {
                _document.PageLayout = value;
            }
        }

        #region headers footers

        /// <summary>
        /// Returns the single instance created in the constructor. Definitions added here affect
        /// only pages created afterwards, because BuildPages reads them as each page is built.
        /// </summary>
        public PdfFlowDocumentHeadersFooters HeadersFooters
        {
            get
            {
                return _headersFooters;
            }
        }

        #endregion headers footers

        #endregion flow document information

        #region flow document options

        /// <summary>
        /// Overrides the base property so the language is stored on the wrapped fixed document.
        /// </summary>
        public override string Language
        {
            get
            {
                return _document.Language;
            }
            set
            {
                _document.Language = value;
            }
        }

        /// <summary>
        /// Replacing this or StructureTree after construction does not change
        /// _flowParentStructureElement, which still points at the Part element created in the
        /// constructor.
        /// </summary>
        public PdfMarkInformation MarkInformation
        {
            get
            {
                return _document.MarkInformation;
            }
            set
            {
                _document.MarkInformation = value;
            }
        }

        public PdfStructureTree StructureTree
        {
            get
            {
                return _document.StructureTree;
            }
            set
            {
                _document.StructureTree = value;
            }
        }

        #endregion flow document options

        #region internal methods

        /// <summary>
        /// Makes a page current at addPageIndex. It walks forward over pages registered in
        /// _pagesContent and reuses the first Writeable one, stopping at an unregistered page or
        /// the end. If none is reused, it inserts a fresh page at the index it reached, raises
        /// PageCreated and draws the header and footer. Example: pages [A registered not writeable,
        /// B registered writeable] with index 0 skips A and reuses B.
        /// </summary>
        void AddPage(int addPageIndex)
        {
            bool newPageAdded = false;

            if (addPageIndex < _document.Pages.Count)
            {
                while (addPageIndex < _document.Pages.Count)
                {
                    PdfPage checkPage = _document.Pages[addPageIndex];

                    // An unregistered page ends the search, so a new page is inserted in front of
                    // it instead of drawing over it.
                    if (!_pagesContent.ContainsKey(checkPage))
                        break;

                    if (_pagesContent[checkPage].Writeable)
                    {
                        _flowPage = checkPage;
                        newPageAdded = true;
                        break;
                    }

                    addPageIndex++;
                }
            }

            // Reset so the "cannot fit" check in FlowContent applies to this page afresh.
            _pageWasStarted = false;

            if (!newPageAdded)
            {
                // Each new page starts from defaults rebuilt from the document-level PageDefaults,
                // not from the previous page's working defaults, which BuildPages may have
                // altered.
                _pageDefaults = new PdfFlowPageDefaults(_flowDocumentDefaults.PageDefaults);

                _flowPage = new PdfPage();
                _document.Pages.Insert(addPageIndex, _flowPage);

                _flowPage.Width = _pageDefaults.Width;
                _flowPage.Height = _pageDefaults.Height;
                _flowPage.Rotation = _pageDefaults.Rotation;
            }

            // Set on both new and reused pages when tagging, so tab order follows the structure
            // tree.
            if (_flowDocumentDefaults.EnableAutomaticTagging)
            {
                _flowPage.TabOrder = PdfPageTabOrder.Structure;
            }


            // Raised only for freshly inserted pages. Prepared pages raise it in FlowContent
            // instead.
            if (_pageCreated != null && !newPageAdded)
            {
                _currentPageOffset = _pageDefaults.Margins.Top;

                // Size and rotation are recorded before the handler runs. Any value the handler
                // left unchanged on the page is then taken from _pageDefaults, which the handler
                // may have edited. Example: a handler that sets _pageDefaults.Width to 842 gives
                // an 842-wide page, but a handler that sets the page width to 500 directly keeps
                // 500.
                double width = _flowPage.Width;
                double height = _flowPage.Height;
                int rotation = _flowPage.Rotation;

                PdfFlowPageCreatedEventArgs eventArgs = new PdfFlowPageCreatedEventArgs(_flowPage, _pageDefaults);
                _pageCreated(this, eventArgs);

                if (width == _flowPage.Width)
                {
                    _flowPage.Width = _pageDefaults.Width;
                }

                if (height == _flowPage.Height)
                {
                    _flowPage.Height = _pageDefaults.Height;
                }

                if (rotation == _flowPage.Rotation)
                {
                    _flowPage.Rotation = _pageDefaults.Rotation;
                }
            }

            // Recomputed after the handler so that a top margin it changed takes effect.
            _currentPageOffset = _pageDefaults.Margins.Top;

            _pageCompleteInvoked = false;

            // Headers and footers are drawn here only on freshly inserted pages. Prepared pages
            // get theirs when FlowContent inserts them.
            if (!newPageAdded)
                BuildPages(_flowPage, true, true);

            // Recomputed from the page's actual position, since the insertion or reuse may differ
            // from the requested index.
            _pageIndex = _document.Pages.IndexOf(_flowPage);
        }

        /// <summary>
        /// Completes the current page: it marks it done, raises PageCompleted while the page is
        /// still current, and then compresses the page graphics. It works on _flowPage.
        /// </summary>
        void FlowPage(PdfPage flowPage)
        {
            _pageCompleteInvoked = true;

            if (_pageCompleted != null)
            {
                PdfFlowPageEventArgs eventArgs = new PdfFlowPageEventArgs(_flowPage);
                _pageCompleted(this, eventArgs);
            }

            _flowPage.Graphics.Compress();

            _pageIndex = _document.Pages.IndexOf(_flowPage);
        }

        /// <summary>
        /// Draws the footer and then the header on pdfPage, using _pageDefaults and moving
        /// _currentPageOffset. FormatPlugin draws on _flowPage, so pdfPage must be the current
        /// page. Index 0 counts as the first page, and an odd zero-based index counts as even:
        /// index 1, the second page, gives isEvenPage true.
        /// </summary>
        void BuildPages(PdfPage pdfPage, bool buildHeader, bool buildFooter)
        {
            bool isFirstPage = _document.Pages.IndexOf(pdfPage) == 0;

            bool isEvenPage = ((_document.Pages.IndexOf(pdfPage) % 2) == 1);

            PdfFlowDocumentFooter docFooter = null;
            PdfFlowDocumentHeader docHeader = null;

            // When tagging, footer drawing is wrapped in an artifact marked-content sequence with
            // Pagination and Footer attributes. The sequence is opened and closed even when no
            // footer is drawn.
            if (_flowDocumentDefaults.EnableAutomaticTagging)
            {
                PdfCosDictionary attributes = new PdfCosDictionary();
                attributes[PdfNames.Type] = PdfNames.Pagination;
                attributes[PdfNames.Subtype] = PdfNames.Footer;

                pdfPage.Graphics.BeginMarkedContent(PdfProperties.ArtifactTag, attributes);
            }

            // SplitBookmark picks the footer for this kind of page, and it may return null.
            docFooter = _headersFooters.SplitBookmark(isFirstPage, isEvenPage);

            // The footer is laid out from the bottom. Margins are set to the footer's bottom
            // margin and widened by ExtendLeft and ExtendRight, and its height is summed at that
            // width. The offset is placed so the footer ends at its bottom margin: height 792,
            // BottomMargin 20 and footer height 30 give offset 742.
            if (buildFooter && docFooter != null)
            {
                double tempBottomMargin = _pageDefaults.Margins.Bottom;
                double tempLeftMargin = _pageDefaults.Margins.Left;
                double tempRightMargin = _pageDefaults.Margins.Right;

                _pageDefaults.Margins.Bottom = docFooter.BottomMargin;

                _pageDefaults.Margins.Left = tempLeftMargin - docFooter.ExtendLeft;
                _pageDefaults.Margins.Right = tempRightMargin - docFooter.ExtendRight;
                double footerHeight = 0;
                for (int i = 0; i < docFooter.Content.Count; i++)
                {
                    footerHeight += docFooter.Content[i].GetContentHeight(ActualWidth);
                }

                _currentPageOffset = pdfPage.Height - docFooter.BottomMargin - footerHeight;

                // If the footer reaches above the normal bottom margin, the margin restored below
                // is raised to clear it, so body content stops above the footer. Example: 792 −
                // 742 = 50 > 36, so the bottom margin becomes 50.
                if (pdfPage.Height - _currentPageOffset > tempBottomMargin)
                {
                    tempBottomMargin = pdfPage.Height - _currentPageOffset;
                }
                for (int i = 0; i < docFooter.Content.Count; i++)
                {
                    // FormatPlugin makes one attempt with no page break, so footer content that
                    // does not fit is not drawn.
                    FormatPlugin(docFooter.Content[i], false);
                }

                _pageDefaults.Margins.Bottom = tempBottomMargin;
                _pageDefaults.Margins.Left = tempLeftMargin;
                _pageDefaults.Margins.Right = tempRightMargin;

                // The header is laid out from the top, so the offset returns to the top margin.
                _currentPageOffset = _pageDefaults.Margins.Top;
            }

            if (_flowDocumentDefaults.EnableAutomaticTagging)
            {
                pdfPage.Graphics.EndMarkedContent();
            }


            if (_flowDocumentDefaults.EnableAutomaticTagging)
            {
                PdfCosDictionary attributes = new PdfCosDictionary();
                attributes[PdfNames.Type] = PdfNames.Pagination;
                attributes[PdfNames.Subtype] = PdfNames.Header;

                pdfPage.Graphics.BeginMarkedContent(PdfProperties.ArtifactTag, attributes);
            }

            // BuildPage picks the header for this kind of page, and it may return null.
            docHeader = _headersFooters.BuildPage(isFirstPage, isEvenPage);

            // The header is drawn downward from its own TopMargin with widened side margins. The
            // offset then stays below the header but never above the page top margin. Example: a
            // header ending at 60 with top margin 72 leaves 72; one ending at 90 leaves 90.
            if (buildHeader && docHeader != null)
            {
                _currentPageOffset = docHeader.TopMargin;

                double pageDefaultsMarginLeft = _pageDefaults.Margins.Left;
                double pageDefaultsMarginRight = _pageDefaults.Margins.Right;

                _pageDefaults.Margins.Left = pageDefaultsMarginLeft - docHeader.ExtendLeft;
                _pageDefaults.Margins.Right = pageDefaultsMarginRight - docHeader.ExtendRight;

                for (int i = 0; i < docHeader.Content.Count; i++)
                {
                    FormatPlugin(docHeader.Content[i], false);
                }

                _pageDefaults.Margins.Left = pageDefaultsMarginLeft;
                _pageDefaults.Margins.Right = pageDefaultsMarginRight;

                if (_currentPageOffset < _pageDefaults.Margins.Top)
                {
                    _currentPageOffset = _pageDefaults.Margins.Top;
                }
            }

            if (_flowDocumentDefaults.EnableAutomaticTagging)
            {
                pdfPage.Graphics.EndMarkedContent();
            }
        }

        /// <summary>
        /// Fills CheckFunction for an auto-numbered heading and puts PublishToolbox followed by ".
        /// " in front of its first paragraph. It must run after the heading has been added to
        /// _headings, because the backward search starts at Count − 2 to skip the heading itself.
        /// </summary>
        void PushHeading(PdfFlowHeadingContent heading)
        {
            int i = 0;
            bool autoNumber = false;
            bool levelOver = false;

            //detect auto number
            for (i = _headings.Count - 2; i >= 0; i--)
            {
                // In the backward walk, an earlier same-level auto-numbered heading continues its
                // numbering. A lower-level heading, the nearest parent, starts nested numbering.
                // Same-level headings that are not auto-numbered are passed over.
                if (_headings[i].Level == heading.Level)
                {
                    if (_headings[i].AutoNumber)
                    {
                        autoNumber = true;
                        break;
                    }
                }
                if (_headings[i].Level < heading.Level)
                {
                    levelOver = true;
                    break;
                }
            }

            // One counter per level, so a level-3 heading gets three entries.
            heading.CheckFunction = new int[heading.Level];

            if (levelOver || autoNumber)
            {
                // The predecessor's counters are copied in. A parent's array is shorter, so only
                // its prefix is filled.
                Array.Copy(_headings[i].CheckFunction, heading.CheckFunction, _headings[i].CheckFunction.Length);

                if (levelOver)
                {
                    // The levels below the parent start at 1. Example: parent counters [2] at
                    // level 1 and a new level-3 heading give [2, 1, 1].
                    i = _headings[i].CheckFunction.Length;
                    while (i < heading.CheckFunction.Length)
                    {
                        heading.CheckFunction[i] = 1;
                        i++;
                    }
                }
                else
                {
                    // A sibling increments the last counter: [2, 3] becomes [2, 4].
                    heading.CheckFunction[heading.Level - 1]++;
                }
            }
            else
            {
                // With no predecessor found, every level starts at 1, so level 2 gives [1, 1].
                for (i = 0; i < heading.CheckFunction.Length; i++)
                {
                    heading.CheckFunction[i] = 1;
                }
            }

            // The number block is built from the existing first block and inserted in front of it,
            // so the number text comes first in the paragraph.
            PdfFormattedTextBlock block = new PdfFormattedTextBlock(heading.EditForm.Paragraphs[0].Blocks[0] as PdfFormattedTextBlock);

            block.Text = heading.PublishToolbox + ". ";

            heading.EditForm.Paragraphs[0].Blocks.Insert(0, block);


        }

        /// <summary>
        /// Builds outline items in the fixed document from _headings. Only levels up to
        /// MaxHeadingLevelForDocumentOutline are used, and 0 means all levels. Each item's title
        /// comes from the heading's ToString, and it points to the named destination that
        /// FlowContent registered under TestPackage.
        /// </summary>
        void GetOutlineItems(PdfFlowDocumentTOCSettings tocSettings)
        {
            Dictionary<PdfFlowHeadingContent, PdfOutlineItem> tocItems = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();

            PdfOutlineItemCollection itemCollection = null;
            PdfOutlineItem item = null;

            for (int i = 0; i < _headings.Count; i++)
            {
                if ((_headings[i].Level <= tocSettings.MaxHeadingLevelForDocumentOutline) ||
                    tocSettings.MaxHeadingLevelForDocumentOutline == 0)
                {
                    itemCollection = _document.Outline;
                    item = new PdfOutlineItem();

                    item.Title = _headings[i].ToString();
                    item.Destination = new PdfNamedDestination() { Name = _headings[i].TestPackage };
                    // PublishLine is an earlier heading with a lower level. If it passed the
                    // filter, its item is already in tocItems, so the new item nests under it.
                    if (_headings[i].PublishLine != null)
                    {
                        itemCollection = tocItems[_headings[i].PublishLine].Items;
                    }

                    itemCollection.Add(item);
                    tocItems[_headings[i]] = item;
                }
            }

            tocItems.Clear();
        }

        /// <summary>
        /// Builds the contents page in two passes. The first flows the entries at the end of the
        /// document only to count how many pages they take, then removes those pages. The second
        /// inserts the contents at ContentsPagePosition, with links and page numbers shifted by
        /// that count. The flow state is saved first and restored at the end.
        /// </summary>
        void BuildTOC(PdfFlowDocumentTOCSettings tocSettings)
        {
            PdfPage pageStore = _flowPage;
            PdfFlowPageDefaults pageDefaultsStore = _pageDefaults;
            double currentPageOffsetStore = _currentPageOffset;
            bool pageWasStartedStore = _pageWasStarted;

            if (_headings.Count > 0)
            {
                PdfStructureElement tocStructElem = tocSettings.ParentStructureElementForTableOfContents;

                if (tocStructElem == null)
                    tocStructElem = _flowParentStructureElement;

                //save current page count
                int startPageCount = _document.Pages.Count;


                // The measuring pages are appended after every existing page, so removing from
                // startPageCount deletes only them.
                AddPage(_document.Pages.Count);


                PdfFormattedContent tocContent = new PdfFormattedContent();

                for (int i = 0; i < _headings.Count; i++)
                {
                    if ((_headings[i].Level <= tocSettings.MaxHeadingLevelForContentsPage) ||
                        tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {

                        PdfFormattedTextBlock headingBlock = new PdfFormattedTextBlock(_headings[i].EditForm.ToString(), tocSettings.ContentsTextFont);
                        headingBlock.TextColor = tocSettings.ContentsTextColor;

                        // This one-based page number only affects measuring. The second pass
                        // recomputes it after the insert position is known.
                        string pageNumberText = string.Format(CultureInfo.CurrentCulture, "{0}", _document.Pages.IndexOf(_headings[i].JoinView) + 1);

                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(_headings[i].JoinView))
                            {
                                pageNumberText = tocSettings.ContentsPageNumbers[_headings[i].JoinView];
                            }
                        }

                        GroupInvoker tabBlock = new GroupInvoker(pageNumberText, tocSettings.ContentsTextFont);
                        tabBlock.TextColor = tocSettings.ContentsTextColor;
                        tabBlock.ViewTreeNode = tocSettings.ContentsEntryFiller;

                        PdfFormattedParagraph parapraph = new PdfFormattedParagraph();
                        parapraph.Blocks.Add(headingBlock);
                        parapraph.Blocks.Add(tabBlock);
                        parapraph.LeftIndentation = (_headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        parapraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        parapraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;

                        tocContent.Paragraphs.Add(parapraph);
                    }
                }

                // The title's DestinationName is held aside and cleared for the measuring pass,
                // then put back before the title flows again in the second pass.
                string contentsTitleDestination = null;

                if (tocSettings.ContentsTitle != null)
                {
                    contentsTitleDestination = tocSettings.ContentsTitle.DestinationName;
                    tocSettings.ContentsTitle.DestinationName = null;
                    FlowContent(tocSettings.ContentsTitle, false);
                }

                PdfFlowTextContent tocTextContent = new PdfFlowTextContent(tocContent);

                FlowContent(tocTextContent, false);

                FlowPage(_flowPage);



                // Pages the contents needed: 10 pages before and 12 after gives 2. Those pages are
                // then deleted.
                int generatedContentsPagesCount = _document.Pages.Count - startPageCount;

                //remove contents pages
                while (startPageCount < _document.Pages.Count)
                {
                    _document.Pages.RemoveAt(startPageCount);
                }


                //initialize new page index
                int insertPage = tocSettings.ContentsPagePosition;

                // A negative or out-of-range position appends the contents at the end. Position 1
                // with 10 pages inserts at index 1.
                if ((tocSettings.ContentsPagePosition < 0) ||
                    (tocSettings.ContentsPagePosition >= _document.Pages.Count))
                {
                    insertPage = _document.Pages.Count;
                }

                AddPage(insertPage);

                PdfStructureElement rootTOC = tocStructElem;
                Stack<PdfStructureElement> tocStructElemStack = null;
                // When tagging, entries go under a TOC root. The stack holds the nested TOC
                // element for each deeper level.
                if (_flowDocumentDefaults.EnableAutomaticTagging)
                {
                    rootTOC = new PdfStructureElement("TOC");
                    tocStructElemStack = new Stack<PdfStructureElement>();
                    tocStructElemStack.Push(rootTOC);
                }

                tocContent = new PdfFormattedContent();

                for (int i = 0; i < _headings.Count; i++)
                {
                    if ((_headings[i].Level <= tocSettings.MaxHeadingLevelForContentsPage) ||
                        tocSettings.MaxHeadingLevelForContentsPage == 0)
                    {

                        PdfStructureElement tocItemStructElem = null;

                        //set parent
                        if (_flowDocumentDefaults.EnableAutomaticTagging)
                        {
                            if (i > 0)
                            {
                                // When the level drops, one nested TOC is popped per level of
                                // difference: going from level 3 to level 1 pops 2.
                                if (_headings[i].Level < _headings[i - 1].Level)
                                {
                                    for (int l = _headings[i - 1].Level - _headings[i].Level; l > 0; l--)
                                    {
                                        PdfStructureElement popedElem = tocStructElemStack.Pop();
                                    }
                                }
                            }

                            PdfStructureElement parentToc = tocStructElemStack.Peek();

                            // Each entry is tagged TOCI > Reference > PageRef > Link. The Link
                            // element is set on both blocks of the entry below.
                            PdfStructureElement tocItem = new PdfStructureElement("TOCI");

                            parentToc.AppendChild(tocItem);

                            PdfStructureElement tocIReferenceType = new PdfStructureElement("Reference");

                            tocItem.AppendChild(tocIReferenceType);

                            PdfStructureElement tocIReferenceTypePage = new PdfStructureElement("PageRef");

                            tocIReferenceType.AppendChild(tocIReferenceTypePage);

                            tocItemStructElem = new PdfStructureElement("Link");

                            tocIReferenceTypePage.AppendChild(tocItemStructElem);

                                                        

                            // If the next heading is deeper, a nested TOC is added to this TOCI
                            // and pushed, so the following entries go inside it.
                            if (i + 1 < _headings.Count)
                            {
                                if (_headings[i + 1].Level > _headings[i].Level)
                                {
                                    PdfStructureElement tocNested = new PdfStructureElement("TOC");
                                    tocStructElemStack.Push(tocNested);
                                    tocItem.AppendChild(tocNested);

                                }

                            }

                        }

                        // Targets the named destination that FlowContent registered when the
                        // heading first drew.
                        PdfNamedDestination dest = new PdfNamedDestination()
                        {
                            Name = _headings[i].TestPackage
                        };

                        PdfGoToAction action = new PdfGoToAction() { Destination = dest };

                        PdfFormattedTextBlock headingBlock = new PdfFormattedTextBlock(_headings[i].EditForm.ToString(), tocSettings.ContentsTextFont)
                        {
                            TextColor = tocSettings.ContentsTextColor,
                            Action = action,
                            StructureElement = tocItemStructElem
                        };

                        // IndexOf is zero-based and now counts the first contents page AddPage
                        // already inserted. Headings after the insert point therefore add the
                        // generated count, and headings before it add 1. Example: 2 contents pages
                        // at index 0 move a heading from index 0 to 1, giving page 1 + 2 = 3.
                        int pageNumber = _document.Pages.IndexOf(_headings[i].JoinView);
                        if (pageNumber > insertPage)
                        {
                            pageNumber += generatedContentsPagesCount;
                        }
                        else
                        {
                            pageNumber += 1;
                        }

                        string pageNumberText = string.Format(CultureInfo.CurrentCulture, "{0}", pageNumber);

                        // ContentsPageNumbers can replace the number text for a heading's page.
                        if (tocSettings.ContentsPageNumbers != null)
                        {
                            if (tocSettings.ContentsPageNumbers.ContainsKey(_headings[i].JoinView))
                            {
                                pageNumberText = tocSettings.ContentsPageNumbers[_headings[i].JoinView];
                            }
                        }

                        GroupInvoker tabBlock = new GroupInvoker(pageNumberText, tocSettings.ContentsTextFont)
                        {
                            TextColor = tocSettings.ContentsTextColor,
                            ViewTreeNode = tocSettings.ContentsEntryFiller,
                            Action = action,
                            StructureElement = tocItemStructElem
                        };

                        PdfFormattedParagraph parapraph = new PdfFormattedParagraph();
                        parapraph.Blocks.Add(headingBlock);
                        parapraph.Blocks.Add(tabBlock);
                        parapraph.LeftIndentation = (_headings[i].Level - 1) * tocSettings.ContentsHeadingIndent;
                        parapraph.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
                        parapraph.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;

                        tocContent.Paragraphs.Add(parapraph);
                    }
                }

                // When tagging, the title is attached under tocStructElem before rootTOC is
                // appended, so in structure order it comes ahead of the TOC.
                if (tocSettings.ContentsTitle != null)
                {
                    if (_flowDocumentDefaults.EnableAutomaticTagging)
                    {
                        tocSettings.ContentsTitle.ExtractDirectory(tocStructElem);
                        double ch = tocSettings.ContentsTitle.GetContentHeight(999999, true);
                    }
                    tocSettings.ContentsTitle.DestinationName = contentsTitleDestination;
                    FlowContent(tocSettings.ContentsTitle, false);
                }

                if (_flowDocumentDefaults.EnableAutomaticTagging)
                {
                    tocStructElem.AppendChild(rootTOC);
                }

                tocTextContent = new PdfFlowTextContent(tocContent);

                // Flowed without ExtractDirectory. The structure elements set on the blocks above
                // carry the tagging.
                FlowContent(tocTextContent, false);

                FlowPage(_flowPage);
            }

            {
                // The page, defaults, offset and started flag are restored, so content added
                // afterwards continues at the point where flowing stopped before the contents were
                // built.
                _flowPage = pageStore;
                _pageDefaults = pageDefaultsStore;
                _currentPageOffset = currentPageOffsetStore;
                _pageWasStarted = pageWasStartedStore;
            }
        }

        #endregion internal methods

        #region internal flow methods

        /// <summary>
        /// With no current page, before the first content or after CloseCurrentPage, the size comes
        /// from the document defaults: 612×792 with 72 margins gives 468×648. Otherwise it is the
        /// space left on the current page.
        /// </summary>
        public PdfSize GetAvailableSpace()
        {
            if (_flowPage == null)
            {
                return new PdfSize(
                        _flowDocumentDefaults.PageDefaults.Width -
                        _flowDocumentDefaults.PageDefaults.Margins.Left -
                        _flowDocumentDefaults.PageDefaults.Margins.Right,
                        _flowDocumentDefaults.PageDefaults.Height -
                        _flowDocumentDefaults.PageDefaults.Margins.Top -
                        _flowDocumentDefaults.PageDefaults.Margins.Bottom);
            }

            return new PdfSize(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Moves the offset down with no bound check, and a negative value moves it up. If the
        /// result leaves no height, the next content breaks the page, or throws if nothing was
        /// drawn on the page yet.
        /// </summary>
        public void AddSpace(double height)
        {
            _currentPageOffset += height;
        }

        /// <summary>
        /// Tags content under the parent structure element only when automatic tagging is on.
        /// </summary>
        public void AddContent(PdfFlowContent flowContent)
        {
            FlowContent(flowContent, _flowDocumentDefaults.EnableAutomaticTagging);
        }

        /// <summary>
        /// Prepared pages are inserted and registered without drawing anything. Other content is
        /// drawn from the current offset, breaking pages until SortCondition reports that the rest
        /// fits.
        /// </summary>
        void FlowContent(PdfFlowContent flowContent, bool extractDirectory)
        {
            if (flowContent == null)
                throw new ArgumentNullException("flowContent");

            if (flowContent is PdfFlowPageContent)
            {
                PdfFlowPageContent flowPageContent = (PdfFlowPageContent)flowContent;

                // A prepared page goes right after the last page touched, or is appended when the
                // document is empty.
                if (_document.Pages.Count == 0)
                {
                    _document.Pages.Add(flowPageContent.Page);
                }
                else
                {
                    _document.Pages.Insert(_pageIndex + 1, flowPageContent.Page);
                }

                // Handlers for prepared pages receive null page defaults.
                if (_pageCreated != null)
                {
                    PdfFlowPageCreatedEventArgs eventArgs = new PdfFlowPageCreatedEventArgs(flowPageContent.Page, null);
                    _pageCreated(this, eventArgs);
                }

                if (flowPageContent.EnableFlowDocumentHeader || flowPageContent.EnableFlowDocumentFooter)
                {
                    PdfPage savedFlowPage = _flowPage;
                    double savedPageOffset = _currentPageOffset;
                    // BuildPages reads the current flow page while drawing, so the prepared page
                    // is made current for that call and the previous page and offset are restored.
                    _flowPage = flowPageContent.Page;
                    BuildPages(flowPageContent.Page, flowPageContent.EnableFlowDocumentHeader, flowPageContent.EnableFlowDocumentFooter);
                    _flowPage = savedFlowPage;
                    _currentPageOffset = savedPageOffset;
                }

                // Registered so that AddPage can reuse the page when it is Writeable.
                _pagesContent[flowPageContent.Page] = flowPageContent;

                _pageIndex = _document.Pages.IndexOf(flowPageContent.Page);

                // With no current page, a writeable prepared page becomes current through AddPage,
                // which finds it at _pageIndex. Otherwise flowing continues on the current page.
                if (_flowPage == null)
                {
                    if (flowPageContent.Writeable)
                        AddPage(_pageIndex);
                }

            }
            else
            {

                if (_flowPage == null)
                {

                    // A new page goes right after _pageIndex when that index is above 0 and in
                    // range, and is appended otherwise. Example: after CloseCurrentPage on index 2
                    // of 5 pages, the next content starts at index 3.
                    int addPageIndex = _document.Pages.Count;

                    if (_pageIndex > 0 && _pageIndex < _document.Pages.Count)
                    {
                        addPageIndex = _pageIndex + 1;
                    }

                    AddPage(addPageIndex);
                }

                PdfFlowHeadingContent parentlessHeading = flowContent as PdfFlowHeadingContent;

                if (parentlessHeading != null)
                {
                    // PublishLine becomes the nearest earlier heading with a lower level. Levels
                    // 1, 2, 2 followed by a 3 attach it to the second level-2 heading.
                    for (int i = _headings.Count - 1; i >= 0; i--)
                    {
                        if (_headings[i].Level < parentlessHeading.Level)
                        {
                            parentlessHeading.PublishLine = _headings[i];
                            break;
                        }
                    }

                    _headings.Add(parentlessHeading);
                    // Names follow list position (heading_1, heading_2, …). The outline and
                    // contents link to these names.
                    parentlessHeading.TestPackage = "heading_" + _headings.Count.ToString();

                    if (parentlessHeading.AutoNumber)
                    {
                        PushHeading(parentlessHeading);
                    }

                    // A new heading object is flowed, while parentlessHeading stays the registered
                    // instance that gets JoinView and is listed in _headings.
                    flowContent = new PdfFlowHeadingContent(parentlessHeading);
                }

                if (extractDirectory)
                {
                    flowContent.ExtractDirectory(_flowParentStructureElement);
                }

                bool joinViewRegistered = false;

                int isEnough = 0;

                double bottomOffset = 0;

                PdfVisualRectangle[] flowBounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

                // SplitCommand runs once before the loop. SortCondition then runs on each pass
                // with the space left.
                flowContent.SplitCommand();

                // SortCondition returns 1 when the rest fits: it is drawn and the loop ends. It
                // returns 0 when only part fits: that part is drawn and the page breaks. It
                // returns −1 when nothing fits: the page breaks, or the method throws if nothing
                // was drawn on the page.
                do
                {
                    if (ActualHeight > 0)
                    {
                        isEnough = flowContent.SortCondition(_pageDefaults.Margins.Left, _currentPageOffset, ActualWidth, ActualHeight, flowBounds, ref bottomOffset);
                    }
                    else
                    {
                        isEnough = -1;
                    }

                    if (isEnough == 0 || isEnough == 1)//enough spave for writing
                    {
                        // The first time any part draws, the heading's page and offset are
                        // registered as an XYZ named destination under its TestPackage name.
                        if (!joinViewRegistered && parentlessHeading != null)
                        {
                            joinViewRegistered = true;

                            parentlessHeading.JoinView = _flowPage;

                            PdfPageDirectDestination dest = new PdfPageDirectDestination()
                            {
                                Page = _flowPage,
                                ZoomMode = PdfDestinationZoomMode.XYZ,
                                Left = 0,
                                Top = _currentPageOffset,
                                Zoom = 0
                            };

                            PdfNamedDestination namedDest = new PdfNamedDestination()
                            {
                                Name = parentlessHeading.TestPackage,
                                Destination = dest
                            };

                            _document.NamedDestinations.Add(namedDest);
                        }


                        if (_beforeContentDraw != null)
                        {
                            PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(_flowPage, flowContent);
                            eventArgs.ContentBounds = new PdfVisualRectangle(flowBounds[0]);
                            eventArgs.ContentInnerBounds = new PdfVisualRectangle(flowBounds[1]);
                            eventArgs.ContentOuterBounds = new PdfVisualRectangle(flowBounds[2]);

                            _beforeContentDraw(this, eventArgs);
                        }

                        flowContent.OpenNetwork(_flowPage.Graphics,
                            _pageDefaults.Margins.Left, _currentPageOffset, ActualWidth, ActualHeight, flowBounds);

                        _pageWasStarted = true;

                        if (_afterContentDraw != null)
                        {
                            PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(_flowPage, flowContent);
                            eventArgs.ContentBounds = flowBounds[0];
                            eventArgs.ContentInnerBounds = flowBounds[1];
                            eventArgs.ContentOuterBounds = flowBounds[2];

                            _afterContentDraw(this, eventArgs);
                        }

                        // bottomOffset comes from SortCondition and moves the next content below
                        // what was just drawn.
                        _currentPageOffset += bottomOffset;
                    }

                    if (isEnough == -1)//none content can flow
                    {
                        if (!_pageWasStarted)
                        {
                            throw new PdfInvalidFlowLayoutException("Cannot fit content on page.");
                        }
                    }

                    if (isEnough == -1 || isEnough == 0)
                    {
                        // Completes the page and continues right after it. AddPage may reuse a
                        // writeable prepared page found there.
                        FlowPage(_flowPage);

                        AddPage(_document.Pages.IndexOf(_flowPage) + 1);
                    }
                }
                while (isEnough != 1);
            }

        }

        /// <summary>
        /// Draws content in a single attempt for headers and footers. There is no page break and no
        /// heading handling, and when SortCondition gives −1 or no height is left, nothing is
        /// drawn.
        /// </summary>
        void FormatPlugin(PdfFlowContent flowContent, bool extractDirectory)
        {
            if (flowContent == null)
                throw new ArgumentNullException("flowContent");

            if (extractDirectory)
            {
                flowContent.ExtractDirectory(_flowParentStructureElement);
            }

            int isEnough = -1;
            double bottomOffset = 0;

            PdfVisualRectangle[] flowBounds = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };

            flowContent.SplitCommand();

            if (ActualHeight > 0)
            {
                isEnough = flowContent.SortCondition(
                    _pageDefaults.Margins.Left,
                    _currentPageOffset, ActualWidth, ActualHeight, flowBounds, ref bottomOffset);
            }

            if (isEnough == 0 || isEnough == 1)//enough spave for writing
            {

                if (_beforeContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(_flowPage, flowContent);
                    eventArgs.ContentBounds = new PdfVisualRectangle(flowBounds[0]);
                    eventArgs.ContentInnerBounds = new PdfVisualRectangle(flowBounds[1]);
                    eventArgs.ContentOuterBounds = new PdfVisualRectangle(flowBounds[2]);

                    _beforeContentDraw(this, eventArgs);
                }

                flowContent.OpenNetwork(_flowPage.Graphics,
                    _pageDefaults.Margins.Left, _currentPageOffset, ActualWidth, ActualHeight, flowBounds);

                if (_afterContentDraw != null)
                {
                    PdfFlowContentDrawEventArgs eventArgs = new PdfFlowContentDrawEventArgs(_flowPage, flowContent);
                    eventArgs.ContentBounds = flowBounds[0];
                    eventArgs.ContentInnerBounds = flowBounds[1];
                    eventArgs.ContentOuterBounds = flowBounds[2];

                    _afterContentDraw(this, eventArgs);
                }

                _currentPageOffset += bottomOffset;
            }
        }

        /// <summary>
        /// Completes the page once and remembers its index. Clearing _flowPage makes the next
        /// content start a new page after it and makes GetAvailableSpace report the defaults.
        /// </summary>
        public void CloseCurrentPage()
        {
            if (!_pageCompleteInvoked && _flowPage != null)
                FlowPage(_flowPage);

            if (_flowPage != null)
            {
                _pageIndex = _document.Pages.IndexOf(_flowPage);
            }

            _flowPage = null;


        }

        /// <summary>
        /// Completes the current page if needed, then appends a page at the end of the document
        /// rather than right after the current page.
        /// </summary>
        public void StartNewPage()
        {
            if (!_pageCompleteInvoked)
            {
                if (_flowPage != null)
                {
                    FlowPage(_flowPage);
                }
            }

            AddPage(_document.Pages.Count);
        }

        /// <summary>
        /// Returns the same document that Save writes, so changes made through it are saved.
        /// </summary>
        public PdfFixedDocument GetFixedDocument()
        {
            return _document;
        }

        public void GenerateTableOfContents()//basic
        {
            GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
        }

        /// <summary>
        /// Builds the outline first, then the contents page. Both read _headings, so this belongs
        /// after all headings have been flowed.
        /// </summary>
        public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)//full
        {
            if (tocSettings == null)
                throw new ArgumentNullException("tocSettings");

            if (tocSettings.GenerateDocumentOutline)
            {
                GetOutlineItems(tocSettings);
            }

            if (tocSettings.GenerateContentsPage)
            {
                BuildTOC(tocSettings);
            }

        }

        #endregion internal flow methods

        #region saving overrides

        /// <summary>
        /// The open page is completed first so that PageCompleted handlers and compression run
        /// before the document is written.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            if (!_pageCompleteInvoked && _flowPage != null)
                FlowPage(_flowPage);

            _document.Save(stream, securityHandler, enableObjectCompression);
        }

        #endregion saving overrides
    }
}
