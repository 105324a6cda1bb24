/*
 * Text cell of a flow table that stores a string, its font, brush and layout flags, and works out
 * its own height, splits itself at a page break and draws itself. AllocateMethod measures the cell
 * for a column width and keeps the result in widthForCellHeight and cellHeight. EnableAssembly
 * reads that cached height for single-line cells and always returns two new cells: the part for
 * the current page and the remainder. Both halves, like CloseDockingPane clones, are built by the
 * copy constructor. GenerateImage then draws borders, an optional clip and the aligned text.
 */
using System;
using System.Linq;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;
using MivaFen.Core.Exceptions;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents text content cell of a PDF flow table.</summary>
    public class PdfFlowTableStringCell : PdfFlowTableCell
    {
        /// <summary>
        /// The constructors can still store null here; AllocateMethod then falls back to the base
        /// height and GenerateImage draws no text.
        /// </summary>
        private string _content = "";
        private bool _multiline;
        private bool _forceLongWordsWrap;
        /// <summary>
        /// With NoOverflow, a single-line cell is clipped to its inside in GenerateImage, so long
        /// text is cut off at the cell edge.
        /// </summary>
        private PdfFlowTableStringCellOverflowMode _overflowMode = PdfFlowTableStringCellOverflowMode.NoOverflow;
        private PdfTextDirection _textDirection;
        private PdfBrush _color = new PdfBrush(PdfRgbColor.Black);
        /// <summary>
        /// Defaults to Helvetica at 10 points. The copy constructor assigns this reference rather
        /// than a new font, so copies and split halves share the same font object.
        /// </summary>
        private PdfFont _font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

        /// <summary>Initializes new instance of the PdfFlowTableStringCell object.</summary>
        public PdfFlowTableStringCell()
            : this("")
        {
        }

        /// <summary>Initializes new instance of the PdfFlowTableStringCell object.</summary>
        /// <param name="content">Text fragment to base the new instance on.</param>
        public PdfFlowTableStringCell(string content)
            : this(content, false)
        {
        }

        /// <summary>Initializes new instance of the PdfFlowTableStringCell object.</summary>
        /// <param name="content">Text fragment to base the new instance on.</param>
        /// <param name="multiline">Boolean value indicating whether or not the text fragment consists of more than one line.</param>
        public PdfFlowTableStringCell(string content, bool multiline)
        {
            // Content is stored as given, null included.
            _content = content;
            _multiline = multiline;
        }

        /// <summary>Initializes new instance of the PdfFlowTableStringCell object copying its properties from the specified PdfFlowTableStringCell object.</summary>
        /// <param name="source">The PdfFlowTableStringCell object to copy properties from.</param>
        public PdfFlowTableStringCell(PdfFlowTableStringCell source)
        {
            // Used by CloseDockingPane, HideTeltanex and both halves made in EnableAssembly, so
            // every property that should survive a page split must be copied here.
            _content = source._content;
            _multiline = source._multiline;
            _forceLongWordsWrap = source._forceLongWordsWrap;
            _overflowMode = source.OverflowMode;
            this.Background = source.Background;
            _color = source._color;
            _font = source._font;
            // Margins get a new object because EnableAssembly zeroes Top or Bottom on each half;
            // sharing the source's margins would change the original cell too.
            this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            // Borders are copied, and SortTemplate carried over, only when the source has borders;
            // otherwise the new cell keeps its own defaults.
            if (source.Borders != null)
            {
                this.Borders = new PdfFlowContentBorders(source.Borders);
                this.SortTemplate = source.SortTemplate;
            }
            this.HorizontalAlign = source.HorizontalAlign;
            this.CleanDockingPane = source.CleanDockingPane;
            this.VerticalAlign = source.VerticalAlign;
            this.ResolveEmulator = source.ResolveEmulator;
            this.ColSpan = source.ColSpan;
            this.RowSpan = source.RowSpan;
            // The structure element is shared, not copied, so both halves of a split cell tag
            // their text under the same parent.
            structureElement = source.structureElement;
            _textDirection = source._textDirection;
        }

        /// <summary>Gets or sets the content according to the set value.</summary>
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>Gets or sets a value indicating whether text content consists of more than one line.</summary>
        public bool Multiline
        {
            get { return _multiline; }
            set { _multiline = value; }
        }

        /// <summary>Gets or sets a value indicating whether long words are allowed to be wrapped.</summary>
        public bool ForceLongWordsWrap
        {
            get { return _forceLongWordsWrap; }
            set { _forceLongWordsWrap = value; }
        }

        /// <summary>Specifies how string cell content is fit into the single page of Pdf flow table.</summary>
        public PdfFlowTableStringCellOverflowMode OverflowMode
        {
            get { return _overflowMode; }
            set { _overflowMode = value; }
        }

        /// <summary>Gets or sets flow direction of the text that appears in the table cell.</summary>
        public PdfTextDirection TextDirection
        {
            get { return _textDirection; }
            set { _textDirection = value; }
        }

        /// <summary>Gets or sets the brush used to draw the content.</summary>
        public PdfBrush Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>Gets or sets the font of text content of the cell.</summary>
        public PdfFont Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Returns a full copy of the cell through the copy constructor.
        /// </summary>
        internal override PdfFlowTableCell CloseDockingPane()
        {
            return new PdfFlowTableStringCell(this);
        }

        /// <summary>
        /// Same copy but with empty text, keeping borders, margins, colors and spans.
        /// </summary>
        internal override PdfFlowTableCell HideTeltanex()
        {
            PdfFlowTableStringCell newCell = this.CloseDockingPane() as PdfFlowTableStringCell;
            newCell._content = "";
            return newCell;
        }

        /// <summary>
        /// Returns the cell height for the given width and caches it per width. Example: single
        /// line, margins top 2 and bottom 2, top and bottom pens 1 wide, font size 10 gives 2 + 2 +
        /// 0.5 + 0.5 + 10 = 15.
        /// </summary>
        internal override double AllocateMethod(double width)
        {
            // Recomputes only when the width changes; cellHeight is cleared first so a stale value
            // never survives.
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;
                PdfPen top = this.ResolveDisk();
                // Only half of each border pen's width is reserved inside the cell; a missing pen
                // reserves nothing. The same rule is repeated in EnableAssembly and GenerateImage.
                double h = top != null ? top.Width / 2 : 0;

                PdfPen right = this.AddWindow();
                double w = right != null ? right.Width / 2 : 0;

                PdfPen bottom = this.FreeServer();
                double b = bottom != null ? bottom.Width / 2 : 0;

                PdfPen left = this.CopyTreeNode();
                double x = left != null ? left.Width / 2 : 0;

                // Empty or null text, or no font, leaves the height to the base class.
                if (!string.IsNullOrEmpty(_content) && _font != null)
                {
                    cellHeight = this.InnerMargins.Top + this.InnerMargins.Bottom + h + b;
                    if (_multiline)
                    {
                        PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
                        // Wrapping width is the column width minus both side margins and half of
                        // each side pen. Example: width 100, margins 3 and 3, pens 1 wide gives
                        // 100 - 3 - 3 - 0.5 - 0.5 = 93.
                        stringLayoutOptions.Width = width - this.InnerMargins.Left - this.InnerMargins.Right - x - w;
                        stringLayoutOptions.ForceLongWordsWrap = _forceLongWordsWrap;
                        stringLayoutOptions.TextDirection = _textDirection;
                        cellHeight += PdfTextEngine.GetStringHeight(_content, _font, stringLayoutOptions);
                    }
                    else
                    {
                        // A single line is assumed to be exactly the font size tall; the text is
                        // not measured, so text longer than the width never adds height.
                        cellHeight += _font.Size;
                    }
                }
                else
                {
                    cellHeight = base.AllocateMethod(width);
                }
            }
            return cellHeight;
        }

        /// <summary>
        /// Splits the cell at a page break and returns a two-element array: the part drawn on this
        /// page, then the part carried to the next. Every branch replaces both entries with new
        /// copies.
        /// </summary>
        internal override PdfFlowTableCell[] EnableAssembly(double width, double height)
        {
            PdfFlowTableStringCell result = null;
            PdfFlowTableStringCell result2 = this;

            if (_multiline)
            {
                PdfPen top = this.ResolveDisk();
                double h = top != null ? top.Width / 2 : 0;
                PdfPen left = this.CopyTreeNode();
                double x = left != null ? left.Width / 2 : 0;
                PdfPen right = this.AddWindow();
                double w = right != null ? right.Width / 2 : 0;

                PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
                stringLayoutOptions.Width = width - this.InnerMargins.Left - this.InnerMargins.Right - x - w;
                // Only the top margin and top pen are subtracted from the height, because the
                // first half has its bottom margin cleared below.
                stringLayoutOptions.Height = height - this.InnerMargins.Top - h;
                stringLayoutOptions.ForceLongWordsWrap = _forceLongWordsWrap;
                stringLayoutOptions.TextDirection = _textDirection;

                // Returns the leading text that fits in the box.
                string stringInBox = PdfTextEngine.GetStringInBox(_content, _font, stringLayoutOptions);

                // The remainder is cut by length, so the fitted string must be a prefix of the
                // content. Example: content "alpha beta" with fitted text "alpha " (6 chars)
                // leaves "beta".
                if (stringInBox != "")
                {
                    result = new PdfFlowTableStringCell(this);
                    result._content = stringInBox;
                    // Bottom margin on the first half and top margin on the remainder are zeroed
                    // so no margin space appears at the page break.
                    result.InnerMargins.Bottom = 0;
                    result.ColSpan = this.ColSpan;
                    result.RowSpan = this.RowSpan;

                    result2 = new PdfFlowTableStringCell(this);
                    result2._content = _content.Substring(stringInBox.Length);
                    result2.InnerMargins.Top = 0;
                    result2.ColSpan = this.ColSpan;
                    result2.RowSpan = this.RowSpan;
                }
                else
                {
                    // Nothing fits: the first half is an empty flagged cell and the remainder
                    // keeps the whole text.
                    result = new PdfFlowTableStringCell(this);
                    result._content = "";
                    result.InnerMargins.Bottom = 0;
                    result.ColSpan = this.ColSpan;
                    result.RowSpan = this.RowSpan;
                    result.ConnectSymbol = true;

                    result2 = new PdfFlowTableStringCell(this);
                    result2.InnerMargins.Top = 0;
                    result2.ColSpan = this.ColSpan;
                    result2.RowSpan = this.RowSpan;
                }
            }
            else if (this.AllocateMethod(width) < height && cellHeight > 0)
            {
                // Everything fits: the first half keeps the text and the remainder is an empty
                // flagged cell.
                result = new PdfFlowTableStringCell(this);
                result.InnerMargins.Bottom = 0;
                result.ColSpan = this.ColSpan;
                result.RowSpan = this.RowSpan;

                result2 = new PdfFlowTableStringCell(this);
                result2._content = "";
                result2.InnerMargins.Top = 0;
                result2.ColSpan = this.ColSpan;
                result2.RowSpan = this.RowSpan;
                result2.ConnectSymbol = true;
            }
            else
            {
                // Does not fit: the text moves entirely into the remainder.
                result = new PdfFlowTableStringCell(this);
                result._content = "";
                result.InnerMargins.Bottom = 0;
                result.ColSpan = this.ColSpan;
                result.RowSpan = this.RowSpan;
                result.ConnectSymbol = true;

                result2 = new PdfFlowTableStringCell(this);
                result2.InnerMargins.Top = 0;
                result2.ColSpan = this.ColSpan;
                result2.RowSpan = this.RowSpan;
            }

            if (result != null)
                result.StructureElement = structureElement;

            if (result2 != null)
                result2.StructureElement = structureElement;

            return new PdfFlowTableCell[] { result, result2 };
        }

        /// <summary>
        /// Draws the cell for one row: border pens through OpenMenuItem, then the text laid out
        /// within the borders and margins.
        /// </summary>
        internal override void GenerateImage(PdfGraphics graphics, int rowIndex, double cellLeft, double cellTop, double cellWidth, double rowHeight, bool flag)
        {
            this.ConnectIcon(graphics, rowIndex, cellLeft, cellTop, cellWidth, rowHeight);

            PdfPen top = this.ResolveDisk();
            double h = top != null ? top.Width / 2 : 0;

            PdfPen right = this.AddWindow();
            double w = right != null ? right.Width / 2 : 0;

            PdfPen bottom = this.FreeServer();
            double b = bottom != null ? bottom.Width / 2 : 0;

            PdfPen left = this.CopyTreeNode();
            double x = left != null ? left.Width / 2 : 0;

            this.OpenMenuItem(graphics, top, right, bottom, left, cellLeft, cellTop, cellWidth, rowHeight);

            // Only single-line NoOverflow cells are clipped, to the area inside half the border
            // pens (margins are not subtracted). The restore at the end uses the same condition,
            // so the two tests must stay identical to keep SaveGraphicsState and
            // RestoreGraphicsState paired.
            if (this._overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !this._multiline)
            {
                graphics.SaveGraphicsState();
                PdfPath textClipPath = new PdfPath();
                textClipPath.AddRectangle(cellLeft + x, cellTop + h, cellWidth - x - w, rowHeight - h - b);
                graphics.SetClip(textClipPath);
            }

            // Null text, font or brush skips only the text; borders are already drawn.
            if (_content != null && _font != null && _color != null)
            {
                PdfStringAppearanceOptions stringAppearanceOptions = new PdfStringAppearanceOptions();
                stringAppearanceOptions.Brush = _color;
                stringAppearanceOptions.Font = _font;

                PdfStringLayoutOptions stringLayoutOptions = new PdfStringLayoutOptions();
                // Default anchor is the top-left corner of the area inside margins and half pens.
                stringLayoutOptions.X = cellLeft + this.InnerMargins.Left + x;
                stringLayoutOptions.Y = cellTop + this.InnerMargins.Top + h;
                stringLayoutOptions.TextDirection = _textDirection;



                // Alignment is looked up per row index. For single-line text X becomes the anchor
                // point: center uses the cell's midpoint with margins ignored (cellLeft 50, width
                // 100 gives 100), far uses the right inner edge.
                PdfGraphicAlign pdfFlowTableCellHorizontalAlign = this.SaveMenu(rowIndex);

                switch (pdfFlowTableCellHorizontalAlign)
                {
                    case PdfGraphicAlign.Near:
                        stringLayoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    case PdfGraphicAlign.Center:
                        stringLayoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
                        if (!_multiline)
                            stringLayoutOptions.X = cellLeft + cellWidth / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        stringLayoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Right;
                        if (!_multiline)
                            stringLayoutOptions.X = cellLeft + cellWidth - this.InnerMargins.Right - w;
                        break;
                }

                PdfGraphicAlign pdfFlowTableCellVerticalAlign = this.IncreasePackage(rowIndex);

                // Same for vertical alignment: single-line center uses the row's midpoint, far
                // uses the bottom edge inside the margin and half bottom pen.
                switch (pdfFlowTableCellVerticalAlign)
                {
                    case PdfGraphicAlign.Near:
                        stringLayoutOptions.VerticalAlign = PdfStringVerticalAlign.Top;
                        break;
                    case PdfGraphicAlign.Center:
                        stringLayoutOptions.VerticalAlign = PdfStringVerticalAlign.Middle;
                        if (!_multiline)
                            stringLayoutOptions.Y = cellTop + rowHeight / 2;
                        break;
                    case PdfGraphicAlign.Far:
                        stringLayoutOptions.VerticalAlign = PdfStringVerticalAlign.Bottom;
                        if (!_multiline)
                            stringLayoutOptions.Y = cellTop + rowHeight - this.InnerMargins.Bottom - b;
                        break;
                }

                // Multiline text gets a box so the engine wraps and aligns inside it; single-line
                // text only has an anchor point.
                if (_multiline)
                {
                    stringLayoutOptions.Width = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - x - w;
                    stringLayoutOptions.Height = rowHeight - this.InnerMargins.Top - this.InnerMargins.Bottom - h - b;
                    stringLayoutOptions.ForceLongWordsWrap = _forceLongWordsWrap;
                }

                PdfStructureElement pdfStructureElement = null;
                // A new child element is appended for the text on each draw.
                if (structureElement != null)
                {
                    pdfStructureElement = new PdfStructureElement(Properties.Resources.Param);
                    structureElement.AppendChild(pdfStructureElement);
                }

                graphics.DrawString(_content, stringAppearanceOptions, stringLayoutOptions, pdfStructureElement);
            }

            if (this._overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !this._multiline)
            {
                graphics.RestoreGraphicsState();
            }
        }
    }
}
