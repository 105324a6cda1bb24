/*
 * Implements a flow-table cell that holds one text string along with its font, brush, text
 * direction, wrapping flags and overflow mode. GetHeight measures the cell for a given width,
 * including inner margins and half of each border pen. It caches the result in the inherited
 * widthForCellHeight and cellHeight fields, so repeated calls with the same width skip the
 * measurement. Split uses that height, or the text engine for multiline cells, to divide the cell
 * at a height limit. Both resulting parts are built with the copy constructor, with their content
 * and seam margins changed. DrawCell draws the borders and then the text, clipping single-line
 * cells whose overflow mode is NoOverflow.
 */
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;

// ReSharper disable once CheckNamespace
namespace MivaFen.FlowDocument
{
    // ************************************************************************
    /// <summary>
    /// Represents as string cell object in flow table.
    /// </summary>
    // ************************************************************************
    public class PdfFlowTableStringCell : PdfFlowTableCell
    {
        #region Fields
        private string content;
        private bool multiline;
        private bool forceLongWordsWrap;
        private PdfFlowTableStringCellOverflowMode overflowMode;
        private PdfTextDirection direction;
        private PdfBrush color;
        private PdfFont font;
        #endregion

        #region Constructors

        // ********************************************************************
        /// <summary>
        /// Creates a new instance of PdfFlowTableStringCell.
        /// </summary>
        // ********************************************************************
        public PdfFlowTableStringCell() : this("")
        {
        }


        // ********************************************************************
        /// <summary>
        /// Creates a new instance of PdfFlowTableStringCell.
        /// </summary>
        // ********************************************************************
        public PdfFlowTableStringCell(string content) : this(content, false) 
        {
        }


        // ********************************************************************
        /// <summary>
        /// Creates a new instance of PdfFlowTableStringCell.
        /// </summary>
        // ********************************************************************
        public PdfFlowTableStringCell(string content, bool multiline)
        {
            // Defaults for new cells are Helvetica at 10 points, a black brush and NoOverflow.
            // ForceLongWordsWrap stays false and the text direction keeps its enum default.
            this.content = content;
            this.multiline = multiline;
            overflowMode = PdfFlowTableStringCellOverflowMode.NoOverflow;
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            color = new PdfBrush(PdfRgbColor.Black);
        }


        // ********************************************************************
        /// <summary>
        /// Creates a new instance of PdfFlowTableStringCell by copying PdfFlowTableStringCell values from source.
        /// </summary>
        // ********************************************************************
        public PdfFlowTableStringCell(PdfFlowTableStringCell source)
        {
            content = source.content;
            multiline = source.multiline;
            forceLongWordsWrap = source.forceLongWordsWrap;
            overflowMode = source.OverflowMode;
            Background = source.Background;
            color = source.color;
            font = source.font;
            // The margins are copied into a new object so that Split can zero the top or bottom
            // margin of a part without changing the source cell.
            InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
            // Borders, and the BordersInherited flag that goes with them, are copied only when the
            // source has borders. Otherwise both keep their initial values.
            if (source.Borders != null)
            {
                Borders = new PdfFlowContentBorders(source.Borders);
                BordersInherited = source.BordersInherited;
            }
            HorizontalAlign = source.HorizontalAlign;
            HorizontalAlignInherited = source.HorizontalAlignInherited;
            VerticalAlign = source.VerticalAlign;
            VerticalAlignInherited = source.VerticalAlignInherited;
            ColSpan = source.ColSpan;
            RowSpan = source.RowSpan;
            // The structure element is shared with the source, so a copy tags its text under the
            // same element as the original.
            structureElement = source.structureElement;
            direction = source.direction;
        }
        #endregion Constructors

        #region PublicProperties

