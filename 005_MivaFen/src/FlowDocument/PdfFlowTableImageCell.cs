/*
 * Sizes and draws a table cell whose content is a PdfImage. EnableForm computes the cell height
 * for a width through CalculateAdjustedSize, which fits the image to the inner width and caches
 * the result in _adjustedImageSize. EditActivity then uses that cached size to align, clip and
 * draw the image. ProcessNetwork splits the cell into two copies for a row that breaks, and only
 * one of them keeps the image. When the cell has a structure element, the drawn image is also
 * tagged and given a bounding box.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents the PdfFlowTableCell object with PdfImage content.
	/// </summary>
	public class PdfFlowTableImageCell : PdfFlowTableCell
	{
		PdfImage _image;
		/// <summary>
		/// Requested image width, where 0 means it is derived from the image's aspect ratio.
		/// </summary>
		double _imageWidth;
		double _imageHeight;
		/// <summary>
		/// Fitted image size, set by CalculateAdjustedSize and read when computing height and when
		/// drawing.
		/// </summary>
		PdfSize _adjustedImageSize;
		/// <summary>
		/// Width the fitted size belongs to; its initial 0 makes a width-0 call a no-op.
		/// </summary>
		double _cellWidthCache;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableImageCell class.
		/// </summary>
		public PdfFlowTableImageCell() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableImageCell class with PdfImage content.
		/// </summary>
		/// <param name="content">The content of the cell.</param>
		public PdfFlowTableImageCell(PdfImage content)
		{
			_image = content;
			_adjustedImageSize = new PdfSize();
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableImageCell class as a copy of the specified PdfFlowTableImageCell.
		/// </summary>
		public PdfFlowTableImageCell(PdfFlowTableImageCell source)
		{
			// The copy refers to the same image as the source.
			_image = source._image;
			_imageWidth = source.ImageWidth;
			_imageHeight = source._imageHeight;
			Background = source.Background;
			// Margins are copied into a new object because ProcessNetwork zeroes one side on each
			// split part.
			InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

			// Borders and GenerateAspect are copied only when the source has borders.
			if (source.Borders != null)
			{
				Borders = new PdfFlowContentBorders(source.Borders);
				GenerateAspect = source.GenerateAspect;
			}

			HorizontalAlign = source.HorizontalAlign;
			// JoinProject and SelectVector start as false on every copy.
			JoinProject = false;
			VerticalAlign = source.VerticalAlign;
			SelectVector = false;
			// The fitted size is copied, but the width cache is not, so the copy recomputes it on
			// its next nonzero width.
			_adjustedImageSize = new PdfSize(source._adjustedImageSize.Width, source._adjustedImageSize.Height);
			ColSpan = source.ColSpan;
			RowSpan = source.RowSpan;
			structureElement = source.structureElement;
		}

		#endregion Constructors

		// internal properties

		internal override bool ReplaceStub
		{
			// Contributes false to PdfFlowTableRow.ReplaceFile.
			get
			{
				return false;
			}
		}

		// public properties

		/// <summary>
		/// Gets or sets the content of the cell.
		/// </summary>
		public PdfImage Content
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the content.
		/// </summary>
		/// <remarks>
		/// If the property is set to 0, the width of the cell is automatically calculated depending on the aspect ratio of the content.
		/// </remarks>
		public double ImageWidth
		{
			get
			{
				return _imageWidth;
			}
			set
			{
				// Zero means automatic sizing and is allowed; negative values throw.
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139903));
				_imageWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the content.
		/// </summary>
		/// <remarks>
		/// If the property is set to 0, the height of the cell is automatically calculated depending on the aspect ratio of the content.
		/// </remarks>
		public double ImageHeight
		{
			get
			{
				return _imageHeight;
			}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139924));
				_imageHeight = value;
			}
		}

		// private methods

		private void CalculateAdjustedSize(double cellWidth, double horWidths, double verWidths)
		{
			// Returns early for the same width, so settings changed since then wait for a new
			// width.
			if (cellWidth == _cellWidthCache) return;
			_cellWidthCache = cellWidth;

			// Space left for the image after the side margins and the two half border widths.
			double width = cellWidth - InnerMargins.Left - InnerMargins.Right - horWidths - verWidths;

			// Both sizes set: only the width is clamped, so the stored ratio may differ from the
			// image's ratio.
			if (_imageWidth > 0 && _imageHeight > 0)
			{
				_adjustedImageSize = new PdfSize(_imageWidth > width ? width : _imageWidth, _imageHeight);
				return;
			}

			// With no image and not both sizes set, the old fitted size is kept.
			if (_image != null)
			{
				// Integer width and height are cast to double so the ratio keeps its fraction; 300
				// by 200 gives 1.5, not 1.
				double factor = (double)_image.Width / (double)_image.Height;

				if (_imageWidth > 0)
				{
					// Width set: it is clamped, then height = width / factor; 90 wide at factor
					// 1.5 gives 90 by 60.
					_adjustedImageSize = new PdfSize(_imageWidth > width ? width : _imageWidth, 0);
					_adjustedImageSize.Height = _adjustedImageSize.Width / factor;
				}
				else if (_imageHeight > 0)
				{
					// Height set: width = height × factor, and if that exceeds the inner width,
					// the width is cut and the height is recomputed to keep the ratio.
					_adjustedImageSize = new PdfSize(_imageHeight * factor, _imageHeight);
					if (_adjustedImageSize.Width > width)
					{
						_adjustedImageSize.Width = width;
						_adjustedImageSize.Height = _adjustedImageSize.Width / factor;
					}
				}
				else
				{
					// Nothing set: the image fills the inner width, so 120 at factor 1.5 gives 120
					// by 80.
					_adjustedImageSize = new PdfSize(width, width / factor);
				}
			}
		}

		// internal methods

		internal override PdfFlowTableCell DetachActivator()
		{
			return new PdfFlowTableImageCell(this);
		}

		/// <summary>
		/// Same settings as a copy, but without the image.
		/// </summary>
		internal override PdfFlowTableCell AttachIcon()
		{
			PdfFlowTableImageCell cell = (DetachActivator() as PdfFlowTableImageCell);
			cell._image = null;
			return cell;
		}

		internal override double EnableForm(double cellWidth)
		{
			// Cached per width through widthForCellHeight, so only a new width triggers
			// recomputation.
			if (widthForCellHeight != cellWidth)
			{
				widthForCellHeight = cellWidth;
				cellHeight = 0;

				PdfPen borderTopPen = DeployEmulator();
				// Only the inner half of each border pen is counted, and a missing pen counts 0.
				double borderTopWidth = borderTopPen != null ? borderTopPen.Width / 2.0 : 0;

				PdfPen borderBottomPen = Deploy();
				double borderBottomWidth = borderBottomPen != null ? borderBottomPen.Width / 2.0 : 0;

				PdfPen borderLeftPen = IncreaseProcess();
				double borderLeftWidth = borderLeftPen != null ? borderLeftPen.Width / 2.0 : 0;

				PdfPen borderRightPen = DisconnectSolution();
				double borderRightWidth = borderRightPen != null ? borderRightPen.Width / 2.0 : 0;

				CalculateAdjustedSize(cellWidth, borderRightWidth, borderLeftWidth);
				// Image height 80 with margins 4 and 4 and half borders 1 and 1 gives 90.
				cellHeight = _adjustedImageSize.Height + InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth;
			}

			return cellHeight;
		}

		internal override PdfFlowTableCell[] ProcessNetwork(double cellWidth, double maxHeight)
		{
			PdfFlowTableImageCell headerCell = null;
			PdfFlowTableImageCell bodyCell = this;

			// If the cell fits below maxHeight, the first part holds the image and the second is
			// an empty continuation marked with BatchBuildImage.
			if (EnableForm(cellWidth) < maxHeight)
			{
				headerCell = new PdfFlowTableImageCell(this);
				headerCell.InnerMargins.Bottom = 0;
				headerCell.ColSpan = ColSpan;
				headerCell.RowSpan = RowSpan;

				bodyCell = new PdfFlowTableImageCell(this);
				bodyCell._image = null;
				bodyCell.InnerMargins.Top = 0;
				bodyCell.ColSpan = ColSpan;
				bodyCell.RowSpan = RowSpan;
				bodyCell.BatchBuildImage = true;

			}
			else
			{
				// Otherwise the first part is empty and marked, and the second part holds the
				// image.
				headerCell = new PdfFlowTableImageCell(this);
				headerCell._image = null;
				headerCell.InnerMargins.Bottom = 0;
				headerCell.ColSpan = ColSpan;
				headerCell.RowSpan = RowSpan;
				headerCell.BatchBuildImage = true;

				bodyCell = new PdfFlowTableImageCell(this);
				bodyCell.InnerMargins.Top = 0;
				bodyCell.ColSpan = ColSpan;
				bodyCell.RowSpan = RowSpan;
			}

			// Both parts share the cell's structure element.
			if (headerCell != null) headerCell.StructureElement = structureElement;
			if (bodyCell != null) bodyCell.StructureElement = structureElement;

			return new PdfFlowTableCell[] { headerCell, bodyCell };
		}

		internal override void EditActivity(PdfGraphics graphics, int rowIndex, double x, double y, double width, double height, bool skipRows)
		{
			// Runs for the whole cell rectangle before any image check.
			ConnectStub(graphics, rowIndex, x, y, width, height);

			PdfPen borderTopPen = DeployEmulator();
			double borderTopWidth = borderTopPen != null ? borderTopPen.Width / 2.0 : 0;

			PdfPen borderBottomPen = Deploy();
			double borderBottomWidth = borderBottomPen != null ? borderBottomPen.Width / 2.0 : 0;

			PdfPen borderLeftPen = IncreaseProcess();
			double borderLeftWidth = borderLeftPen != null ? borderLeftPen.Width / 2.0 : 0;

			PdfPen borderRightPen = DisconnectSolution();
			double borderRightWidth = borderRightPen != null ? borderRightPen.Width / 2.0 : 0;

			CheckToolbar(graphics, borderTopPen, borderRightPen, borderBottomPen, borderLeftPen, x, y, width, height);

			if (_image != null)
			{
				// Start point for Near alignment: inside the left and top margins and the half
				// borders.
				double imageX = x + InnerMargins.Left + borderLeftWidth;
				double imageY = y + InnerMargins.Top + borderTopWidth;

				PdfGraphicAlign horizontalAlign = FindLine(rowIndex);
				switch (horizontalAlign)
				{
					case PdfGraphicAlign.Center:
						imageX = x + width / 2.0 - _adjustedImageSize.Width / 2.0;
						break;
					case PdfGraphicAlign.Far:
						imageX = x + width - InnerMargins.Right - borderRightWidth - _adjustedImageSize.Width;
						break;
					case PdfGraphicAlign.Near:
						break;
				}

				PdfGraphicAlign verticalAlign = JoinQueue(rowIndex);
				switch (verticalAlign)
				{
					case PdfGraphicAlign.Center:
						// Center alignment centres on the full cell height, ignoring margins and
						// borders.
						imageY = y + height / 2.0 - _adjustedImageSize.Height / 2.0;
						break;
					case PdfGraphicAlign.Far:
						// Far puts the image's bottom edge at the inner bottom edge.
						imageY = y + height - InnerMargins.Bottom - borderBottomWidth - _adjustedImageSize.Height;
						break;
					case PdfGraphicAlign.Near:
						break;
				}

				PdfStructureElement structureElement = null;
				// Tagging happens only when the cell has a structure element; the image's own
				// element is reused if present.
				if (this.structureElement != null)
				{
					if (_image.StructureElement != null)
					{
						structureElement = _image.StructureElement;
					}
					else
					{
						structureElement = new PdfStructureElement(SelectionResolver.NavigateProcess(138523));
						structureElement.ActualText = SelectionResolver.NavigateProcess(79253);
						structureElement.AlternateDescription = SelectionResolver.NavigateProcess(79253);
						// A new element is opened here only when the image has none of its own.
						graphics.BeginStructureElement(structureElement);
					}
					this.structureElement.AppendChild(structureElement);
				}

				// For split rows, the clip limits the image to its own width and to the inner
				// height of this cell.
				if (skipRows)
				{
					graphics.SaveGraphicsState();
					PdfPath clip = new PdfPath();
					clip.AddRectangle(imageX, imageY, _adjustedImageSize.Width, height - InnerMargins.Top - InnerMargins.Bottom - borderTopWidth - borderBottomWidth);
					graphics.SetClip(clip);
				}

				graphics.DrawImage(_image, imageX, imageY, _adjustedImageSize.Width, _adjustedImageSize.Height);

				if (skipRows) graphics.RestoreGraphicsState();

				if (structureElement != null)
				{
					// The bounding box is recorded only for drawing on a PdfPage, converting the
					// drawn rectangle to the page's standard coordinates.
					PdfPage page = graphics.SplitBookmark as PdfPage;
					if (page != null)
					{
						PdfStandardRectangle standartRect = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(imageX, imageY, _adjustedImageSize.Width, _adjustedImageSize.Height));
						PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();
						attribute.CosDictionary[PdfNames.BBox] = standartRect.NavigateProcess;
						if (structureElement.Attributes == null)
						{
							structureElement.Attributes = new PdfStructureElementAttributeCollection();
						}
						structureElement.Attributes.Add(attribute);
					}
					// Closes only an element opened above, keeping Begin and End paired.
					if (_image.StructureElement == null) graphics.EndStructureElement();
				}
			}
		}
	}
}
