/*
 * Lays out and draws a table cell whose content is a form XObject scaled to fit the cell.
 * GetCellHeight calls ComputeDrawSize to work out the drawn size from the cell width, the inner
 * margins and the left and right border half widths, caching both results per width, then adds the
 * top and bottom margins and border halves to get the height. SplitCell compares that height with
 * the space left to decide which of two copies keeps the drawing at a page break. DrawCell places
 * the drawing by alignment and, when the cell carries a structure element, tags it as a figure
 * with a bounding box.
 */
namespace MivaFen.FlowDocument
{
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.LogicalStructure;
	using System;

	public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
	{
		/// <summary>
		/// When null, DrawCell paints only the background and borders. ComputeDrawSize then leaves
		/// the draw size as it was unless both requested dimensions are set.
		/// </summary>
		private PdfFormXObject content;
		/// <summary>
		/// Requested width and height, where zero means not set. When only one is set,
		/// ComputeDrawSize derives the other from the content's aspect ratio.
		/// </summary>
		private double formXObjectWidth;
		private double formXObjectHeight;
		/// <summary>
		/// Filled in only by ComputeDrawSize through GetCellHeight, and read by DrawCell without
		/// recomputing, so the height must be requested for the layout width before the cell is
		/// drawn.
		/// </summary>
		private PdfSize drawSize;
		/// <summary>
		/// Width the draw size was last computed for; it starts at 0, so a first call with a width
		/// of 0 computes nothing and leaves the draw size empty.
		/// </summary>
		private double lastLayoutWidth;

		public PdfFlowTableFormXObjectCell() : this((PdfFormXObject)null) { }
		public PdfFlowTableFormXObjectCell(PdfFormXObject content)
		{
			this.content = content;
			this.drawSize = new PdfSize();
		}

		/// <summary>
		/// Copy used by Clone and SplitCell. The draw size is reset here rather than copied, and
		/// the alignments are copied while their UseCustom flags are cleared.
		/// </summary>
		public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
		{
			this.content = source.content;
			this.formXObjectWidth = source.formXObjectWidth;
			this.formXObjectHeight = source.formXObjectHeight;

			this.Background = source.Background;
			this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

			// Borders and UseCustomBorders are copied only together; a source without borders leaves
			// both at their defaults.
			if(source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders(source.Borders);
				this.UseCustomBorders = source.UseCustomBorders;
			}
			
			this.HorizontalAlign = source.HorizontalAlign;
			this.UseCustomHorizontalAlign = false;
			this.VerticalAlign = source.VerticalAlign;
			this.UseCustomVerticalAlign = false;

			this.drawSize = new PdfSize();
			
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;
		}
		internal override bool HasContent
		{
			get
			{
				return false;
			}
		}

		public PdfFormXObject Content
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

		public double FormXObjectWidth
		{
			get
			{
				return this.formXObjectWidth;
			}
			set
			{
				if(value < 0.0)
				{
					throw new ArgumentOutOfRangeException("FormXObjectWidth");
				}
				this.formXObjectWidth = value;
			}
		}

		public double FormXObjectHeight
		{
			get
			{
				return this.formXObjectHeight;
			}
			set
			{
				if(value < 0.0)
				{
					throw new ArgumentOutOfRangeException("FormXObjectHeight");
				}
				this.formXObjectHeight = value;
			}
		}

		/// <summary>
		/// Recomputes only when the width changes. The available width is the cell width minus both
		/// inner margins and both border half widths; for example, 200 - 5 - 5 - 1 - 1 = 188.
		/// </summary>
		private void ComputeDrawSize(double cellWidth, double startBorderHalfWidth, double endBorderHalfWidth)
		{
			if(cellWidth != this.lastLayoutWidth)
			{
				this.lastLayoutWidth = cellWidth;

				double maxWidth = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - startBorderHalfWidth - endBorderHalfWidth;

				// With both sizes set, the width is clamped but the height stays as given, so a
				// request of 300 x 50 in 188 becomes 188 x 50 and the aspect ratio is not kept.
				if(this.formXObjectWidth > 0.0 && this.formXObjectHeight > 0.0)
				{
					this.drawSize = new PdfSize(this.formXObjectWidth > maxWidth ? maxWidth : this.formXObjectWidth, this.formXObjectHeight);
				}
				else if(this.content != null)
				{
					// Content 400 wide and 200 high gives a ratio of 2, which is used below to
					// derive the missing dimension.
					double ratio = this.content.Width / this.content.Height;

					// Only the width is set: it is clamped first and the height follows the ratio,
					// so 100 gives 100 x 50.
					if(this.formXObjectWidth > 0.0)
					{
						this.drawSize = new PdfSize(this.formXObjectWidth > maxWidth ? maxWidth : this.formXObjectWidth, 0.0);
						this.drawSize.Height = this.drawSize.Width / ratio;
					}
					else if(this.formXObjectHeight > 0.0)
					{
						// Only the height is set: the width follows the ratio, and if it
						// overflows, both shrink, so 150 gives 300 x 150, then 188 x 94.
						this.drawSize = new PdfSize(this.formXObjectHeight * ratio, this.formXObjectHeight);

						if(this.drawSize.Width > maxWidth)
						{
							this.drawSize.Width = maxWidth;
							this.drawSize.Height = this.drawSize.Width / ratio;
						}
					}
					else
					{
						// Neither is set: the drawing fills the available width, giving 188 x 94
						// in the running example.
						this.drawSize = new PdfSize(maxWidth, maxWidth / ratio);
					}
				}
			}
		}

		internal override PdfFlowTableCell Clone()
		{
			return new PdfFlowTableFormXObjectCell(this);
		}
		
		/// <summary>
		/// Keeps the layout, borders and alignment of Clone but drops the drawing.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			var newCell = this.Clone() as PdfFlowTableFormXObjectCell;
			newCell.content = null;
			return newCell;
		}
		
