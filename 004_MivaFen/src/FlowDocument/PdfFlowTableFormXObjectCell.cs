/*
 * Lays out and draws a single PDF form XObject as a table cell. CalculateHeight takes half of each
 * effective border pen width and passes the left and right halves to CalcCellNaturalSize. That
 * method fixes the drawn content size from the explicit width and height or from the content's
 * aspect ratio. Margins and borders are then added, and each of the two steps caches its result
 * per target width. Split turns the cell into a top and a bottom copy, and exactly one of the two
 * keeps the content. Draw reuses the content size stored by the last height calculation, then
 * aligns, optionally clips, draws and tags the content.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents PDF Flow Table cell that contains PDF Form XObject.
	/// </summary>
	public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
	{
		/// <summary>
		/// Content to draw; may be null, in which case the cell draws only background and borders.
		/// </summary>
		private PdfFormXObject mContent;
		/// <summary>
		/// Requested width and height in points; 0 means not set, and the setters reject negatives.
		/// </summary>
		private double mWidth;
		private double mHeight;
		/// <summary>
		/// Size the content is actually drawn at, filled in by CalcCellNaturalSize and read by
		/// Draw.
		/// </summary>
		private PdfSize mContentSize;
		/// <summary>
		/// Target width used for the current content size; it starts at 0, so a target width of 0
		/// is never recalculated.
		/// </summary>
		private double mContentWidthForCalcSize;

		/// <summary>
		/// Initializes a new PdfFlowTableFormXObjectCell instance.
		/// </summary>
		public PdfFlowTableFormXObjectCell() : this((PdfFormXObject)null)
		{
		}

		/// <summary>
		/// Initializes a new PdfFlowTableFormXObjectCell instance.
		/// </summary>
		/// <param name="content">Cell content.</param>
		public PdfFlowTableFormXObjectCell(PdfFormXObject content)
		{
			mContent = content;
			mContentSize = new PdfSize();
		}

		/// <summary>
		/// Initializes a new PdfFlowTableFormXObjectCell instance.
		/// </summary>
		/// <param name="source">A PdfFlowTableFormXObjectCell instance to copy.</param>
		public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
		{
			// Copies the content, the explicit size, formatting, spans and structure element, and
			// clears BreakAfter and EnableNoBreak. The computed content size and its cached width
			// are not copied, so the copy starts with an empty size.
			mContent = source.mContent;
			mWidth = source.mWidth;
			mHeight = source.mHeight;
			
			this.Background = source.Background;
			// A new margins object is built so that Split can zero one edge on a copy without
			// changing the source cell.
			this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
			if (source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders(source.Borders);
				this.IsClippingEnabled = source.IsClippingEnabled;
			}
			this.HorizontalAlign = source.HorizontalAlign;
			this.BreakAfter = false;
			this.VerticalAlign = source.VerticalAlign;
			this.EnableNoBreak = false;
			mContentSize = new PdfSize();
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;
			structureElement = source.structureElement;
		}

		/// <summary>
		/// Reports non-empty even when the content is null.
		/// </summary>
		internal override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A content of cell.
		/// </summary>
		public PdfFormXObject Content
		{
			get
			{
				return mContent;
			}
			set
			{
				mContent = value;
			}
		}

		/// <summary>
		/// A form XObject width in points.
		/// </summary>
		public double FormXObjectWidth
		{
			get
			{
				return mWidth;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				mWidth = value;
			}
		}

		/// <summary>
		/// A form XObject height in points.
		/// </summary>
		public double FormXObjectHeight
		{
			get
			{
				return mHeight;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				mHeight = value;
			}
		}

		/// <summary>
		/// Both trailing parameters are subtracted from the width, and CalculateHeight passes the
		/// left and right half-border widths into them. Example with target 200, side margins 5 and
		/// 5 and half borders 1 and 1: fitWidth is 188. With content 400x200 (aspect 2): width-only
		/// 100 gives 100x50; height-only 150 gives 300 wide, clamped to 188x94; neither set gives
		/// 188x94. If the content is null and the two sizes are not both set, the previous size
		/// stays.
		/// </summary>
		private void CalcCellNaturalSize(double targetWidth, double textAreaWidth, double totalVerticalMargins)
		{
			if (targetWidth != mContentWidthForCalcSize)
			{
				mContentWidthForCalcSize = targetWidth;

				double fitWidth = targetWidth - this.InnerMargins.Left - this.InnerMargins.Right - totalVerticalMargins - textAreaWidth;;
				// When both sizes are set, only the width is clamped to fit and the height is
				// kept, so the aspect ratio can change: 300x50 in a 188 fit becomes 188x50.
				if (mWidth > 0 && mHeight > 0)
				{
					mContentSize = new PdfSize(mWidth > fitWidth ? fitWidth : mWidth, mHeight);
				}
				else if (mContent != null)
				{
					// The ratio comes from the content's own dimensions and is used to derive
					// whichever side was not given.
					double mAspect = mContent.Width / mContent.Height;
					if (mWidth > 0)
					{
						mContentSize = new PdfSize(mWidth > fitWidth ? fitWidth : mWidth, 0);
						mContentSize.Height = mContentSize.Width / mAspect;
					}
					else if (mHeight > 0)
					{
						mContentSize = new PdfSize(mHeight * mAspect, mHeight);
						if (mContentSize.Width > fitWidth)
						{
							mContentSize.Width = fitWidth;
							mContentSize.Height = mContentSize.Width / mAspect;
						}
					}
					else
					{
						mContentSize = new PdfSize(fitWidth, fitWidth / mAspect);
					}
				}
			}
		}

		internal override PdfFlowTableCell Clone()
		{
			return new PdfFlowTableFormXObjectCell(this);
		}

		/// <summary>
		/// Keeps all formatting and the explicit size but drops the content.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			PdfFlowTableFormXObjectCell emptyCell = Clone() as PdfFlowTableFormXObjectCell;
			emptyCell.mContent = null;
			return emptyCell;
		}

		/// <summary>
		/// Recomputed only when the target width changes. Example: content height 94, top and
		/// bottom margins 5 and 5, and 2-point top and bottom pens (halves of 1) give 94+10+2 =
		/// 106.
		/// </summary>
		internal override double CalculateHeight(double targetCellWidth)
		{
			if (widthForCellHeight != targetCellWidth)
			{
				widthForCellHeight = targetCellWidth;
				cellHeight = 0;

				PdfPen borderTop = GetEffectiveBorderTop();
				double topBorderWidth = borderTop != null ? borderTop.Width / 2 : 0;
				PdfPen borderRight = GetEffectiveBorderRight();
				double rightBorderWidth = borderRight != null ? borderRight.Width / 2 : 0;
				PdfPen borderBottom = GetEffectiveBorderBottom();
				double bottomBorderWidth = borderBottom != null ? borderBottom.Width / 2 : 0;
				PdfPen borderLeft = GetEffectiveBorderLeft();
				double leftBorderWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

				CalcCellNaturalSize(targetCellWidth, leftBorderWidth, rightBorderWidth);

				cellHeight = mContentSize.Height + this.InnerMargins.Top + this.InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;
			}
			return cellHeight;
		}

		/// <summary>
		/// If the full height fits below the row height, the top part keeps the content and the
		/// bottom is an empty continuation. Otherwise the top is an empty continuation and the
		/// content moves to the bottom part. Margins are zeroed on the edge where the two parts
		/// meet, and both parts share this cell's structure element.
		/// </summary>
		internal override PdfFlowTableCell[] Split(double currentRowWidth, double currentRowHeight)
		{
			PdfFlowTableFormXObjectCell topCell = null;
			PdfFlowTableFormXObjectCell bottomCell = this;

			double nextCellHeight = CalculateHeight(currentRowWidth);
			if (nextCellHeight < currentRowHeight)
			{
				topCell = new PdfFlowTableFormXObjectCell(this);
				topCell.InnerMargins.Bottom = 0;
				topCell.ColSpan = this.ColSpan;
				topCell.RowSpan = this.RowSpan;
				bottomCell = new PdfFlowTableFormXObjectCell(this);
				bottomCell.mContent = null;
				bottomCell.InnerMargins.Top = 0;
				bottomCell.ColSpan = this.ColSpan;
				bottomCell.RowSpan = this.RowSpan;
				bottomCell.IsContinuationOfRowsKeepWithNext = true;
			}
			else
			{
				topCell = new PdfFlowTableFormXObjectCell(this);
				topCell.mContent = null;
				topCell.InnerMargins.Bottom = 0;
				topCell.ColSpan = this.ColSpan;
				topCell.RowSpan = this.RowSpan;
				topCell.IsContinuationOfRowsKeepWithNext = true;
				bottomCell = new PdfFlowTableFormXObjectCell(this);
				bottomCell.InnerMargins.Top = 0;
				bottomCell.ColSpan = this.ColSpan;
				bottomCell.RowSpan = this.RowSpan;
			}
			if (topCell != null)
			{
				topCell.StructureElement = structureElement;
			}
			if (bottomCell != null)
			{
				bottomCell.StructureElement = structureElement;
			}
			return new PdfFlowTableCell[] { topCell, bottomCell };
		}

		internal override void Draw(PdfGraphics graphics, int columnIndex, double posX, double posY, double width, double height, bool enableClipping)
		{
			DrawBackground(graphics, columnIndex, posX, posY, width, height);
			PdfPen borderTop = GetEffectiveBorderTop();
			double topBorderWidth = borderTop != null ? borderTop.Width / 2 : 0;
			PdfPen borderRight = GetEffectiveBorderRight();
			double rightBorderWidth = borderRight != null ? borderRight.Width / 2 : 0;
			PdfPen borderBottom = GetEffectiveBorderBottom();
			double bottomBorderWidth = borderBottom != null ? borderBottom.Width / 2 : 0;
			PdfPen borderLeft = GetEffectiveBorderLeft();
			double leftBorderWidth = borderLeft != null ? borderLeft.Width / 2 : 0;

			CalcBorderSizes(graphics, borderTop, borderRight, borderBottom, borderLeft, posX, posY, width, height);

			// Near alignment is the default: the top-left corner inside the margins and half
			// borders.
			double xPos = posX + this.InnerMargins.Left + leftBorderWidth;
			double yPos = posY + this.InnerMargins.Top + topBorderWidth;

			if (mContent != null)
			{
				switch (ResolveColAlign(columnIndex))
				{
					case PdfGraphicAlign.Center:
						// Centering uses the full cell width and height and ignores margins and
						// borders.
						xPos = posX + width / 2 - mContentSize.Width / 2;
						break;
					case PdfGraphicAlign.Far:
						xPos = posX + width - this.InnerMargins.Right - rightBorderWidth - mContentSize.Width;
						break;
					case PdfGraphicAlign.Near:
					default:
						break;
				}
				switch (ResolveRowAlign(columnIndex))
				{
					case PdfGraphicAlign.Center:
						yPos = posY + height / 2 - mContentSize.Height / 2;
						break;
					case PdfGraphicAlign.Far:
						yPos = posY + height - this.InnerMargins.Bottom - bottomBorderWidth - mContentSize.Height;
						break;
					case PdfGraphicAlign.Near:
					default:
						break;
				}

				// Tagging happens only when the cell has a structure element. The content's own
				// element is reused; otherwise a new Figure element is opened in the content
				// stream and later closed. Either way it becomes a child of the cell's element.
				PdfStructureElement contentStructureElement = null;
				if (structureElement != null)
				{
					if (mContent.StructureElement != null)
					{
						contentStructureElement = mContent.StructureElement;
					}
					else
					{
						contentStructureElement = new PdfStructureElement("Figure");
						contentStructureElement.ActualText = "Figure";
						contentStructureElement.AlternateDescription = "Figure";
						graphics.BeginStructureElement(contentStructureElement);
					}
					structureElement.AppendChild(contentStructureElement);
				}

				if (enableClipping)
				{
					graphics.SaveGraphicsState();
					PdfPath clipPath = new PdfPath();
					// The clip box is as wide as the content and as tall as the cell's inner area,
					// so content taller than the row is cut off.
					clipPath.AddRectangle(xPos, yPos, mContentSize.Width, height - this.InnerMargins.Top - this.InnerMargins.Bottom - topBorderWidth - bottomBorderWidth);
					graphics.SetClip(clipPath);
				}
				graphics.DrawFormXObject(mContent, xPos, yPos, mContentSize.Width, mContentSize.Height);
				if (enableClipping)
				{
					graphics.RestoreGraphicsState();
				}

				if (contentStructureElement != null)
				{
					PdfPage page = graphics.DocumentOutline as PdfPage;
					if (page != null)
					{
						// The drawn rectangle is converted to page coordinates and recorded as the
						// element's BBox; this is skipped when the graphics target is not a page.
						PdfStandardRectangle bbox = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(xPos, yPos, mContentSize.Width, mContentSize.Height));
						PdfStructureElementAttribute structureElementAttribute = new PdfStructureElementAttribute();
						structureElementAttribute.CosDictionary[PdfNames.BBox] = bbox.CosArray;
						if (contentStructureElement.Attributes == null)
						{
							contentStructureElement.Attributes = new PdfStructureElementAttributeCollection();
						}
						contentStructureElement.Attributes.Add(structureElementAttribute);
					}
					// Closes the element only when this method opened it, keeping begin and end
					// calls paired.
					if (mContent.StructureElement == null)
					{
						graphics.EndStructureElement();
					}
				}
			}
		}
	}
}
