/*
 * Lays out and draws a table cell whose content is a list of flow content items stacked top to
 * bottom. GetCellHeight adds the inner margins, half of each resolved border pen width and the
 * height of each item at the width left after the side margins and borders, and it caches the
 * result per width. SplitCell walks the same items to find where the available page height runs
 * out and builds a top and a bottom cell from them. DrawCell clips to the cell, then places each
 * item in turn, moving down by the step height each item reports. Clone and CloneEmpty give the
 * copies that the split hands back.
 */
using System;
using System.Linq;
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
	/// Represents the composite table cell.
	/// </summary>
	public class PdfFlowTableCompositeCell : PdfFlowTableCell
	{
		/// <summary>
		/// Creates new instance of the <see cref="PdfFlowTableCompositeCell"/>.
		/// </summary>
		public PdfFlowTableCompositeCell()
		{
			// Every constructor starts with an empty collection, so Content is never null.
			this.m_Content = new PdfFlowContentCollection();
		}



		/// <summary>
		/// Creates copy of the specified <see cref="PdfFlowTableCompositeCell"/> instance.
		/// </summary>
		/// <param name="source"><see cref="PdfFlowTableCompositeCell"/> instance to be copied.</param>
		public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source)
			: this()
		{
			// Setting the align properties turns on the override flags, so they are set from the
			// source afterwards. A copy therefore keeps the source's alignment override, if any.
			this.Background = source.Background;
			this.InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
			if (source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders(source.Borders);
				this.UseCustomBorders = source.UseCustomBorders;
			}
			this.HorizontalAlign = source.HorizontalAlign;
			this.UseCustomHorizontalAlign = source.UseCustomHorizontalAlign;
			this.VerticalAlign = source.VerticalAlign;
			this.UseCustomVerticalAlign = source.UseCustomVerticalAlign;
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;

			// The copy shares the same structure element as the source, so both cells map to one
			// tagged element.
			this.m_StructureElement = source.m_StructureElement;

			// The same content objects are added to the new collection and are not cloned here, so
			// changes to an item show up in both cells.
			for (int i = 0; i < source.m_Content.Count; i++)
			{
				this.m_Content.Add(source.m_Content[i]);
			}
		}



		private PdfFlowContentCollection m_Content;
		/// <summary>
		/// Gets the flow content collection.
		/// </summary>
		public PdfFlowContentCollection Content
		{
			get
			{
				return this.m_Content;
			}
		}


		
		internal override PdfFlowTableCell Clone()
		{
			return new PdfFlowTableCompositeCell(this);
		}



		/// <summary>
		/// Keeps margins, borders, alignment, spans and structure element from the copy constructor
		/// and drops only the content.
		/// </summary>
		internal override PdfFlowTableCell CloneEmpty()
		{
			PdfFlowTableCompositeCell cell = this.Clone() as PdfFlowTableCompositeCell;
			cell.m_Content.Clear();

			return cell;			
		}


		internal override double GetCellHeight(double width)
		{
			// m_WidthForCellHeight starts at -1, so the first call always computes; later calls
			// with the same width return the cached height.
			if (this.m_WidthForCellHeight != width)
			{
				this.m_WidthForCellHeight = width;
				this.m_CellHeight = 0;

				PdfPen top = this.ResolveTopBorder();
				double topOffset = top != null ? top.Width / 2 : 0;

				PdfPen bottom = this.ResolveBottomBorder();
				double bottomOffset = bottom != null ? bottom.Width / 2 : 0;

				PdfPen left = this.ResolveLeftBorder();
				double leftOffset = left != null ? left.Width / 2 : 0;

				PdfPen right = this.ResolveRightBorder();
				double rightOffset = right != null ? right.Width / 2 : 0;

				// Example: inner margins of 5 on every side and border pens 2 wide give 5 + 5 + 1
				// + 1 = 12 before any content; a width of 200 leaves 200 - 5 - 5 - 1 - 1 = 188 for
				// the items.
				this.m_CellHeight += this.InnerMargins.Top + this.InnerMargins.Bottom + topOffset + bottomOffset;

				double contentWidth = width - this.InnerMargins.Left - this.InnerMargins.Right - leftOffset - rightOffset;

                for (int i = 0; i < this.m_Content.Count; i++)
                {
					this.m_Content[i].IncreasePackage();
					this.m_CellHeight += this.m_Content[i].GetContentHeight(contentWidth);
                }
			}

			return this.m_CellHeight;
		}



		internal override PdfFlowTableCell[] SplitCell(double width, double height)
		{
			PdfFlowTableCompositeCell topCell = null;
			PdfFlowTableCompositeCell bottomCell = this;

			PdfPen top = this.ResolveTopBorder();
			double topOffset = top != null ? top.Width / 2 : 0;

			PdfPen bottom = this.ResolveBottomBorder();
			double bottomOffset = bottom != null ? bottom.Width / 2 : 0;

			PdfPen left = this.ResolveLeftBorder();
			double leftOffset = left != null ? left.Width / 2 : 0;

			PdfPen right = this.ResolveRightBorder();
			double rightOffset = right != null ? right.Width / 2 : 0;

			double contentWidth = width - this.InnerMargins.Left - this.InnerMargins.Right - leftOffset - rightOffset;
			// The bottom inner margin is not subtracted here. Example: height 100, top margin 5
			// and offsets of 1 each leave 93 for content.
			double heightLeft = height - this.InnerMargins.Top - topOffset - bottomOffset;

			double splitHeight = 0;
			double splitStepHeight = 0;

			int i = 0;
			// After the loop, i is the first item that does not fit whole, or Count when every
			// item fits; splitHeight is the height of the items before i.
			for (i = 0; i < this.m_Content.Count; i++)
			{
				splitStepHeight = this.m_Content[i].GetContentHeight(contentWidth);
				if (splitHeight + splitStepHeight > heightLeft)
				{
					break;
				}

				splitHeight += splitStepHeight;
			}

			// With no room even for the top margin and borders, the top half is an empty
			// placeholder and this whole cell moves to the next page unchanged.
			if (heightLeft < 0)
			{
				topCell = this.CloneEmpty() as PdfFlowTableCompositeCell;
				topCell.IsPlaceholder = true;
				bottomCell = this;
			}
			else if (i < this.m_Content.Count)
			{
				// Item i is split at the space still free; element 0 goes to the top cell and
				// element 1 to the bottom cell, and either may be null.
				PdfFlowContent[] splitContent = this.m_Content[i].SaveMenu(contentWidth, heightLeft - splitHeight);
				// When nothing of the first item fits, no content would stay on this page, so this
				// is handled like the no-room case.
				if (splitContent[0] == null && i == 0)
				{
					topCell = this.CloneEmpty() as PdfFlowTableCompositeCell;
					topCell.IsPlaceholder = true;
					bottomCell = this;
				}
				else
				{
					topCell = this.CloneEmpty() as PdfFlowTableCompositeCell;
					// The inner margins at the cut are zeroed so that the two halves do not each
					// add spacing where the cell is broken.
					topCell.InnerMargins.Bottom = 0;

					bottomCell = this.CloneEmpty() as PdfFlowTableCompositeCell;
					bottomCell.InnerMargins.Top = 0;

					for (int k = 0; k < i; k++)
					{
						topCell.Content.Add(this.m_Content[k]);
					}

					if (splitContent[0] != null)
					{
						topCell.Content.Add(splitContent[0]);
					}
					if (splitContent[1] != null)
					{
						bottomCell.Content.Add(splitContent[1]);
					}

					for (int k = i + 1; k < this.m_Content.Count; k++)
					{
						bottomCell.Content.Add(this.m_Content[k]);
					}
				}
			}
			else
			{
				// Everything fits: the top keeps all content without a bottom margin, and the
				// bottom half is an empty copy that is not marked as a placeholder.
				topCell = this.Clone() as PdfFlowTableCompositeCell;
				topCell.InnerMargins.Bottom = 0;

				bottomCell = this.CloneEmpty() as PdfFlowTableCompositeCell;
			}


			if (topCell != null)
			{
				// Both halves keep this cell's structure element so that their parts are tagged as
				// one cell.
				topCell.StructureElement = this.StructureElement;
			}
			if (bottomCell != null)
			{
				bottomCell.StructureElement = this.StructureElement;
			}

			return new PdfFlowTableCell[] { topCell, bottomCell };
		}



		/// <summary>
		/// Draws the cell.
		/// </summary>
		/// <param name="graphics">Table page graphics.</param>
		/// <param name="colIndex">Index of the column containing the cell.</param>
		/// <param name="x">Cell left border top left corner x coordinate.</param>
		/// <param name="y">Cell top border top left corner y coordinate.</param>
		/// <param name="cellWidth">Cell column width.</param>
		/// <param name="cellHeight">Cell height.</param>
		/// <param name="firstRowInCell">Indicates whether it is the beginning of the cell.</param>
		internal override void DrawCell(PdfGraphics graphics, int colIndex, double x, double y, double cellWidth, double cellHeight, bool firstRowInCell)
		{
			// The background is drawn first so that the borders and content painted afterwards lie
			// on top of it.
			this.DrawCellBackgroundRectangle(graphics, colIndex, x, y, cellWidth, cellHeight);

			PdfPen top = this.ResolveTopBorder();
			double topOffset = top != null ? top.Width / 2 : 0;

			PdfPen bottom = this.ResolveBottomBorder();
			double bottomOffset = bottom != null ? bottom.Width / 2 : 0;

			PdfPen left = this.ResolveLeftBorder();
			double leftOffset = left != null ? left.Width / 2 : 0;

			PdfPen right = this.ResolveRightBorder();
			double rightOffset = right != null ? right.Width / 2 : 0;

			double contentWidth = cellWidth - this.InnerMargins.Left - this.InnerMargins.Right - leftOffset - rightOffset;
			double contentHeight = cellHeight - this.InnerMargins.Top - this.InnerMargins.Bottom - topOffset - bottomOffset;

            this.DrawCellBorder(graphics, top, right, bottom, left, x, y, cellWidth, cellHeight);

            double contentX = x + this.InnerMargins.Left + leftOffset;
            double contentY = y + this.InnerMargins.Top + topOffset;

            // The cell's own VerticalAlign property is read here. GetCellHeight already contains
            // the margins and borders, so they are added back to reach the content top. Example:
            // cellHeight 100, natural height 40, top margin 5 and topOffset 1 give contentY = y +
            // 30 + 6 for Center.
            switch (this.VerticalAlign)
            {
                case PdfGraphicAlign.Center:
                    contentY = y + (cellHeight - this.GetCellHeight(cellWidth)) / 2 + this.InnerMargins.Top + topOffset;
                    break;
                case PdfGraphicAlign.Far:
                    contentY = y + cellHeight - this.GetCellHeight(cellWidth) + this.InnerMargins.Top + topOffset;
                    break;
            }

			double contentStepHeight = 0;
			PdfVisualRectangle[] rectangles = new PdfVisualRectangle[] 
			{
				new PdfVisualRectangle(x, y, 0, 0),
				new PdfVisualRectangle(),
				new PdfVisualRectangle()
			};
			// The clip is set only when firstRowInCell is true, and the state is restored after
			// the loop to remove it.
			bool saveRestoreGraphicsState = firstRowInCell;

			if (saveRestoreGraphicsState)
			{
				graphics.SaveGraphicsState();
				PdfPath path = new PdfPath();
				path.AddRectangle(x, y, cellWidth, cellHeight);
				graphics.SetClip(path);
			}

            for (int i = 0; i < this.m_Content.Count; i++)
            {
				contentX = x + this.InnerMargins.Left + leftOffset;
				this.m_Content[i].IncreasePackage();
				this.m_Content[i].SplitSymbol(contentX, contentY, contentWidth, contentHeight, rectangles, ref contentStepHeight);

				// The horizontal cell alignment is applied only to items for which ClearControl
				// returns PdfFlowAlign.Center. Their X positions come from rectangles[2].Width,
				// and rectangles 0 and 1 are then moved by the item's outer and inner left
				// margins.
				if (this.m_Content[i].ClearControl() == PdfFlowAlign.Center)
				{
                    switch (this.HorizontalAlign)
                    {
                        case PdfGraphicAlign.Center:
                            contentX = x + (cellWidth - rectangles[2].Width) / 2;
                            break;
                        case PdfGraphicAlign.Far:
                            contentX = x + cellWidth - rectangles[2].Width;
                            break;
                    }

					rectangles[0].Left = contentX + this.m_Content[i].OuterMargins.Left;
					rectangles[1].Left = contentX + this.m_Content[i].OuterMargins.Left + this.m_Content[i].InnerMargins.Left;
					rectangles[2].Left = contentX;
				}

				this.m_Content[i].DisconnectToolbar(graphics, contentX, contentY, contentWidth, contentHeight, rectangles);

				// contentStepHeight is filled in by SplitSymbol; drawing stops once the next
				// position is past the cell bottom, and later items are skipped.
				contentY += contentStepHeight;
				if (contentY > y + cellHeight)
				{
					break;
				}
            }


			if (saveRestoreGraphicsState)
			{
				graphics.RestoreGraphicsState();
			}
		}



		/// <summary>
		/// Associates the logical structure element with the cell.
		/// </summary>
		/// <param name="rowElement">Row logical structure element.</param>
		/// <param name="cellElement">Structure element used when the cell has none.</param>
		/// <param name="headerId">Identifier of the header cell, or null.</param>
		internal override void AssociateLogicalStructureElement(PdfStructureElement rowElement, PdfStructureElement cellElement, string headerId)
		{
			// The base call runs first because it may set m_StructureElement, which the items then
			// attach to.
			base.AssociateLogicalStructureElement(rowElement, cellElement, headerId);
			for (int i = 0; i < this.m_Content.Count; i++)
			{
				m_Content[i].AssociateLogicalStructureElement(this.m_StructureElement);
			}
		}
	}
}
