/*
 * Holds the settings and content objects a flow document reads while it lays out pages: document
 * and page defaults, headers and footers, table-of-contents options, and heading, image and
 * existing-page content. PdfFlowDocumentHeadersFooters picks the header and footer for a page from
 * whether it is the first page or an even page. PdfFlowImageContent sizes and places an image
 * inside the given width and height, fills three nested rectangles, and later draws from those
 * same rectangles. The heading and image classes also attach their structure elements to a parent
 * element when tagging. The page event args carry the page, and for a newly created page the page
 * defaults.
 */
namespace MivaFen.FlowDocument {
	/// <summary>
	/// Document-wide defaults; automatic tagging starts off because the bool field defaults to
	/// false.
	/// </summary>
	public class PdfFlowDocumentDefaults {
		private PdfFlowPageDefaults pageDefaults;
		private bool enableAutomaticTagging;
		public PdfFlowDocumentDefaults() {
			// Created once here and exposed read-only, so callers change page defaults in place on
			// this instance rather than replacing it.
			pageDefaults = new PdfFlowPageDefaults();
		}
		public PdfFlowPageDefaults PageDefaults {
			get {
				return pageDefaults;
			}
		}
		public bool EnableAutomaticTagging {
			get {
				return enableAutomaticTagging;
			}
			set {
				enableAutomaticTagging = value;
			}
		}
	}

	/// <summary>
	/// Footer content with a bottom margin and left/right extensions; the setters take any double,
	/// including negative values.
	/// </summary>
	public class PdfFlowDocumentFooter {
		private PdfFlowContentCollection content;
		private double bottomMargin;
		private double extendLeft;
		private double extendRight;
		public PdfFlowDocumentFooter() {
			// The content collection is created here and cannot be replaced, so callers add items
			// to it.
			content = new PdfFlowContentCollection();
		}
		public PdfFlowContentCollection Content {
			get {
				return content;
			}
		}
		public double BottomMargin {
			get {
				return bottomMargin;
			}
			set {
				bottomMargin = value;
			}
		}
		public double ExtendLeft {
			get {
				return extendLeft;
			}
			set {
				extendLeft = value;
			}
		}
		public double ExtendRight {
			get {
				return extendRight;
			}
			set {
				extendRight = value;
			}
		}
	}

	/// <summary>
	/// Header counterpart of the footer: its own content collection plus a top margin and
	/// left/right extensions, none of them validated.
	/// </summary>
	public class PdfFlowDocumentHeader {
		private PdfFlowContentCollection content;
		private double topMargin;
		private double extendLeft;
		private double extendRight;
		public PdfFlowDocumentHeader() {
			content = new PdfFlowContentCollection();
		}
		public PdfFlowContentCollection Content {
			get {
				return content;
			}
		}
		public double TopMargin {
			get {
				return topMargin;
			}
			set {
				topMargin = value;
			}
		}
		public double ExtendLeft {
			get {
				return extendLeft;
			}
			set {
				extendLeft = value;
			}
		}
		public double ExtendRight {
			get {
				return extendRight;
			}
			set {
				extendRight = value;
			}
		}
	}

