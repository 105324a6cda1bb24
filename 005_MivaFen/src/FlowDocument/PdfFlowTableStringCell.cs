/*
 * A table cell that renders one string with its own font, brush, wrapping and overflow settings.
 * The layout asks GetContentHeight for the height a column width needs, calls SplitByHeight when a
 * row must break across pages, and then calls Draw to paint background, borders and text. All
 * three reserve the inner margins plus half of each border pen's width on every side, so the
 * measured, split and drawn text areas agree. Split pieces are built with the copy constructor, so
 * they inherit every setting of the cell and differ only in their content and in the margin zeroed
 * at the break.
 */
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableStringCell : PdfFlowTableCell
	{
		/// <summary>
		/// Text of the cell; GetContentHeight measures null the same as empty, and Draw skips a
		/// null value.
		/// </summary>
		private string content;
		/// <summary>
		/// When false, the text is one line whose height is taken as the font size, clipped to the
		/// cell in NoOverflow mode; when true, it wraps to the cell width and can be divided across
		/// pages.
		/// </summary>
		private bool multiline;
		private bool forceLongWordsWrap;
		private PdfFlowTableStringCellOverflowMode overflowMode;
		private PdfTextDirection textDirection;
		private PdfBrush color;
		private PdfFont font;

		public PdfFlowTableStringCell()
			: this("")
		{
		}

		public PdfFlowTableStringCell(string content)
			: this(content, false)
		{
		}

		/// <summary>
		/// Defaults are Helvetica 10 pt in black with NoOverflow; the other constructors chain
		/// here, giving empty content and single-line layout when those are not passed.
		/// </summary>
		public PdfFlowTableStringCell(string content, bool multiline)
			: base()
		{
			this.content = content;
			this.multiline = multiline;
			this.overflowMode = PdfFlowTableStringCellOverflowMode.NoOverflow;
			this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10.0);
			this.color = new PdfBrush(PdfRgbColor.Black);
		}

		/// <summary>
		/// Copies source for clones and split pieces. Font and brush are shared by reference, while
		/// inner margins and borders get new objects, so split code can zero a margin on a piece
		/// without changing source. GenerateAspect is only taken over when source has borders.
		/// </summary>
		public PdfFlowTableStringCell(PdfFlowTableStringCell source)
			: base()
		{
			this.content = source.content;
			this.multiline = source.multiline;
			this.forceLongWordsWrap = source.forceLongWordsWrap;
			this.overflowMode = source.OverflowMode;
			this.background = source.Background;
			this.color = source.color;
			this.font = source.font;
			this.innerMargins = new PdfFlowContentMargins(source.InnerMargins);
			if (source.Borders != null)
			{
				this.borders = new PdfFlowContentBorders(source.Borders);
				this.generateAspect = source.GenerateAspect;
			}

			this.horizontalAlign = source.HorizontalAlign;
			this.joinOrientation = source.JoinOrientation;
			this.verticalAlign = source.VerticalAlign;
			this.vectorCapturing = source.vectorCapturing;
			this.colSpan = source.ColSpan;
			this.rowSpan = source.RowSpan;
			this.structureElement = source.structureElement;
			this.textDirection = source.textDirection;
		}

		public string Content
		{
			get
			{
				return this.content;
			}

			set
			{
				this.content = value;
			}
		}

		public bool Multiline
		{
			get
			{
				return this.multiline;
			}

			set
			{
				this.multiline = value;
			}
		}

		public bool ForceLongWordsWrap
		{
			get
			{
				return this.forceLongWordsWrap;
			}

			set
			{
				this.forceLongWordsWrap = value;
			}
		}

		public PdfFlowTableStringCellOverflowMode OverflowMode
		{
			get
			{
				return this.overflowMode;
			}

			set
			{
				this.overflowMode = value;
			}
		}

		public PdfTextDirection TextDirection
		{
			get
			{
				return this.textDirection;
			}

			set
			{
				this.textDirection = value;
			}
		}

		public PdfBrush Color
		{
			get
			{
				return this.color;
			}

			set
			{
				this.color = value;
			}
		}

		public PdfFont Font
		{
			get
			{
				return this.font;
			}

			set
			{
				this.font = value;
			}
		}

		internal override PdfFlowTableCell Clone()
		{
			return new PdfFlowTableStringCell(this);
		}

		/// <summary>
		/// Same as Clone but with empty text, keeping margins, borders, spans and alignment.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			PdfFlowTableStringCell cell = this.Clone() as PdfFlowTableStringCell;
			cell.content = "";
			return cell;
		}

		/// <summary>
		/// The height is recomputed only when width differs from the last call; otherwise the
		/// stored cellHeight is returned.
		/// </summary>
		internal override double GetContentHeight(double width)
		{
			if (this.widthForCellHeight != width)
			{
				this.widthForCellHeight = width;
				this.cellHeight = 0;
				PdfPen vleftBorder = this.GetLeftBorder();
				double vleftBorderWidth = vleftBorder != null ? vleftBorder.Width / 2 : 0.0;
				PdfPen vrightBorder = this.GetRightBorder();
				double vrightBorderWidth = vrightBorder != null ? vrightBorder.Width / 2 : 0.0;
				PdfPen vtopBorder = this.GetTopBorder();
				double vtopBorderWidth = vtopBorder != null ? vtopBorder.Width / 2 : 0.0;
				PdfPen vbottomBorder = this.GetBottomBorder();
				double vbottomBorderWidth = vbottomBorder != null ? vbottomBorder.Width / 2 : 0.0;

				if (!string.IsNullOrEmpty(this.content) && this.font != null)
				{

					// Vertical padding is the top and bottom inner margins plus half the top and
					// bottom pen widths. Example: margins 2 and 2, both pens 1 wide and a 10 pt
					// font on one line give 2 + 2 + 0.5 + 0.5 + 10 = 15.
					cellHeight = innerMargins.Top + innerMargins.Bottom + vtopBorderWidth + vbottomBorderWidth;

					if (this.multiline)
					{
						PdfStringLayoutOptions vlayoutOptions = new PdfStringLayoutOptions();
						// Wrap width is the column width less the left and right inner margins and
						// half of each side pen; 100 wide with margins 2 and 2, a 1-wide left pen
						// and no right pen gives 95.5.
						vlayoutOptions.Width = width - innerMargins.Left - innerMargins.Right - vleftBorderWidth - vrightBorderWidth;
						vlayoutOptions.ForceLongWordsWrap = this.forceLongWordsWrap;
						vlayoutOptions.TextDirection = this.textDirection;
						cellHeight = cellHeight + PdfTextEngine.GetStringHeight(this.content, this.font, vlayoutOptions);
					}
					else
					{
						// A single line is taken to be as tall as the font size, whatever the
						// length of the text.
						cellHeight = cellHeight + this.font.Size;
					}
				}
				else
				{
					// Empty text or a missing font falls back to the base cell height.
					cellHeight = base.GetContentHeight(width);
				}
			}

			return cellHeight;
		}

		/// <summary>
		/// Breaks the cell at a page boundary into a piece for the current page (first) and one for
		/// the next page (second); height is the room left. The first piece drops its bottom inner
		/// margin and the second its top one, so padding is not repeated at the break. A piece left
		/// without text is flagged with BatchBuildImage.
		/// </summary>
		internal override PdfFlowTableCell[] SplitByHeight(double width, double height)
		{
			PdfFlowTableCell firstCell = null;
			PdfFlowTableCell secondCell = this;

			if (this.multiline)
			{
				PdfPen vleftBorder = this.GetLeftBorder();
				double vleftBorderWidth = vleftBorder != null ? vleftBorder.Width / 2 : 0.0;
				PdfPen vrightBorder = this.GetRightBorder();
				double vrightBorderWidth = vrightBorder != null ? vrightBorder.Width / 2 : 0.0;
				PdfPen vtopBorder = this.GetTopBorder();
				double vtopBorderWidth = vtopBorder != null ? vtopBorder.Width / 2 : 0.0;

				PdfStringLayoutOptions vlayoutOptions = new PdfStringLayoutOptions();
				// The box width matches the wrap width of GetContentHeight; its height removes
				// only the top padding because the first piece keeps no bottom margin.
				vlayoutOptions.Width = width - innerMargins.Left - innerMargins.Right - vleftBorderWidth - vrightBorderWidth;
				vlayoutOptions.Height = height - innerMargins.Top - vtopBorderWidth;
				vlayoutOptions.ForceLongWordsWrap = this.forceLongWordsWrap;
				vlayoutOptions.TextDirection = this.textDirection;

				// Text that fits in the box. The remainder is cut from content by that many
				// characters, so the result must be a prefix of content.
				string vboundStr = PdfTextEngine.GetStringInBox(this.content, this.font, vlayoutOptions);
				if (vboundStr != "")
				{
					firstCell = new PdfFlowTableStringCell(this);
					(firstCell as PdfFlowTableStringCell).content = vboundStr;
					firstCell.InnerMargins.Bottom = 0;
					firstCell.ColSpan = this.colSpan;
					firstCell.RowSpan = this.rowSpan;

					secondCell = new PdfFlowTableStringCell(this);
					(secondCell as PdfFlowTableStringCell).content = this.content.Substring(vboundStr.Length);
					secondCell.InnerMargins.Top = 0;
					secondCell.ColSpan = this.colSpan;
					secondCell.RowSpan = this.rowSpan;
				}
				else
				{
					// Nothing fits, so an empty flagged placeholder stays on this page and the
					// whole text moves to the next.
					firstCell = new PdfFlowTableStringCell(this);
					(firstCell as PdfFlowTableStringCell).content = "";
					firstCell.InnerMargins.Bottom = 0;
					firstCell.ColSpan = this.colSpan;
					firstCell.RowSpan = this.rowSpan;
					firstCell.BatchBuildImage = true;

					secondCell = new PdfFlowTableStringCell(this);
					secondCell.InnerMargins.Top = 0;
					secondCell.ColSpan = this.colSpan;
					secondCell.RowSpan = this.rowSpan;
				}

			}
			else if (this.GetContentHeight(width) < height && this.cellHeight > 0)
			{
				// Single-line text is never divided: if the whole cell height is non-zero and
				// strictly below the room left, the text stays here and the next page gets an
				// empty flagged copy.
				firstCell = new PdfFlowTableStringCell(this);
				firstCell.InnerMargins.Bottom = 0;
				firstCell.ColSpan = this.colSpan;
				firstCell.RowSpan = this.rowSpan;

				secondCell = new PdfFlowTableStringCell(this);
				(secondCell as PdfFlowTableStringCell).content = "";
				secondCell.InnerMargins.Top = 0;
				secondCell.ColSpan = this.colSpan;
				secondCell.RowSpan = this.rowSpan;
				secondCell.BatchBuildImage = true;
			}
			else
			{
				// The single line does not fit, so this page gets the empty flagged piece and the
				// full text moves on.
				firstCell = new PdfFlowTableStringCell(this);
				(firstCell as PdfFlowTableStringCell).content = "";
				firstCell.InnerMargins.Bottom = 0;
				firstCell.ColSpan = this.colSpan;
				firstCell.RowSpan = this.rowSpan;
				firstCell.BatchBuildImage = true;


				secondCell = new PdfFlowTableStringCell(this);
				secondCell.InnerMargins.Top = 0;
				secondCell.ColSpan = this.colSpan;
				secondCell.RowSpan = this.rowSpan;
			}
			// Both pieces keep the original's structure element, so their text lands under the
			// same tagged parent.
			if (firstCell != null)
			{
				firstCell.StructureElement = structureElement;
			}
			if (secondCell != null)
			{
				secondCell.StructureElement = structureElement;
			}

			return new PdfFlowTableCell[] { firstCell, secondCell };
		}

		/// <summary>
		/// Background and borders are painted first, then the text over them, inside a clip when
		/// one applies.
		/// </summary>
		internal override void Draw(PdfGraphics graphics, int pageIndex, double x, double y, double width, double height, bool pageBreak)
		{
			this.DrawBackground(graphics, pageIndex, x, y, width, height);

			PdfPen vleftBorder = this.GetLeftBorder();
			double vleftBorderWidth = vleftBorder != null ? vleftBorder.Width / 2 : 0.0;
			PdfPen vrightBorder = this.GetRightBorder();
			double vrightBorderWidth = vrightBorder != null ? vrightBorder.Width / 2 : 0.0;
			PdfPen vtopBorder = this.GetTopBorder();
			double vtopBorderWidth = vtopBorder != null ? vtopBorder.Width / 2 : 0.0;
			PdfPen vbottomBorder = this.GetBottomBorder();
			double vbottomBorderWidth = vbottomBorder != null ? vbottomBorder.Width / 2 : 0.0;

			this.DrawBorders(graphics, vtopBorder, vrightBorder, vbottomBorder, vleftBorder, x, y, width, height);

			// A single-line cell in NoOverflow mode clips to the area inside half the border pens,
			// so a long line is cut at the cell edge. The same condition guards
			// RestoreGraphicsState at the end, keeping the save and restore paired.
			if (this.overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !this.multiline)
			{
				graphics.SaveGraphicsState();
				PdfPath vpath = new PdfPath();
				vpath.AddRectangle(x + vleftBorderWidth, y + vtopBorderWidth, width - vleftBorderWidth - vrightBorderWidth, height - vtopBorderWidth - vbottomBorderWidth);

				graphics.SetClip(vpath);
			}

			if (this.content != null && this.font != null && this.color != null)
			{
				PdfStringAppearanceOptions vstringAppearance = new PdfStringAppearanceOptions();
				vstringAppearance.Brush = this.color;
				vstringAppearance.Font = this.font;
				PdfStringLayoutOptions vstringLayout = new PdfStringLayoutOptions();
				// Start point for left and top alignment: the edge plus the inner margin and half
				// the pen on that side.
				vstringLayout.X = x + this.innerMargins.Left + vleftBorderWidth;
				vstringLayout.Y = y + this.innerMargins.Top + vtopBorderWidth;
				vstringLayout.TextDirection = this.textDirection;

				PdfGraphicAlign vhorizontalAlign = this.GetHorizontalAlign(pageIndex);
				switch (vhorizontalAlign)
				{
					case PdfGraphicAlign.Near:
						vstringLayout.HorizontalAlign = PdfStringHorizontalAlign.Left;
						break;
					case PdfGraphicAlign.Center:
						vstringLayout.HorizontalAlign = PdfStringHorizontalAlign.Center;
						if (!this.multiline)
						{
							// A centered single line is anchored at the cell's horizontal
							// midpoint, ignoring margins; multiline text is aligned within the
							// Width set below.
							vstringLayout.X = x + width / 2;
						}
						break;
					case PdfGraphicAlign.Far:
						vstringLayout.HorizontalAlign = PdfStringHorizontalAlign.Right;
						if (!this.multiline)
						{
							// A right-aligned single line is anchored at the right edge less the
							// right inner margin and half the right pen.
							vstringLayout.X = x + width - this.innerMargins.Right - vrightBorderWidth;
						}
						break;
					default:
						break;
				}

				PdfGraphicAlign vverticalAlign = this.GetVerticalAlign(pageIndex);
				switch (vverticalAlign)
				{
					case PdfGraphicAlign.Near:
						vstringLayout.VerticalAlign = PdfStringVerticalAlign.Top;
						break;
					case PdfGraphicAlign.Center:
						vstringLayout.VerticalAlign = PdfStringVerticalAlign.Middle;
						if (!this.multiline)
						{
							// A vertically centered single line is anchored at the cell's vertical
							// midpoint in the same way.
							vstringLayout.Y = y + height / 2;
						}
						break;
					case PdfGraphicAlign.Far:
						vstringLayout.VerticalAlign = PdfStringVerticalAlign.Bottom;
						if (!this.multiline)
						{
							vstringLayout.Y = y + height - this.innerMargins.Bottom - vbottomBorderWidth;
						}
						break;
					default:
						break;
				}

				// Multiline text gets a box inside all margins and half pens; wrapping and both
				// alignments apply within it.
				if (this.multiline)
				{
					vstringLayout.Width = width - innerMargins.Left - innerMargins.Right - vleftBorderWidth - vrightBorderWidth;
					vstringLayout.Height = height - innerMargins.Top - innerMargins.Bottom - vtopBorderWidth - vbottomBorderWidth;
					vstringLayout.ForceLongWordsWrap = this.forceLongWordsWrap;

				}

				// Each Draw call adds a new Paragraph child under the cell's structure element for
				// the string it draws.
				PdfStructureElement vstringStructure = null;
				if (structureElement != null)
				{
					vstringStructure = new PdfStructureElement(PdfStructureElementName.Paragraph);

					structureElement.AppendChild(vstringStructure);
				}
				graphics.DrawString(this.content, vstringAppearance, vstringLayout, vstringStructure);
			}

			if (this.overflowMode == PdfFlowTableStringCellOverflowMode.NoOverflow && !this.multiline)
			{
				graphics.RestoreGraphicsState();
			}
		}
	}
}
