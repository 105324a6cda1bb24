/*
 * Lays out and draws a table cell holding an image scaled to fit the cell. GetCellHeight has
 * ComputeDrawSize derive the image's drawn size from the cell width, margins and side border half
 * widths, caching per width, and adds the vertical margins and border halves. SplitCell uses that
 * height to decide which of two copies carries the image at a page break. DrawCell aligns the
 * image inside the cell and, when the cell is tagged, records it as a figure with a bounding box.
 */
namespace MivaFen.FlowDocument
{
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.LogicalStructure;
	using System;

	public class PdfFlowTableImageCell : PdfFlowTableCell
	{
		/// <summary>
		/// When null, only the background and borders are drawn, and ComputeDrawSize changes the
		/// draw size only if both requested dimensions are set.
		/// </summary>
		private PdfImage content;
		/// <summary>
		/// Zero means not set; a single set dimension is completed from the image's pixel aspect
		/// ratio.
		/// </summary>
		private double imageWidth;
		private double imageHeight;
		/// <summary>
		/// Written only by ComputeDrawSize, which runs from GetCellHeight; DrawCell uses it as it
		/// stands.
		/// </summary>
		private PdfSize drawSize;
		/// <summary>
		/// Starts at 0, so a width of 0 never triggers a computation.
		/// </summary>
		private double lastLayoutWidth;

		public PdfFlowTableImageCell() : this((PdfImage)null) { }
		public PdfFlowTableImageCell(PdfImage content)
		{
			this.content = content;
			this.drawSize = new PdfSize();
		}

		/// <summary>
		/// Unlike the form XObject cell, this copy keeps the source's draw size. The alignments are
		/// copied with their UseCustom flags cleared.
		/// </summary>
		public PdfFlowTableImageCell(PdfFlowTableImageCell source)
		{
			this.content = source.content;
			this.imageWidth = source.ImageWidth;
			this.imageHeight = source.imageHeight;

			this.Background = source.Background;
			this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

			if(source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders(source.Borders);
				this.UseCustomBorders = source.UseCustomBorders;
			}
			
			this.HorizontalAlign = source.HorizontalAlign;
			this.UseCustomHorizontalAlign = false;
			this.VerticalAlign = source.VerticalAlign;
			this.UseCustomVerticalAlign = false;

			this.drawSize = new PdfSize(source.drawSize.Width, source.drawSize.Height);
			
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

		public PdfImage Content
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

		public double ImageWidth
		{
			get
			{
				return this.imageWidth;
			}
			set
			{
				if(value < 0.0)
				{
					throw new ArgumentOutOfRangeException("ImageWidth");
				}

				this.imageWidth = value;
			}
		}

		public double ImageHeight
		{
			get
			{
				return this.imageHeight;
			}
			set
			{
				if(value < 0.0)
				{
					throw new ArgumentOutOfRangeException("ImageHeight");
				}

				this.imageHeight = value;
			}
		}

		/// <summary>
		/// Runs only when the width differs from the last one. With a width of 200, margins of 5
		/// and border halves of 1, the available width is 188.
		/// </summary>
		private void ComputeDrawSize(double cellWidth, double startBorderHalfWidth, double endBorderHalfWidth)
		{
			if(cellWidth != this.lastLayoutWidth)
			{
				this.lastLayoutWidth = cellWidth;

				double maxWidth = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - startBorderHalfWidth - endBorderHalfWidth;

				// Both set: only the width is clamped, so 300 x 50 becomes 188 x 50 and the
				// proportions change.
				if(this.imageWidth > 0.0 && this.imageHeight > 0.0)
				{
					this.drawSize = new PdfSize(this.imageWidth > maxWidth ? maxWidth : this.imageWidth, this.imageHeight);
				}
				else if(this.content != null)
				{
					// Width and height are cast to double so the ratio is not an integer division;
					// a 400 x 200 image gives 2.
					double ratio = (double)this.content.Width / (double)this.content.Height;

					// Width only: 100 stays 100 wide and becomes 50 high; a width over 188 is
					// first cut to 188.
					if(this.imageWidth > 0.0)
					{
						this.drawSize = new PdfSize(this.imageWidth > maxWidth ? maxWidth : this.imageWidth, 0.0);
						this.drawSize.Height = this.drawSize.Width / ratio;
					}
					else if(this.imageHeight > 0.0)
					{
						// Height only: 150 gives 300 x 150, which is over 188 and so shrinks to
						// 188 x 94.
						this.drawSize = new PdfSize(this.imageHeight * ratio, this.imageHeight);

						if(this.drawSize.Width > maxWidth)
						{
							this.drawSize.Width = maxWidth;
							this.drawSize.Height = this.drawSize.Width / ratio;
						}
					}
					else
					{
						// Nothing set: the image takes the full available width, here 188 x 94.
						this.drawSize = new PdfSize(maxWidth, maxWidth / ratio);
					}
				}
			}
		}

		internal override PdfFlowTableCell Clone()
		{
			return new PdfFlowTableImageCell(this);
		}
		
		/// <summary>
		/// Same as Clone but without the image.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			var newCell = this.Clone() as PdfFlowTableImageCell;
			newCell.content = null;
			return newCell;
		}
		