	/// <summary>
	/// Holds separate headers and footers for the main pages, even pages and the first page; any
	/// slot left unset is null.
	/// </summary>
	public class PdfFlowDocumentHeadersFooters {
		private PdfFlowDocumentHeader mainHeader;
		private PdfFlowDocumentHeader evenPagesHeader;
		private PdfFlowDocumentHeader firstPageHeader;
		private PdfFlowDocumentFooter mainFooter;
		private PdfFlowDocumentFooter evenPagesFooter;
		private PdfFlowDocumentFooter firstPageFooter;
		public PdfFlowDocumentHeadersFooters() {}
		public PdfFlowDocumentHeader MainHeader {
			get {
				return mainHeader;
			}
			// Setting the main header also overwrites the even-page and first-page headers, so set
			// MainHeader first and the specific slots after it, or the specific ones are lost.
			set {
				mainHeader = value;
				evenPagesHeader = value;
				firstPageHeader = value;
			}
		}
		public PdfFlowDocumentHeader EvenPagesHeader {
			get {
				return evenPagesHeader;
			}
			set {
				evenPagesHeader = value;
			}
		}
		public PdfFlowDocumentHeader FirstPageHeader {
			get {
				return firstPageHeader;
			}
			set {
				firstPageHeader = value;
			}
		}
		public PdfFlowDocumentFooter MainFooter {
			get {
				return mainFooter;
			}
			// Same cascade as MainHeader: assigning the main footer replaces the even-page and
			// first-page footers too.
			set {
				mainFooter = value;
				evenPagesFooter = value;
				firstPageFooter = value;
			}
		}
		public PdfFlowDocumentFooter EvenPagesFooter {
			get {
				return evenPagesFooter;
			}
			set {
				evenPagesFooter = value;
			}
		}
		public PdfFlowDocumentFooter FirstPageFooter {
			get {
				return firstPageFooter;
			}
			set {
				firstPageFooter = value;
			}
		}
		/// <summary>
		/// Chooses the header for a page; the first-page check wins over the even check. For
		/// example, first page gives firstPageHeader, a later even page gives evenPagesHeader, and
		/// an odd non-first page gives mainHeader. The result may be null when that slot was never
		/// set.
		/// </summary>
		internal PdfFlowDocumentHeader BuildPage(bool isFirstPage, bool isEvenPage) {
			PdfFlowDocumentHeader header = mainHeader;
			if (isFirstPage) {
				header = firstPageHeader;
			} else if (isEvenPage) {
				header = evenPagesHeader;
			}
			return header;
		}
		/// <summary>
		/// Footer counterpart of BuildPage with the same precedence: first page, then even page,
		/// else the main footer; it may return null.
		/// </summary>
		internal PdfFlowDocumentFooter SplitBookmark(bool isFirstPage, bool isEvenPage) {
			PdfFlowDocumentFooter footer = mainFooter;
			if (isFirstPage) {
				footer = firstPageFooter;
			} else if (isEvenPage) {
				footer = evenPagesFooter;
			}
			return footer;
		}
	}

