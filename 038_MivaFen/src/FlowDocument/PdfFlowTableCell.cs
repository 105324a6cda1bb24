/*
 * Holds the layout and styling settings of one table cell and works out the values used to draw
 * it. When the cell sets nothing, it falls back from the cell to its row, its table or the column
 * at the cell's index. The row's cell collection assigns the owning row, and every fallback lookup
 * needs it; without a row, a lookup returns only the cell's own value or the default. Subclasses
 * supply content by overriding the virtual measuring, preparing and splitting hooks, whose base
 * versions do nothing or return null. The drawing helpers paint the background and borders, and
 * wrap them as artifact marked content whenever the cell has a structure element.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.LogicalStructure;
using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	public abstract class PdfFlowTableCell
	{
		/// <summary>
		/// Spans start at 1 because the span setters reject 0. Alignments start at Near, but the
		/// InternalHorizontalAlign and InternalVerticalAlign flags stay false, so the column's
		/// alignment still wins until a setter is called.
		/// </summary>
		public PdfFlowTableCell()
		{
			m_background = null;
			m_innerMargins = new PdfFlowContentMargins();
			m_horizontalAlign = PdfGraphicAlign.Near;
			m_verticalAlign = PdfGraphicAlign.Near;
			widthForCellHeight = -1;
			cellHeight = 0;
			m_rowSpan = 1;
			m_colSpan = 1;
			m_completeColSpan = false;
		}

		/// <summary>
		/// Protected measuring state for subclasses; the base GetHeight returns cellHeight as it
		/// is, whatever table height it is given.
		/// </summary>
		protected double widthForCellHeight;
		protected double cellHeight;

		/// <summary>
		/// A cell marked CompleteColSpan reports itself as not drawable; subclasses may override
		/// this.
		/// </summary>
		internal virtual bool IsDrawable
		{
			get
			{
				return !m_completeColSpan;
			}
		}

		private PdfFlowTableRow m_row;
		public PdfFlowTableRow Row
		{
			get
			{
				return m_row;
			}
			internal set
			{
				m_row = value;
			}
		}

		private PdfBrush m_background;
		public PdfBrush Background
		{
			get
			{
				return m_background;
			}
			set
			{
				m_background = value;
			}
		}

		private PdfFlowContentMargins m_innerMargins;
		public PdfFlowContentMargins InnerMargins
		{
			get
			{
				return m_innerMargins;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				m_innerMargins = value;
			}
		}

		private uint m_rowSpan;
		public uint RowSpan
		{
			get
			{
				return m_rowSpan;
			}
			// The type is unsigned, so 0 is the only value this setter rejects.
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				m_rowSpan = value;
			}
		}

		private uint m_colSpan;
		public uint ColSpan
		{
			get
			{
				return m_colSpan;
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				m_colSpan = value;
			}
		}

		private PdfGraphicAlign m_horizontalAlign;
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_horizontalAlign;
			}
			// Assigning any value, even Near, marks the alignment as set on the cell, which makes
			// GetCellHorizontalAlign ignore the column's alignment.
			set
			{
				m_horizontalAlign = value;
				m_internalHorizontalAlign = true;
			}
		}

		private PdfGraphicAlign m_verticalAlign;
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return m_verticalAlign;
			}
			set
			{
				m_verticalAlign = value;
				m_internalVerticalAlign = true;
			}
		}

		/// <summary>
		/// Set by the alignment setters and also writable internally; while false, the column's
		/// alignment is used instead of the cell's.
		/// </summary>
		private bool m_internalHorizontalAlign;
		internal bool InternalHorizontalAlign
		{
			get
			{
				return m_internalHorizontalAlign;
			}
			set
			{
				m_internalHorizontalAlign = value;
			}
		}

		private bool m_internalVerticalAlign;
		internal bool InternalVerticalAlign
		{
			get
			{
				return m_internalVerticalAlign;
			}
			set
			{
				m_internalVerticalAlign = value;
			}
		}

		private PdfFlowContentBorders m_borders;
		public PdfFlowContentBorders Borders
		{
			get
			{
				return m_borders;
			}
			// Assigning Borders, even to null, sets InternalBorders, so a null value then removes
			// the table's Border instead of falling back to it.
			set
			{
				m_borders = value;
				m_internalBorders = true;
			}
		}

		/// <summary>
		/// When non-null, backgrounds and borders are drawn as artifact marked content;
		/// PrepareStructure fills it from the header element if it is still unset.
		/// </summary>
		protected PdfStructureElement structureElement;
		public PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}
			set
			{
				structureElement = value;
			}
		}

		private object m_tag;
		public object Tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value;
			}
		}

		private bool m_internalBorders;
		internal bool InternalBorders
		{
			get
			{
				return m_internalBorders;
			}
			set
			{
				m_internalBorders = value;
			}
		}

		private bool m_completeColSpan;
		internal bool CompleteColSpan
		{
			get
			{
				return m_completeColSpan;
			}
			set
			{
				m_completeColSpan = value;
			}
		}

		/// <summary>
		/// Base cells have no header, footer or wrapped parts; subclasses override these to return
		/// them.
		/// </summary>
		internal virtual PdfFlowTableCell GetHeaderCell()
		{
			return null;
		}

		internal virtual PdfFlowTableCell GetFooterCell()
		{
			return null;
		}

		internal virtual double GetHeight(double tableHeight)
		{
			return cellHeight;
		}

		internal virtual PdfFlowTableCell[] GetWrappedNestedCells(double tableWidth, double tableHeight)
		{
			return null;
		}

		/// <summary>
		/// Hook for subclasses to lay out their content in the final cell box; the base cell has
		/// nothing to lay out.
		/// </summary>
		internal virtual void Prepare(PdfGraphics graphics, int cellIndex, double x, double y, double width, double height, bool stretchContent)
		{
		}

		/// <summary>
		/// Paints the resolved brush over the whole cell box, and draws nothing when the cell, its
		/// row and the column all lack a background.
		/// </summary>
		internal void DrawCellBackground(PdfGraphics graphics, int cellIndex, double x, double y, double width, double height)
		{
			PdfBrush cellBackground = GetCellBackground(cellIndex);
			if (cellBackground != null)
			{
				if (structureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}
				graphics.DrawRectangle(cellBackground, x, y, width, height);
				if (structureElement != null)
				{
					graphics.EndMarkedContent();
				}
			}
		}

		internal void DrawCellBorders(PdfGraphics graphics, double x, double y, double width, double height)
		{
			PdfPen cellTopBorder = GetCellTopBorder();
			PdfPen cellRightBorder = GetCellRightBorder();
			PdfPen cellBottomBorder = GetCellBottomBorder();
			PdfPen cellLeftBorder = GetCellLeftBorder();
			DrawCellBorders(graphics, cellTopBorder, cellRightBorder, cellBottomBorder, cellLeftBorder, x, y, width, height);
		}

		/// <summary>
		/// When all four pens are the same non-null object, one rectangle is stroked so the corners
		/// join in one path; otherwise each side that has a pen is drawn as its own line.
		/// </summary>
		internal void DrawCellBorders(PdfGraphics graphics, PdfPen topBorder, PdfPen rightBorder, PdfPen bottomBorder, PdfPen leftBorder, double x, double y, double width, double height)
		{
			if (topBorder != null && object.ReferenceEquals(topBorder, rightBorder))
			{
				if (object.ReferenceEquals(rightBorder, bottomBorder) && object.ReferenceEquals(bottomBorder, leftBorder) && object.ReferenceEquals(leftBorder, topBorder))
				{
					if (structureElement != null)
					{
						graphics.BeginArtifactMarkedContent();
					}
					graphics.DrawRectangle(topBorder, x, y, width, height);
					if (structureElement != null)
					{
						graphics.EndMarkedContent();
					}
					return;
				}
			}

			// Marked content is opened only when at least one line will be drawn, so no empty
			// artifact sequence is written.
			bool hasBorders = topBorder != null || bottomBorder != null || rightBorder != null || leftBorder != null;
			if (structureElement != null && hasBorders)
			{
				graphics.BeginArtifactMarkedContent();
			}

			double topBorderWidth = 0;
			if (topBorder != null)
			{
				graphics.DrawLine(topBorder, x, y, x + width, y);
				// Half the pen width is how far a stroked horizontal line reaches past its centre
				// line; the side lines use it to reach the outer corners.
				topBorderWidth = topBorder.Width / 2;
			}

			double bottomBorderWidth = 0;
			if (bottomBorder != null)
			{
				graphics.DrawLine(bottomBorder, x + width, y + height, x, y + height);
				bottomBorderWidth = bottomBorder.Width / 2;
			}

			if (rightBorder != null)
			{
				double topExtension = topBorderWidth;
				double bottomExtension = bottomBorderWidth;
				// Butt caps stop exactly at the endpoint, so butt-capped side lines are lengthened
				// to cover the corner; other caps get no extension. Example: a top pen of width 2
				// and a bottom pen of width 4 give a right line from y - 1 to y + height + 2.
				if (rightBorder.LineCap != PdfLineCap.Butt)
				{
					topExtension = 0;
					bottomExtension = 0;
				}
				graphics.DrawLine(rightBorder, x + width, y - topExtension, x + width, y + height + bottomExtension);
			}

			if (leftBorder != null)
			{
				double topExtension = topBorderWidth;
				double bottomExtension = bottomBorderWidth;
				if (leftBorder.LineCap != PdfLineCap.Butt)
				{
					topExtension = 0;
					bottomExtension = 0;
				}
				graphics.DrawLine(leftBorder, x, y + height + bottomExtension, x, y - topExtension);
			}

			if (structureElement != null && hasBorders)
			{
				graphics.EndMarkedContent();
			}
		}

		/// <summary>
		/// Resolves in the order cell, row, then the column at cellIndex; cellIndex must be a valid
		/// index into the table's Columns when neither the cell nor the row has a brush.
		/// </summary>
		internal PdfBrush GetCellBackground(int cellIndex)
		{
			PdfBrush cellBackground = m_background;
			if (cellBackground == null)
			{
				if (m_row != null)
				{
					cellBackground = m_row.Background;
					if (cellBackground == null)
					{
						cellBackground = m_row.Table.Columns[cellIndex].Background;
					}
				}
			}

			return cellBackground;
		}

		/// <summary>
		/// Uses the cell's own alignment only after a setter has run; otherwise it takes the column
		/// at cellIndex, or Near when the cell has no row or table.
		/// </summary>
		internal PdfGraphicAlign GetCellHorizontalAlign(int cellIndex)
		{
			PdfGraphicAlign horizontalAlign = PdfGraphicAlign.Near;
			if (this.InternalHorizontalAlign == true)
			{
				horizontalAlign = this.HorizontalAlign;
			}
			else
			{
				if (m_row != null && m_row.Table != null)
				{
					horizontalAlign = m_row.Table.Columns[cellIndex].HorizontalAlign;
				}
			}

			return horizontalAlign;
		}

		/// <summary>
		/// Same resolution as the horizontal case, using the vertical flag and the column's
		/// vertical value.
		/// </summary>
		internal PdfGraphicAlign GetCellVerticalAlign(int cellIndex)
		{
			PdfGraphicAlign verticalAlign = PdfGraphicAlign.Near;
			if (this.InternalVerticalAlign == true)
			{
				verticalAlign = this.VerticalAlign;
			}
			else
			{
				if (m_row != null && m_row.Table != null)
				{
					verticalAlign = m_row.Table.Columns[cellIndex].VerticalAlign;
				}
			}

			return verticalAlign;
		}

		/// <summary>
		/// Falls back to headerElement when no element was set, so structureElement must be
		/// non-null by the time attributes or the parent link are applied. Example: ColSpan 2,
		/// RowSpan 1 and no header reference give a dictionary with only O set to Table and ColSpan
		/// 2; spans of 1 with no header reference leave Attributes untouched.
		/// </summary>
		internal virtual void PrepareStructure(PdfStructureElement parentElement, PdfStructureElement headerElement, string headerReference)
		{
			if (structureElement == null)
			{
				structureElement = headerElement;
			}
			PdfCosDictionary headerAttributes = null;
			if (headerReference != null)
			{
				headerAttributes = new PdfCosDictionary();
				headerAttributes[CosName.O] = new PdfCosName("Table");
				headerAttributes[CosName.Headers] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(headerReference) });
			}

			if (m_colSpan > 1 || m_rowSpan > 1)
			{
				if (headerAttributes == null)
				{
					headerAttributes = new PdfCosDictionary();
					headerAttributes[CosName.O] = new PdfCosName("Table");
				}

				if (m_colSpan > 1)
				{
					headerAttributes["ColSpan"] = new PdfCosNumber((double)m_colSpan);
				}

				if (m_rowSpan > 1)
				{
					headerAttributes["RowSpan"] = new PdfCosNumber((double)m_rowSpan);
				}
			}

			if (headerAttributes != null)
			{
				// Replaces any existing attribute collection with a new one that holds just this
				// dictionary.
				structureElement.Attributes = new PdfStructureElementAttributeCollection();
				PdfStructureElementAttribute structureElementAttribute = new PdfStructureElementAttribute(headerAttributes);
				structureElement.Attributes.Add(structureElementAttribute);
			}

			parentElement.AppendChild(structureElement);
		}

		/// <summary>
		/// Delegates to the table, so the cell must already belong to a row that belongs to a
		/// table.
		/// </summary>
		internal int AddPageTemplateObject()
		{
			return m_row.Table.AddPageTemplateCell(this);
		}

		/// <summary>
		/// Returns the cell's own top pen if it is set. Otherwise the table's Border applies when
		/// Borders was never assigned, or when Borders has no top pen and its ProcessLine flag is
		/// false; in every other case the side has no border.
		/// </summary>
		internal PdfPen GetCellTopBorder()
		{
			PdfPen cellBorder = null;
			if (m_borders != null)
			{
				if (m_borders.Top != null)
				{
					return m_borders.Top;
				}
			}

			if ((m_borders == null && m_internalBorders == false) || (m_borders != null && m_borders.Top == null && m_borders.ProcessLine == false))
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						cellBorder = m_row.Table.Border;
					}
				}
			}

			return cellBorder;
		}

		/// <summary>
		/// Same resolution as the top side, using the Right pen and the BuildActivity flag.
		/// </summary>
		internal PdfPen GetCellRightBorder()
		{
			PdfPen cellBorder = null;
			if (m_borders != null)
			{
				if (m_borders.Right != null)
				{
					return m_borders.Right;
				}
			}

			if ((m_borders == null && m_internalBorders == false) || (m_borders != null && m_borders.Right == null && m_borders.BuildActivity == false))
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						cellBorder = m_row.Table.Border;
					}
				}
			}

			return cellBorder;
		}

		/// <summary>
		/// Same resolution as the top side, using the Bottom pen and the DisconnectCommand flag.
		/// </summary>
		internal PdfPen GetCellBottomBorder()
		{
			PdfPen cellBorder = null;
			if (m_borders != null)
			{
				if (m_borders.Bottom != null)
				{
					return m_borders.Bottom;
				}
			}

			if ((m_borders == null && m_internalBorders == false) || (m_borders != null && m_borders.Bottom == null && m_borders.DisconnectCommand == false))
			{
				if (m_row != null && m_row.Table != null)
				{
					cellBorder = m_row.Table.Border;
				}
			}

			return cellBorder;
		}

		/// <summary>
		/// Same resolution as the top side, using the Left pen and the DisconnectPlugin flag.
		/// </summary>
		internal PdfPen GetCellLeftBorder()
		{
			PdfPen cellBorder = null;
			if (m_borders != null)
			{
				if (m_borders.Left != null)
				{
					return m_borders.Left;
				}
			}

			if ((m_borders == null && m_internalBorders == false) || (m_borders != null && m_borders.Left == null && m_borders.DisconnectPlugin == false))
			{
				if (m_row != null && m_row.Table != null)
				{
					cellBorder = m_row.Table.Border;
				}
			}

			return cellBorder;
		}
	}
}
