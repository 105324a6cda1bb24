/*
 * A table cell holding a list of flow contents stacked top to bottom. Its height is the margins
 * plus half border widths plus each item's height at the inner width, cached per width. Split
 * divides the items at a given height into a part that fits and a remainder, cutting one item
 * through DeleteLine. DrawCellContent paints the background and borders, then lays out each item
 * inside the margin and border insets with alignment and optional clipping. Copies and split
 * halves share the same content objects and structure element.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a container flow table cell that can contain one or more PdfFlowContent objects.
	/// </summary>
	public class PdfFlowTableCompositeCell : PdfFlowTableCell
    {
        #region Members

		/// <summary>
		/// Items are added by reference in the copy constructor, so copies and split halves hold
		/// the same content instances.
		/// </summary>
		PdfFlowContentCollection _content;
        #endregion Members

		/// <summary>
		/// Represents a container flow table cell that can contain one or more PdfFlowContent objects.
		/// </summary>
		public PdfFlowTableCompositeCell()
		{
			_content = new PdfFlowContentCollection();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source)
			: this()
		{
			this.Background = source.Background;
			// Margins and borders are copied into new objects, so adjusting a half's margins in
			// Split does not touch the source.
			this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
			if (source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders(source.Borders);
				// Assigning Borders forces BordersSet to true, so the source's flag is copied
				// afterwards.
				this.BordersSet = source.BordersSet;
			}
			this.HorizontalAlign = source.HorizontalAlign;
			// Alignment values are copied, but the explicit flags are cleared, so the copy
			// resolves alignment from its column.
			this.HorizontalAlignSet = false;
			this.VerticalAlign = source.VerticalAlign;
			this.VerticalAlignSet = false;
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;

			// Both the copy and the source refer to one structure element.
			this.structureElement = source.structureElement;

			for (int i = 0; i < source._content.Count; i++)
			{
				_content.Add(source._content[i]);
			}
		}

        #region Properties

		/// <summary>
		/// Gets the content of this table cell.
		/// </summary>
		public PdfFlowContentCollection Content
		{
			get
			{
				return _content;
			}
		}

		#endregion Properties

		internal override PdfFlowTableCell Copy()
		{
			return new PdfFlowTableCompositeCell(this);
		}
		
		internal override PdfFlowTableCell EmptyClone()
		{
			// The cleared collection belongs to the clone, so the source keeps its items.
			PdfFlowTableCompositeCell clone = this.Copy() as PdfFlowTableCompositeCell;
			clone._content.Clear();

			return clone;
		}

		internal override double GetCellHeight(double cellWidth)
		{
			// Measures again only when the width differs from the last one. Example: margins of 2
			// on every side, 1-point pens on all edges and width 100 give an inner width of
			// 100-4-1=95; items of heights 10 and 20 then give 2+2+0.5+0.5+30=35.
			if(this.widthForCellHeight != cellWidth)
			{
				this.widthForCellHeight = cellWidth;
				this.cellHeight = 0;


				PdfPen topPen = this.GetCurrentCellTopBorder();
				double topPenHalfWidth = topPen != null ? (topPen.Width / 2) : 0;

				PdfPen rightPen = this.GetCurrentCellRightBorder();
				double rightPenHalfWidth = rightPen != null ? (rightPen.Width / 2) : 0;

				PdfPen bottomPen = this.GetCurrentCellBottomBorder();
				double bottomPenHalfWidth = bottomPen != null ? (bottomPen.Width / 2) : 0;

				PdfPen leftPen = this.GetCurrentCellLeftBorder();
				double leftPenHalfWidth = leftPen != null ? (leftPen.Width / 2) : 0;


				this.cellHeight = InnerMargins.Top + InnerMargins.Bottom + topPenHalfWidth + bottomPenHalfWidth;

				double adjustededCellWidth = cellWidth - InnerMargins.Left - InnerMargins.Right - leftPenHalfWidth - rightPenHalfWidth;
				for (int j = 0; j < _content.Count; j++)
				{
					// DeleteMemory is called on each item before it is measured, as it is again
					// before drawing.
					_content[j].DeleteMemory();
					cellHeight += _content[j].GetContentHeight(adjustededCellWidth);
				}
			}

			return cellHeight;
		}

		internal override PdfFlowTableCell[] Split(double cellWidth, double cellHeight)
		{
			PdfFlowTableCompositeCell firstCell = null;
			PdfFlowTableCompositeCell secondCell = this;


			PdfPen topPen = this.GetCurrentCellTopBorder();
			double topPenHalfWidth = topPen != null ? (topPen.Width / 2) : 0;

			PdfPen bottomPen = this.GetCurrentCellBottomBorder();
			double bottomPenHalfWidth = bottomPen != null ? (bottomPen.Width / 2) : 0;

			PdfPen leftPen = this.GetCurrentCellLeftBorder();
			double leftPenHalfWidth = leftPen != null ? (leftPen.Width / 2) : 0;

			PdfPen rightPen = this.GetCurrentCellRightBorder();
			double rightPenHalfWidth = rightPen != null ? (rightPen.Width / 2) : 0;


			double adjustededCellWidth = cellWidth - InnerMargins.Left - InnerMargins.Right - leftPenHalfWidth - rightPenHalfWidth;
			// Only the top margin and the two half pens are subtracted here. The loop stops at the
			// first index i whose item would overflow the remaining height.
			double adjustededCellHeight = cellHeight - InnerMargins.Top - topPenHalfWidth - bottomPenHalfWidth;


			


			double height = 0;
			double contentHeight = 0;
			int i;
			for (i = 0; i < _content.Count; i++)
			{
				contentHeight = _content[i].GetContentHeight(adjustededCellWidth);

				if (height + contentHeight > adjustededCellHeight)
				{
					break;
				}
				height += contentHeight;
			}

			// A negative available height means nothing fits. The first half is an empty clone
			// flagged to dispose, and this cell carries everything forward.
			if (adjustededCellHeight < 0)
			{
				firstCell = this.EmptyClone() as PdfFlowTableCompositeCell;
				firstCell.DisposeContent = true;
				secondCell = this;
			}
			else if (i < _content.Count)
			{
				// Item i straddles the limit. DeleteLine is given the height still free and
				// returns the fitting part and the rest, and either may be null.
				PdfFlowContent[] splittedContent = _content[i].DeleteLine(adjustededCellWidth, adjustededCellHeight - height);

				// Nothing of the very first item fits, so the result is handled like having no
				// room.
				if (splittedContent[0] == null && i == 0)
				{
					firstCell = this.EmptyClone() as PdfFlowTableCompositeCell;
					firstCell.DisposeContent = true;
					secondCell = this;
				}
				else
				{
					firstCell = this.EmptyClone() as PdfFlowTableCompositeCell;
					// The break point carries no margin: the first half loses its bottom margin
					// and the second half loses its top margin.
					firstCell.InnerMargins.Bottom = 0;
					secondCell = this.EmptyClone() as PdfFlowTableCompositeCell;
					secondCell.InnerMargins.Top = 0;


					for (int j = 0; j < i; j++)
					{
						firstCell.Content.Add(_content[j]);
					}

					if (splittedContent[0] != null)
					{
						firstCell.Content.Add(splittedContent[0]);
					}
					if (splittedContent[1] != null)
					{
						secondCell.Content.Add(splittedContent[1]);
					}

					// Items after the straddling one go to the second half unchanged.
					for (int j = i + 1; j < _content.Count; j++)
					{
                        secondCell.Content.Add(_content[j]);
					}
				}
			}
			else
			{
				// All items fit. The first half is a full copy without bottom margin, and the
				// second half is an empty clone.
				firstCell = this.Copy() as PdfFlowTableCompositeCell;
				firstCell.InnerMargins.Bottom = 0;
				secondCell = this.EmptyClone() as PdfFlowTableCompositeCell;
			}

			if (firstCell != null)
			{
				// Both halves keep the original structure element, so one logical cell spans the
				// pages.
				firstCell.structureElement = this.structureElement;
			}
			if (secondCell != null)
			{
				secondCell.structureElement = this.structureElement;
			}
			return new PdfFlowTableCell[] { firstCell, secondCell };
		}

		internal override void DrawCellContent(PdfGraphics graphics, int columnIndex, double left, double top, double cellWidth, double cellHeight, bool cliping)
		{
			// Background is painted first, then borders, then the content on top of them.
			this.DrawCellBackground(graphics, columnIndex, left, top, cellWidth, cellHeight);

			PdfPen topPen = this.GetCurrentCellTopBorder();
			double topPenHalfWidth = topPen != null ? (topPen.Width / 2) : 0;

			PdfPen rightPen = this.GetCurrentCellRightBorder();
			double rightPenHalfWidth = rightPen != null ? (rightPen.Width / 2) : 0;

			PdfPen bottomPen = this.GetCurrentCellBottomBorder();
			double bottomPenHalfWidth = bottomPen != null ? (bottomPen.Width / 2) : 0;

			PdfPen leftPen = this.GetCurrentCellLeftBorder();
			double leftPenHalfWidth = leftPen != null ? (leftPen.Width / 2) : 0;

			this.DrawCellBorders(graphics, topPen, rightPen, bottomPen, leftPen, left, top, cellWidth, cellHeight);



			// The bottom margin is subtracted here, unlike in Split.
			double adjustededCellWidth = cellWidth - InnerMargins.Left - InnerMargins.Right - leftPenHalfWidth - rightPenHalfWidth;
			double adjustededCellHeight = cellHeight - InnerMargins.Top - InnerMargins.Bottom - topPenHalfWidth - bottomPenHalfWidth;

			double contentLeft = left + InnerMargins.Left + leftPenHalfWidth;
			double contentTop = top + InnerMargins.Top + topPenHalfWidth;

			// This uses the VerticalAlign property and the natural height from GetCellHeight.
			// Example: with a cell height of 100 and a natural height of 60, Center starts the
			// content 20 lower, plus the top margin and half pen.
			switch (this.VerticalAlign)
			{
				case PdfGraphicAlign.Center:
					contentTop = top + ((cellHeight - this.GetCellHeight(cellWidth)) / 2) + InnerMargins.Top + topPenHalfWidth;
					break;
				case PdfGraphicAlign.Far:
					contentTop = top + cellHeight - this.GetCellHeight(cellWidth) + InnerMargins.Top + topPenHalfWidth;
					break;
			}

			double contentHeight = 0;

			// Three rectangles are shared by every item; the first starts at the cell's top-left
			// with zero size, and each item fills them in.
			PdfVisualRectangle[] bounds = new PdfVisualRectangle[3] { new PdfVisualRectangle(left, top, 0, 0), new PdfVisualRectangle(), new PdfVisualRectangle() };


			if (cliping)
			{
				// The clip lives inside a saved graphics state, which is restored after the loop
				// so it does not affect later drawing.
				graphics.SaveGraphicsState();
				PdfPath cellPath = new PdfPath();
				cellPath.AddRectangle(left, top, cellWidth, cellHeight);
				graphics.SetClip(cellPath);
			}
			

			for (int i = 0; i < _content.Count; i++)
			{
				// Reset for each item because horizontal alignment below may move it.
				contentLeft = left + InnerMargins.Left + leftPenHalfWidth;

				_content[i].DeleteMemory();
				// Fills bounds and contentHeight for this item at the current position.
				_content[i].InsertBookmark(contentLeft, contentTop, adjustededCellWidth, adjustededCellHeight, bounds, ref contentHeight);

				// When AttachTemplate returns 0, the item is shifted using its measured width,
				// measured from the cell edges rather than the inner margins. Example: a cell 200
				// wide with an item 120 wide and Center gives left+40.
				if (_content[i].AttachTemplate() == 0)
				{
					switch (this.HorizontalAlign)
					{
						case PdfGraphicAlign.Center:
							contentLeft = left + ((cellWidth - bounds[2].Width) / 2);
							break;
						case PdfGraphicAlign.Far:
							contentLeft = left + cellWidth - bounds[2].Width;
							break;
					}
					bounds[0].Left = contentLeft + _content[i].OuterMargins.Left;
					bounds[1].Left = contentLeft + _content[i].OuterMargins.Left + _content[i].InnerMargins.Left;
					bounds[2].Left = contentLeft;
				}

				_content[i].ReplaceTreeNode(graphics, contentLeft, contentTop, adjustededCellWidth, adjustededCellHeight, bounds);

				// Advances by the height reported for this item and stops once the next position
				// is below the cell's bottom edge.
				contentTop = contentTop + contentHeight;
				if (contentTop > top + cellHeight)
				{
					break;
				}
			}

			if (cliping)
			{
				graphics.RestoreGraphicsState();
			}
		}

		internal override void BuildLogicalStructure(PdfStructureElement structureElement, PdfStructureElement container, string title)
		{
			base.BuildLogicalStructure(structureElement, container, title);
			for (int i = 0; i < _content.Count; i++)
		    {
		        // Each content item is linked to the cell's element, which is set only after the
		        // base call.
		        _content[i].FormatForm(this.structureElement);
		    }
		}
	}
}
