/*
 * A table cell whose content is a list of flow items stacked top to bottom. It measures its height
 * for a given width and caches the result by width. When the content exceeds the available height
 * it splits into two cells. It draws its background, borders and content, applying alignment and
 * optional clipping. Every measurement subtracts the inner margins and half of each resolved
 * border pen width, so content stays inside the border strokes. Copies share content items and the
 * structure element with their source.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	public class PdfFlowTableCompositeCell : PdfFlowTableCell
	{
		private PdfFlowContentCollection content;
		public PdfFlowTableCompositeCell()
		{
			content = new PdfFlowContentCollection();
		}
		/// <summary>
		/// Content items are added by reference, not cloned, and the structure element is shared.
		/// Margins and borders get their own copies. Copying Borders marks them as set, so the
		/// source's flag is then copied over it.
		/// </summary>
		public PdfFlowTableCompositeCell(PdfFlowTableCompositeCell source) : this()
		{
			Background = source.Background;
			InnerMargins = new PdfFlowContentMargins(source.InnerMargins);
			if (source.Borders != null)
			{
				Borders = new PdfFlowContentBorders(source.Borders);
				GenerateAspect = source.GenerateAspect;
			}
			// The alignments are copied together with their set flags.
			HorizontalAlign = source.HorizontalAlign;
			JoinProject = source.JoinProject;
			VerticalAlign = source.VerticalAlign;
			SelectVector = source.SelectVector;
			ColSpan = source.ColSpan;
			RowSpan = source.RowSpan;
			structureElement = source.structureElement;
			int i = 0;
			while (i < source.content.Count)
			{
				content.Add(source.content[i]);
				i++;
			}
		}
		public PdfFlowContentCollection Content
		{
			get
			{
				return content;
			}
		}
		internal override PdfFlowTableCell DetachActivator()
		{
			return new PdfFlowTableCompositeCell(this);
		}
		/// <summary>
		/// Used for the split parts: the same settings with an empty content list.
		/// </summary>
		internal override PdfFlowTableCell AttachIcon()
		{
			PdfFlowTableCompositeCell pdfFlowTableCompositeCell = DetachActivator() as PdfFlowTableCompositeCell;
			pdfFlowTableCompositeCell.content.Clear();
			return pdfFlowTableCompositeCell;
		}
		/// <summary>
		/// Recomputes only when the width differs from the last one measured. Example: width 100,
		/// left and right margins 3, side pens of width 1 gives a content width of 100 - 3 - 3 -
		/// 0.5 - 0.5 = 93. With top and bottom margins 2 and pens of width 1, the base height is 5
		/// before the content heights are added.
		/// </summary>
		internal override double EnableForm(double width)
		{
			if (widthForCellHeight != width)
			{
				widthForCellHeight = width;
				cellHeight = 0.0;
				PdfPen topPen = DeployEmulator();
				double topHalf = (topPen != null) ? (topPen.Width / 2.0) : 0.0;
				PdfPen rightPen = DisconnectSolution();
				double rightHalf = (rightPen != null) ? (rightPen.Width / 2.0) : 0.0;
				PdfPen bottomPen = Deploy();
				double bottomHalf = (bottomPen != null) ? (bottomPen.Width / 2.0) : 0.0;
				PdfPen leftPen = IncreaseProcess();
				double leftHalf = (leftPen != null) ? (leftPen.Width / 2.0) : 0.0;
				cellHeight = InnerMargins.Top + InnerMargins.Bottom + topHalf + bottomHalf;
				double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftHalf - rightHalf;
				int i = 0;
				while (i < content.Count)
				{
					content[i].SplitCommand();
					cellHeight += content[i].GetContentHeight(contentWidth);
					i++;
				}
			}
			return cellHeight;
		}
		internal override PdfFlowTableCell[] ProcessNetwork(double width, double availableHeight)
		{
			PdfFlowTableCompositeCell firstCell = null;
			PdfFlowTableCompositeCell secondCell = this;
			PdfPen topPen = DeployEmulator();
			double topHalf = (topPen != null) ? (topPen.Width / 2.0) : 0.0;
			PdfPen bottomPen = Deploy();
			double bottomHalf = (bottomPen != null) ? (bottomPen.Width / 2.0) : 0.0;
			PdfPen leftPen = IncreaseProcess();
			double leftHalf = (leftPen != null) ? (leftPen.Width / 2.0) : 0.0;
			PdfPen rightPen = DisconnectSolution();
			double rightHalf = (rightPen != null) ? (rightPen.Width / 2.0) : 0.0;
			double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftHalf - rightHalf;
			// The bottom margin is not subtracted because the first part of a split has its bottom
			// margin set to 0.
			double contentHeight = availableHeight - InnerMargins.Top - topHalf - bottomHalf;
			double usedHeight = 0.0;
			double itemHeight = 0.0;
			int index = 0;
			// Finds the first item that does not fit whole. The index equals Count when every item
			// fits.
			for (index = 0; index < content.Count; index++)
			{
				itemHeight = content[index].GetContentHeight(contentWidth);
				if (usedHeight + itemHeight > contentHeight)
				{
					break;
				}
				usedHeight += itemHeight;
			}
			// Not even the top margin and borders fit. An empty placeholder becomes the first
			// part, and this whole cell becomes the rest.
			if (contentHeight < 0.0)
			{
				firstCell = (PdfFlowTableCompositeCell)AttachIcon();
				firstCell.BatchBuildImage = true;
				secondCell = this;
			}
			else if (index < content.Count)
			{
				// The overflowing item is split into the part that fits the remaining height and
				// the rest.
				PdfFlowContent[] splitContent = content[index].JoinQueue(contentWidth, contentHeight - usedHeight);
				// No part of the very first item fits, so the cell moves on whole behind a
				// placeholder.
				if (splitContent[0] == null && index == 0)
				{
					firstCell = (PdfFlowTableCompositeCell)AttachIcon();
					firstCell.BatchBuildImage = true;
					secondCell = this;
				}
				else
				{
					// Where the two parts meet, the first loses its bottom margin and the second
					// its top margin. Items before the index go first, items after it go second.
					firstCell = (PdfFlowTableCompositeCell)AttachIcon();
					firstCell.InnerMargins.Bottom = 0.0;
					secondCell = (PdfFlowTableCompositeCell)AttachIcon();
					secondCell.InnerMargins.Top = 0.0;
					for (int i = 0; i < index; i++)
					{
						firstCell.Content.Add(content[i]);
					}
					if (splitContent[0] != null)
					{
						firstCell.Content.Add(splitContent[0]);
					}
					if (splitContent[1] != null)
					{
						secondCell.Content.Add(splitContent[1]);
					}
					for (int j = index + 1; j < content.Count; j++)
					{
						secondCell.Content.Add(content[j]);
					}
				}
			}
			else
			{
				// All content fits: a full copy with no bottom margin comes first, followed by an
				// empty copy.
				firstCell = (PdfFlowTableCompositeCell)DetachActivator();
				firstCell.InnerMargins.Bottom = 0.0;
				secondCell = (PdfFlowTableCompositeCell)AttachIcon();
			}
			// Both parts keep the same structure element, so they stay one logical cell.
			if (firstCell != null)
			{
				firstCell.StructureElement = structureElement;
			}
			if (secondCell != null)
			{
				secondCell.StructureElement = structureElement;
			}
			return new PdfFlowTableCell[]
			{
				firstCell,
				secondCell
			};
		}
		internal override void EditActivity(PdfGraphics graphics, int columnIndex, double x, double y, double width, double height, bool clip)
		{
			ConnectStub(graphics, columnIndex, x, y, width, height);
			PdfPen topPen = DeployEmulator();
			double topHalf = (topPen != null) ? (topPen.Width / 2.0) : 0.0;
			PdfPen rightPen = DisconnectSolution();
			double rightHalf = (rightPen != null) ? (rightPen.Width / 2.0) : 0.0;
			PdfPen bottomPen = Deploy();
			double bottomHalf = (bottomPen != null) ? (bottomPen.Width / 2.0) : 0.0;
			PdfPen leftPen = IncreaseProcess();
			double leftHalf = (leftPen != null) ? (leftPen.Width / 2.0) : 0.0;
			double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftHalf - rightHalf;
			double contentHeight = height - InnerMargins.Top - InnerMargins.Bottom - topHalf - bottomHalf;
			CheckToolbar(graphics, topPen, rightPen, bottomPen, leftPen, x, y, width, height);
			double contentX = x + InnerMargins.Left + leftHalf;
			double contentY = y + InnerMargins.Top + topHalf;
			// Near keeps the top position. Far places the measured height against the cell bottom.
			// Center splits the leftover height evenly. Example: height 100, measured 60, top
			// margin 2 and top half-pen 0.5 give contentY = y + 20 + 2.5.
			PdfGraphicAlign verticalAlign = VerticalAlign;
			if (verticalAlign != PdfGraphicAlign.Center)
			{
				if (verticalAlign == PdfGraphicAlign.Far)
				{
					contentY = y + height - EnableForm(width) + InnerMargins.Top + topHalf;
				}
			}
			else
			{
				contentY = y + (height - EnableForm(width)) / 2.0 + InnerMargins.Top + topHalf;
			}
			double advance = 0.0;
			// Three rectangles and an advance are passed to each item. SortCondition fills them
			// in, and advance moves contentY down after each item.
			PdfVisualRectangle[] bounds = new PdfVisualRectangle[]
			{
				new PdfVisualRectangle(x, y, 0.0, 0.0),
				new PdfVisualRectangle(),
				new PdfVisualRectangle()
			};
			if (clip)
			{
				// The graphics state is saved so the clip applies only to this cell and is undone
				// after the content loop.
				graphics.SaveGraphicsState();
				PdfPath pdfPath = new PdfPath();
				pdfPath.AddRectangle(x, y, width, height);
				graphics.SetClip(pdfPath);
			}
			int i = 0;
			while (i < content.Count)
			{
				contentX = x + InnerMargins.Left + leftHalf;
				content[i].SplitCommand();
				content[i].SortCondition(contentX, contentY, contentWidth, contentHeight, bounds, ref advance);
				// Horizontal alignment is applied only when the item's UncheckGroup returns 0. The
				// three bounds are then moved to the new contentX.
				if (content[i].UncheckGroup() == 0)
				{
					PdfGraphicAlign horizontalAlign = HorizontalAlign;
					if (horizontalAlign != PdfGraphicAlign.Center)
					{
						if (horizontalAlign == PdfGraphicAlign.Far)
						{
							// Far alignment places the item's outer bounds against the cell's right
							// inner margin.
							contentX = x + width - InnerMargins.Right - rightHalf - bounds[2].Width;
						}
					}
					else
					{
						// Centering uses the full cell width, without the margins or pen halves.
						contentX = x + (width - bounds[2].Width) / 2.0;
					}
					bounds[0].Left = contentX + content[i].OuterMargins.Left;
					bounds[1].Left = contentX + content[i].OuterMargins.Left + content[i].InnerMargins.Left;
					bounds[2].Left = contentX;
				}
				content[i].OpenNetwork(graphics, contentX, contentY, contentWidth, contentHeight, bounds);
				contentY += advance;
				// Drawing stops once content passes the bottom of the cell; the remaining items
				// are not drawn.
				if (contentY > y + height)
				{
					break;
				}
				i++;
			}
			if (clip)
			{
				graphics.RestoreGraphicsState();
			}
		}
		/// <summary>
		/// The cell's element is registered first, so each content item can attach under it.
		/// </summary>
		internal override void DeleteEmulator(PdfStructureElement parentElement, PdfStructureElement defaultElement, string headerId)
		{
			base.DeleteEmulator(parentElement, defaultElement, headerId);
			for (int i = 0; i < content.Count; i++)
			{
				content[i].ExtractDirectory(structureElement);
			}
		}
	}
}