	/// <summary>
	/// Table-of-contents options: whether to build a document outline and a contents page, the
	/// heading depths for each, and how contents entries are formatted and placed in the structure
	/// tree.
	/// </summary>
	public class PdfFlowDocumentTOCSettings {
		private bool generateDocumentOutline;
		private uint maxHeadingLevelForDocumentOutline;
		private bool generateContentsPage;
		private uint maxHeadingLevelForContentsPage;
		private int contentsPagePosition;
		private System.Collections.Generic.Dictionary<PdfPage, string> contentsPageNumbers;
		private MivaFen.Graphics.PdfFont contentsTextFont;
		private MivaFen.Graphics.PdfBrush contentsTextColor;
		private double contentsHeadingIndent;
		private char contentsEntryFiller;
		private double contentsEntrySpacingBefore;
		private double contentsEntrySpacingAfter;
		private PdfFlowContent contentsTitle;
		private MivaFen.LogicalStructure.PdfStructureElement parentStructureElementForTableOfContents;
		/// <summary>
		/// By default an outline is generated but no contents page. Entries use 10-point Helvetica
		/// in black, no indent, a '\0' filler, and 3 units of spacing after each entry. Fields not
		/// set here (position, page-number map, title, parent element) keep their type defaults: 0
		/// or null.
		/// </summary>
		public PdfFlowDocumentTOCSettings() {
			generateDocumentOutline = true;
			maxHeadingLevelForDocumentOutline = 0u;
			generateContentsPage = false;
			maxHeadingLevelForContentsPage = 0u;
			contentsTextFont = new MivaFen.Graphics.PdfStandardFont(MivaFen.Graphics.PdfStandardFontFace.Helvetica, 10d);
			contentsTextColor = new MivaFen.Graphics.PdfBrush((MivaFen.Graphics.PdfColor)MivaFen.Graphics.PdfRgbColor.Black);
			contentsHeadingIndent = 0d;
			contentsEntryFiller = '\0';
			contentsEntrySpacingAfter = 3d;
			contentsEntrySpacingBefore = 0d;
		}
		public bool GenerateDocumentOutline {
			get {
				return generateDocumentOutline;
			}
			set {
				generateDocumentOutline = value;
			}
		}
		public uint MaxHeadingLevelForDocumentOutline {
			get {
				return maxHeadingLevelForDocumentOutline;
			}
			set {
				maxHeadingLevelForDocumentOutline = value;
			}
		}
		public bool GenerateContentsPage {
			get {
				return generateContentsPage;
			}
			set {
				generateContentsPage = value;
			}
		}
		public uint MaxHeadingLevelForContentsPage {
			get {
				return maxHeadingLevelForContentsPage;
			}
			set {
				maxHeadingLevelForContentsPage = value;
			}
		}
		public int ContentsPagePosition {
			get {
				return contentsPagePosition;
			}
			set {
				contentsPagePosition = value;
			}
		}
		/// <summary>
		/// Null until a caller assigns a dictionary; the setter stores the caller's instance
		/// itself.
		/// </summary>
		public System.Collections.Generic.Dictionary<PdfPage, string> ContentsPageNumbers {
			get {
				return contentsPageNumbers;
			}
			set {
				contentsPageNumbers = value;
			}
		}
		public MivaFen.Graphics.PdfFont ContentsTextFont {
			get {
				return contentsTextFont;
			}
			set {
				contentsTextFont = value;
			}
		}
		public MivaFen.Graphics.PdfBrush ContentsTextColor {
			get {
				return contentsTextColor;
			}
			set {
				contentsTextColor = value;
			}
		}
		public double ContentsHeadingIndent {
			get {
				return contentsHeadingIndent;
			}
			// Negative indents are rejected with ArgumentOutOfRangeException; zero is allowed.
			set {
				if (value < 0d) {
					throw new System.ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(139034));
				}
				contentsHeadingIndent = value;
			}
		}
		public char ContentsEntryFiller {
			get {
				return contentsEntryFiller;
			}
			set {
				contentsEntryFiller = value;
			}
		}
		public double ContentsEntrySpacingBefore {
			get {
				return contentsEntrySpacingBefore;
			}
			set {
				contentsEntrySpacingBefore = value;
			}
		}
		public double ContentsEntrySpacingAfter {
			get {
				return contentsEntrySpacingAfter;
			}
			set {
				contentsEntrySpacingAfter = value;
			}
		}
		public PdfFlowContent ContentsTitle {
			get {
				return contentsTitle;
			}
			set {
				contentsTitle = value;
			}
		}
		public MivaFen.LogicalStructure.PdfStructureElement ParentStructureElementForTableOfContents {
			get {
				return parentStructureElementForTableOfContents;
			}
			set {
				parentStructureElementForTableOfContents = value;
			}
		}
	}

	/// <summary>
	/// Text content that acts as a heading with a level and optional automatic numbering, and
	/// becomes its own structure element when tagged.
	/// </summary>
	public class PdfFlowHeadingContent : PdfFlowTextContent {
		private int level;
		private bool autoNumber;
		private int[] numbering;
		private string headingName;
		private PdfFlowHeadingContent relatedHeading;
		private PdfPage page;
		public PdfFlowHeadingContent(MivaFen.Graphics.FormattedContent.PdfFormattedContent content) : base(content) {
			level = 1;
			autoNumber = false;
			// Starts with an empty numbering array, so a heading with AutoNumber on needs its
			// numbering set before its number text is read.
			numbering = new int[0];
		}
		/// <summary>
		/// Copy constructor: the formatted content is rebuilt from the source's EditForm, but the
		/// numbering array reference is shared, so a change to an element of one heading's array
		/// shows in the other.
		/// </summary>
		internal PdfFlowHeadingContent(PdfFlowHeadingContent source) : base(new MivaFen.Graphics.FormattedContent.PdfFormattedContent(source.EditForm)) {
			level = source.level;
			autoNumber = source.autoNumber;
			numbering = source.numbering;
			DestinationName = source.DestinationName;
			headingName = source.headingName;
			relatedHeading = source.relatedHeading;
			page = source.page;
		}
		public int Level {
			get {
				return level;
			}
			// Only levels 1 through 8 are accepted; anything else throws
			// ArgumentOutOfRangeException.
			set {
				if (value < 1 || value > 8) {
					throw new System.ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(139061));
				}
				level = value;
			}
		}
		public bool AutoNumber {
			get {
				return autoNumber;
			}
			set {
				autoNumber = value;
			}
		}
		internal int[] CheckFunction {
			get {
				return numbering;
			}
			set {
				numbering = value;
			}
		}
		/// <summary>
		/// Builds the number text by joining the first level entries of numbering, each followed by
		/// the same separator string. For example, level 2 with numbering {3, 1} gives "3",
		/// separator, "1", separator. It returns an empty string when AutoNumber is off. With
		/// AutoNumber on, numbering must hold at least level entries or the index throws.
		/// </summary>
		internal string PublishToolbox {
			get {
				string number = "";
				if (autoNumber) {
					for (int i = 0; i < level; i++) {
						number = number + numbering[i].ToString() + MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24617);
					}
				}
				return number;
			}
		}
		internal string TestPackage {
			get {
				return headingName;
			}
			set {
				headingName = value;
			}
		}
		internal PdfFlowHeadingContent PublishLine {
			get {
				return relatedHeading;
			}
			set {
				relatedHeading = value;
			}
		}
		internal PdfPage JoinView {
			get {
				return page;
			}
			set {
				page = value;
			}
		}
		/// <summary>
		/// Builds the structure element only when none exists, with a tag made from a fixed prefix
		/// plus the level, so repeated calls reuse it. It appends the element to parentElement and
		/// then adds children under it.
		/// </summary>
		internal override void ExtractDirectory(MivaFen.LogicalStructure.PdfStructureElement parentElement) {
			if (structureElement == null) {
				structureElement = new MivaFen.LogicalStructure.PdfStructureElement(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(80837) + level.ToString());
			}
			parentElement.AppendChild(structureElement);
			int paragraphIndex = 0;
			while (paragraphIndex < formattedContent.Paragraphs.Count) {
				// A paragraph that already has its own structure element is attached whole;
				// otherwise each block is attached on its own.
				if (formattedContent.Paragraphs[paragraphIndex].StructureElement == null) {
					MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection blocks = formattedContent.Paragraphs[paragraphIndex].Blocks;
					int blockIndex = 0;
					while (blockIndex < blocks.Count) {
						// Blocks without an element get one created on demand. The tag depends on
						// whether the block has an Action, so linked text and plain text receive
						// different element types.
						if (blocks[blockIndex].StructureElement == null) {
							if (blocks[blockIndex].Action == null) {
								blocks[blockIndex].StructureElement = new MivaFen.LogicalStructure.PdfStructureElement(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(139072));
							} else {
								blocks[blockIndex].StructureElement = new MivaFen.LogicalStructure.PdfStructureElement(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(138701));
							}
						}
						structureElement.AppendChild(blocks[blockIndex].StructureElement);
						blockIndex++;
					}
				} else {
					structureElement.AppendChild(formattedContent.Paragraphs[paragraphIndex].StructureElement);
				}
				paragraphIndex++;
			}
		}
	}

	/// <summary>
	/// Image content that computes its own size from a fixed size, a percentage of the available
	/// space, or a fit to the available area. It reports whether it fits, and draws the image with
	/// an optional background box.
	/// </summary>
	public class PdfFlowImageContent : PdfFlowContent {
		private MivaFen.Graphics.PdfImage image;
		private int layoutResult;
		/// <summary>
		/// Counts SortCondition calls since the last reset; an overflow is reported only on the
		/// first pass.
		/// </summary>
		private int layoutPassCount;
		private bool sizeIsRelativeToAvailableSpace;
		private double imageWidth;
		private double imageHeight;
		private MivaFen.Graphics.PdfGraphicAlign horizontalAlign;
		private MivaFen.Graphics.PdfGraphicAlign verticalAlign;
		/// <summary>
		/// Passing 0 for both sizes selects fit-to-available-space layout in SortCondition.
		/// </summary>
		public PdfFlowImageContent(MivaFen.Graphics.PdfImage image) : this(image, 0d, 0d) {}
		public PdfFlowImageContent(MivaFen.Graphics.PdfImage image, double imageWidth, double imageHeight) {
			// A null image is rejected at construction, so later layout and drawing can read image
			// dimensions without checking.
			if (image == null) {
				throw new System.ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(71110));
			}
			this.image = image;
			this.imageWidth = imageWidth;
			this.imageHeight = imageHeight;
			layoutPassCount = 0;
			sizeIsRelativeToAvailableSpace = false;
			horizontalAlign = MivaFen.Graphics.PdfGraphicAlign.Near;
			verticalAlign = MivaFen.Graphics.PdfGraphicAlign.Near;
		}
		public bool SizeIsRelativeToAvailableSpace {
			get {
				return sizeIsRelativeToAvailableSpace;
			}
			set {
				sizeIsRelativeToAvailableSpace = value;
			}
		}
		public double ImageWidth {
			get {
				return imageWidth;
			}
			set {
				// Only negative sizes are rejected; 0 stays valid and means the size is derived
				// from the other dimension or from the available space.
				if (value < 0d) {
					throw new System.ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13075));
				}
				imageWidth = value;
			}
		}
		public double ImageHeight {
			get {
				return imageHeight;
			}
			set {
				if (value < 0d) {
					throw new System.ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13086));
				}
				imageHeight = value;
			}
		}
		public MivaFen.Graphics.PdfGraphicAlign HorizontalAlign {
			get {
				return horizontalAlign;
			}
			set {
				horizontalAlign = value;
			}
		}
		public MivaFen.Graphics.PdfGraphicAlign VerticalAlign {
			get {
				return verticalAlign;
			}
			set {
				verticalAlign = value;
			}
		}
		/// <summary>
		/// Results are cached per width: a repeat call with the same width returns the stored
		/// height without laying out again. Layout runs with an effectively unlimited height, and
		/// the height of the outer rectangle, which includes all margins, is returned.
		/// </summary>
		public override double GetContentHeight(double width) {
			if (widthForContentHeight != width) {
				widthForContentHeight = width;
				double usedHeight = 0d;
				MivaFen.Graphics.PdfVisualRectangle[] rectangles = new MivaFen.Graphics.PdfVisualRectangle[]{
					new MivaFen.Graphics.PdfVisualRectangle(),
					new MivaFen.Graphics.PdfVisualRectangle(),
					new MivaFen.Graphics.PdfVisualRectangle()
				};
				SplitCommand();
				int result = SortCondition(0d, 0d, width, 999999999d, rectangles, ref usedHeight);
				layoutPassCount = 0;
				contentHeight = rectangles[2].Height;
			}
			return contentHeight;
		}
		internal override MivaFen.Graphics.PdfGraphicAlign UncheckGroup() {
			return horizontalAlign;
		}
		/// <summary>
		/// Splits by whole image only: if a layout at the given space returns 1, the image goes in
		/// parts[0] to be placed now; otherwise it goes whole in parts[1] for the next area and
		/// parts[0] is null.
		/// </summary>
		internal override PdfFlowContent[] JoinQueue(double availableWidth, double availableHeight) {
			PdfFlowContent[] parts = new PdfFlowContent[2];
			double usedHeight = 0d;
			MivaFen.Graphics.PdfVisualRectangle[] rectangles = new MivaFen.Graphics.PdfVisualRectangle[]{
				new MivaFen.Graphics.PdfVisualRectangle(),
				new MivaFen.Graphics.PdfVisualRectangle(),
				new MivaFen.Graphics.PdfVisualRectangle()
			};
			// The pass count is reset before layout so this call is the first pass and can report
			// -1 on overflow.
			SplitCommand();
			int result = SortCondition(0d, 0d, availableWidth, availableHeight, rectangles, ref usedHeight);
			layoutPassCount = 0;
			if (result == 1) {
				parts[0] = this;
				parts[1] = null;
			} else {
				parts[0] = null;
				parts[1] = this;
			}
			return parts;
		}
		internal override void SplitCommand() {
			layoutPassCount = 0;
		}
		/// <summary>
		/// Sets usedHeight and writes three rectangles: [0] the image, [1] the image plus inner
		/// margins (the background box), [2] that box plus outer margins. All are offset by left
		/// and top. It returns 1 when the image is placed and -1 when it overflows on the first
		/// pass since a reset.
		/// </summary>
		internal override int SortCondition(double left, double top, double width, double height, MivaFen.Graphics.PdfVisualRectangle[] rectangles, ref double usedHeight) {
			MivaFen.Graphics.PdfPoint imagePosition = new MivaFen.Graphics.PdfPoint();
			MivaFen.Graphics.PdfSize imageSize = new MivaFen.Graphics.PdfSize();
			MivaFen.Graphics.PdfPoint boxPosition = new MivaFen.Graphics.PdfPoint();
			MivaFen.Graphics.PdfSize boxSize = new MivaFen.Graphics.PdfSize();
			usedHeight = 0d;
			layoutPassCount++;
			// Width over height of the source image, used to keep proportions whenever a dimension
			// is derived.
			double aspectRatio = image.Width * 1d / image.Height;
			// Fit mode: start from the space left after all margins, then shrink one side to keep
			// the aspect ratio. Example: a 200x100 image (ratio 2) in 300x100 of space gives
			// fitHeight 150 > 100, so the width becomes 100*2 = 200 and the height stays 100.
			if (imageWidth == 0d && imageHeight == 0d) {
				double availableWidth = width - InnerMargins.Left - InnerMargins.Right - OuterMargins.Left - OuterMargins.Right;
				double availableHeight = height - InnerMargins.Top - InnerMargins.Bottom - OuterMargins.Top - OuterMargins.Bottom;
				imageSize.Width = availableWidth;
				imageSize.Height = availableHeight;
				double fitHeight = availableWidth / aspectRatio;
				if (fitHeight > availableHeight) {
					imageSize.Width = availableHeight * aspectRatio;
				} else {
					imageSize.Height = fitHeight;
				}
			} else {
				// Relative sizes are percentages of the full width and height passed in, before
				// margins are subtracted; for example imageWidth 50 in a width of 400 gives 200.
				if (sizeIsRelativeToAvailableSpace) {
					imageSize.Width = width * imageWidth / 100d;
					imageSize.Height = height * imageHeight / 100d;
				} else {
					imageSize.Width = imageWidth;
					imageSize.Height = imageHeight;
				}
				// When one requested dimension is 0 it is recomputed from the other through the
				// aspect ratio, overwriting the value set just above.
				if (imageHeight == 0d) {
					imageSize.Height = imageSize.Width / aspectRatio;
				} else if (imageWidth == 0d) {
					imageSize.Width = imageSize.Height * aspectRatio;
				}
			}
			layoutResult = 1;
			// The width test counts all four horizontal margins, but the height test counts only
			// the top margins. On a later pass without a reset the result stays 1 even when the
			// image overflows, so it is placed anyway.
			if (imageSize.Width + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right > width) {
				if (layoutPassCount == 1) {
					layoutResult = -1;
				}
			} else if (imageSize.Height + InnerMargins.Top + OuterMargins.Top > height) {
				if (layoutPassCount == 1) {
					layoutResult = -1;
				}
			}
			boxSize.Width = imageSize.Width + InnerMargins.Left + InnerMargins.Right;
			boxSize.Height = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom;
			switch (horizontalAlign) {
			case MivaFen.Graphics.PdfGraphicAlign.Near:
				imagePosition.X = OuterMargins.Left + InnerMargins.Left;
				break;
			case MivaFen.Graphics.PdfGraphicAlign.Center:
				// Centers in the full width and then clamps so the image never starts left of its
				// left margins; for example width 500 and image 200 give X = 150.
				imagePosition.X = (width - imageSize.Width) / 2d;
				if (imagePosition.X < InnerMargins.Left + OuterMargins.Left) {
					imagePosition.X = InnerMargins.Left + OuterMargins.Left;
				}
				break;
			case MivaFen.Graphics.PdfGraphicAlign.Far:
				imagePosition.X = width - imageSize.Width - InnerMargins.Right - OuterMargins.Right;
				break;
			}
			switch (verticalAlign) {
			case MivaFen.Graphics.PdfGraphicAlign.Near:
				imagePosition.Y = OuterMargins.Top + InnerMargins.Top;
				// Near alignment consumes only the image plus its vertical margins; Center and Far
				// consume the whole height passed in.
				usedHeight = imageSize.Height + InnerMargins.Top + InnerMargins.Bottom + OuterMargins.Top + OuterMargins.Bottom;
				break;
			case MivaFen.Graphics.PdfGraphicAlign.Center:
				imagePosition.Y = (height - imageSize.Height) / 2d;
				if (imagePosition.Y < InnerMargins.Top + OuterMargins.Top) {
					imagePosition.Y = InnerMargins.Top + OuterMargins.Top;
				}
				usedHeight = height;
				break;
			case MivaFen.Graphics.PdfGraphicAlign.Far:
				imagePosition.Y = height - imageSize.Height - InnerMargins.Bottom - OuterMargins.Bottom;
				usedHeight = height;
				break;
			}
			boxPosition.X = imagePosition.X - InnerMargins.Left;
			boxPosition.Y = imagePosition.Y - InnerMargins.Top;
			rectangles[0].Left = left + imagePosition.X;
			rectangles[0].Top = top + imagePosition.Y;
			rectangles[0].Width = imageSize.Width;
			rectangles[0].Height = imageSize.Height;
			rectangles[1].Left = left + boxPosition.X;
			rectangles[1].Top = top + boxPosition.Y;
			rectangles[1].Width = boxSize.Width;
			rectangles[1].Height = boxSize.Height;
			rectangles[2].Left = left + boxPosition.X - OuterMargins.Left;
			rectangles[2].Top = top + boxPosition.Y - OuterMargins.Top;
			rectangles[2].Width = boxSize.Width + OuterMargins.Left + OuterMargins.Right;
			rectangles[2].Height = boxSize.Height + OuterMargins.Top + OuterMargins.Bottom;
			return layoutResult;
		}
		/// <summary>
		/// Draws from the rectangles SortCondition produced. It registers a named destination at
		/// the image top, paints the background box as artifact content, and wraps the image in its
		/// structure element's marked content when that element asks for it.
		/// </summary>
		internal override void OpenNetwork(MivaFen.Graphics.PdfGraphics graphics, double left, double top, double width, double height, MivaFen.Graphics.PdfVisualRectangle[] rectangles) {
			PdfPage page = (object)graphics.SplitBookmark as PdfPage;
			AddNamedDestination(page, rectangles[0].Top);
			OnBeforeContentDraw(page, rectangles);
			if (Background != null) {
				graphics.BeginArtifactMarkedContent();
				graphics.DrawRectangle(Background, rectangles[1].Left, rectangles[1].Top, rectangles[1].Width, rectangles[1].Height);
				graphics.EndMarkedContent();
			}
			if (structureElement != null) {
				if (structureElement.GenerateMarkedContentSequence) {
					graphics.BeginStructureElement(structureElement);
				}
				// When the element's children are an object reference, the image is mapped to the
				// element in the document's structure tree and the reference is tied to the
				// current page.
				MivaFen.LogicalStructure.PdfObjectReference objectReference = (object)structureElement.Children as MivaFen.LogicalStructure.PdfObjectReference;
				if (objectReference != null) {
					((object)graphics.SplitBookmark as PdfPage).Document.StructureTree.MapObjectReference(image, structureElement);
					objectReference.Page = (object)graphics.SplitBookmark as PdfPage;
				}
			}
			MivaFen.Graphics.PdfSize drawnSize = graphics.DrawImage(image, rectangles[0].Left, rectangles[0].Top, rectangles[0].Width, rectangles[0].Height);
			if (structureElement != null) {
				if (structureElement.GenerateMarkedContentSequence) {
					graphics.EndStructureElement();
				}
			}
			OnAfterContentDraw(page, rectangles);
		}
		/// <summary>
		/// Uses an existing element first, then the image's own element, and only then creates a
		/// new one.
		/// </summary>
		internal override void ExtractDirectory(MivaFen.LogicalStructure.PdfStructureElement parentElement) {
			if (structureElement == null) {
				structureElement = image.StructureElement;
			}
			if (structureElement == null) {
				structureElement = new MivaFen.LogicalStructure.PdfStructureElement(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(138523));
			}
			// When a separate element was used, the image's own structure element is nested under
			// it so it stays in the tree.
			if ((object)structureElement != (object)image.StructureElement) {
				if (image.StructureElement != null) {
					structureElement.AppendChild(image.StructureElement);
				}
			}
			parentElement.AppendChild(structureElement);
		}
	}

	/// <summary>
	/// Wraps an existing page so it can take part in the flow; it is not writeable by default, and
	/// the flow header and footer are enabled by default.
	/// </summary>
	public class PdfFlowPageContent : PdfFlowContent {
		private PdfPage page;
		private bool writeable;
		private bool enableFlowDocumentHeader;
		private bool enableFlowDocumentFooter;
		public PdfFlowPageContent(PdfPage page) : this(page, false) {}
		public PdfFlowPageContent(PdfPage page, bool writeable) {
			this.page = page;
			this.writeable = writeable;
			enableFlowDocumentHeader = true;
			enableFlowDocumentFooter = true;
		}
		public PdfPage Page {
			get {
				return page;
			}
		}
		public bool Writeable {
			get {
				return writeable;
			}
			set {
				writeable = value;
			}
		}
		public bool EnableFlowDocumentHeader {
			get {
				return enableFlowDocumentHeader;
			}
			set {
				enableFlowDocumentHeader = value;
			}
		}
		public bool EnableFlowDocumentFooter {
			get {
				return enableFlowDocumentFooter;
			}
			set {
				enableFlowDocumentFooter = value;
			}
		}
	}

	/// <summary>
	/// Page-created event data that also hands out the page defaults instance it was given, so
	/// handlers work on that same object.
	/// </summary>
	public class PdfFlowPageCreatedEventArgs : PdfFlowPageEventArgs {
		private PdfFlowPageDefaults pageDefaults;
		internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults) : base(page) {
			this.pageDefaults = pageDefaults;
		}
		public PdfFlowPageDefaults PageDefaults {
			get {
				return pageDefaults;
			}
		}
	}

	public class PdfFlowPageDefaults {
		private double width;
		private double height;
		private int rotation;
		private PdfFlowContentMargins margins;
		/// <summary>
		/// Default size is 612 by 792 with no rotation, and margins are built from the single value
		/// 36.
		/// </summary>
		public PdfFlowPageDefaults() : this(612d, 792d) {}
		public PdfFlowPageDefaults(double width, double height) {
			this.width = width;
			this.height = height;
			rotation = 0;
			margins = new PdfFlowContentMargins(36d);
		}
		/// <summary>
		/// Copies size and rotation, and gives the copy its own margins object rather than sharing
		/// the source's.
		/// </summary>
		public PdfFlowPageDefaults(PdfFlowPageDefaults source) {
			width = source.width;
			height = source.height;
			rotation = source.rotation;
			margins = new PdfFlowContentMargins(source.margins);
		}
		public double Width {
			get {
				return width;
			}
			set {
				width = value;
			}
		}
		public double Height {
			get {
				return height;
			}
			set {
				height = value;
			}
		}
		public int Rotation {
			get {
				return rotation;
			}
			set {
				// Only quarter turns of 0, 90, 180 and 270 are accepted; any other value throws
				// ArgumentOutOfRangeException and leaves the rotation unchanged.
				switch (value) {
				case 0:
				case 90:
				case 180:
				case 270:
					rotation = value;
					break;
				default:
					throw new System.ArgumentOutOfRangeException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13099));
				}
			}
		}
		/// <summary>
		/// Read-only reference; callers adjust the margins object in place.
		/// </summary>
		public PdfFlowContentMargins Margins {
			get {
				return margins;
			}
		}
	}

	/// <summary>
	/// Base event data carrying only the page the event concerns.
	/// </summary>
	public class PdfFlowPageEventArgs : System.EventArgs {
		private PdfPage page;
		internal PdfFlowPageEventArgs(PdfPage page) {
			this.page = page;
		}
		public PdfPage Page {
			get {
				return page;
			}
		}
	}
}
