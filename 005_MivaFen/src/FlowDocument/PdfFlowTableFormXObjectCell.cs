/*
 * Sizes and draws a table cell whose content is a PdfFormXObject. EnableForm turns a cell width
 * into a cell height through CalculateAdjustedSize. That method fits the content to the cell's
 * inner width and caches the result in _adjustedFormXObjectSize. EditActivity reads that cached
 * size to place and draw the content, so a height query for the width must come first; otherwise
 * drawing uses the size left by the constructor. ProcessNetwork splits the cell into two copies
 * for a row that breaks, and only one of them keeps the content.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents the PdfFlowTableCell object with PdfFormXObject content.
	/// </summary>
	public class PdfFlowTableFormXObjectCell : PdfFlowTableCell
	{
		PdfFormXObject _formXObject;
		/// <summary>
		/// Requested content width, where 0 lets CalculateAdjustedSize derive it from the content's
		/// aspect ratio.
		/// </summary>
		double _formXObjectWidth;
		double _formXObjectHeight;
		/// <summary>
		/// Fitted content size, written only by CalculateAdjustedSize and read by EnableForm and
		/// EditActivity.
		/// </summary>
		PdfSize _adjustedFormXObjectSize;
		/// <summary>
		/// Cell width the fitted size was last computed for; it starts at 0, so a call with width 0
		/// leaves the size untouched.
		/// </summary>
		double _cellWidthCache;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableFormXObjectCell class.
		/// </summary>
		public PdfFlowTableFormXObjectCell() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableFormXObjectCell class with PdfFormXObject content.
		/// </summary>
		/// <param name="content">The content of the cell.</param>
		public PdfFlowTableFormXObjectCell(PdfFormXObject content)
		{
			_formXObject = content;
			_adjustedFormXObjectSize = new PdfSize();
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableFormXObjectCell class as a copy of the specified PdfFlowTableFormXObjectCell.
		/// </summary>
		public PdfFlowTableFormXObjectCell(PdfFlowTableFormXObjectCell source)
		{
			// The copy shares the source's content object.
			_formXObject = source._formXObject;
			_formXObjectWidth = source._formXObjectWidth;
			_formXObjectHeight = source._formXObjectHeight;
			Background = source.Background;
			// Margins go into a new object so that ProcessNetwork can zero Top or Bottom on a
			// split part without changing the source cell.
			InnerMargins = new PdfFlowContentMargins(source.InnerMargins);

			// Borders and GenerateAspect are carried over only when the source has borders.
			if (source.Borders != null)
			{
				Borders = new PdfFlowContentBorders(source.Borders);
				GenerateAspect = source.GenerateAspect;
			}

			HorizontalAlign = source.HorizontalAlign;
			// JoinProject and SelectVector are reset to false rather than copied.
			JoinProject = false;
			VerticalAlign = source.VerticalAlign;
			SelectVector = false;
			// The fitted size is not copied; with the width cache back at 0, the copy computes its
			// own size on its next CalculateAdjustedSize call with a nonzero width.
			_adjustedFormXObjectSize = new PdfSize();
			ColSpan = source.ColSpan;
			RowSpan = source.RowSpan;
			structureElement = source.structureElement;
		}

		#endregion Constructors

		// internal properties

		internal override bool ReplaceStub
		{
			// PdfFlowTableRow.ReplaceFile ORs this value over its cells, so this cell type never
			// makes it true.
			get
			{
				return false;
			}
		}

		// public properties

		/// <summary>
		/// Gets or sets the content of the cell.
		/// </summary>
		public PdfFormXObject Content
		{
			get
			{
				return _formXObject;
			}
			set
			{
				_formXObject = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the content.
		/// </summary>
		/// <remarks>
		/// If the property is set to 0, the width of the cell is automatically calculated depending on the aspect ratio of the content.
		/// </remarks>
		public double FormXObjectWidth
		{
			get
			{
				return _formXObjectWidth;
			}
			set
			{
				// Zero is accepted and means automatic sizing; only negative values throw.
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(138455));
				_formXObjectWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the content.
		/// </summary>
		/// <remarks>
		/// If the property is set to 0, the height of the cell is automatically calculated depending on the aspect ratio of the content.
		/// </remarks>
		public double FormXObjectHeight
		{
			get
			{
				return _formXObjectHeight;
			}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(138488));
				_formXObjectHeight = value;
			}
		}

		// private methods
		private void CalculateAdjustedSize(double cellWidth, double horWidths, double verWidths)
		{
			// Recomputing is skipped for an unchanged width, so later changes to margins or
			// requested sizes take effect only once a different width is passed.
			if (cellWidth == _cellWidthCache) return;
			_cellWidthCache = cellWidth;

			// Inner width: cell width minus the left and right margins and the two half border
			// widths passed in.
			double width = cellWidth - InnerMargins.Left - InnerMargins.Right - horWidths - verWidths;

			// With both sizes given, the width is clamped to the inner width but the height is
			// kept, so clamping can change the aspect ratio.
			if (_formXObjectWidth > 0 && _formXObjectHeight > 0)
			{
				_adjustedFormXObjectSize = new PdfSize(_formXObjectWidth > width ? width : _formXObjectWidth, _formXObjectHeight);
				return;
			}

			// With no content and not both sizes given, the previous fitted size stays in place.
			if (_formXObject != null)
			{
				// Width-to-height ratio of the content; content 200 wide and 100 high gives 2.
				double factor = _formXObject.Width / _formXObject.Height;

				if (_formXObjectWidth > 0)
				{
					// Width given: it is clamped, then the height follows from it; factor 2 with a
					// requested width of 300 and an inner width of 139 gives 139 by 69.5.
					_adjustedFormXObjectSize = new PdfSize(_formXObjectWidth > width ? width : _formXObjectWidth, 0);
					_adjustedFormXObjectSize.Height = _adjustedFormXObjectSize.Width / factor;
				}
				else if (_formXObjectHeight > 0)
				{
					// Height given: the width follows from it, and if that width overflows, it is
					// cut to the inner width and the height is recomputed to keep the ratio.
					_adjustedFormXObjectSize = new PdfSize(_formXObjectHeight * factor, _formXObjectHeight);
					if (_adjustedFormXObjectSize.Width > width)
					{
						_adjustedFormXObjectSize.Width = width;
						_adjustedFormXObjectSize.Height = _adjustedFormXObjectSize.Width / factor;
					}
				}
				else
				{
					// Neither size given: the content fills the inner width, so 139 with factor 2
					// gives 139 by 69.5.
					_adjustedFormXObjectSize = new PdfSize(width, width / factor);
				}
			}
		}

		// internal methods

		internal override PdfFlowTableCell DetachActivator()
		{
			return new PdfFlowTableFormXObjectCell(this);
		}

		/// <summary>
		/// Copy with the same layout settings but no content.
		/// </summary>
		internal override PdfFlowTableCell AttachIcon()
		{
			PdfFlowTableFormXObjectCell cell = (DetachActivator() as PdfFlowTableFormXObjectCell);
			cell._formXObject = null;
			return cell;
		}

		internal override double EnableForm(double cellWidth)
		{
			// widthForCellHeight remembers the width behind cellHeight, so repeated calls with
			// that width return the stored height.
			if (widthForCellHeight != cellWidth)
			{
				widthForCellHeight = cellWidth;
				cellHeight = 0;

				PdfPen borderTopPen = DeployEmulator();
				// Each border counts half its pen width, and a missing pen counts 0.
				double borderTopWidth = borderTopPen != null ? borderTopPen.Width / 2.0 : 0;

				PdfPen borderBottomPen = Deploy();
				double borderBottomWidth = borderBottomPen != null ? borderBottomPen.Width / 2.0 : 0;

				PdfPen borderLeftPen = IncreaseProcess();
				double borderLeftWidth = borderLeftPen != null ? borderLeftPen.Width / 2.0 : 0;

				PdfPen borderRightPen = DisconnectSolution();
				double borderRightWidth = borderRightPen != null ? borderRightPen.Width / 2.0 : 0;

				CalculateAdjustedSize(cellWidth, borderRightWidth, borderLeftWidth);
				// Content height 69.5, margins 5 and 5 and half borders 0.5 and 0.5 give a cell
				// height of 80.5.
				cellHeight = _adjustedFormXObjectSize.Height + InnerMargins.Top + InnerMargins.Bottom + borderTopWidth + borderBottomWidth;
			}

			return cellHeight;
		}

		internal override PdfFlowTableCell[] ProcessNetwork(double cellWidth, double maxHeight)
		{
			PdfFlowTableFormXObjectCell headerCell = null;
			PdfFlowTableFormXObjectCell bodyCell = this;

			// If the whole cell is shorter than maxHeight, the first part keeps the content and
			// the second becomes an empty part with BatchBuildImage set.
			if (EnableForm(cellWidth) < maxHeight)
			{
				headerCell = new PdfFlowTableFormXObjectCell(this);
				// The margin on the split edge is zeroed on each part.
				headerCell.InnerMargins.Bottom = 0;
				headerCell.ColSpan = ColSpan;
				headerCell.RowSpan = RowSpan;

				bodyCell = new PdfFlowTableFormXObjectCell(this);
				bodyCell._formXObject = null;
				bodyCell.InnerMargins.Top = 0;
				bodyCell.ColSpan = ColSpan;
				bodyCell.RowSpan = RowSpan;
				bodyCell.BatchBuildImage = true;
			}
			else
			{
				// Otherwise the first part is empty and the second carries the content.
				headerCell = new PdfFlowTableFormXObjectCell(this);
				headerCell._formXObject = null;
				headerCell.InnerMargins.Bottom = 0;
				headerCell.ColSpan = ColSpan;
				headerCell.RowSpan = RowSpan;
				headerCell.BatchBuildImage = true;

				bodyCell = new PdfFlowTableFormXObjectCell(this);
				bodyCell.InnerMargins.Top = 0;
				bodyCell.ColSpan = ColSpan;
				bodyCell.RowSpan = RowSpan;
			}

			if (headerCell != null) headerCell.StructureElement = structureElement;
			if (bodyCell != null) bodyCell.StructureElement = structureElement;

			// Parts are returned as header first, body second.
			return new PdfFlowTableCell[] { headerCell, bodyCell };
		}

		internal override void EditActivity(PdfGraphics graphics, int rowCount, double x, double y, double width, double height, bool skipRows)
		{
			// ConnectStub and CheckToolbar run with the whole cell rectangle whether or not there
			// is content.
			ConnectStub(graphics, rowCount, x, y, width, height);

			PdfPen borderTopPen = DeployEmulator();
			double borderTopWidth = borderTopPen != null ? borderTopPen.Width / 2.0 : 0;

			PdfPen borderBottomPen = Deploy();
			double borderBottomWidth = borderBottomPen != null ? borderBottomPen.Width / 2.0 : 0;

			PdfPen borderLeftPen = IncreaseProcess();
			double borderLeftWidth = borderLeftPen != null ? borderLeftPen.Width / 2.0 : 0;

			PdfPen borderRightPen = DisconnectSolution();
			double borderRightWidth = borderRightPen != null ? borderRightPen.Width / 2.0 : 0;

			CheckToolbar(graphics, borderTopPen, borderRightPen, borderBottomPen, borderLeftPen, x, y, width, height);

			if (_formXObject != null)
			{
				// Near alignment keeps this start: the inner corner after margin and half border.
				double imageX = x + InnerMargins.Left + borderLeftWidth;
				double imageY = y + InnerMargins.Top + borderTopWidth;

				PdfGraphicAlign horizontalAlign = FindLine(rowCount);
				switch (horizontalAlign)
				{
					case PdfGraphicAlign.Center:
						// Center uses the whole cell rectangle and ignores margins and borders; a
						// cell 100 wide at x 10 with content 60 wide starts the content at 30.
						imageX = x + width / 2.0 - _adjustedFormXObjectSize.Width / 2.0;
						break;
					case PdfGraphicAlign.Far:
						// Far puts the content's right edge at the inner right edge.
						imageX = x + width - InnerMargins.Right - borderRightWidth - _adjustedFormXObjectSize.Width;
						break;
					case PdfGraphicAlign.Near:
						break;
				}

				PdfGraphicAlign verticalAlign = JoinQueue(rowCount);
				switch (verticalAlign)
				{
					case PdfGraphicAlign.Center:
						imageY = y + height / 2.0 - _adjustedFormXObjectSize.Height / 2.0;
						break;
					case PdfGraphicAlign.Far:
						imageY = y + height - InnerMargins.Bottom - borderBottomWidth - _adjustedFormXObjectSize.Height;
						break;
					case PdfGraphicAlign.Near:
						break;
				}

				PdfStructureElement structureElement = null;
				// Tagging happens only when the cell has a structure element; the content's own
				// element is reused, otherwise a new one is created and opened around the drawing.
				if (this.structureElement != null)
				{
					if (_formXObject.StructureElement != null)
					{
						structureElement = _formXObject.StructureElement;
					}
					else
					{
						structureElement = new PdfStructureElement(SelectionResolver.NavigateProcess(138523));
						structureElement.ActualText = SelectionResolver.NavigateProcess(139878);
						structureElement.AlternateDescription = SelectionResolver.NavigateProcess(139878);
						graphics.BeginStructureElement(structureElement);
					}
					this.structureElement.AppendChild(structureElement);
				}

				// For split rows, drawing is clipped to the content width and the cell's inner
				// height, so content taller than that is cut off.
				if (skipRows)
				{
					graphics.SaveGraphicsState();
					PdfPath clip = new PdfPath();
					clip.AddRectangle(imageX, imageY, _adjustedFormXObjectSize.Width, height - InnerMargins.Top - InnerMargins.Bottom - borderTopWidth - borderBottomWidth);
					graphics.SetClip(clip);
				}

				graphics.DrawFormXObject(_formXObject, imageX, imageY, _adjustedFormXObjectSize.Width, _adjustedFormXObjectSize.Height);

				// Restores the state saved for the clip so that the clip does not affect later
				// drawing.
				if (skipRows) graphics.RestoreGraphicsState();

				if (structureElement != null)
				{
					// A BBox attribute is added only when the drawing target is a PdfPage, using
					// the drawn rectangle converted to the page's standard coordinates.
					PdfPage page = graphics.SplitBookmark as PdfPage;
					if (page != null)
					{
						PdfStandardRectangle standartRect = page.ConvertVisualRectangleToStandardRectangle(new PdfVisualRectangle(imageX, imageY, _adjustedFormXObjectSize.Width, _adjustedFormXObjectSize.Height));
						PdfStructureElementAttribute attribute = new PdfStructureElementAttribute();
						attribute.CosDictionary[PdfNames.BBox] = standartRect.NavigateProcess;
						if (structureElement.Attributes == null)
						{
							structureElement.Attributes = new PdfStructureElementAttributeCollection();
						}
						structureElement.Attributes.Add(attribute);
					}
					// The element is closed only if it was opened here, which pairs with
					// BeginStructureElement.
					if (_formXObject.StructureElement == null) graphics.EndStructureElement();
				}
			}
		}
	}
}