        // ********************************************************************
        /// <summary>
        /// Gets or sets a cell's text content.
        /// </summary>
        // ********************************************************************
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets a value indicating whether cell's content can occupy more than one line.
        /// </summary>
        // ********************************************************************
        public bool Multiline
        {
            get
            {
                return multiline;
            }
            set
            {
                multiline = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets a value indicating whether long words (without spaces) in the cell should be wrapped.
        /// </summary>
        // ********************************************************************
        public bool ForceLongWordsWrap
        {
            get
            {
                return forceLongWordsWrap;
            }
            set
            {
                forceLongWordsWrap = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the cell overflow mode.
        /// </summary>
        // ********************************************************************
        public PdfFlowTableStringCellOverflowMode OverflowMode 
        {
            get 
            {
                return overflowMode;
            }
            set
            {
                overflowMode = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the cell text direction.
        /// </summary>
        // ********************************************************************
        public PdfTextDirection TextDirection
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the color of the cell's text.
        /// </summary>
        // ********************************************************************
        public PdfBrush Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }


        // ********************************************************************
        /// <summary>
        /// Gets or sets the font of the cell's text.
        /// </summary>
        // ********************************************************************
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        #endregion PublicProperties

        #region InternalMethods
        internal override PdfFlowTableCell Clone()
        {
            return new PdfFlowTableStringCell(this);
        }


        internal override PdfFlowTableCell CloneEmpty()
        {
            // Reuses Clone so the empty cell keeps every format, span and border setting, and only
            // its text is cleared.
            PdfFlowTableStringCell cell = Clone() as PdfFlowTableStringCell;
            cell.content = "";
            return cell;
        }


        internal override double GetHeight(double width)
        {
            // Cache check: the measurement runs only when the width differs from the width last
            // measured. Any other call returns the stored cellHeight.
            if (widthForCellHeight != width)
            {
                widthForCellHeight = width;
                cellHeight = 0;

                PdfPen topPen = SelectTopBorderPen();
                // Each border pen is treated as taking half its width inside the cell, so a
                // 1-point top pen adds 0.5 to the height. The same applies to the other three
                // sides.
                double topPenOffset = topPen != null ? topPen.Width / 2 : 0;

                PdfPen rightPen = SelectRightBorderPen();
                double rightPenOffset = rightPen != null ? rightPen.Width / 2 : 0;

                PdfPen bottomPen = SelectBottomBorderPen();
                double bottomPenOffset = bottomPen != null ? bottomPen.Width / 2 : 0;
                
                PdfPen leftPen = SelectLeftBorderPen();
                double leftPenOffset = leftPen != null ? leftPen.Width / 2 : 0;

                // Empty or null text, or a missing font, falls back to the base cell's height.
                if (!string.IsNullOrEmpty(content) && font != null)
                {
                    // Example: top and bottom margins of 2 and 1-point pens give 2 + 2 + 0.5 + 0.5
                    // = 5 before the text. A single-line cell with a 10-point font then measures
                    // 15.
                    cellHeight = InnerMargins.Top + InnerMargins.Bottom + topPenOffset + bottomPenOffset;

                    if (multiline)
                    {
                        PdfStringLayoutOptions format = new PdfStringLayoutOptions();
                        // The text is wrapped inside the width left after the margins and
                        // half-pens. With a width of 100, left and right margins of 2 and 1-point
                        // pens, that is 100 - 2 - 2 - 0.5 - 0.5 = 95.
                        format.Width = width - InnerMargins.Left - InnerMargins.Right - leftPenOffset - rightPenOffset;
                        format.ForceLongWordsWrap = forceLongWordsWrap;
                        format.TextDirection = direction;
                        cellHeight += PdfTextEngine.GetStringHeight(content, font, format);
                    }
                    else
                    {
                        // A single line is counted as exactly the font size, whatever the text's
                        // length.
                        cellHeight += font.Size;
                    }
                }
                else
                {
                    cellHeight = base.GetHeight(width);
                }
            }
            return cellHeight;
        }


        internal override PdfFlowTableCell[] Split(double width, double height)
        {
            // The result is always a two-element array of front part and rear part. Each path
            // below assigns both, so neither element ends up null.
            PdfFlowTableStringCell frontPart = null;
            PdfFlowTableStringCell rearPart = this;

            if (multiline)
            {
                PdfPen topPen = SelectTopBorderPen();
                double topPenOffset = topPen != null ? topPen.Width / 2 : 0;

                PdfPen leftPen = SelectLeftBorderPen();
                double leftPenOffset = leftPen != null ? leftPen.Width / 2 : 0;

                PdfPen rightPen = SelectRightBorderPen();
                double rightPenOffset = rightPen != null ? rightPen.Width / 2 : 0;
                
                PdfStringLayoutOptions format = new PdfStringLayoutOptions();
                format.Width = width - InnerMargins.Left - InnerMargins.Right - leftPenOffset - rightPenOffset;
                // Only the top margin and top half-pen are taken from the available height. The
                // front part's bottom margin is set to 0 below, so it does not need space.
                format.Height = height - InnerMargins.Top - topPenOffset;
                format.ForceLongWordsWrap = forceLongWordsWrap;
                format.TextDirection = direction;

                // The text engine returns the leading text that fits the box. The rear part takes
                // the rest through Substring(str.Length), which assumes the returned text is a
                // prefix of content.
                string str = PdfTextEngine.GetStringInBox(content, font, format);
                if (str != "")
                {
                    frontPart = new PdfFlowTableStringCell(this);
                    frontPart.content = str;
                    // At the split seam the front part loses its bottom margin and the rear part
                    // its top margin, so the text continues without padding at the break.
                    frontPart.InnerMargins.Bottom = 0;
                    frontPart.ColSpan = ColSpan;
                    frontPart.RowSpan = RowSpan;

                    rearPart = new PdfFlowTableStringCell(this);
                    rearPart.content = content.Substring(str.Length);
                    rearPart.InnerMargins.Top = 0;
                    rearPart.ColSpan = ColSpan;
                    rearPart.RowSpan = RowSpan;
                }
                else
                {
                    // When no text fits, the front part is an empty cell flagged BuildWithData and
                    // the rear part keeps the whole text.
                    frontPart = new PdfFlowTableStringCell(this);
                    frontPart.content = "";
                    frontPart.InnerMargins.Bottom = 0;
                    frontPart.ColSpan = ColSpan;
                    frontPart.RowSpan = RowSpan;
                    frontPart.BuildWithData = true;

                    rearPart = new PdfFlowTableStringCell(this);
                    rearPart.InnerMargins.Top = 0;
                    rearPart.ColSpan = ColSpan;
                    rearPart.RowSpan = RowSpan;
                }
            }
            else
            {
                // For a single-line cell, the text either fits whole or moves whole. GetHeight
                // also refreshes cellHeight, and the strict '<' means a cell exactly as tall as
                // the limit (15 against 15) goes to the rear part. A zero height also counts as
                // not fitting.
                if ((GetHeight(width) < height) && (cellHeight > 0))
                {
                    frontPart = new PdfFlowTableStringCell(this);
                    frontPart.InnerMargins.Bottom = 0;
                    frontPart.ColSpan = ColSpan;
                    frontPart.RowSpan = RowSpan;

                    rearPart = new PdfFlowTableStringCell(this);
                    rearPart.content = "";
                    rearPart.InnerMargins.Top = 0;
                    rearPart.ColSpan = ColSpan;
                    rearPart.RowSpan = RowSpan;
                    // The text stays in the front part and the rear part becomes an empty
                    // placeholder flagged BuildWithData.
                    rearPart.BuildWithData = true;
                }
                else
                {
                    frontPart = new PdfFlowTableStringCell(this);
                    frontPart.content = "";
                    frontPart.InnerMargins.Bottom = 0;
                    frontPart.ColSpan = ColSpan;
                    frontPart.RowSpan = RowSpan;
                    frontPart.BuildWithData = true;

                    rearPart = new PdfFlowTableStringCell(this);
                    rearPart.InnerMargins.Top = 0;
                    rearPart.ColSpan = ColSpan;
                    rearPart.RowSpan = RowSpan;
                }
            }

            if (frontPart != null)
            {
                // Both parts receive this cell's structure element, so the text of a split cell is
                // tagged under one element.
                frontPart.StructureElement = structureElement;
            }
            if (rearPart != null)
            {
                rearPart.StructureElement = structureElement;
            }

            return new PdfFlowTableCell[2] { frontPart, rearPart };
        }


        internal override void DrawCell(PdfGraphics g, int rowIndex, double x, double y, double width, double height, bool drawBackPart)
        {
            // Called before any border or text drawing for this row.
            CheckBrush(g, rowIndex, x, y, width, height); 

            PdfPen t = SelectTopBorderPen();
            double topPenOffset = t != null ? t.Width / 2 : 0;

            PdfPen r = SelectRightBorderPen();
            double rightPenOffset = r != null ? r.Width / 2 : 0;

            PdfPen b = SelectBottomBorderPen();
            double bottomPenOffset = b != null ? b.Width / 2 : 0;

            PdfPen l = SelectLeftBorderPen();
            double leftPenOffset = l != null ? l.Width / 2 : 0;

            // Borders are drawn before the clip is set, so the clip below affects only the text.
            SelectBorderToDrawn(g, t, r, b, l, x, y, width, height);

            // Single-line cells in NoOverflow mode clip their text to the area inside the
            // half-pens. The graphics state saved here is restored by the matching test at the end
            // of this method.
            if ((overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow) && (!multiline))
            {
                g.SaveGraphicsState();
                PdfPath path = new PdfPath();
                path.AddRectangle(x + leftPenOffset, y + topPenOffset, width - leftPenOffset - rightPenOffset, height - topPenOffset - bottomPenOffset);
                g.SetClip(path);
            }

            // Empty text is still passed to DrawString; only null text, font or brush skips
            // drawing.
            if ((content != null) && (font != null) && (color != null))
            {
                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions();
                appearance.Brush = color;
                appearance.Font = font;

                PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
                // The default anchor is the top-left inner corner, inside the margins and
                // half-pens.
                layout.X = x + InnerMargins.Left + leftPenOffset;
                layout.Y = y + InnerMargins.Top + topPenOffset;
                layout.TextDirection = direction;

                PdfGraphicAlign halign = GetAutoAlignment(rowIndex);
                switch(halign)
                {
                    case PdfGraphicAlign.Near:
                    {
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    }
                    case PdfGraphicAlign.Center:
                    {
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Center;
                        if (!multiline)
                        {
                            // A centred single line is anchored at the cell's horizontal middle,
                            // ignoring margins and pens. For example, x = 10 and width = 100 give
                            // X = 60. Multiline text keeps the left anchor and is aligned within
                            // the layout width set below.
                            layout.X = x + width / 2;
                        }
                        break;
                    }
                    case PdfGraphicAlign.Far:
                    {
                        layout.HorizontalAlign = PdfStringHorizontalAlign.Right;
                        if (!multiline)
                        {
                            // Right-aligned single lines are anchored at the inner right edge,
                            // after the right margin and half-pen.
                            layout.X = x + width - InnerMargins.Right - rightPenOffset;
                        }
                        break;
                    }
                }

                PdfGraphicAlign valign = GetAutoVerticalAlignment(rowIndex);
                switch (valign)
                {
                    case PdfGraphicAlign.Near:
                    {
                        layout.VerticalAlign = PdfStringVerticalAlign.Top;
                        break;
                    }
                    case PdfGraphicAlign.Center:
                    {
                        layout.VerticalAlign = PdfStringVerticalAlign.Middle;
                        if (!multiline)
                        {
                            // Vertical alignment uses the same scheme: single lines move their
                            // anchor to the middle or the inner bottom edge, while multiline text
                            // is aligned inside the layout height.
                            layout.Y = y + height / 2;
                        }
                        break;
                    }
                    case PdfGraphicAlign.Far:
                    {
                        layout.VerticalAlign = PdfStringVerticalAlign.Bottom;
                        if (!multiline)
                        {
                            layout.Y = y + height - InnerMargins.Bottom - bottomPenOffset;
                        }
                        break;
                    }
                }

                if (multiline)
                {
                    // Multiline text is laid out in a box inside all four margins and half-pens.
                    // This box is why alignment needs no anchor shift in that case.
                    layout.Width = width - InnerMargins.Left - InnerMargins.Right - leftPenOffset - rightPenOffset;
                    layout.Height = height - InnerMargins.Top - InnerMargins.Bottom - topPenOffset - bottomPenOffset;
                    layout.ForceLongWordsWrap = forceLongWordsWrap;
                }
                PdfStructureElement grandparent = null;
                if (structureElement != null)
                {
                    // Each draw of a tagged cell appends a new "P" child to the cell's structure
                    // element and draws the string under it.
                    grandparent = new PdfStructureElement("P");
                    structureElement.AppendChild(grandparent);
                }
                g.DrawString(content, appearance, layout, grandparent);
            }
            if ((overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow) && (!multiline))
            {
                g.RestoreGraphicsState();
            }
        }
        #endregion InternalMethods
    }
}
