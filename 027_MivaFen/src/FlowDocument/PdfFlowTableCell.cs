using System;
using MivaFen.Core.Cos;
using MivaFen.Core.Encrypt;
using MivaFen.Core.Encryption;
using MivaFen.Filters;
using MivaFen.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.RasterImage;
using MivaFen.Graphics.Text;
using MivaFen.Interactive;
using MivaFen.IO;
using MivaFen.LogicalStructure;
using MivaFen.Resources;
using MivaFen.XmpMetadata;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Base class for the PdfTableCell.
	/// </summary>
	public abstract class PdfFlowTableCell
	{
		/// <summary>
		/// Creates new instance of the cell.
		/// </summary>
		public PdfFlowTableCell()
		{
			this.m_Background = null;
			this.m_InnerMargins = new PdfFlowContentMargins();

			this.m_HorizontalAlign = PdfGraphicAlign.Near;
			this.m_VerticalAlign = PdfGraphicAlign.Near;

			// -1 marks the height as not yet measured, so the first GetCellHeight call with any
			// real width recomputes it instead of returning the cached 0.
			this.m_WidthForCellHeight = -1;
			this.m_CellHeight = 0;

			// Spans start at 1, and the setters reject 0, so a cell always covers at least one row
			// and one column.
			this.m_RowSpan = 1;
			this.m_ColSpan = 1;

			// New cells are real cells; only the splitting code marks a cell as a placeholder.
			this.m_IsPlaceholder = false;
		}

		/// <summary>
		/// Gets a value indicating whether the cell is not an empty placeholder left by a split.
		/// </summary>
		internal virtual bool HasContent
		{
			get
			{
				// A placeholder keeps the original cell's background, borders and spans, but
				// reports no content.
				return !this.m_IsPlaceholder;
			}
		}



		private PdfFlowTableRow m_Row;
		/// <summary>
		/// Gets the row containing the cell.
		/// </summary>
		public PdfFlowTableRow Row
		{
			get
			{
				return this.m_Row;
			}
			internal set
			{
				this.m_Row = value;
			}
		}



		private PdfBrush m_Background;
		/// <summary>
		/// Gets or sets the cell background brush.
		/// </summary>
		public PdfBrush Background
		{
			get
			{
				return this.m_Background;
			}
			set
			{
				this.m_Background = value;
			}
		}



		private PdfFlowContentMargins m_InnerMargins;
		/// <summary>
		/// Gets the cell content inner margins.
		/// </summary>
		public PdfFlowContentMargins InnerMargins
		{
			get
			{
				return this.m_InnerMargins;
			}
			set
			{
				// Margins are read without null checks when the cell is measured, split and drawn,
				// so null is rejected here.
				if (value == null)
				{
					throw new ArgumentNullException("InnerMargins");
				}

				this.m_InnerMargins = value;
			}
		}



		private uint m_RowSpan;
		/// <summary>
		/// Gets the cell row span.
		/// </summary>
		public uint RowSpan
		{
			get
			{
				return this.m_RowSpan;
			}
			set
			{
				// The value is unsigned, so 0 is the only value rejected.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("RowSpan");
				}

				this.m_RowSpan = value;
			}
		}



		private uint m_ColSpan;
		/// <summary>
		/// Gets the cell column span.
		/// </summary>
		public uint ColSpan
		{
			get
			{
				return this.m_ColSpan;
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("ColSpan");
				}

				this.m_ColSpan = value;
			}
		}



		private PdfGraphicAlign m_HorizontalAlign;
		private bool m_OverrideHorizontalAlign;
		/// <summary>
		/// Gets or sets horizontal align of the cell content.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return this.m_HorizontalAlign;
			}
			set
			{
				this.m_HorizontalAlign = value;
				// Any assignment, even of Near, makes the cell's align override the column default
				// in GetHorizontalAlign.
				this.m_OverrideHorizontalAlign = true;
			}
		}



		private PdfGraphicAlign m_VerticalAlign;
		private bool m_OverrideVerticalAlign;
		/// <summary>
		/// Gets or sets vertical align of the cell content.
		/// </summary>
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return this.m_VerticalAlign;
			}
			set
			{
				this.m_VerticalAlign = value;
				// Any assignment makes the cell's align override the column default in
				// GetVerticalAlign.
				this.m_OverrideVerticalAlign = true;
			}
		}



		/// <summary>
		/// Gets whether to use horizontal align specified in the cell or to use table columns leftmost cell align.
		/// </summary>
		internal bool UseCustomHorizontalAlign
		{
			get
			{
				return this.m_OverrideHorizontalAlign;
			}
			set
			{
				this.m_OverrideHorizontalAlign = value;
			}
		}



		/// <summary>
		/// Gets whether to use vertical align specified in the cell or to use table columns topmost cell align.
		/// </summary>
		internal bool UseCustomVerticalAlign
		{
			get
			{
				return this.m_OverrideVerticalAlign;
			}
			set
			{
				this.m_OverrideVerticalAlign = value;
			}
		}



		private PdfFlowContentBorders m_Borders;
		private bool m_OverrideBorders;
		/// <summary>
		/// Gets the cell borders pen.
		/// </summary>
		public PdfFlowContentBorders Borders
		{
			get
			{
				return this.m_Borders;
			}

			set
			{
				this.m_Borders = value;
				// Any assignment sets the override flag, including null. With null borders and the
				// flag set, the Resolve*Border methods return null, so the cell draws no border
				// instead of the table border.
				this.m_OverrideBorders = true;
			}
		}



		/// <summary>
		/// Protected so derived cells can copy it and attach their content to it.
		/// </summary>
		protected PdfStructureElement m_StructureElement;
		/// <summary>
		/// Gets or sets table cell PDF page structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				return this.m_StructureElement;
			}

			set
			{
				this.m_StructureElement = value;
			}
		}



		private object m_Tag;
		/// <summary>
		/// Gets or sets a value that can be used to store user data.
		/// </summary>
		public object Tag
		{
			get
			{
				return this.m_Tag;
			}
			set
			{
				this.m_Tag = value;
			}
		}



		/// <summary>
		/// Gets whether the custom borders pen has been set.
		/// </summary>
		internal bool UseCustomBorders
		{
			get
			{
				return this.m_OverrideBorders;
			}
			set
			{
				this.m_OverrideBorders = value;
			}
		}



		private bool m_IsPlaceholder;
		/// <summary>
		/// Gets or sets whether the cell is an empty placeholder left by a split.
		/// </summary>
		internal bool IsPlaceholder
		{
			get
			{
				return this.m_IsPlaceholder;
			}
			set
			{
				this.m_IsPlaceholder = value;
			}
		}



		/// <summary>
		/// Returns copy of this cell.
		/// </summary>
		/// <returns>Copy of this instance.</returns>
        internal virtual PdfFlowTableCell Clone()
		{
			return null;
		}



		/// <summary>
		/// Returns empty copy of this cell with the same properties except content.
		/// </summary>
		/// <returns>Copy of this instance.</returns>
		internal virtual PdfFlowTableCell CloneEmpty()
		{
			return null;
		}



		/// <summary>
		/// Gets height of the cell.
		/// </summary>
		/// <param name="width">Cell width.</param>
		/// <returns>Cell height.</returns>
		internal virtual double GetCellHeight(double width)
		{			
            // The base class returns the cached height whatever the width; derived cells recompute
            // it.
            return this.m_CellHeight;
		}



		/// <summary>
		/// Splits the cell to the next page.
		/// </summary>
        /// <param name="widthForCellHeight">Cell width.</param>
        /// <param name="heightForCellHeight">Space available on the page for the cell.</param>
		/// <returns>Cell split into two.</returns>
        internal virtual PdfFlowTableCell[] SplitCell(double widthForCellHeight, double heightForCellHeight)
		{
			return null;
		}



		/// <summary>
		/// Draws the cell.
		/// </summary>
		/// <param name="graphics">Table page graphics.</param>
		/// <param name="colIndex">Index of the column containing the cell.</param>
		/// <param name="x">Cell top left corner x coordinate.</param>
		/// <param name="y">Cell top left corner y coordinate.</param>
        /// <param name="cellWidth">Width of the cell.</param>
        /// <param name="cellHeight">Height of the cell.</param>
		/// <param name="firstRowInCell">Indicates if the cell should be drawn single row height.</param>
        internal virtual void DrawCell(PdfGraphics graphics, int colIndex, double x, double y, double cellWidth, double cellHeight, bool firstRowInCell)
		{
		}



        /// <summary>
        /// The cached m_CellHeight is valid only for the width stored here.
        /// </summary>
        protected double m_WidthForCellHeight;
        protected double m_CellHeight;

        /// <summary>
        /// Prepares cell for drawing.
        /// </summary>
        /// <param name="colIndex">Index of the column containing the cell.</param>
        /// <returns>Cell background brush.</returns>
        internal PdfBrush ResolveBackground(int colIndex)
        {
            // Order of precedence is cell, then row, then column. Without a row the result is
            // null. The column lookup needs a row that belongs to a table and a colIndex within
            // Columns.
            PdfBrush background = this.m_Background;
            if (background == null)
            {
                if (this.m_Row != null)
                {
                    background = this.m_Row.Background;
                    if (background == null)
                    {
                        background = this.m_Row.Table.Columns[colIndex].Background;
                    }
                }
            }

            return background;
        }



        /// <summary>
        /// Gets the cell content horizontal alignment.
        /// </summary>
        /// <param name="colIndex">Index of the column containing the cell.</param>
        /// <returns>Cell horizontal alignment.</returns>
        internal PdfGraphicAlign GetHorizontalAlign(int colIndex)
        {
            // Order of precedence is the cell override, then the column default. Near is used when
            // the cell is not in a row that belongs to a table.
            PdfGraphicAlign align = PdfGraphicAlign.Near;
            if (this.m_OverrideHorizontalAlign)
            {
                align = this.m_HorizontalAlign;
            }
            else if (this.m_Row != null)
            {
                if (this.m_Row.Table != null)
                {
                    align = this.m_Row.Table.Columns[colIndex].HorizontalAlign;
                }
            }

            return align;
        }



        /// <summary>
        /// Gets the cell content vertical alignment.
        /// </summary>
        /// <param name="colIndex">Index of the column containing the cell.</param>
        /// <returns>Cell vertical alignment.</returns>
        internal PdfGraphicAlign GetVerticalAlign(int colIndex)
        {
            PdfGraphicAlign align = PdfGraphicAlign.Near;
            if (this.m_OverrideVerticalAlign)
            {
                align = this.m_VerticalAlign;
            }
            else if (this.m_Row != null)
            {
                if (this.m_Row.Table != null)
                {
                    align = this.m_Row.Table.Columns[colIndex].VerticalAlign;
                }
            }

            return align;
        }



        /// <summary>
        /// Draws the cell rectangle.
        /// </summary>
        /// <param name="graphics">Table page graphics.</param>
        /// <param name="colIndex">Cell column index.</param>
        /// <param name="x">Cell top left corner x coordinate.</param>
        /// <param name="y">Cell top left corner y coordinate.</param>
        /// <param name="cellWidth">Width of the cell.</param>
        /// <param name="cellHeight">Height of the cell.</param>
        internal void DrawCellBackgroundRectangle(PdfGraphics graphics, int colIndex, double x, double y, double cellWidth, double cellHeight)
        {
            PdfBrush brush = this.ResolveBackground(colIndex);
            if (brush != null)
            {
                // For tagged output the background is marked as an artifact, so it stays out of
                // the logical structure.
                if (this.m_StructureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}
                
                graphics.DrawRectangle(brush, x, y, cellWidth, cellHeight);

				if (this.m_StructureElement != null)
				{
					graphics.EndMarkedContent();
				}
            }
        }



        /// <summary>
        /// Draws the cell border.
        /// </summary>
        /// <param name="graphics">Table page graphics.</param>
        /// <param name="x">Cell top left corner x coordinate.</param>
        /// <param name="y">Cell top left corner y coordinate.</param>
        /// <param name="cellWidth">Width of the cell.</param>
        /// <param name="cellHeight">Height of the cell.</param>
        internal void DrawCellBorder(PdfGraphics graphics, double x, double y, double cellWidth, double cellHeight)
        {
            PdfPen topLine = this.ResolveTopBorder();
            PdfPen rightLine = this.ResolveRightBorder();
            PdfPen bottomLine = this.ResolveBottomBorder();
            PdfPen leftLine = this.ResolveLeftBorder();
            
			DrawCellBorder(graphics, topLine, rightLine, bottomLine, leftLine, x, y, cellWidth, cellHeight);
        }



        internal void DrawCellBorder(PdfGraphics graphics, PdfPen topLine, PdfPen rightLine, PdfPen bottomLine, PdfPen leftLine, double x, double y, double cellWidth, double cellHeight)
        {
            // This test uses reference equality. Only one pen object shared by all four sides is
            // drawn as a single rectangle; separate but identical pens take the per-side path
            // below.
            if (topLine != null && topLine == rightLine && rightLine == bottomLine && bottomLine == leftLine && leftLine == topLine)
            {
				if (this.m_StructureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}

				graphics.DrawRectangle(topLine, x, y, cellWidth, cellHeight);

				if (this.m_StructureElement != null)
				{
					graphics.EndMarkedContent();
				}
				return;
            }

			// Marked content is opened only when at least one side will be drawn, so no empty
			// artifact block is written.
			bool artifact = topLine != null || bottomLine != null || rightLine != null || leftLine != null;
			if (this.m_StructureElement != null && artifact)
			{
				graphics.BeginArtifactMarkedContent();
			}

            // Vertical sides are stretched by half the top and bottom pen widths, so butt-capped
            // ends reach the outer edge of the horizontal lines. For example, a 2pt top pen gives
            // an offset of 1, so the right line starts at y - 1.
            double topOffset = topLine == null ? 0 : topLine.Width / 2;
            double bottomOffset = bottomLine == null ? 0 : bottomLine.Width / 2;

            if (topLine != null)
            {
                graphics.DrawLine(topLine, x, y, x + cellWidth, y);
            }
            if (bottomLine != null)
            {
                // Bottom runs right to left and left runs bottom to top, so the sides follow one
                // direction around the cell.
                graphics.DrawLine(bottomLine, x + cellWidth, y + cellHeight, x, y + cellHeight);
            }
            if (rightLine != null)
            {
				double rightTopOffset = topOffset;
				double rightBottomOffset = bottomOffset;
				// Round and square caps already extend past the line ends, so no extra stretch is
				// added for them.
				if (rightLine.LineCap != PdfLineCap.Butt)
				{
					rightTopOffset = 0;
					rightBottomOffset = 0;
				}

                graphics.DrawLine(rightLine, x + cellWidth, y - rightTopOffset, x + cellWidth, y + cellHeight + rightBottomOffset);
            }
            if (leftLine != null)
            {
				double leftTopOffset = topOffset;
				double leftBottomOffset = bottomOffset;
				if (leftLine.LineCap != PdfLineCap.Butt)
				{
					leftTopOffset = 0;
					leftBottomOffset = 0;
				}

                graphics.DrawLine(leftLine, x, y + cellHeight + leftBottomOffset, x, y - leftTopOffset);
            }

			if (this.m_StructureElement != null && artifact)
			{
				graphics.EndMarkedContent();
			}
        }



        /// <summary>
        /// Gets the index of the column containing the cell.
        /// </summary>
        /// <returns>Column index.</returns>
        internal int GetColumnIndex()
        {
            // The cell must be in a row that belongs to a table; otherwise this dereferences null.
            return this.m_Row.Table.ViewCommand(this);
        }



        /// <summary>
        /// Gets the top border line.
        /// </summary>
        /// <returns>Top border line.</returns>
        internal PdfPen ResolveTopBorder()
        {
            PdfPen top = null;
            if (this.m_Borders != null)
            {
                if (this.m_Borders.Top != null)
                {
                    top = this.m_Borders.Top;                    
                }
            }

            // The cell's own pen wins. The table border is used when the cell has no borders and
            // no override, or when this side is null and its Use flag is off. A null side with the
            // Use flag on stays null and is not drawn.
            if (this.m_Borders == null && !this.m_OverrideBorders || this.m_Borders != null && this.m_Borders.Top == null && !this.m_Borders.UseTopBorder)
            {
                if (this.m_Row != null)
                {
                    if (this.m_Row.Table != null)
                    {
                        top = this.m_Row.Table.Border;
                    }
                }
            }

            return top;
        }



        /// <summary>
        /// Gets the right border line.
        /// </summary>
        /// <returns>Right border line.</returns>
        internal PdfPen ResolveRightBorder()
        {
            PdfPen right = null;
            if (this.m_Borders != null)
            {
                if (this.m_Borders.Right != null)
                {
                    right = this.m_Borders.Right;
                }
            }

            // Same fallback rule as the top border, applied to the right side.
            if (this.m_Borders == null && !this.m_OverrideBorders || this.m_Borders != null && this.m_Borders.Right == null && !this.m_Borders.UseRightBorder)
            {
                if (this.m_Row != null)
                {
                    if (this.m_Row.Table != null)
                    {
                        right = this.m_Row.Table.Border;
                    }
                }
            }

            return right;
        }



        /// <summary>
        /// Gets the bottom border line.
        /// </summary>
        /// <returns>Bottom border line.</returns>
        internal PdfPen ResolveBottomBorder()
        {
            PdfPen bottom = null;
            if (this.m_Borders != null)
            {
                if (this.m_Borders.Bottom != null)
                {
                    bottom = this.m_Borders.Bottom;
                }
            }

            // Same fallback rule as the top border, applied to the bottom side.
            if (this.m_Borders == null && !this.m_OverrideBorders || this.m_Borders != null && this.m_Borders.Bottom == null && !this.m_Borders.UseBottomBorder)
            {
                if (this.m_Row != null)
                {
                    if (this.m_Row.Table != null)
                    {
                        bottom = this.m_Row.Table.Border;
                    }
                }
            }

            return bottom;
        }



        /// <summary>
        /// Gets the left border line.
        /// </summary>
        /// <returns>Left border line.</returns>
        internal PdfPen ResolveLeftBorder()
        {
            PdfPen left = null;
            if (this.m_Borders != null)
            {
                if (this.m_Borders.Left != null)
                {
                    left = this.m_Borders.Left;
                }
            }

            // Same fallback rule as the top border, applied to the left side.
            if (this.m_Borders == null && !this.m_OverrideBorders || this.m_Borders != null && this.m_Borders.Left == null && !this.m_Borders.UseLeftBorder)
            {
                if (this.m_Row != null)
                {
                    if (this.m_Row.Table != null)
                    {
                        left = this.m_Row.Table.Border;
                    }
                }
            }

            return left;
        }



        /// <summary>
        /// Associates the logical structure element with the cell.
        /// </summary>
        /// <param name="rowElement">Row logical structure element.</param>
        /// <param name="cellElement">Structure element used when the cell has none.</param>
        /// <param name="headerId">Identifier of the header cell, or null.</param>
        internal virtual void AssociateLogicalStructureElement(PdfStructureElement rowElement, PdfStructureElement cellElement, string headerId)
        {
			// An element that is already assigned is kept. Split parts share one element, so they
			// map to a single structure cell.
			if (this.m_StructureElement == null)
			{
				this.m_StructureElement = cellElement;
			}

			PdfCosDictionary attributesDictionary = null;
			if (headerId != null)
			{
				// O names the Table attribute owner; Headers is an array holding the one header
				// id.
				attributesDictionary = new PdfCosDictionary();
				attributesDictionary[PdfCosName.O] = new PdfCosName(PdfStandardAttributeSubtype.Table);
				attributesDictionary[PdfCosName.Headers] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(headerId) });
			}

			// Spans of 1 are the default and are left out of the attributes.
			if (this.ColSpan > 1 || this.RowSpan > 1)
			{
				if (attributesDictionary == null)
				{
					attributesDictionary = new PdfCosDictionary();
					attributesDictionary[PdfCosName.O] = new PdfCosName(PdfStandardAttributeSubtype.Table);
				}

				if (this.ColSpan > 1)
				{
					attributesDictionary[PdfCosName.ColSpan] = new PdfCosNumber(this.ColSpan);
				}

				if (this.RowSpan > 1)
				{
					attributesDictionary[PdfCosName.RowSpan] = new PdfCosNumber(this.RowSpan);
				}
			}

			if (attributesDictionary != null)
			{
				// Replaces any attribute collection the element already had.
				this.m_StructureElement.Attributes = new PdfStructureElementAttributeCollection();
				PdfStructureElementAttribute attribute = new PdfStructureElementAttribute(attributesDictionary);
				this.m_StructureElement.Attributes.Add(attribute);
			}

			// rowElement must not be null.
			rowElement.AppendChild(this.m_StructureElement);
        }
	}
}
