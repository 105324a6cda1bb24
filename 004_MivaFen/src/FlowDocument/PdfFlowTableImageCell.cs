/*
 * Lays out and draws a single raster image as a table cell. CalculateHeight takes half of each
 * effective border pen width and passes the left and right halves to CalcCellNaturalSize. That
 * method picks the drawn image size from the explicit width and height or from the image's pixel
 * aspect ratio, and the margins and borders are added on top. Both steps cache by target width.
 * Split yields a top and a bottom copy with the image in only one of them. Draw places the image
 * using the size from the last height calculation, with optional clipping and structure tagging.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents PDF Flow Table cell that contains image.
	/// </summary>
	public class PdfFlowTableImageCell : PdfFlowTableCell
	{
		/// <summary>
		/// Image to draw; a null value leaves only background and borders.
		/// </summary>
		private PdfImage mContent;
		/// <summary>
		/// Requested image width and height in points; 0 means derive the value from the aspect
		/// ratio or the fit width.
		/// </summary>
		private double mWidth;
		private double mHeight;
		/// <summary>
		/// Drawn size, written by CalcCellNaturalSize and read by Draw.
		/// </summary>
		private PdfSize mContentSize;
		/// <summary>
		/// Width the drawn size was computed for; its initial 0 means a target width of 0 is never
		/// recalculated.
		/// </summary>
		private double mContentWidthForCalcSize;

		/// <summary>
		/// Initializes a new PdfFlowTableImageCell instance.
		/// </summary>
		public PdfFlowTableImageCell() : this((PdfImage)null)
		{
		}

		/// <summary>
		/// Initializes a new PdfFlowTableImageCell instance.
		/// </summary>
		/// <param name="content">Cell content.</param>
		public PdfFlowTableImageCell(PdfImage content)
		{
			mContent = content;
			mContentSize = new PdfSize();
		}

		/// <summary>
		/// Initializes a new PdfFlowTableImageCell instance.
		/// </summary>
		/// <param name="source">A PdfFlowTableImageCell instance to copy.</param>
		public PdfFlowTableImageCell(PdfFlowTableImageCell source)
		{
			// Unlike a fresh cell, a copy also carries over the computed content size, so it can
			// be drawn before it is measured again. Its cached width still starts at 0.
			mContent = source.mContent;
			mWidth = source.ImageWidth;
			mHeight = source.mHeight;
			
			this.Background = source.Background;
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
			mContentSize = new PdfSize(source.mContentSize.Width, source.mContentSize.Height);
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;
			structureElement = source.structureElement;
		}

		/// <summary>
		/// Always reports non-empty, with or without an image.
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
		public PdfImage Content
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
		/// A width of image in points.
		/// </summary>
		public double ImageWidth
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
		/// A height of image in points.
		/// </summary>
		public double ImageHeight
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
		/// fitWidth is the target width minus the side margins and the two half-border widths
		/// passed in. Example: fit 188 and a 400x200 image (aspect 2): width-only 100 gives 100x50;
		/// height-only 150 gives 300, clamped to 188x94; neither set fills 188x94. When only one
		/// size is set and there is no image, the previous size remains.
		/// </summary>
		private void CalcCellNaturalSize(double targetWidth, double textAreaWidth, double totalVerticalMargins)
		{
			if (targetWidth != mContentWidthForCalcSize)
			{
				mContentWidthForCalcSize = targetWidth;

				double fitWidth = targetWidth - this.InnerMargins.Left - this.InnerMargins.Right - totalVerticalMargins - textAreaWidth;;
				// With both sizes set, only the width is clamped and the height stays, so the
				// image may be stretched.
				if (mWidth > 0 && mHeight > 0)
				{
					mContentSize = new PdfSize(mWidth > fitWidth ? fitWidth : mWidth, mHeight);
				}
				else if (mContent != null)
				{
					// The ratio is computed in floating point from the image's own dimensions.
					double mAspect = (double)mContent.Width / (double)mContent.Height;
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
			return new PdfFlowTableImageCell(this);
		}

		/// <summary>
		/// Same settings as Clone, but without the image.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			PdfFlowTableImageCell emptyCell = Clone() as PdfFlowTableImageCell;
			emptyCell.mContent = null;
			return emptyCell;
		}

		/// <summary>
		/// Cached per target width. Example: image height 94, margins 5 and 5, and half borders 1
		/// and 1 give 106.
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
		/// When the measured height is below the row height, the top part keeps the image and the
		/// bottom part is an empty continuation. Otherwise the image moves to the bottom part and
		/// the top part becomes the continuation. Inner margins are zeroed where the parts meet.
		/// </summary>
		internal override PdfFlowTableCell[] Split(double currentRowWidth, double currentRowHeight)
		{
			PdfFlowTableImageCell topCell = null;
			PdfFlowTableImageCell bottomCell = this;

			double nextCellHeight = CalculateHeight(currentRowWidth);
			if (nextCellHeight < currentRowHeight)
			{
				topCell = new PdfFlowTableImageCell(this);
				topCell.InnerMargins.Bottom = 0;
				topCell.ColSpan = this.ColSpan;
				topCell.RowSpan = this.RowSpan;
				bottomCell = new PdfFlowTableImageCell(this);
				bottomCell.mContent = null;
				bottomCell.InnerMargins.Top = 0;
				bottomCell.ColSpan = this.ColSpan;
				bottomCell.RowSpan = this.RowSpan;
				bottomCell.IsContinuationOfRowsKeepWithNext = true;
			}
			else
			{
				topCell = new PdfFlowTableImageCell(this);
				topCell.mContent = null;
				topCell.InnerMargins.Bottom = 0;
				topCell.ColSpan = this.ColSpan;
				topCell.RowSpan = this.RowSpan;
				topCell.IsContinuationOfRowsKeepWithNext = true;
				bottomCell = new PdfFlowTableImageCell(this);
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

			// Default near placement is inside the left and top margins and half borders.
			double xPos = posX + this.InnerMargins.Left + leftBorderWidth;
			double yPos = posY + this.InnerMargins.Top + topBorderWidth;

			if (mContent != null)
			{
				switch (ResolveColAlign(columnIndex))
				{
					case PdfGraphicAlign.Center:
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

				// The image is tagged only when the cell has a structure element. The image's own
				// element is reused if present; otherwise a new Figure element is opened here and
				// ended after drawing.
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
						contentStructureElement.ActualText = "Text";
						contentStructureElement.AlternateDescription = "Text";
						graphics.BeginStructureElement(contentStructureElement);
					}
					structureElement.AppendChild(contentStructureElement);
				}

				if (enableClipping)
				{
					graphics.SaveGraphicsState();
					PdfPath clipPath = new PdfPath();
					// The clip spans the image width and the full inner cell height.
					clipPath.AddRectangle(xPos, yPos, mContentSize.Width, height - this.InnerMargins.Top - this.InnerMargins.Bottom - topBorderWidth - bottomBorderWidth);
					graphics.SetClip(clipPath);
				}
				PdfSize imageSize = graphics.DrawImage(mContent, xPos, yPos, mContentSize.Width, mContentSize.Height);
				if (enableClipping)
				{
					graphics.RestoreGraphicsState();
				}

				if (contentStructureElement != null)
				{
					PdfPage page = graphics.DocumentOutline as PdfPage;
					if (page != null)
					{
						// The drawn rectangle is stored as a BBox attribute in page coordinates,
						// and only when drawing onto a page.
						PdfStandardRectangle bbox = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(xPos, yPos, mContentSize.Width, mContentSize.Height));
						PdfStructureElementAttribute structureElementAttribute = new PdfStructureElementAttribute();
						structureElementAttribute.CosDictionary[PdfNames.BBox] = bbox.CosArray;
						if (contentStructureElement.Attributes == null)
						{
							contentStructureElement.Attributes = new PdfStructureElementAttributeCollection();
						}
						contentStructureElement.Attributes.Add(structureElementAttribute);
					}
					// Only an element begun by this method is ended here.
					if (mContent.StructureElement == null)
					{
						graphics.EndStructureElement();
					}
				}
			}
		}
	}
}