		/// <summary>
		/// Cached per table width in the base fields; a new width clears and recomputes the height.
		/// </summary>
		internal override double GetCellHeight(double tableWidth)
		{
			if(this.widthForCellHeight != tableWidth)
			{
				this.widthForCellHeight = tableWidth;
				this.cellHeight = 0;

				// Only the half widths are used: the top and bottom halves add to the height, and
				// the left and right halves reduce the width passed to ComputeDrawSize.
				PdfPen borderBottom = this.ResolveTopBorder();
				double borderBottomHalfWidth = borderBottom != null ? borderBottom.Width / 2 : 0;

				PdfPen borderLeft = this.ResolveRightBorder();
				double borderLeftHalfWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

				PdfPen borderTop = this.ResolveBottomBorder();
				double borderTopHalfWidth = borderTop != null ? borderTop.Width / 2 : 0;

				PdfPen borderRight = this.ResolveLeftBorder();
				double borderRightHalfWidth = borderRight != null ? borderRight.Width / 2 : 0;

				this.ComputeDrawSize(tableWidth, borderRightHalfWidth, borderLeftHalfWidth);

				// For example, 94 + 5 + 5 + 1 + 1 = 106.
				this.cellHeight = this.drawSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + borderBottomHalfWidth + borderTopHalfWidth;
			}
			
			return this.cellHeight;
		}
		
		/// <summary>
		/// At a page break the image stays whole in one half; the other half gets no content and
		/// IsPlaceholder is set.
		/// </summary>
		internal override PdfFlowTableCell[] SplitCell(double tableWidth, double availableHeight)
		{
			PdfFlowTableImageCell lowerTableCell = null;
			PdfFlowTableImageCell upperTableCell = this;

			// Strictly less than availableHeight keeps the image in the first returned cell; equal
			// or greater moves it to the second.
			double cellHeight = this.GetCellHeight(tableWidth);

			if(cellHeight < availableHeight)
			{
				lowerTableCell = new PdfFlowTableImageCell(this);
				// Zeroing the margin at the split edge keeps the gap from being counted twice.
				lowerTableCell.InnerMargins.Bottom = 0;
				lowerTableCell.ColSpan = this.ColSpan;
				lowerTableCell.RowSpan = this.RowSpan;

				upperTableCell = new PdfFlowTableImageCell(this);
				upperTableCell.content = null;
				upperTableCell.InnerMargins.Top = 0;
				upperTableCell.ColSpan = this.ColSpan;
				upperTableCell.RowSpan = this.RowSpan;
				upperTableCell.IsPlaceholder = true;
			}
			else
			{
				lowerTableCell = new PdfFlowTableImageCell(this);
				upperTableCell = new PdfFlowTableImageCell(this);

				lowerTableCell.content = null;
				lowerTableCell.InnerMargins.Bottom = 0;
				lowerTableCell.ColSpan = this.ColSpan;
				lowerTableCell.RowSpan = this.RowSpan;
				lowerTableCell.IsPlaceholder = true;

				upperTableCell.InnerMargins.Top = 0;
				upperTableCell.ColSpan = this.ColSpan;
				upperTableCell.RowSpan = this.RowSpan;
			}
			
			// Both halves keep the same structure element.
			if(lowerTableCell != null)
			{
				lowerTableCell.StructureElement = this.structureElement;
			}
			
			if(upperTableCell != null)
			{
				upperTableCell.StructureElement = this.structureElement;
			}

			return new PdfFlowTableCell[] {lowerTableCell, upperTableCell};
		}
		
		internal override void DrawCell(PdfGraphics graphics, int index, double x, double y, double width, double height)
		{
			// Background and borders come first so the image is painted over them.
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
					// Center measures from the full width without margins. Far stops at the right
					// margin and right border half, and the default starts after the left border
					// half and left margin.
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
					// Vertically, Center uses the full height, Far stops at the bottom margin and
					// border half, and the default starts below the top border half and margin.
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
				
				// Only a tagged cell tags its image. The image's own element is reused if present;
				// otherwise a Figure element is begun before the draw so the image is enclosed.
				if(this.structureElement != null)
				{
					if(this.content.StructureElement != null)
					{
						structureElement = this.content.StructureElement;
					}
					else
					{
						structureElement = new PdfStructureElement("Figure");
						structureElement.ActualText = "Image";
						structureElement.AlternateDescription = "Image";
						graphics.BeginStructureElement(structureElement);
					}
					
					this.structureElement.AppendChild(structureElement);
				}
				
				graphics.DrawImage(this.content, resBoxX, resBoxY, this.drawSize.Width, this.drawSize.Height);
				
				if(structureElement != null)
				{
					// A bounding box is recorded only when drawing on a page, converted to
					// standard page coordinates.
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
					
					// Ends only the Figure element begun above.
					if(this.content.StructureElement == null)
					{
						graphics.EndStructureElement();
					}
				}
			}
		}
	}
}