		/// <summary>
		/// The result is cached by table width in the base fields, so a repeated call for the same
		/// width skips the border and size work.
		/// </summary>
		internal override double GetCellHeight(double tableWidth)
		{
			if(this.widthForCellHeight != tableWidth)
			{
				this.widthForCellHeight = tableWidth;
				this.cellHeight = 0;

				// Variable names are swapped against the Resolve calls (ResolveTopBorder feeds
				// borderBottom). Only the half widths matter: the top and bottom halves go into
				// the height, and the left and right halves into the available width.
				PdfPen borderBottom = this.ResolveTopBorder();
				double borderBottomHalfWidth = borderBottom != null ? borderBottom.Width / 2 : 0;

				PdfPen borderLeft = this.ResolveRightBorder();
				double borderLeftHalfWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

				PdfPen borderTop = this.ResolveBottomBorder();
				double borderTopHalfWidth = borderTop != null ? borderTop.Width / 2 : 0;

				PdfPen borderRight = this.ResolveLeftBorder();
				double borderRightHalfWidth = borderRight != null ? borderRight.Width / 2 : 0;

				this.ComputeDrawSize(tableWidth, borderRightHalfWidth, borderLeftHalfWidth);

				// A draw height of 94, margins of 5 and 5 and border halves of 1 and 1 give a cell
				// height of 106.
				this.cellHeight = this.drawSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + borderBottomHalfWidth + borderTopHalfWidth;
			}
			
			return this.cellHeight;
		}
		
		/// <summary>
		/// Splits the cell at a page break into two cells; the drawing is never cut, so exactly one
		/// half keeps the content and the other half is an empty placeholder marked with
		/// IsPlaceholder.
		/// </summary>
		internal override PdfFlowTableCell[] SplitCell(double tableWidth, double availableHeight)
		{
			PdfFlowTableFormXObjectCell lowerTableCell = null;
			PdfFlowTableFormXObjectCell upperTableCell = this;

			// If the full height is strictly less than availableHeight, the first returned cell
			// keeps the drawing; otherwise the second one does.
			double cellHeight = this.GetCellHeight(tableWidth);

			if(cellHeight < availableHeight)
			{
				lowerTableCell = new PdfFlowTableFormXObjectCell(this);
				// Margins at the split edge are zeroed so the two halves do not double the gap
				// there: the first cell loses its bottom margin and the second its top margin.
				lowerTableCell.InnerMargins.Bottom = 0;
				lowerTableCell.ColSpan = this.ColSpan;
				lowerTableCell.RowSpan = this.RowSpan;

				upperTableCell = new PdfFlowTableFormXObjectCell(this);
				upperTableCell.content = null;
				upperTableCell.InnerMargins.Top = 0;
				upperTableCell.ColSpan = this.ColSpan;
				upperTableCell.RowSpan = this.RowSpan;
				upperTableCell.IsPlaceholder = true;
			}
			else
			{
				lowerTableCell = new PdfFlowTableFormXObjectCell(this);
				upperTableCell = new PdfFlowTableFormXObjectCell(this);

				lowerTableCell.content = null;
				lowerTableCell.InnerMargins.Bottom = 0;
				lowerTableCell.ColSpan = this.ColSpan;
				lowerTableCell.RowSpan = this.RowSpan;
				lowerTableCell.IsPlaceholder = true;

				upperTableCell.InnerMargins.Top = 0;
				upperTableCell.ColSpan = this.ColSpan;
				upperTableCell.RowSpan = this.RowSpan;
			}
			
			if(lowerTableCell != null)
			{
				// Both halves carry the original structure element, so their tagging attaches to
				// the same parent.
				lowerTableCell.StructureElement = this.structureElement;
			}
			
			if(upperTableCell != null)
			{
				upperTableCell.StructureElement = this.structureElement;
			}
			
			return new PdfFlowTableCell[] { lowerTableCell, upperTableCell };
		}
		
