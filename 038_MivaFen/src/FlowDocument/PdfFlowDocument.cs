/*
 * Lays out a stream of flow content onto the pages of an underlying PdfFixedDocument, opening new
 * pages as content runs past the bottom margin. AddContent passes each item to ResolveEntry.
 * ResolveEntry opens a page through AddNewPage when none is current, asks the item to Allocate
 * space in a loop, draws the part that fits and moves to a fresh page until the item reports it is
 * finished. The fields page, currentHeight and currentPageDefaults form the layout cursor that
 * every step reads and advances, and DrawHeaderFooter borrows that cursor while placing headers
 * and footers. Headings are recorded as they are laid out, so GenerateTableOfContents can later
 * build the outline and a contents page from them. Most public properties forward straight to the
 * fixed document, and Save completes any open page before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Actions;
using MivaFen.Content;
using MivaFen.Content.Resources;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Mac;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// The event accessors update their delegate fields atomically; the layout fields below are
	/// plain fields that every layout call reads and changes.
	/// </summary>
	public class PdfFlowDocument : PdfDocument
	{
		/// <summary>
		/// Receives every page and all document-level settings; most properties here forward to it,
		/// and Save writes it.
		/// </summary>
		private PdfFixedDocument fixedDocument;
		/// <summary>
		/// Structure element that content is attached to when automatic tagging is on; it stays
		/// null when tagging is off unless it is set through the property.
		/// </summary>
		private PdfStructureElement parentStructureElementForContent;
		private PdfFlowDocumentDefaults documentDefaults;
		/// <summary>
		/// Built from the document's page defaults and rebuilt by AddNewPage for each newly created
		/// page; its margins are what all width and height calculations read.
		/// </summary>
		private PdfFlowPageDefaults currentPageDefaults;
		/// <summary>
		/// Pages supplied as PdfFlowPageContent, keyed by page; AddNewPage skips such pages, or
		/// reuses one when it is marked Writeable.
		/// </summary>
		private Dictionary<PdfPage, PdfFlowPageContent> pageFlowContentCollection;
		/// <summary>
		/// Page currently receiving content; null before the first content and after
		/// CloseCurrentPage.
		/// </summary>
		private PdfPage page;
		/// <summary>
		/// Index of the page last opened, completed or inserted; when no page is current, the next
		/// content opens a page right after it.
		/// </summary>
		private int lastPageIndex;
		/// <summary>
		/// True once any chunk has been drawn on the current page; AddNewPage clears it, and
		/// ResolveEntry throws if a fresh page cannot take anything.
		/// </summary>
		private bool lastContentDrawn;
		/// <summary>
		/// True once the current page has been completed through CompleteCurrentPage; AddNewPage
		/// clears it, so Save, StartNewPage and CloseCurrentPage complete an open page only once.
		/// </summary>
		private bool isContentDrawn;
		/// <summary>
		/// Vertical layout position measured down from the top edge of the page; drawing starts
		/// here, and each drawn chunk advances it by its height.
		/// </summary>
		private double currentHeight;
		/// <summary>
		/// Headings in the order they were laid out; heading numbering, outline parents and the
		/// contents page are all derived from this order.
		/// </summary>
		private List<PdfFlowHeadingContent> addedPdfFlowHeadings;
		private EventHandler<PdfFlowPageCreatedEventArgs> pageCreated;
		private EventHandler<PdfFlowPageEventArgs> pageCompleted;
		private EventHandler<PdfFlowContentDrawEventArgs> beforeContentDraw;
		private EventHandler<PdfFlowContentDrawEventArgs> afterContentDraw;
		/// <summary>
		/// Header and footer definitions that DrawHeaderFooter chooses from for each page.
		/// </summary>
		private PdfFlowDocumentHeadersFooters headerFooter;

		/// <summary>
		/// Initializes a new instance of the PdfFlowDocument class.
		/// </summary>
		public PdfFlowDocument()
			: this(new PdfFlowDocumentDefaults())
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowDocument class.
		/// </summary>
		public PdfFlowDocument(PdfFlowDocumentDefaults documentDefaults)
		{
			// The defaults are held by reference and read again for every new page, so null is
			// rejected up front.
			if (documentDefaults == null)
			{
				throw new ArgumentNullException("documentDefaults");
			}

			this.documentDefaults = documentDefaults;
			this.fixedDocument = new PdfFixedDocument();

			// With tagging on, the fixed document is marked as tagged and given a structure tree
			// whose Document root holds one container element; content added later is attached
			// under that container.
			if (documentDefaults.EnableAutomaticTagging)
			{
				this.fixedDocument.MarkInformation = new PdfMarkInformation();
				this.fixedDocument.MarkInformation.IsTaggedPdf = true;
				this.fixedDocument.StructureTree = new PdfStructureTree();
				this.fixedDocument.StructureTree.StructureElements = new PdfStructureElement(PdfStructureType.Document);
				this.parentStructureElementForContent = new PdfStructureElement(PdfNames.StructParent); // content container only
				((PdfStructureElement)this.fixedDocument.StructureTree.StructureElements).Children = this.parentStructureElementForContent;
			}

			// Page defaults for the first page are prepared now; no page exists until content is
			// added or StartNewPage is called.
			this.currentPageDefaults = new PdfFlowPageDefaults(this.documentDefaults.PageDefaults);
			this.addedPdfFlowHeadings = new List<PdfFlowHeadingContent>();
			this.headerFooter = new PdfFlowDocumentHeadersFooters();
			this.pageFlowContentCollection = new Dictionary<PdfPage, PdfFlowPageContent>();
			this.lastPageIndex = 0;
		}

		/// <summary>
		/// Gets or sets the parent structure element for content.
		/// </summary>
		/// <value>The parent structure element for content.</value>
		public PdfStructureElement ParentStructureElementForContent
		{
			get
			{
				return this.parentStructureElementForContent;
			}
			// Content added after a change attaches to the new element, while content already laid
			// out stays where it was attached. This element is also the fallback parent for the
			// contents page when the contents settings name none.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.parentStructureElementForContent = value;
			}
		}

		/// <summary>
		/// Width between the left and right margins of the current page; header and footer drawing
		/// widens it by changing the margins for a while. Example: a page 612 wide with 72 margins
		/// on each side gives 468.
		/// </summary>
		private double CurrentAvailableWidth
		{
			get
			{
				return this.page.Width - this.currentPageDefaults.Margins.Left - this.currentPageDefaults.Margins.Right;
			}
		}

		/// <summary>
		/// Height left between the cursor and the bottom margin. Example: page height 792, bottom
		/// margin 72 and cursor at 100 give 620; zero or less means nothing more fits.
		/// </summary>
		private double CurrentAvailableHeight
		{
			get
			{
				return this.page.Height - this.currentHeight - this.currentPageDefaults.Margins.Bottom;
			}
		}

		/// <summary>
		/// Occurs each time a page is created for the flow document. 
		/// </summary>
		public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated
		{
			// Adds the handler without a lock. The combined delegate is written only if the field
			// still holds the value it was built from; otherwise the loop retries with the newer
			// value, so concurrent subscriptions are not lost.
			add
			{
				EventHandler<PdfFlowPageCreatedEventArgs> previous;
				EventHandler<PdfFlowPageCreatedEventArgs> current = this.pageCreated;

				do
				{
					previous = current;
					EventHandler<PdfFlowPageCreatedEventArgs> desired = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.pageCreated, desired, previous);
				}
				while (current != previous);
			}

			// Removes the handler with the same compare-and-retry loop as add.
			remove
			{
				EventHandler<PdfFlowPageCreatedEventArgs> previous;
				EventHandler<PdfFlowPageCreatedEventArgs> current = this.pageCreated;

				do
				{
					previous = current;
					EventHandler<PdfFlowPageCreatedEventArgs> desired = (EventHandler<PdfFlowPageCreatedEventArgs>)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.pageCreated, desired, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Occurs when all the content is rendered on a flow document page.
		/// </summary>
		public event EventHandler<PdfFlowPageEventArgs> PageCompleted
		{
			// Same lock-free compare-and-retry subscription as PageCreated.
			add
			{
				EventHandler<PdfFlowPageEventArgs> previous;
				EventHandler<PdfFlowPageEventArgs> current = this.pageCompleted;

				do
				{
					previous = current;
					EventHandler<PdfFlowPageEventArgs> desired = (EventHandler<PdfFlowPageEventArgs>)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.pageCompleted, desired, previous);
				}
				while (current != previous);
			}

			remove
			{
				EventHandler<PdfFlowPageEventArgs> previous;
				EventHandler<PdfFlowPageEventArgs> current = this.pageCompleted;

				do
				{
					previous = current;
					EventHandler<PdfFlowPageEventArgs> desired = (EventHandler<PdfFlowPageEventArgs>)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.pageCompleted, desired, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Occurs before a flow document content region is drawn. The content region area might become smaller after the content is drawn. 
		/// </summary>
		public event EventHandler<PdfFlowContentDrawEventArgs> BeforeContentDraw
		{
			// Same lock-free compare-and-retry subscription as PageCreated.
			add
			{
				EventHandler<PdfFlowContentDrawEventArgs> previous;
				EventHandler<PdfFlowContentDrawEventArgs> current = this.beforeContentDraw;

				do
				{
					previous = current;
					EventHandler<PdfFlowContentDrawEventArgs> desired = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.beforeContentDraw, desired, previous);
				}
				while (current != previous);
			}

			remove
			{
				EventHandler<PdfFlowContentDrawEventArgs> previous;
				EventHandler<PdfFlowContentDrawEventArgs> current = this.beforeContentDraw;

				do
				{
					previous = current;
					EventHandler<PdfFlowContentDrawEventArgs> desired = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.beforeContentDraw, desired, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Occurs once all the content is drawn for a portion of flow document content. Flow document content might be rendered in chunks and this event will 
		/// fire after each content chunk is rendered. 
		/// </summary>
		public event EventHandler<PdfFlowContentDrawEventArgs> AfterContentDraw
		{
			// Same lock-free compare-and-retry subscription as PageCreated.
			add
			{
				EventHandler<PdfFlowContentDrawEventArgs> previous;
				EventHandler<PdfFlowContentDrawEventArgs> current = this.afterContentDraw;

				do
				{
					previous = current;
					EventHandler<PdfFlowContentDrawEventArgs> desired = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.afterContentDraw, desired, previous);
				}
				while (current != previous);
			}

			remove
			{
				EventHandler<PdfFlowContentDrawEventArgs> previous;
				EventHandler<PdfFlowContentDrawEventArgs> current = this.afterContentDraw;

				do
				{
					previous = current;
					EventHandler<PdfFlowContentDrawEventArgs> desired = (EventHandler<PdfFlowContentDrawEventArgs>)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.afterContentDraw, desired, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// This property, like those that follow, reads and writes the fixed document directly; the
		/// flow document keeps no copy.
		/// </summary>
		public PdfVersion PdfVersion
		{
			get
			{
				return this.fixedDocument.PdfVersion;
			}
			set
			{
				this.fixedDocument.PdfVersion = value;
			}
		}

		public PdfVersionExtension VersionExtension
		{
			get
			{
				return this.fixedDocument.VersionExtension;
			}
			set
			{
				this.fixedDocument.VersionExtension = value;
			}
		}

		/// <summary>
		/// The collection is returned live; CreateDocumentOutline appends heading items to this
		/// same collection.
		/// </summary>
		public PdfOutlineItemCollection Outline
		{
			get
			{
				return this.fixedDocument.Outline;
			}
		}

		public PdfJavaScriptBlockCollection JavaScriptBlocks
		{
			get
			{
				return this.fixedDocument.JavaScriptBlocks;
			}
		}

		public PdfDocumentFileAttachmentCollection FileAttachments
		{
			get
			{
				return this.fixedDocument.FileAttachments;
			}
		}

		public PdfOutputIntentCollection OutputIntents
		{
			get
			{
				return this.fixedDocument.OutputIntents;
			}
			set
			{
				this.fixedDocument.OutputIntents = value;
			}
		}

		public PdfPageLabelingRangeCollection PageLabelingRanges
		{
			get
			{
				return this.fixedDocument.PageLabelingRanges;
			}
		}

		public PdfXmpMetadata XmpMetadata
		{
			get
			{
				return this.fixedDocument.XmpMetadata;
			}
			set
			{
				this.fixedDocument.XmpMetadata = value;
			}
		}

		public PdfAction OpenAction
		{
			get
			{
				return this.fixedDocument.OpenAction;
			}
			set
			{
				this.fixedDocument.OpenAction = value;
			}
		}

		public PdfJavaScriptAction BeforeCloseAction
		{
			get
			{
				return this.fixedDocument.BeforeCloseAction;
			}
			set
			{
				this.fixedDocument.BeforeCloseAction = value;
			}
		}

		public PdfJavaScriptAction BeforeSaveAction
		{
			get
			{
				return this.fixedDocument.BeforeSaveAction;
			}
			set
			{
				this.fixedDocument.BeforeSaveAction = value;
			}
		}

		public PdfJavaScriptAction AfterSaveAction
		{
			get
			{
				return this.fixedDocument.AfterSaveAction;
			}
			set
			{
				this.fixedDocument.AfterSaveAction = value;
			}
		}

		public PdfJavaScriptAction BeforePrintAction
		{
			get
			{
				return this.fixedDocument.BeforePrintAction;
			}
			set
			{
				this.fixedDocument.BeforePrintAction = value;
			}
		}

		public PdfJavaScriptAction AfterPrintAction
		{
			get
			{
				return this.fixedDocument.AfterPrintAction;
			}
			set
			{
				this.fixedDocument.AfterPrintAction = value;
			}
		}

		public PdfDocumentInformation DocumentInformation
		{
			get
			{
				return this.fixedDocument.DocumentInformation;
			}
			set
			{
				this.fixedDocument.DocumentInformation = value;
			}
		}

		public PdfViewerPreferences ViewerPreferences
		{
			get
			{
				return this.fixedDocument.ViewerPreferences;
			}
			set
			{
				this.fixedDocument.ViewerPreferences = value;
			}
		}

		public PdfDisplayMode DisplayMode
		{
			get
			{
				return this.fixedDocument.DisplayMode;
			}
			set
			{
				this.fixedDocument.DisplayMode = value;
			}
		}

		public PdfPageLayout PageLayout
		{
			get
			{
				return this.fixedDocument.PageLayout;
			}
			set
			{
				this.fixedDocument.PageLayout = value;
			}
		}

		public PdfFlowDocumentHeadersFooters HeadersFooters
		{
			get
			{
				return this.headerFooter;
			}
		}

		public override string Language
		{
			get
			{
				return this.fixedDocument.Language;
			}
			set
			{
				this.fixedDocument.Language = value;
			}
		}

		public PdfMarkInformation MarkInformation
		{
			get
			{
				return this.fixedDocument.MarkInformation;
			}
			set
			{
				this.fixedDocument.MarkInformation = value;
			}
		}

		/// <summary>
		/// Replacing the structure tree or the mark information does not change
		/// ParentStructureElementForContent, which still points at the element created in the
		/// constructor or set later.
		/// </summary>
		public PdfStructureTree StructureTree
		{
			get
			{
				return this.fixedDocument.StructureTree;
			}
			set
			{
				this.fixedDocument.StructureTree = value;
			}
		}

		/// <summary>
		/// Makes a page current at or after index. Starting at index, it walks forward over pages
		/// supplied as PdfFlowPageContent: a Writeable one is reused as it is, a non-writable one
		/// is skipped, and the first page not supplied that way stops the walk. Without a reusable
		/// page, a new page sized from fresh defaults is inserted where the walk stopped,
		/// PageCreated is raised and the header and footer are drawn. Example: with pages 0 to 4,
		/// where page 2 is a non-writable supplied page, index 2 gives a new page inserted at 3.
		/// </summary>
		private void AddNewPage(int index)
		{
			bool foundPage = false;

			if (index < this.fixedDocument.Pages.Count)
			{
				while (index < this.fixedDocument.Pages.Count)
				{
					if (!this.pageFlowContentCollection.ContainsKey(this.fixedDocument.Pages[index]))
					{
						break;
					}
					else if (this.pageFlowContentCollection[this.fixedDocument.Pages[index]].Writeable)
					{
						this.page = this.fixedDocument.Pages[index];
						foundPage = true;
						break;
					}

					++index;
				}
			}

			// No chunk is on the page yet, so ResolveEntry can detect a page that cannot take any
			// content.
			this.lastContentDrawn = false;

			if (!foundPage)
			{
				this.currentPageDefaults = new PdfFlowPageDefaults(this.documentDefaults.PageDefaults);
				this.page = new PdfPage();
				this.fixedDocument.Pages.Insert(index, this.page);
				this.page.Width = this.currentPageDefaults.Width;
				this.page.Height = this.currentPageDefaults.Height;
				this.page.Rotation = this.currentPageDefaults.Rotation;
			}

			// Tagged documents set the tab order to follow the structure tree, on reused pages as
			// well.
			if (this.documentDefaults.EnableAutomaticTagging)
			{
				this.page.TabOrder = PdfPageTabOrder.Structure;
			}

			// Handlers get the page and its per-page defaults; the cursor is set to the top margin
			// first, so space queries made from a handler see the top of the content area.
			if (this.pageCreated != null && !foundPage)
			{
				this.currentHeight = this.currentPageDefaults.Margins.Top;
				double oldPageWidth = this.page.Width;
				double oldPageHeight = this.page.Height;
				int oldPageRotation = this.page.Rotation;
				PdfFlowPageCreatedEventArgs args = new PdfFlowPageCreatedEventArgs(this.page, this.currentPageDefaults);
				this.pageCreated(this, args);

				// A size or rotation that the handler set on the page itself wins; otherwise the
				// values from the defaults, which the handler may have changed, are applied again.
				// Example: a handler that only sets the defaults' Width to 842 leaves page.Width
				// as it was, so the page becomes 842 wide here.
				if (oldPageWidth == this.page.Width)
				{
					this.page.Width = this.currentPageDefaults.Width;
				}

				if (oldPageHeight == this.page.Height)
				{
					this.page.Height = this.currentPageDefaults.Height;
				}

				if (oldPageRotation == this.page.Rotation)
				{
					this.page.Rotation = this.currentPageDefaults.Rotation;
				}
			}

			// The cursor starts at the top margin; DrawHeaderFooter may push it further down,
			// below a header.
			this.currentHeight = this.currentPageDefaults.Margins.Top;
			this.isContentDrawn = false;

			// Reused supplied pages get no header or footer here; ResolveEntry draws those, when
			// enabled, at the time the page is supplied.
			if (!foundPage)
			{
				this.DrawHeaderFooter(this.page, true, true);
			}

			this.lastPageIndex = this.fixedDocument.Pages.IndexOf(this.page);
		}

		/// <summary>
		/// Marks the current page finished. PageCompleted handlers run while the page is still
		/// current, and the page's graphics are compressed afterwards. A current page is required.
		/// </summary>
		private void CompleteCurrentPage()
		{
			this.isContentDrawn = true;

			if (this.pageCompleted != null)
			{
				PdfFlowPageEventArgs args = new PdfFlowPageEventArgs(this.page);
				this.pageCompleted(this, args);
			}

			this.page.Graphics.Compress();
			this.lastPageIndex = this.fixedDocument.Pages.IndexOf(this.page);
		}

		/// <summary>
		/// Draws the footer and then the header chosen for the page, using the same cursor and
		/// margins as body content and restoring the side margins afterwards. The footer pass
		/// leaves the bottom margin raised enough to clear the footer, and the header pass leaves
		/// the cursor below the header, so body content fits between them. The drawing itself goes
		/// to the current page's graphics through DrawHeaderFooterContent.
		/// </summary>
		private void DrawHeaderFooter(PdfPage page, bool drawHeader, bool drawFooter)
		{
			// The choice uses the zero-based index: the first page is index 0, and isOddPageNumber
			// is true for indexes 1, 3, 5 and so on.
			bool isFirstPage = this.fixedDocument.Pages.IndexOf(page) == 0;
			bool isOddPageNumber = this.fixedDocument.Pages.IndexOf(page) % 2 == 1;

			PdfFlowDocumentFooter footer;

			// In tagged output the footer is wrapped in marked content flagged as pagination,
			// whether or not a footer is drawn.
			if (this.documentDefaults.EnableAutomaticTagging)
			{
				PdfCosDictionary properties = new PdfCosDictionary();
				properties[PdfNames.Type] = PdfNames.Pagination;
				properties[PdfNames.Subtype] = PdfNames.Footer;
				page.Graphics.BeginMarkedContent(PdfStructureType.Document, properties);
			}

			footer = this.headerFooter.GetFooter(isFirstPage, isOddPageNumber);

			if (drawFooter && footer != null)
			{
				double currentBottomMargin = this.currentPageDefaults.Margins.Bottom;
				double currentLeftMargin = this.currentPageDefaults.Margins.Left;
				double currentRightMargin = this.currentPageDefaults.Margins.Right;
				// Footer layout uses the footer's own bottom margin, and ExtendLeft and
				// ExtendRight widen the area by pulling the side margins outwards.
				this.currentPageDefaults.Margins.Bottom = footer.BottomMargin;
				this.currentPageDefaults.Margins.Left = currentLeftMargin - footer.ExtendLeft;
				this.currentPageDefaults.Margins.Right = currentRightMargin - footer.ExtendRight;

				// The footer is measured first so that it can be placed with its bottom edge at
				// the footer's bottom margin.
				double footerHeight = 0;

				for (int i = 0; i < footer.Content.Count; ++i)
				{
					footerHeight += footer.Content[i].GetContentHeight(this.CurrentAvailableWidth);
				}

				// The cursor moves to the top of the footer block. Example: page height 792, a
				// footer bottom margin of 20 and content 40 high put it at 732.
				this.currentHeight = page.Height - footer.BottomMargin - footerHeight;

				// make sure enough space for new content has been reserved on the page
				if (page.Height - this.currentHeight > currentBottomMargin)
				{
					// Continuing the example, the footer needs 60 from the bottom edge: a page
					// bottom margin of 50 becomes 60, while a margin of 72 stays as it is.
					currentBottomMargin = page.Height - this.currentHeight;
				}

				// draw footer
				for (int i = 0; i < footer.Content.Count; ++i)
				{
					this.DrawHeaderFooterContent(footer.Content[i], false);
				}


				// The side margins are restored, the bottom margin keeps the value chosen above,
				// and the cursor returns to the top margin for the header pass or for body
				// content.
				this.currentPageDefaults.Margins.Bottom = currentBottomMargin;
				this.currentPageDefaults.Margins.Left = currentLeftMargin;
				this.currentPageDefaults.Margins.Right = currentRightMargin;
				this.currentHeight = this.currentPageDefaults.Margins.Top;
			}

			if (this.documentDefaults.EnableAutomaticTagging)
			{
				page.Graphics.EndMarkedContent();
			}

			// The header gets its own pagination marked content.
			if (this.documentDefaults.EnableAutomaticTagging)
			{
				PdfCosDictionary properties = new PdfCosDictionary();
				properties[PdfNames.Type] = PdfNames.Pagination;
				properties[PdfNames.Subtype] = PdfNames.Header;
				page.Graphics.BeginMarkedContent(PdfStructureType.Document, properties);
			}

			PdfFlowDocumentHeader header = this.headerFooter.GetHeader(isFirstPage, isOddPageNumber);

			if (drawHeader && header != null)
			{
				// Header content starts at the header's own top margin rather than the page's top
				// margin, and each item advances the cursor.
				this.currentHeight = header.TopMargin;
				double currentLeftMargin = this.currentPageDefaults.Margins.Left;
				double currentRightMargin = this.currentPageDefaults.Margins.Right;
				this.currentPageDefaults.Margins.Left = currentLeftMargin - header.ExtendLeft;
				this.currentPageDefaults.Margins.Right = currentRightMargin - header.ExtendRight;

				// draw header
				for (int i = 0; i < header.Content.Count; ++i)
				{
					this.DrawHeaderFooterContent(header.Content[i], false);
				}

				this.currentPageDefaults.Margins.Left = currentLeftMargin;
				this.currentPageDefaults.Margins.Right = currentRightMargin;

				// make sure enough space for new content is available on the page
				if (this.currentHeight < this.currentPageDefaults.Margins.Top)
				{
					// Body content starts below whichever is lower, the end of the header or the
					// page's top margin. Example: with a top margin of 72, a header ending at 90
					// leaves the cursor at 90, and one ending at 50 leaves it at 72.
					this.currentHeight = this.currentPageDefaults.Margins.Top;
				}
			}

			if (this.documentDefaults.EnableAutomaticTagging)
			{
				page.Graphics.EndMarkedContent();
			}
		}

		/// <summary>
		/// Computes the number path for an auto-numbered heading and puts it in front of the
		/// heading text. It runs after the heading has been appended to addedPdfFlowHeadings, so
		/// the backward search starts one before the end and skips the heading itself. The search
		/// stops at the nearest earlier auto-numbered heading of the same level, or at the nearest
		/// heading with a smaller level number, whichever comes first; same-level headings without
		/// AutoNumber are passed over.
		/// </summary>
		private void SetHeadingBullet(PdfFlowHeadingContent flowHeading)
		{
			int level = 0;
			bool foundNumbering = false;
			bool foundEntryOfHigherLevel = false;

			for (level = this.addedPdfFlowHeadings.Count - 2; level >= 0; --level)
			{
				if (this.addedPdfFlowHeadings[level].Level == flowHeading.Level)
				{
					if (this.addedPdfFlowHeadings[level].AutoNumber)
					{
						foundNumbering = true;
						break;
					}
				}

				if (this.addedPdfFlowHeadings[level].Level < flowHeading.Level)
				{
					foundEntryOfHigherLevel = true;
					break;
				}
			}

			// The state holds one counter per level, so a level 3 heading gets three counters.
			flowHeading.AutoNumberState = new int[flowHeading.Level];

			// Example: after a level 1 heading with [2] and a level 2 heading with [2,3], a new
			// level 2 heading finds that sibling, copies [2,3] and increments the last counter to
			// get [2,4]. A level 3 heading after that finds [2,4] as its parent, copies it and
			// fills the rest with 1, giving [2,4,1].
			if (foundEntryOfHigherLevel | foundNumbering)
			{
				Array.Copy(this.addedPdfFlowHeadings[level].AutoNumberState, flowHeading.AutoNumberState, this.addedPdfFlowHeadings[level].AutoNumberState.Length);

				if (foundEntryOfHigherLevel)
				{
					level = this.addedPdfFlowHeadings[level].AutoNumberState.Length;

					while (level < flowHeading.AutoNumberState.Length)
					{
						flowHeading.AutoNumberState[level] = 1;
						++level;
					}
				}
				else
				{
					++flowHeading.AutoNumberState[flowHeading.Level - 1];
				}
			}
			else
			{
				// With neither kind of heading found, every counter starts at 1, as for the first
				// heading in the document.
				level = 0;

				for (; level < flowHeading.AutoNumberState.Length; ++level)
				{
					flowHeading.AutoNumberState[level] = 1;
				}
			}

			// The number block copies the formatting of the heading's first text block, so the
			// heading's first paragraph must start with a PdfFormattedTextBlock; the block is
			// inserted in front, with a trailing period.
			PdfFormattedTextBlock bullet = new PdfFormattedTextBlock((PdfFormattedTextBlock)flowHeading.FormattedContent.Paragraphs[0].Blocks[0]);
			bullet.Text = flowHeading.BulletString + ".";
			flowHeading.FormattedContent.Paragraphs[0].Blocks.Insert(0, bullet);
		}

		/// <summary>
		/// Adds one outline item per heading, in the order the headings were laid out, each
		/// pointing at the named destination that ResolveEntry registered under the heading's
		/// InternalName. Items are nested by ParentOutlineItem through a table from heading to item
		/// that is built as the loop goes. A parent always comes earlier and has a smaller level,
		/// so it is already in the table whenever its child passes the level limit.
		/// </summary>
		private void CreateDocumentOutline(PdfFlowDocumentTOCSettings tocSettings)
		{
			Dictionary<PdfFlowHeadingContent, PdfOutlineItem> translationTable = new Dictionary<PdfFlowHeadingContent, PdfOutlineItem>();

			PdfOutlineItemCollection outlineItemCollection = null;

			for (int pos = 0; pos < this.addedPdfFlowHeadings.Count; ++pos)
			{
				// A maximum level of 0 means no limit; otherwise deeper headings are left out.
				if (this.addedPdfFlowHeadings[pos].Level > tocSettings.MaxHeadingLevelForDocumentOutline)
				{
					if (tocSettings.MaxHeadingLevelForDocumentOutline != 0)
					{
						continue;
					}
				}

				outlineItemCollection = this.fixedDocument.Outline;
				PdfOutlineItem item = new PdfOutlineItem();
				item.Title = this.addedPdfFlowHeadings[pos].ToString();
				PdfNamedDestination dest = new PdfNamedDestination();
				dest.Name = this.addedPdfFlowHeadings[pos].InternalName;
				item.Destination = dest;

				if (this.addedPdfFlowHeadings[pos].ParentOutlineItem != null)
				{
					outlineItemCollection = translationTable[this.addedPdfFlowHeadings[pos].ParentOutlineItem].Items;
				}

				outlineItemCollection.Add(item);

				translationTable[this.addedPdfFlowHeadings[pos]] = item;
			}

			translationTable.Clear();
		}

		/// <summary>
		/// Builds the contents in two passes. The first pass lays the entries out on pages appended
		/// at the end, only to count how many pages the contents take, and then removes those
		/// pages. The second pass inserts the contents at ContentsPagePosition, with page numbers
		/// shifted by that count, links to each heading and, when tagging is on, a TOC structure
		/// subtree. The layout cursor is saved before and restored after, so content added later
		/// continues where it left off.
		/// </summary>
		private void CreateContentsPage(PdfFlowDocumentTOCSettings tocSettings)
		{
			PdfPage currentPage = this.page;
			PdfFlowPageDefaults oldCurrentPageDefaults = this.currentPageDefaults;
			double currentHeight = this.currentHeight;
			bool isContentDrawn = this.isContentDrawn;

			// Without headings, no contents page is made.
			if (this.addedPdfFlowHeadings.Count > 0)
			{
				// The contents title and the TOC subtree go under the element from the settings,
				// or under the content container when the settings name none.
				PdfStructureElement parentStructureElement = tocSettings.ParentStructureElementForTableOfContents;
				if (parentStructureElement == null)
				{
					parentStructureElement = this.parentStructureElementForContent;
				}

				int lastPageNumber = this.fixedDocument.Pages.Count;
				AddNewPage(this.fixedDocument.Pages.Count);
				PdfFormattedContent contentsFormattedContent = new PdfFormattedContent();

				for (int pos = 0; pos < this.addedPdfFlowHeadings.Count; ++pos)
				{
					if (this.addedPdfFlowHeadings[pos].Level > tocSettings.MaxHeadingLevelForContentsPage)
					{
						if (tocSettings.MaxHeadingLevelForContentsPage != 0)
						{
							continue;
						}
					}

					PdfFormattedTextBlock title = new PdfFormattedTextBlock(this.addedPdfFlowHeadings[pos].FormattedContent.ToString(), tocSettings.ContentsTextFont);
					title.TextColor = tocSettings.ContentsTextColor;
					// Page numbers in this pass serve only for measuring; the real numbers are
					// computed in the second pass.
					string pageNumberStr = string.Format("{0}", this.fixedDocument.Pages.IndexOf(this.addedPdfFlowHeadings[pos].PdfPage) + 1);

					// ContentsPageNumbers maps a heading's page to a caller-supplied label that
					// replaces the computed number.
					if (tocSettings.ContentsPageNumbers != null)
					{
						if (tocSettings.ContentsPageNumbers.ContainsKey(this.addedPdfFlowHeadings[pos].PdfPage))
						{
							pageNumberStr = tocSettings.ContentsPageNumbers[this.addedPdfFlowHeadings[pos].PdfPage];
						}
					}

					PdfFormattedFillerTextBlock pageNumberBlock = new PdfFormattedFillerTextBlock(pageNumberStr, tocSettings.ContentsTextFont);
					pageNumberBlock.TextColor = tocSettings.ContentsTextColor;
					pageNumberBlock.Filler = tocSettings.ContentsEntryFiller;
					PdfFormattedParagraph newFormattedPara = new PdfFormattedParagraph();
					newFormattedPara.Blocks.Add(title);
					newFormattedPara.Blocks.Add(pageNumberBlock);
					newFormattedPara.LeftIndentation = (this.addedPdfFlowHeadings[pos].Level - 1) * tocSettings.ContentsHeadingIndent;
					newFormattedPara.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
					newFormattedPara.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;
					contentsFormattedContent.Paragraphs.Add(newFormattedPara);
				}

				string titleNameStr = null;

				if (tocSettings.ContentsTitle != null)
				{
					titleNameStr = tocSettings.ContentsTitle.DestinationName;
					// The title is laid out without its destination name in the measuring pass;
					// the name is put back before the real pass.
					tocSettings.ContentsTitle.DestinationName = null;
					ResolveEntry(tocSettings.ContentsTitle, false);
				}

				PdfFlowTextContent contentsFlowTextContent = new PdfFlowTextContent(contentsFormattedContent);
				ResolveEntry(contentsFlowTextContent, false);
				CompleteCurrentPage();
				// Example: with 10 pages before the contents and 12 after the measuring pass,
				// contentPagesCount is 2.
				int contentPagesCount = this.fixedDocument.Pages.Count - lastPageNumber;

				// All measuring pages are removed again, leaving the page list as it was before
				// the first pass.
				for (; lastPageNumber < this.fixedDocument.Pages.Count; )
				{
					this.fixedDocument.Pages.RemoveAt(lastPageNumber);
				}

				int contentsPagePosition = tocSettings.ContentsPagePosition;

				// A negative position, or one at or past the page count, places the contents at
				// the end.
				if (tocSettings.ContentsPagePosition < 0 || tocSettings.ContentsPagePosition >= this.fixedDocument.Pages.Count)
				{
					contentsPagePosition = this.fixedDocument.Pages.Count;
				}

				AddNewPage(contentsPagePosition);
				PdfStructureElement parentStructureElementForToC = new PdfStructureElement(PdfStructureType.TOC);
				// When tagging, the stack tracks the TOC element for the current nesting depth. A
				// step back to a shallower heading pops one element per level of difference, and a
				// following deeper heading pushes a nested TOC inside the current item.
				Stack<PdfStructureElement> parentStructureElements = new Stack<PdfStructureElement>();
				parentStructureElements.Push(parentStructureElementForToC);
				contentsFormattedContent = new PdfFormattedContent();

				for (int pos = 0; pos < this.addedPdfFlowHeadings.Count; ++pos)
				{
					if (this.addedPdfFlowHeadings[pos].Level > tocSettings.MaxHeadingLevelForContentsPage)
					{
						if (tocSettings.MaxHeadingLevelForContentsPage != 0)
						{
							continue;
						}
					}

					PdfStructureElement hyperlinkTreeNode = null;

					if (this.documentDefaults.EnableAutomaticTagging)
					{
						if (pos > 0)
						{
							if (this.addedPdfFlowHeadings[pos].Level < this.addedPdfFlowHeadings[pos - 1].Level)
							{
								for (int k = this.addedPdfFlowHeadings[pos - 1].Level - this.addedPdfFlowHeadings[pos].Level; k > 0; --k)
								{
									parentStructureElements.Pop();
								}
							}
						}

						PdfStructureElement parentElement = parentStructureElements.Peek();
						// Each entry becomes a TOCI holding a Reference, a Link and a Content
						// leaf; the title and page number blocks share that leaf.
						PdfStructureElement currentItem = new PdfStructureElement(PdfStructureType.TOCI);
						parentElement.AppendChild(currentItem);
						PdfStructureElement currentReference = new PdfStructureElement(PdfStructureType.Reference);
						currentItem.AppendChild(currentReference);
						PdfStructureElement currentLink = new PdfStructureElement(PdfStructureType.Link);
						currentReference.AppendChild(currentLink);
						hyperlinkTreeNode = new PdfStructureElement(PdfStructureType.Content);
						currentLink.AppendChild(hyperlinkTreeNode);

						if (pos + 1 < this.addedPdfFlowHeadings.Count)
						{
							if (this.addedPdfFlowHeadings[pos + 1].Level > this.addedPdfFlowHeadings[pos].Level)
							{
								PdfStructureElement nestedTOC = new PdfStructureElement(PdfStructureType.TOC);
								parentStructureElements.Push(nestedTOC);
								currentItem.AppendChild(nestedTOC);
							}
						}
					}

					PdfNamedDestination pdfDestination = new PdfNamedDestination();
					pdfDestination.Name = this.addedPdfFlowHeadings[pos].InternalName;
					PdfGoToAction goToDestinationAction = new PdfGoToAction();
					goToDestinationAction.Destination = pdfDestination;
					PdfFormattedTextBlock title = new PdfFormattedTextBlock(this.addedPdfFlowHeadings[pos].FormattedContent.ToString(), tocSettings.ContentsTextFont);
					title.TextColor = tocSettings.ContentsTextColor;
					title.Action = goToDestinationAction;
					title.StructureElement = hyperlinkTreeNode;
					// The index is taken after the first contents page has been inserted. Example:
					// contents at position 0 taking 2 pages, and a heading originally on index 3.
					// The heading is now at index 4, which is past the position, so 4 + 2 gives 6,
					// its page number once both contents pages are in. A heading before the
					// position only gets 1 added.
					int pageNumber = this.fixedDocument.Pages.IndexOf(this.addedPdfFlowHeadings[pos].PdfPage);

					if (pageNumber > contentsPagePosition)
					{
						pageNumber += contentPagesCount;
					}
					else
					{
						++pageNumber;
					}

					string pageNumberStr = string.Format("{0}", pageNumber);

					if (tocSettings.ContentsPageNumbers != null)
					{
						if (tocSettings.ContentsPageNumbers.ContainsKey(this.addedPdfFlowHeadings[pos].PdfPage))
						{
							pageNumberStr = tocSettings.ContentsPageNumbers[this.addedPdfFlowHeadings[pos].PdfPage];
						}
					}

					PdfFormattedFillerTextBlock pageNumberBlock = new PdfFormattedFillerTextBlock(pageNumberStr, tocSettings.ContentsTextFont);
					pageNumberBlock.TextColor = tocSettings.ContentsTextColor;
					pageNumberBlock.Filler = tocSettings.ContentsEntryFiller;
					pageNumberBlock.Action = goToDestinationAction;
					pageNumberBlock.StructureElement = hyperlinkTreeNode;
					PdfFormattedParagraph newFormattedPara = new PdfFormattedParagraph();
					newFormattedPara.Blocks.Add(title);
					newFormattedPara.Blocks.Add(pageNumberBlock);
					newFormattedPara.LeftIndentation = (this.addedPdfFlowHeadings[pos].Level - 1) * tocSettings.ContentsHeadingIndent;
					newFormattedPara.SpacingBefore = tocSettings.ContentsEntrySpacingBefore;
					newFormattedPara.SpacingAfter = tocSettings.ContentsEntrySpacingAfter;
					contentsFormattedContent.Paragraphs.Add(newFormattedPara);
				}

				if (tocSettings.ContentsTitle != null)
				{
					if (this.documentDefaults.EnableAutomaticTagging)
					{
						// In tagged output the title is attached under the chosen parent before it
						// is laid out.
						tocSettings.ContentsTitle.AttachTreeNode(parentStructureElement);
						double titleHeight = tocSettings.ContentsTitle.GetContentHeight(999999, true);
					}

					tocSettings.ContentsTitle.DestinationName = titleNameStr;
					ResolveEntry(tocSettings.ContentsTitle, false);
				}

				// The TOC subtree is linked into the structure tree after all its entries are
				// built.
				if (this.documentDefaults.EnableAutomaticTagging)
				{
					parentStructureElement.AppendChild(parentStructureElementForToC);
				}

				contentsFlowTextContent = new PdfFlowTextContent(contentsFormattedContent);
				ResolveEntry(contentsFlowTextContent, false);
				CompleteCurrentPage();
			}

			// Restores the cursor saved at the start; lastPageIndex keeps the value set while the
			// contents pages were laid out.
			this.page = currentPage;
			this.currentPageDefaults = oldCurrentPageDefaults;
			this.currentHeight = currentHeight;
			this.isContentDrawn = isContentDrawn;
		}

		/// <summary>
		/// Gets the amount of space that is available for content on current page.
		/// </summary>
		/// <returns>The amount of space that is available for content on current page.</returns>
		public PdfSize GetAvailableSpace()
		{
			// With no page open yet, the result is the full content area from the document
			// defaults. Example: a 612 by 792 page with 72 margins gives 468 by 648. With a page
			// open, it is the width between the margins and the height below the cursor.
			if (this.page == null)
			{
				return new PdfSize(this.documentDefaults.PageDefaults.Width - this.documentDefaults.PageDefaults.Margins.Left - this.documentDefaults.PageDefaults.Margins.Right,
				this.documentDefaults.PageDefaults.Height - this.documentDefaults.PageDefaults.Margins.Top - this.documentDefaults.PageDefaults.Margins.Bottom);
			}

			return new PdfSize(this.CurrentAvailableWidth, this.CurrentAvailableHeight);
		}

		/// <summary>
		/// Shifts the next content vertically by adding an empty space.
		/// </summary>
		/// <param name="height">The amount of vertical space to add.</param>
		public void AddSpace(double height)
		{
			// The cursor moves without a check. If it passes the bottom margin, the next content
			// goes to a new page, or ResolveEntry throws when nothing has been drawn on the
			// current page yet.
			this.currentHeight += height;
		}

		/// <summary>
		/// Content is attached to the tag tree only when automatic tagging is on.
		/// </summary>
		public void AddContent(PdfFlowContent flowContent)
		{
			this.ResolveEntry(flowContent, this.documentDefaults.EnableAutomaticTagging);
		}

		/// <summary>
		/// Lays out one content item. Supplied pages are inserted as they are. Other content opens
		/// a page if none is current, records headings for numbering and the contents, and then
		/// loops. Allocate reports 1 when the rest fits, 0 when only part fits and -1 when nothing
		/// fits. Statuses 1 and 0 draw the fitted part, and 0 and -1 complete the page and open the
		/// next one. The loop ends after a status of 1.
		/// </summary>
		void ResolveEntry(PdfFlowContent flowContent, bool insertInTagTree)
		{
			if (flowContent == null)
			{
				throw new ArgumentNullException("flowContent");
			}

			// A PdfFlowPageContent is a finished page placed after the last page touched, not
			// content to lay out.
			if (flowContent is PdfFlowPageContent)
			{
				PdfFlowPageContent flowPageContent = (PdfFlowPageContent)flowContent;

				if (this.fixedDocument.Pages.Count == 0)
				{
					this.fixedDocument.Pages.Add(flowPageContent.Page);
				}
				else
				{
					this.fixedDocument.Pages.Insert(this.lastPageIndex + 1, flowPageContent.Page);
				}

				// PageCreated handlers get no page defaults for supplied pages.
				if (this.pageCreated != null)
				{
					PdfFlowPageCreatedEventArgs args = new PdfFlowPageCreatedEventArgs(flowPageContent.Page, null);
					this.pageCreated(this, args);
				}

				if (flowPageContent.EnableFlowDocumentHeader || flowPageContent.EnableFlowDocumentFooter)
				{
					bool addedPage = false;

					// Header and footer content draws on the current page's graphics, so the
					// supplied page becomes the current page for that call when no other page is
					// open.
					if (this.page == null)
					{
						addedPage = true;
						this.page = flowPageContent.Page;
					}

					DrawHeaderFooter(flowPageContent.Page, flowPageContent.EnableFlowDocumentHeader, flowPageContent.EnableFlowDocumentFooter);

					if (addedPage)
					{
						this.page = null;
					}
				}

				this.pageFlowContentCollection[flowPageContent.Page] = flowPageContent;
				this.lastPageIndex = this.fixedDocument.Pages.IndexOf(flowPageContent.Page);

				// With no page open, a writable supplied page becomes the page the next content
				// flows onto: AddNewPage at its index finds it in the collection and reuses it.
				if (this.page == null)
				{
					if (flowPageContent.Writeable)
					{
						this.AddNewPage(this.lastPageIndex);
					}
				}

				return;
			}

			// Opens a page right after the last page touched; when lastPageIndex is 0 or past the
			// end, the new page goes at the end instead. Example: after CloseCurrentPage on index
			// 3 of 6 pages, the next page is inserted at index 4.
			if (this.page == null)
			{
				int pageIndex = this.fixedDocument.Pages.Count;

				if (this.lastPageIndex > 0)
				{
					if (this.lastPageIndex < this.fixedDocument.Pages.Count)
					{
						pageIndex = this.lastPageIndex + 1;
					}
				}

				this.AddNewPage(pageIndex);
			}

			PdfFlowHeadingContent flowHeading = flowContent as PdfFlowHeadingContent;

			if (flowHeading != null)
			{
				// The parent is the nearest earlier heading with a smaller level number;
				// CreateDocumentOutline uses it for nesting.
				for (int pos = this.addedPdfFlowHeadings.Count - 1; pos >= 0; --pos)
				{
					if (this.addedPdfFlowHeadings[pos].Level < flowHeading.Level)
					{
						flowHeading.ParentOutlineItem = this.addedPdfFlowHeadings[pos];
						break;
					}
				}

				this.addedPdfFlowHeadings.Add(flowHeading);
				// The name is the prefix plus the heading's 1-based position in the list, so each
				// heading gets a distinct destination name as long as the list only grows.
				flowHeading.InternalName = PdfNames.HeadingBookMarkPrefix + this.addedPdfFlowHeadings.Count.ToString();

				if (flowHeading.AutoNumber)
				{
					this.SetHeadingBullet(flowHeading);
				}

				// Layout proceeds on a new PdfFlowHeadingContent built from the recorded heading,
				// while the recorded heading keeps the page and destination set below.
				flowContent = new PdfFlowHeadingContent(flowHeading);
			}

			if (insertInTagTree)
			{
				flowContent.AttachTreeNode(this.parentStructureElementForContent);
			}

			bool addedFlowHeading = false;
			int spaceReqStatus = 0;
			double contentHeight = 0;
			// Allocate fills the three rectangles with the content, inner and outer bounds of the
			// fitted part; Draw and the draw events read them.
			PdfVisualRectangle[] boundaries = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			flowContent.SizeNotificationHandler();

			do
			{
				// reserve space for page content
				if (this.CurrentAvailableHeight > 0)
				{
					spaceReqStatus = flowContent.Allocate(this.currentPageDefaults.Margins.Left, this.currentHeight, this.CurrentAvailableWidth, this.CurrentAvailableHeight, boundaries, ref contentHeight);
				}
				else
				{
					// No room left below the cursor counts as nothing fitting.
					spaceReqStatus = -1;
				}

				// no more content or content only partially drawn
				if (spaceReqStatus == 0 || spaceReqStatus == 1)
				{
					// The heading's destination is created once, on the page and at the height
					// where its first part is drawn.
					if (!addedFlowHeading && (flowHeading != null))
					{
						// add bookmark to heading
						addedFlowHeading = true;
						flowHeading.PdfPage = this.page;
						PdfPageDirectDestination internalDestination = new PdfPageDirectDestination();
						internalDestination.Page = this.page;
						internalDestination.ZoomMode = PdfDestinationZoomMode.XYZ;
						internalDestination.Left = 0;
						internalDestination.Top = this.currentHeight;
						internalDestination.Zoom = 0;
						PdfNamedDestination destination = new PdfNamedDestination();
						destination.Name = flowHeading.InternalName;
						destination.Destination = internalDestination;
						this.fixedDocument.NamedDestinations.Add(destination);
					}

					if (this.beforeContentDraw != null)
					{
						PdfFlowContentDrawEventArgs args = new PdfFlowContentDrawEventArgs(this.page, flowContent);
						// BeforeContentDraw handlers receive copies of the bounds, while
						// AfterContentDraw handlers receive the rectangles themselves, which the
						// next Allocate call in this loop reuses.
						args.ContentBounds = new PdfVisualRectangle(boundaries[0]);
						args.ContentInnerBounds = new PdfVisualRectangle(boundaries[1]);
						args.ContentOuterBounds = new PdfVisualRectangle(boundaries[2]);
						this.beforeContentDraw(this, args);
					}

					// process content (assumes allocate was called and did fill out the boundaries structure)
					flowContent.Draw(this.page.Graphics, this.currentPageDefaults.Margins.Left, this.currentHeight, this.CurrentAvailableWidth, this.CurrentAvailableHeight, boundaries);
					this.lastContentDrawn = true;

					if (this.afterContentDraw != null)
					{
						PdfFlowContentDrawEventArgs args = new PdfFlowContentDrawEventArgs(this.page, flowContent);
						args.ContentBounds = boundaries[0];
						args.ContentInnerBounds = boundaries[1];
						args.ContentOuterBounds = boundaries[2];
						this.afterContentDraw(this, args);
					}

					// contentHeight comes from Allocate and moves the cursor below the part just
					// drawn.
					this.currentHeight += contentHeight;
				}

				// If nothing fits on a page that has no content yet, another page would not help
				// either; throwing stops the loop from adding pages without end.
				if (spaceReqStatus == -1 && !this.lastContentDrawn)
				{
					throw new PdfInvalidFlowLayoutException("Flow Document margins are too big. The page has become too small to draw any content on.");
				}

				// new page required to draw more content
				if (spaceReqStatus == -1 || spaceReqStatus == 0)
				{
					// The next page goes right after the current one, or a writable supplied page
					// at that spot is reused.
					this.CompleteCurrentPage();
					this.AddNewPage(this.fixedDocument.Pages.IndexOf(this.page) + 1);
				}
			} while (spaceReqStatus != 1);
		}

		/// <summary>
		/// Draws one header or footer item in a single pass on the current page: content that does
		/// not fit is not drawn, and content that only partly fits has only its first part drawn.
		/// Unlike ResolveEntry, it never changes page, never throws for lack of space and does not
		/// set lastContentDrawn.
		/// </summary>
		void DrawHeaderFooterContent(PdfFlowContent flowContent, bool insertInTagTree)
		{
			if (flowContent == null)
			{
				throw new ArgumentNullException("flowContent");
			}

			if (insertInTagTree)
			{
				flowContent.AttachTreeNode(this.parentStructureElementForContent);
			}

			// The status stays -1 when no height is left, so nothing is drawn.
			int spaceReqStatus = -1;
			double contentHeight = 0;
			PdfVisualRectangle[] boundaries = new PdfVisualRectangle[] { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			flowContent.SizeNotificationHandler();

			// reserve space for page content
			if (this.CurrentAvailableHeight > 0)
			{
				spaceReqStatus = flowContent.Allocate(this.currentPageDefaults.Margins.Left, this.currentHeight, this.CurrentAvailableWidth, this.CurrentAvailableHeight, boundaries, ref contentHeight);
			}

			// no more content or content only partially drawn
			if (spaceReqStatus == 0 || spaceReqStatus == 1)
			{
				if (this.beforeContentDraw != null)
				{
					PdfFlowContentDrawEventArgs args = new PdfFlowContentDrawEventArgs(this.page, flowContent);
					args.ContentBounds = new PdfVisualRectangle(boundaries[0]);
					args.ContentInnerBounds = new PdfVisualRectangle(boundaries[1]);
					args.ContentOuterBounds = new PdfVisualRectangle(boundaries[2]);
					this.beforeContentDraw(this, args);
				}

				// process content (assumes allocate was called and did fill out the boundaries structure)
				flowContent.Draw(this.page.Graphics, this.currentPageDefaults.Margins.Left, this.currentHeight, this.CurrentAvailableWidth, this.CurrentAvailableHeight, boundaries);

				if (this.afterContentDraw != null)
				{
					PdfFlowContentDrawEventArgs args = new PdfFlowContentDrawEventArgs(this.page, flowContent);
					args.ContentBounds = boundaries[0];
					args.ContentInnerBounds = boundaries[1];
					args.ContentOuterBounds = boundaries[2];
					this.afterContentDraw(this, args);
				}

				this.currentHeight += contentHeight;
			}
		}

		/// <summary>
		/// Completes the open page unless it is already completed, then clears it; the next content
		/// opens a page after it instead of continuing on it.
		/// </summary>
		public void CloseCurrentPage()
		{
			if (!this.isContentDrawn)
			{
				this.CompleteCurrentPage();
			}

			if (this.page != null)
			{
				this.lastPageIndex = this.fixedDocument.Pages.IndexOf(this.page);
			}

			this.page = null;
		}

		public void StartNewPage()
		{
			// Unlike the page opened by ResolveEntry after CloseCurrentPage, this page is appended
			// after the last page of the document.
			if (!this.isContentDrawn && this.page != null)
			{
				this.CompleteCurrentPage();
			}

			this.AddNewPage(this.fixedDocument.Pages.Count);
		}

		/// <summary>
		/// Returns the live fixed document; pages added or removed on it shift the indexes the
		/// layout relies on, such as lastPageIndex.
		/// </summary>
		public PdfFixedDocument GetFixedDocument()
		{
			return this.fixedDocument;
		}

		/// <summary>
		/// Generate a document outline and insert contents page based on contents settings.
		/// </summary>
		public void GenerateTableOfContents()
		{
			this.GenerateTableOfContents(new PdfFlowDocumentTOCSettings());
		}

		/// <summary>
		/// Generate a document outline and insert contents page based on supplied contents settings.
		/// </summary>
		/// <param name="tocSettings">The contents settings that control what gets added to contents page.</param>
		public void GenerateTableOfContents(PdfFlowDocumentTOCSettings tocSettings)
		{
			if (tocSettings == null)
			{
				throw new ArgumentNullException("tocSettings");
			}

			// The outline comes first. Both steps read only the headings laid out so far, so this
			// call belongs after all headings have been added.
			if (tocSettings.GenerateDocumentOutline)
			{
				this.CreateDocumentOutline(tocSettings);
			}

			if (tocSettings.GenerateContentsPage)
			{
				this.CreateContentsPage(tocSettings);
			}
		}

		public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// An open page is completed, so its PageCompleted handlers run and its graphics are
			// compressed before writing.
			if (!this.isContentDrawn && this.page != null)
			{
				this.CompleteCurrentPage();
			}

			this.fixedDocument.Save(stream, securityHandler, enableObjectCompression);
		}
	}
}
