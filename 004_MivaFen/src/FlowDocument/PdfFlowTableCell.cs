/*
 * Base class for table cells. It holds each cell's styling: background, inner margins, row and
 * column spans, alignment and borders. The effective values are resolved by falling back from the
 * cell to its row, its table or its column when the cell has no value of its own. Subclasses
 * override Copy, EmptyClone, GetCellHeight, Split and DrawCellContent; the base versions return
 * null, return the cached height, or do nothing. The three "Set" flags record explicit assignment,
 * and that decides whether table or column defaults apply. Drawing helpers wrap background and
 * border output as artifact marked content when the cell has a structure element.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.Android;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a cell of a table in a flow document.
	/// </summary>
	public abstract class PdfFlowTableCell
	{
		#region Members

		/// <summary>
		/// Owning row, assigned by PdfFlowTableCellCollection on insert and replace and cleared on
		/// removal. While it is null, the border and alignment lookups skip the row and table
		/// fallbacks.
		/// </summary>
		private PdfFlowTableRow _container;
		private PdfBrush _background = null;
		/// <summary>
		/// Starts as a fresh margins object and the setter rejects null, so layout code reads Left,
		/// Right, Top and Bottom without null checks.
		/// </summary>
		private PdfFlowContentMargins _innerMargins = new PdfFlowContentMargins();
		private uint _rowSpan = 1;
		private uint _colSpan = 1;
		private PdfGraphicAlign _horizontalAlign = PdfGraphicAlign.Near;
		/// <summary>
		/// False until HorizontalAlign is assigned. While false, GetHorizontalAlign takes the
		/// column's alignment even though the field already holds Near.
		/// </summary>
		private bool _horizontalAlignSet = false;
		private PdfGraphicAlign _verticalAlign = PdfGraphicAlign.Near;
		private bool _verticalAlignSet = false;
		private PdfFlowContentBorders _borders = null;
		/// <summary>
		/// Distinguishes "Borders never assigned" from "Borders assigned null". Only the first case
		/// lets the border lookups inherit the table's Border pen.
		/// </summary>
		private bool _bordersSet = false;
        /// <summary>
        /// Set on the empty first half that Split produces when nothing fits; KeepContent reports
        /// the inverse.
        /// </summary>
        private bool _disposeContent = false;

		/// <summary>
		/// Width that the cached cellHeight was computed for. -1 matches no real width, so the
		/// first measurement in a subclass always recomputes.
		/// </summary>
		protected double widthForCellHeight = -1;
		/// <summary>
		/// Cached height; the base GetCellHeight returns it unchanged for any width.
		/// </summary>
		protected double cellHeight = 0;

		private object _tag = null;

		/// <summary>
		/// Protected so copies and split halves can share one element. BuildLogicalStructure adopts
		/// the container when this is still null.
		/// </summary>
		protected PdfStructureElement structureElement;

		#endregion Members

		#region Construtors

		/// <summary>
		/// Represents a cell of a table in a flow document.
		/// </summary>
		public PdfFlowTableCell()
		{ }

		#endregion Construtors

		internal virtual bool KeepContent
		{
			get
			{
				return !_disposeContent;
			}
		}

		/// <summary>
		/// Gets the row instance to wich this cell belongs.
		/// </summary>
		public PdfFlowTableRow Row
		{
			get
			{
				return _container;
			}
			internal set
			{
				_container = value;
			}
		}

		/// <summary>
		/// Gets or sets the background brush.
		/// </summary>
		public PdfBrush Background
		{
			get
			{
				return _background;
			}
			set
			{
				_background = value;
			}
		}

		/// <summary>
		/// Gets or sets the amounts of space between the layout bounds of the cell and its content.
		/// </summary>
		public PdfFlowContentMargins InnerMargins
		{
			get
			{
				return _innerMargins;
			}
			set
			{
				if (value == null)
				{
					throw (new ArgumentNullException(FunctionResolver.OpenNode(138536)));
				}
				_innerMargins = value;
			}
		}

		/// <summary>
		/// Gets or the number of rows of this cell spans. Default value is 1.
		/// </summary>
		public uint RowSpan
		{
			get
			{
				return _rowSpan;
			}
			set
			{
				// The type is uint, so only 0 reaches this check; a cell therefore always spans at
				// least one row.
				if (value < 1)
				{
					throw (new ArgumentOutOfRangeException(FunctionResolver.OpenNode(139081)));
				}
				_rowSpan = value;
			}
		}

		/// <summary>
		/// Gets or the number of columns this cell spans. Default value is 1.
		/// </summary>
		public uint ColSpan
		{
			get
			{
				return _colSpan;
			}
			set
			{
				if (value < 1)
				{
					throw (new ArgumentOutOfRangeException(FunctionResolver.OpenNode(139142)));
				}
				_colSpan = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the content inside the cell.
		/// </summary>
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return _horizontalAlign;
			}
			set
			{
				_horizontalAlign = value;
				// Marks the alignment as explicit, so the column's alignment no longer overrides
				// it.
				_horizontalAlignSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the content inside the cell.
		/// </summary>
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return _verticalAlign;
			}
			set
			{
				_verticalAlign = value;
				// Same explicit marking for the vertical direction, used by GetVerticalAlign.
				_verticalAlignSet = true;
			}
		}

		/// <summary>
		/// Writable so the composite copy constructor can clear it after copying, which makes a
		/// copy resolve alignment from the column again.
		/// </summary>
		internal bool HorizontalAlignSet
		{
			get
			{
				return _horizontalAlignSet;
			}
			set
			{
				_horizontalAlignSet = value;
			}
		}
		internal bool VerticalAlignSet
		{
			get
			{
				return _verticalAlignSet;
			}
			set
			{
				_verticalAlignSet = value;
			}
		}

		/// <summary>
		/// Gets or sets the table style of the borders of the outside edges of the cell.
		/// </summary>
		public PdfFlowContentBorders Borders
		{
			get
			{
				return _borders;
			}
			set
			{
				_borders = value;
				// Any assignment, including null, counts as explicit. Assigning null therefore
				// removes all four edges instead of inheriting the table border.
				_bordersSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the logical structure element for this flow table cell.
		/// </summary>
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

		/// <summary>
		/// Gets or sets an arbitrary object value that can be used to store custom information about this flow table cell.
		/// </summary>
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		internal bool BordersSet
		{
			get
			{
				return _bordersSet;
			}
			set
			{
				_bordersSet = value;
			}
		}
		internal bool DisposeContent
		{
			get
			{
				return _disposeContent;
			}
			set
			{
				_disposeContent = value;
			}
		}

		/// <summary>
		/// Base returns null; the composite cell returns a copy made with its copy constructor.
		/// </summary>
		internal virtual PdfFlowTableCell Copy()
		{
			return null;
		}
		internal virtual PdfFlowTableCell EmptyClone()
		{
			return null;
		}

		internal virtual double GetCellHeight(double cellWidth)
		{
			return cellHeight;
		}

		/// <summary>
		/// Base returns null. The override returns two cells: the part that fits in the given
		/// height and the remainder.
		/// </summary>
		internal virtual PdfFlowTableCell[] Split(double cellWidth, double cellHeight)
		{
			return null;
		}

		/// <summary>
		/// Base draws nothing, not even the background or borders; overrides call
		/// DrawCellBackground and DrawCellBorders themselves.
		/// </summary>
		internal virtual void DrawCellContent(PdfGraphics graphics, int columnIndex, double left, double top, double cellWidth, double cellHeight, bool cliping)
		{ }

		internal void DrawCellBackground(PdfGraphics graphics, int columnIndex, double left, double top, double width, double height)
		{
			// Resolves cell, then row, then column, so nothing is drawn when none of them has a
			// brush.
			PdfBrush background = this.GetCurrentBackground(columnIndex);

			if (background != null)
			{
				if (this.structureElement != null)
				{
					// Tagged cells mark the rectangle as an artifact, which keeps decorative
					// painting out of the logical structure.
					graphics.BeginArtifactMarkedContent();
				}
				graphics.DrawRectangle(background, left, top, width, height);
				if (this.structureElement != null)
				{
					graphics.EndMarkedContent();
				}
			}
		}
		internal void DrawCellBorders(PdfGraphics graphics, double left, double top, double cellWidth, double cellHeight)
		{
			PdfPen topPen = this.GetCurrentCellTopBorder();

			PdfPen rightPen = this.GetCurrentCellRightBorder();

			PdfPen bottomPen = this.GetCurrentCellBottomBorder();

			PdfPen leftPen = this.GetCurrentCellLeftBorder();


			// Resolves each edge through the cell, Borders and table fallback, then draws with the
			// pen overload.
			this.DrawCellBorders(graphics, topPen, rightPen, bottomPen, leftPen, left, top, cellWidth, cellHeight);
		}
		internal void DrawCellBorders(PdfGraphics graphics, PdfPen topPen, PdfPen rightPen, PdfPen bottomPen, PdfPen leftPen, double left, double top, double cellWidth, double cellHeight)
		{
			// This is a reference comparison. When all four edges resolve to the very same
			// non-null pen instance, one rectangle is stroked instead of four lines; distinct pens
			// with equal settings take the line path.
			if (topPen != null && topPen == rightPen && rightPen == bottomPen && bottomPen == leftPen)
			{
				if (this.structureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}
				graphics.DrawRectangle(topPen, left, top, cellWidth, cellHeight);
				if (this.structureElement != null)
				{
					graphics.EndMarkedContent();
				}
			}
			else
			{
				// Opens the artifact block only if at least one line will be drawn, so no empty
				// marked-content pair is written.
				bool mc = this.structureElement != null && (topPen != null || bottomPen != null || rightPen != null || leftPen != null);

				if (mc)
				{
					graphics.BeginArtifactMarkedContent();
				}

				// The half widths of the horizontal edges lengthen the vertical edges so
				// butt-capped lines reach the outer corners. Example: a top pen of width 2 and a
				// bottom pen of width 4 make the right line run from top-1 to top+height+2.
				double topPenHalfWidth = 0;
				if (topPen != null)
				{
					graphics.DrawLine(topPen, left, top, left + cellWidth, top);
					topPenHalfWidth = topPen.Width / 2;
				}

				double bottomPenHalfWidth = 0;
				if (bottomPen != null)
				{
					// Bottom runs right to left and the left edge runs bottom to top, continuing
					// clockwise around the cell.
					graphics.DrawLine(bottomPen, left + cellWidth, top + cellHeight, left, top + cellHeight);
					bottomPenHalfWidth = bottomPen.Width / 2;
				}



				if (rightPen != null)
				{
					double adjusment1 = topPenHalfWidth;
					double adjusment2 = bottomPenHalfWidth;

					// Round and square caps already extend past their endpoints, so no extension
					// is added for them.
					if (rightPen.LineCap != PdfLineCap.Butt)
					{
						adjusment1 = 0;
						adjusment2 = 0;
					}
					graphics.DrawLine(rightPen, left + cellWidth, top - adjusment1, left + cellWidth, top + cellHeight + adjusment2);
				}

				if (leftPen != null)
				{
					double adjusment1 = topPenHalfWidth;
					double adjusment2 = bottomPenHalfWidth;

					if (leftPen.LineCap != PdfLineCap.Butt)
					{
						adjusment1 = 0;
						adjusment2 = 0;
					}
					graphics.DrawLine(leftPen, left, top + cellHeight + adjusment2, left, top - adjusment1);
				}

				if (mc)
				{
					graphics.EndMarkedContent();
				}
			}
		}

		/// <summary>
		/// Gets current cell index in current table row.
		/// </summary>
		internal int GetCurrentCellIndex()
		{
			// Dereferences Row and Row.Table without checks, so the cell must be attached to a row
			// in a table.
			return this.Row.Table.FindForm(this);
		}


		/// <summary>
		/// Resolution order: the cell's own Top pen; otherwise the table's Border pen, either when
		/// Borders was never assigned or when Borders exists with a null Top and NavigateRegistry
		/// false; otherwise null, and no top line is drawn.
		/// </summary>
		internal PdfPen GetCurrentCellTopBorder()
		{
			PdfPen pen = null;
			if (this.Borders != null && this.Borders.Top != null)
			{
				pen = this.Borders.Top;
			}
			else if (this.Borders == null && !_bordersSet || this.Borders != null && this.Borders.Top == null && !this.Borders.NavigateRegistry)
			{
				if (this.Row != null && this.Row.Table != null)
				{
					pen = this.Row.Table.Border;
				}
			}
			return pen;
		}
		/// <summary>
		/// Same resolution order as the top edge, with RemoveStream as the flag that blocks
		/// inheriting the table pen.
		/// </summary>
		internal PdfPen GetCurrentCellRightBorder()
		{
			PdfPen pen = null;
			if (this.Borders != null && this.Borders.Right != null)
			{
				pen = this.Borders.Right;
			}
			else if (this.Borders == null && !_bordersSet || this.Borders != null && this.Borders.Right == null && !this.Borders.RemoveStream)
			{
				if (this.Row != null)
				{
					if (this.Row.Table != null)
					{
						pen = this.Row.Table.Border;
					}
				}
			}
			return pen;
		}
		/// <summary>
		/// Same resolution order, with SplitTextFile as the blocking flag.
		/// </summary>
		internal PdfPen GetCurrentCellBottomBorder()
		{
			PdfPen pen = null;
			if (this.Borders != null && this.Borders.Bottom != null)
			{
				pen = this.Borders.Bottom;
			}
			else if (this.Borders == null && !_bordersSet || this.Borders != null && this.Borders.Bottom == null && !this.Borders.SplitTextFile)
			{
				if (this.Row != null)
				{
					if (this.Row.Table != null)
					{
						pen = this.Row.Table.Border;
					}
				}
			}
			return pen;
		}
		/// <summary>
		/// Same resolution order, with AttachDatabase as the blocking flag.
		/// </summary>
		internal PdfPen GetCurrentCellLeftBorder()
		{
			PdfPen pen = null;
			if (this.Borders != null && this.Borders.Left != null)
			{
				pen = this.Borders.Left;
			}
			else if (this.Borders == null && !_bordersSet || this.Borders != null && this.Borders.Left == null && !this.Borders.AttachDatabase)
			{
				if (this.Row != null)
				{
					if (this.Row.Table != null)
					{
						pen = this.Row.Table.Border;
					}
				}
			}
			return pen;
		}

		/// <summary>
		/// Falls back from the cell to the row, then to the column at columnIndex. A detached cell
		/// considers only its own brush. The column lookup needs Row.Table to be set and
		/// columnIndex to be within Columns.
		/// </summary>
		internal PdfBrush GetCurrentBackground(int columnIndex)
		{
			PdfBrush background = this.Background;
			if (background == null)
			{
				if (this.Row != null)
				{
					background = this.Row.Background;
					if (background == null)
					{
						background = this.Row.Table.Columns[columnIndex].Background;
					}
				}
			}
			return background;
		}

		/// <summary>
		/// An explicit cell value wins, then the column's alignment. Near is used when the cell is
		/// not in a table.
		/// </summary>
		internal PdfGraphicAlign GetHorizontalAlign(int columnIndex)
		{
			PdfGraphicAlign alignment = PdfGraphicAlign.Near;
			if (this._horizontalAlignSet)
			{
				alignment = this._horizontalAlign;
			}
			else if (this.Row != null && this.Row.Table != null)
			{
				alignment = this.Row.Table.Columns[columnIndex].HorizontalAlign;
			}

			return alignment;
		}
		/// <summary>
		/// Same precedence as GetHorizontalAlign, using the vertical flag and the column's
		/// VerticalAlign.
		/// </summary>
		internal PdfGraphicAlign GetVerticalAlign(int columnIndex)
		{
			PdfGraphicAlign alignment = PdfGraphicAlign.Near;
			if (this._verticalAlignSet)
			{
				alignment = this._verticalAlign;
			}
			else if (this.Row != null && this.Row.Table != null)
			{
				alignment = this.Row.Table.Columns[columnIndex].VerticalAlign;
			}

			return alignment;
		}

		/// <summary>
		/// The parameter structureElement is the parent, and this.structureElement is the cell's
		/// own element. The cell element is created from the container if none was set, given
		/// attributes, then appended to the parent.
		/// </summary>
		internal virtual void BuildLogicalStructure(PdfStructureElement structureElement, PdfStructureElement container, string title)
		{
			if (this.structureElement == null)
			{
				this.structureElement = container;
			}

            PdfCosDictionary attributes = null;
			// A header title produces an attribute dictionary with an owner entry and a
			// one-element string array holding the title.
			if(title != null)
			{
				attributes = new PdfCosDictionary();
				attributes[FunctionResolver.OpenNode(12787)] = new PdfCosName(FunctionResolver.OpenNode(139203));
				attributes[FunctionResolver.OpenNode(139216)] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(title) });
			}

			// Spans are written only when greater than 1, because 1 is the default. The owner
			// entry is added if the title did not already create the dictionary.
			if(this.ColSpan > 1 || this.RowSpan > 1)
			{
				if(attributes == null)
				{
					attributes = new PdfCosDictionary();
					attributes[FunctionResolver.OpenNode(12787)] = new PdfCosName(FunctionResolver.OpenNode(139203));
				}

				if (this.ColSpan > 1)
				{
					attributes[FunctionResolver.OpenNode(139233)] = new PdfCosNumber(this.ColSpan);
				}
				if (this.RowSpan > 1)
				{
					attributes[FunctionResolver.OpenNode(139250)] = new PdfCosNumber(this.RowSpan);
				}
			}

			if(attributes != null)
			{
				// Replaces any existing attribute collection on the element with one holding just
				// this dictionary.
				this.structureElement.Attributes = new PdfStructureElementAttributeCollection();
				PdfStructureElementAttribute attribute = new PdfStructureElementAttribute(attributes);
				this.structureElement.Attributes.Add(attribute);
			}


			structureElement.AppendChild(this.structureElement);
		}
	}
}
