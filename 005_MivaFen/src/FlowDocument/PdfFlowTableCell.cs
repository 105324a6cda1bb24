/*
 * An abstract table cell that holds layout settings (spans, inner margins, alignment, borders,
 * background) and works out the values actually used by falling back to its row, its column and
 * its table. Subclasses override the virtual hooks for measuring height (EnableForm), splitting
 * across a height limit (ProcessNetwork), copying (DetachActivator, AttachIcon) and drawing
 * (EditActivity). The base class supplies the background fill (ConnectStub) and the border
 * stroking (CheckToolbar). Alignments and borders each record whether they were set explicitly, so
 * a value that was never set inherits. When a structure element exists, fills and borders are
 * wrapped as artifact marked content. DeleteEmulator hangs the element under a parent and adds
 * table attributes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
	public abstract class PdfFlowTableCell
	{
		/// <summary>
		/// Width at which cellHeight was last measured. The starting value of -1 matches no real
		/// width, so a subclass that compares against it always measures on its first call.
		/// </summary>
		protected double widthForCellHeight;
		protected double cellHeight;
		private PdfFlowTableRow row;
		private PdfBrush background;
		private PdfFlowContentMargins innerMargins;
		private uint rowSpan;
		private uint colSpan;
		private PdfGraphicAlign horizontalAlign;
		private PdfGraphicAlign verticalAlign;
		/// <summary>
		/// These two flags tell FindLine and JoinQueue whether to use the cell's own alignment or
		/// the column's.
		/// </summary>
		private bool horizontalAlignSet;
		private bool verticalAlignSet;
		private PdfFlowContentBorders borders;
		protected PdfStructureElement structureElement;
		private object tag;
		/// <summary>
		/// Separates "Borders assigned null" from "Borders never assigned". Only the second lets
		/// the table border apply to every side.
		/// </summary>
		private bool bordersSet;
		private bool isPlaceholder;
		public PdfFlowTableCell()
		{
			background = null;
			innerMargins = new PdfFlowContentMargins();
			horizontalAlign = PdfGraphicAlign.Near;
			verticalAlign = PdfGraphicAlign.Near;
			widthForCellHeight = -1.0;
			cellHeight = 0.0;
			rowSpan = 1U;
			colSpan = 1U;
			isPlaceholder = false;
		}
		/// <summary>
		/// False only for such placeholder cells.
		/// </summary>
		internal virtual bool ReplaceStub
		{
			get
			{
				return !isPlaceholder;
			}
		}
		public PdfFlowTableRow Row
		{
			get
			{
				return row;
			}
			internal set
			{
				row = value;
			}
		}
		public PdfBrush Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
			}
		}
		public PdfFlowContentMargins InnerMargins
		{
			get
			{
				return innerMargins;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(138536));
				}
				innerMargins = value;
			}
		}
		public uint RowSpan
		{
			get
			{
				return rowSpan;
			}
			set
			{
				// Spans count whole rows or columns, so 0 is rejected. The uint type already rules
				// out negatives.
				if (value < 1U)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139081));
				}
				rowSpan = value;
			}
		}
		public uint ColSpan
		{
			get
			{
				return colSpan;
			}
			set
			{
				if (value < 1U)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139142));
				}
				colSpan = value;
			}
		}
		public PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return horizontalAlign;
			}
			set
			{
				horizontalAlign = value;
				horizontalAlignSet = true;
			}
		}
		public PdfGraphicAlign VerticalAlign
		{
			get
			{
				return verticalAlign;
			}
			set
			{
				verticalAlign = value;
				verticalAlignSet = true;
			}
		}
		/// <summary>
		/// Exposes the explicit-set flag of HorizontalAlign. A copy can carry it over, and clearing
		/// it makes FindLine use the column value again.
		/// </summary>
		internal bool JoinProject
		{
			get
			{
				return horizontalAlignSet;
			}
			set
			{
				horizontalAlignSet = value;
			}
		}
		internal bool SelectVector
		{
			get
			{
				return verticalAlignSet;
			}
			set
			{
				verticalAlignSet = value;
			}
		}
		/// <summary>
		/// Setting this to null still marks borders as set. The Deploy* resolvers then return null
		/// for every side instead of the table border.
		/// </summary>
		public PdfFlowContentBorders Borders
		{
			get
			{
				return borders;
			}
			set
			{
				borders = value;
				bordersSet = true;
			}
		}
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
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		internal bool GenerateAspect
		{
			get
			{
				return bordersSet;
			}
			set
			{
				bordersSet = value;
			}
		}
		internal bool BatchBuildImage
		{
			get
			{
				return isPlaceholder;
			}
			set
			{
				isPlaceholder = value;
			}
		}
		/// <summary>
		/// Both copy hooks return null here. In the composite subclass, DetachActivator returns a
		/// full copy and AttachIcon returns a copy with no content.
		/// </summary>
		internal virtual PdfFlowTableCell DetachActivator()
		{
			return null;
		}
		internal virtual PdfFlowTableCell AttachIcon()
		{
			return null;
		}
		/// <summary>
		/// The base returns the stored height whatever the width.
		/// </summary>
		internal virtual double EnableForm(double width)
		{
			return cellHeight;
		}
		/// <summary>
		/// Overrides return a two-element array: the part that fits in availableHeight, then the
		/// rest.
		/// </summary>
		internal virtual PdfFlowTableCell[] ProcessNetwork(double width, double availableHeight)
		{
			return null;
		}
		internal virtual void EditActivity(PdfGraphics graphics, int columnIndex, double x, double y, double width, double height, bool clip)
		{
		}
		/// <summary>
		/// Fills the whole cell rectangle with the brush chosen by FreeToolbar. Nothing is drawn
		/// when no brush resolves.
		/// </summary>
		internal void ConnectStub(PdfGraphics graphics, int columnIndex, double x, double y, double width, double height)
		{
			PdfBrush pdfBrush = FreeToolbar(columnIndex);
			if (pdfBrush != null)
			{
				if (structureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}
				graphics.DrawRectangle(pdfBrush, x, y, width, height);
				if (structureElement != null)
				{
					graphics.EndMarkedContent();
				}
			}
		}
		internal void CheckToolbar(PdfGraphics graphics, double x, double y, double width, double height)
		{
			PdfPen topPen = DeployEmulator();
			PdfPen rightPen = DisconnectSolution();
			PdfPen bottomPen = Deploy();
			PdfPen leftPen = IncreaseProcess();
			CheckToolbar(graphics, topPen, rightPen, bottomPen, leftPen, x, y, width, height);
		}
		internal void CheckToolbar(PdfGraphics graphics, PdfPen topPen, PdfPen rightPen, PdfPen bottomPen, PdfPen leftPen, double x, double y, double width, double height)
		{
			// When all four sides resolve to the same pen, one rectangle is stroked instead of
			// four lines.
			if (topPen != null && topPen == rightPen && rightPen == bottomPen && bottomPen == leftPen && leftPen == topPen)
			{
				if (structureElement != null)
				{
					graphics.BeginArtifactMarkedContent();
				}
				graphics.DrawRectangle(topPen, x, y, width, height);
				if (structureElement != null)
				{
					graphics.EndMarkedContent();
				}
				return;
			}
			// Marked content is opened only if at least one side will actually be drawn.
			bool flag = topPen != null || bottomPen != null || rightPen != null || leftPen != null;
			if (structureElement != null && flag)
			{
				graphics.BeginArtifactMarkedContent();
			}
			double topHalf = 0.0;
			if (topPen != null)
			{
				graphics.DrawLine(topPen, x, y, x + width, y);
				// Half the top pen width is kept so the side lines can reach over the horizontal
				// strokes and fill the corners. Example: a top pen of width 2 makes the right line
				// start at y - 1.
				topHalf = topPen.Width / 2.0;
			}
			double bottomHalf = 0.0;
			if (bottomPen != null)
			{
				// The bottom is drawn right to left and the left side bottom to top, so the four
				// lines run around the rectangle in one direction.
				graphics.DrawLine(bottomPen, x + width, y + height, x, y + height);
				bottomHalf = bottomPen.Width / 2.0;
			}
			if (rightPen != null)
			{
				double rightTopExtent = topHalf;
				double rightBottomExtent = bottomHalf;
				// Round and square caps already extend past the line's end point, so the extra
				// reach is dropped.
				if (rightPen.LineCap != PdfLineCap.Butt)
				{
					rightTopExtent = 0.0;
					rightBottomExtent = 0.0;
				}
				graphics.DrawLine(rightPen, x + width, y - rightTopExtent, x + width, y + height + rightBottomExtent);
			}
			if (leftPen != null)
			{
				double leftTopExtent = topHalf;
				double leftBottomExtent = bottomHalf;
				if (leftPen.LineCap != PdfLineCap.Butt)
				{
					leftTopExtent = 0.0;
					leftBottomExtent = 0.0;
				}
				graphics.DrawLine(leftPen, x, y + height + leftBottomExtent, x, y - leftTopExtent);
			}
			if (structureElement != null && flag)
			{
				graphics.EndMarkedContent();
			}
		}
		/// <summary>
		/// Returns what the owning table's ReplaceContext gives for this cell. Row must be set,
		/// because it is dereferenced without a check.
		/// </summary>
		internal int ExtractDockingPane()
		{
			return row.Table.ReplaceContext(this);
		}
		/// <summary>
		/// Top pen, chosen in order: an explicit Borders.Top wins. Otherwise the table border
		/// applies if borders were never set, or if Borders exists with no top pen and its
		/// BatchBuildTreeNode is false. Otherwise the result is null. The table fallback also needs
		/// both a row and a table.
		/// </summary>
		internal PdfPen DeployEmulator()
		{
			PdfPen result = null;
			if (borders != null && borders.Top != null)
			{
				result = borders.Top;
			}
			else if (((borders == null && !bordersSet) || (borders != null && borders.Top == null && !borders.BatchBuildTreeNode)) && row != null && row.Table != null)
			{
				result = row.Table.Border;
			}
			return result;
		}
		/// <summary>
		/// Same resolution as DeployEmulator for the right side, with UpdateOptions as the blocking
		/// flag.
		/// </summary>
		internal PdfPen DisconnectSolution()
		{
			PdfPen result = null;
			if (borders != null && borders.Right != null)
			{
				result = borders.Right;
			}
			else if (((borders == null && !bordersSet) || (borders != null && borders.Right == null && !borders.UpdateOptions)) && row != null && row.Table != null)
			{
				result = row.Table.Border;
			}
			return result;
		}
		/// <summary>
		/// Same resolution for the bottom side, with DisableDrive as the blocking flag.
		/// </summary>
		internal PdfPen Deploy()
		{
			PdfPen result = null;
			if (borders != null && borders.Bottom != null)
			{
				result = borders.Bottom;
			}
			else if (((borders == null && !bordersSet) || (borders != null && borders.Bottom == null && !borders.DisableDrive)) && row != null && row.Table != null)
			{
				result = row.Table.Border;
			}
			return result;
		}
		/// <summary>
		/// Same resolution for the left side, with DisconnectPartition as the blocking flag.
		/// </summary>
		internal PdfPen IncreaseProcess()
		{
			PdfPen result = null;
			if (borders != null && borders.Left != null)
			{
				result = borders.Left;
			}
			else if (((borders == null && !bordersSet) || (borders != null && borders.Left == null && !borders.DisconnectPartition)) && row != null && row.Table != null)
			{
				result = row.Table.Border;
			}
			return result;
		}
		/// <summary>
		/// Brush chosen in order: the cell's own, then the row's, then the background of the column
		/// at columnIndex. Without a row only the cell's brush is returned.
		/// </summary>
		internal PdfBrush FreeToolbar(int columnIndex)
		{
			PdfBrush pdfBrush = background;
			if (pdfBrush == null && row != null)
			{
				pdfBrush = row.Background;
				if (pdfBrush == null)
				{
					pdfBrush = row.Table.Columns[columnIndex].Background;
				}
			}
			return pdfBrush;
		}
		/// <summary>
		/// Uses the explicit cell alignment, else the column's, else Near when the cell has no row
		/// or table.
		/// </summary>
		internal PdfGraphicAlign FindLine(int columnIndex)
		{
			PdfGraphicAlign pdfGraphicAlign = PdfGraphicAlign.Near;
			if (horizontalAlignSet)
			{
				pdfGraphicAlign = horizontalAlign;
			}
			else if (row != null && row.Table != null)
			{
				pdfGraphicAlign = row.Table.Columns[columnIndex].HorizontalAlign;
			}
			return pdfGraphicAlign;
		}
		/// <summary>
		/// Vertical counterpart of FindLine, resolved in the same order.
		/// </summary>
		internal PdfGraphicAlign JoinQueue(int columnIndex)
		{
			PdfGraphicAlign pdfGraphicAlign = PdfGraphicAlign.Near;
			if (verticalAlignSet)
			{
				pdfGraphicAlign = verticalAlign;
			}
			else if (row != null && row.Table != null)
			{
				pdfGraphicAlign = row.Table.Columns[columnIndex].VerticalAlign;
			}
			return pdfGraphicAlign;
		}
		/// <summary>
		/// A cell without its own structure element adopts defaultElement and keeps it afterwards.
		/// An attribute dictionary is built only when headerId is given or a span exceeds 1. Its
		/// leading entry is written in either branch, so it exists once. Example: colSpan 2 and
		/// rowSpan 1 with no header gives that leading entry plus one span number.
		/// </summary>
		internal virtual void DeleteEmulator(PdfStructureElement parentElement, PdfStructureElement defaultElement, string headerId)
		{
			if (structureElement == null)
			{
				structureElement = defaultElement;
			}
			PdfCosDictionary pdfCosDictionary = null;
			if (headerId != null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[SelectionResolver.NavigateProcess(12787)] = new PdfCosName(SelectionResolver.NavigateProcess(139203));
				pdfCosDictionary[SelectionResolver.NavigateProcess(139216)] = new PdfCosArray(new PdfCosObject[]
				{
					new PdfCosString(headerId)
				});
			}
			if (colSpan > 1U || rowSpan > 1U)
			{
				if (pdfCosDictionary == null)
				{
					pdfCosDictionary = new PdfCosDictionary();
					pdfCosDictionary[SelectionResolver.NavigateProcess(12787)] = new PdfCosName(SelectionResolver.NavigateProcess(139203));
				}
				if (colSpan > 1U)
				{
					pdfCosDictionary[SelectionResolver.NavigateProcess(139233)] = new PdfCosNumber((double)colSpan);
				}
				if (rowSpan > 1U)
				{
					pdfCosDictionary[SelectionResolver.NavigateProcess(139250)] = new PdfCosNumber((double)rowSpan);
				}
			}
			if (pdfCosDictionary != null)
			{
				// A new collection is assigned, so attributes the element already held are
				// replaced by this single one.
				structureElement.Attributes = new PdfStructureElementAttributeCollection();
				PdfStructureElementAttribute item = new PdfStructureElementAttribute(pdfCosDictionary);
				structureElement.Attributes.Add(item);
			}
			// The element is appended to the parent even when no attributes were added.
			parentElement.AppendChild(structureElement);
		}
	}
}