		/// <summary>
		/// Background and borders are painted first so the drawing lies on top of them, inside the
		/// box given by x, y, width and height.
		/// </summary>
		internal override void DrawCell(PdfGraphics graphics, int index, double x, double y, double width, double height)
		{
			this.DrawCellBackground(graphics, index, x, y, width, height);
			
			PdfPen borderBottom = this.ResolveTopBorder();
			double borderBottomHalfWidth = borderBottom != null ? borderBottom.Width / 2 : 0;
			
			PdfPen borderLeft = this.ResolveRightBorder();
			double borderLeftHalfWidth = borderLeft != null ? borderLeft.Width / 2 : 0;
			
			PdfPen borderTop = this.ResolveBottomBorder();
			double borderTopHalfWidth = borderTop != null ? borderTop.Width / 2 : 0;
			
			PdfPen borderRight = this.ResolveLeftBorder();
			double borderRightHalfWidth = borderRight != null ? borderRight.Width / 2 : 0;
			
			this.DrawCellBorders(graphics, borderBottom, borderLeft, borderTop, borderRight, x, y, width, height);
			
			if(this.content != null)
			{
				double resBoxX = x;
				double resBoxY = y;
				
				PdfGraphicAlign hAlign = this.GetHorizontalAlign(index);
				
				switch(hAlign)
				{
				case PdfGraphicAlign.Center:
					// Center uses the whole cell width and ignores margins and borders. Far aligns
					// to the right edge less the right margin and right border half, and the
					// default aligns after the left border half and left margin.
					resBoxX = x + (width / 2) - (this.drawSize.Width / 2);
					break;
				case PdfGraphicAlign.Far:
					resBoxX = x + width - this.InnerMargins.Right - borderLeftHalfWidth - this.drawSize.Width;
					break;
				default:
					resBoxX = x + borderRightHalfWidth + this.InnerMargins.Left;
					break;
				}
				
				PdfGraphicAlign vAlign = this.GetVerticalAlign(index);
				
				switch(vAlign)
				{
				case PdfGraphicAlign.Center:
					// Vertical placement follows the same pattern: Center uses the full height,
					// Far sits above the bottom margin and border half, and the default sits below
					// the top border half and margin.
					resBoxY = y + (height / 2) - (this.drawSize.Height / 2);
					break;
				case PdfGraphicAlign.Far:
					resBoxY = y + height - this.InnerMargins.Bottom - borderTopHalfWidth - this.drawSize.Height;
					break;
				default:
					resBoxY = y + borderBottomHalfWidth + this.InnerMargins.Top;
					break;
				}
				
				PdfStructureElement structureElement = null;
				
				// Tagging happens only when the cell has a structure element. The content's own
				// element is reused if it has one; otherwise a Figure element is created and begun
				// before drawing, so the drawing falls inside it.
				if(this.structureElement != null)
				{
					if(this.content.StructureElement != null)
					{
						structureElement = this.content.StructureElement;
					}
					else
					{
						structureElement = new PdfStructureElement("Figure");
						structureElement.ActualText = "Form XObject";
						structureElement.AlternateDescription = "Form XObject";
						graphics.BeginStructureElement(structureElement);
					}
					
					this.structureElement.AppendChild(structureElement);
				}
								
				graphics.DrawFormXObject(this.content, resBoxX, resBoxY, this.drawSize.Width, this.drawSize.Height);
				
				if(structureElement != null)
				{
					// The BBox attribute is added only when the graphics belong to a page, using
					// the drawing's visual rectangle converted to a standard one.
					var page = graphics.Container as PdfPage;
					
					if(page != null)
					{
						var visRect = new PdfVisualRectangle(resBoxX, resBoxY, this.drawSize.Width, this.drawSize.Height);
						var bbox = page.ConvertVisualRectangleToStandardRectangle(visRect);
						
						var structureElementAttribute = new PdfStructureElementAttribute();
						structureElementAttribute.CosDictionary[PdfNames.BBox] = bbox.Array;
						
						if(structureElement.Attributes == null)
						{
							structureElement.Attributes = new PdfStructureElementAttributeCollection();
						}
						
						structureElement.Attributes.Add(structureElementAttribute);
					}
					
					// Ends only an element this method began; a reused content element was not
					// begun here.
					if(this.content.StructureElement == null)
					{
						graphics.EndStructureElement();
					}
				}
			}
		}
	}
}
