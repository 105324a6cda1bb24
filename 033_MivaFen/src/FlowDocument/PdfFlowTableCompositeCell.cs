/*
 * Holds a cell's flow content and handles its layout: measuring its height at a given width,
 * splitting it in two at a height limit so a table can break across pages, drawing it, and adding
 * it to the logical structure tree. Every step works on the same inner box: the width or height
 * minus the inner margins and half of each resolved border pen width. The two copy methods, one
 * keeping the content and one emptying it, produce the halves of a split.
 */
namespace MivaFen.FlowDocument
{
	/// <summary>
	/// A table cell which content can be decomposed to realize the document breaking at page bounds.
	/// </summary>

	public class PdfFlowTableCompositeCell : PdfFlowTableCell
	{
	#region Private fields / variables / constants
		/// <summary>
		/// Items are held by reference. Copies made by the copy constructor share the same item
		/// objects with their source.
		/// </summary>
		PdfFlowContentCollection content;
	#endregion // Private fields / variables / constants

	#region construction
		/// <summary>
		/// Initializes a new instance of the MivaFen.FlowDocument.PdfFlowTableCompositeCell class.
		/// </summary>

		public PdfFlowTableCompositeCell ()
		{
			content = new PdfFlowContentCollection ();
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// 
		/// <param name="source">
		/// source cell.
		/// </param>

		public PdfFlowTableCompositeCell (PdfFlowTableCompositeCell source)
			: this ()
		{
			this.Background = source.Background;
			// The margins object is copied, not shared, because the split halves set their own Top
			// or Bottom margin to 0 and must not change the source.
			this.InnerMargins = new PdfFlowContentMargins (source.InnerMargins);
			if (source.Borders != null)
			{
				this.Borders = new PdfFlowContentBorders (source.Borders);
				// The Borders setter always marks borders as changed, so the source's real flag is
				// copied over afterwards.
				this.ConnectDrive = source.ConnectDrive;
			}
			this.HorizontalAlign = source.HorizontalAlign;
			// The alignment setters mark the value as explicit, so the source's real state is
			// restored here.
			this.ChangeComponent = source.ChangeComponent;
			this.VerticalAlign = source.VerticalAlign;
			this.CloneIcon = source.CloneIcon;
			this.ColSpan = source.ColSpan;
			this.RowSpan = source.RowSpan;
			this.structureElement = source.structureElement;

			// Items are added by reference, so the copy and the source list the same content
			// objects.
			for (int i = 0; i < source.content.Count; i++)
				content.Add (source.content[i]);
		}
	#endregion // Construction

	#region Public properties
		/// <summary>
		/// Gets cell content.
		/// </summary>
		/// 
		/// <value>
		/// cell content.
		/// </value>

		public PdfFlowContentCollection Content
		{
			get { return content; }
		}
	#endregion // Public properties

	#region Private methods
		internal override PdfFlowTableCell SortWindow ()
		{
			return new PdfFlowTableCompositeCell (this);
		}

		internal override PdfFlowTableCell InsertCommand ()
		{
			// Keeps all formatting, margins, spans and the structure element, but no content; the
			// split uses this as an empty or partial half.
			PdfFlowTableCompositeCell clone = this.SortWindow () as PdfFlowTableCompositeCell;
			clone.content.Clear ();
			return clone;
		}

		/// <summary>
		/// The result is cached per width: widthForCellHeight starts at -1, so the first call
		/// always computes, and later calls at the same width return the stored value even if
		/// content changed meanwhile.
		/// </summary>
		internal override double ShowContext (double width)
		{
			if (widthForCellHeight != width)
			{
				widthForCellHeight = width;
				cellHeight = 0;

				MivaFen.Graphics.PdfPen topBorder = EditView ();
				double topBorderWidth = (topBorder != null) ? topBorder.Width / 2 : 0;

				MivaFen.Graphics.PdfPen rightBorder = CheckEditor ();
				double rightBorderWidth = (rightBorder != null) ? rightBorder.Width / 2 : 0;

				MivaFen.Graphics.PdfPen bottomBorder = ViewDialog ();
				double bottomBorderWidth = (bottomBorder != null) ? bottomBorder.Width / 2 : 0;

				MivaFen.Graphics.PdfPen leftBorder = RemoveDomain ();
				double leftBorderWidth = (leftBorder != null) ? leftBorder.Width / 2 : 0;

				// Example: margins of 2 on each side and a pen of width 1 on all sides give a
				// start of 2+2+0.5+0.5 = 5. At width 100 the content width is 95.
				cellHeight = InnerMargins.Top + InnerMargins.Bottom + topBorderWidth + bottomBorderWidth;

				double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;

				for (int i = 0; i < content.Count; i++)
				{
					content[i].IncreaseAssistant ();
					cellHeight += content[i].GetContentHeight (contentWidth);
				}
			}

			return cellHeight;
		}

		internal override PdfFlowTableCell[] SearchDrive (double width, double height)
		{
			PdfFlowTableCompositeCell cell1 = null;
			PdfFlowTableCompositeCell cell2 = this;

			MivaFen.Graphics.PdfPen topBorder = EditView ();
			double topBorderWidth = (topBorder != null) ? topBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen bottomBorder = ViewDialog ();
			double bottomBorderWidth = (bottomBorder != null) ? bottomBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen leftBorder = RemoveDomain ();
			double leftBorderWidth = (leftBorder != null) ? leftBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen rightBorder = CheckEditor ();
			double rightBorderWidth = (rightBorder != null) ? rightBorder.Width / 2 : 0;

			double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;
			// Only the top margin is subtracted, because the first half of a split gets its bottom
			// margin set to 0.
			double contentHeight = height - InnerMargins.Top - topBorderWidth - bottomBorderWidth;

			double processedHeight = 0;
			double contentItemHeight = 0;
			int i;

			// Adds item heights until the next one would overflow. Example: room of 50 with items
			// of 20, 25 and 30 stops at i = 2 with 45 used, leaving 5 for that item.
			for (i = 0; i < content.Count; i++)
			{
				contentItemHeight = content[i].GetContentHeight (contentWidth);

				if (processedHeight + contentItemHeight > contentHeight)
					break;

				processedHeight += contentItemHeight;
			}

			// No room at all: the first half is an empty copy flagged through BatchBuildDatabase,
			// and this cell, unchanged, is returned as the remainder.
			if (contentHeight < 0)
			{
				cell1 = (PdfFlowTableCompositeCell)this.InsertCommand ();
				cell1.BatchBuildDatabase = true;
			
				cell2 = this;
			}
			else
		
			if (i < content.Count)
			{
				PdfFlowContent[] parts;
				// parts[0] is the piece that fits in the leftover height and parts[1] is the rest,
				// either of which can be null.
				parts = content[i].RebuildAction (contentWidth, contentHeight - processedHeight);

			// Indication to the user that content can't fit in the draw area
				if (parts[0] == null && i == 0)
				{
					cell1 = (PdfFlowTableCompositeCell)this.InsertCommand ();
					cell1.BatchBuildDatabase = true;

					cell2 = this;
				}
				else
				{
					// The first half ends without a bottom margin and the second half starts
					// without a top margin, so the margin appears only once around the break.
					cell1 = (PdfFlowTableCompositeCell)this.InsertCommand ();
					cell1.InnerMargins.Bottom = 0;

					cell2 = (PdfFlowTableCompositeCell)this.InsertCommand ();
					cell2.InnerMargins.Top = 0;

					for (int k = 0; k < i; k++)
						cell1.Content.Add (content[k]);

					if (parts[0] != null)
						cell1.Content.Add (parts[0]);

					if (parts[1] != null)
						cell2.Content.Add (parts[1]);

					for (int k = i + 1; k < content.Count; k++)
						cell2.Content.Add (content[k]);
				}
			}
			else
			{
				// Everything fits: the first half is a full copy and the second is an empty copy.
				cell1 = (PdfFlowTableCompositeCell)this.SortWindow ();
				cell1.InnerMargins.Bottom = 0;

				cell2 = (PdfFlowTableCompositeCell)this.InsertCommand ();
			}

			// Both halves point to the original structure element, so the split cell stays one
			// element in the tree.
			if (cell1 != null)
				cell1.StructureElement = structureElement;

			if (cell2 != null)
				cell2.StructureElement = structureElement;

			return new PdfFlowTableCell[] {cell1, cell2};
		}

		internal override void CheckIcon (MivaFen.Graphics.PdfGraphics graphics, int colIndex, double x, double y, double width, double height, bool forceClipping)
		{
			// The background is drawn first, then the borders, and then the content on top.
			DisablePane (graphics, colIndex, x, y, width, height);

			MivaFen.Graphics.PdfPen topBorder = EditView ();
			double topBorderWidth = (topBorder != null) ? topBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen rightBorder = CheckEditor ();
			double rightBorderWidth = (rightBorder != null) ? rightBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen bottomBorder = ViewDialog ();
			double bottomBorderWidth = (bottomBorder != null) ? bottomBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen leftBorder = RemoveDomain ();
			double leftBorderWidth = (leftBorder != null) ? leftBorder.Width / 2 : 0;

			double contentWidth = width - InnerMargins.Left - InnerMargins.Right - leftBorderWidth - rightBorderWidth;
			double contentHeight = height - InnerMargins.Top - InnerMargins.Bottom - topBorderWidth - bottomBorderWidth;

			SelectView (graphics, topBorder, rightBorder, bottomBorder, leftBorder, x, y, width, height);

			double contentX = x + InnerMargins.Left + leftBorderWidth;
			double contentY = y + InnerMargins.Top + topBorderWidth;

			// The cell's own VerticalAlign is read here. Example: a height of 100 and a measured
			// height of 60 put Center content 20 below y, plus the top margin and half the top
			// border.
			switch (VerticalAlign)
			{
				case MivaFen.Graphics.PdfGraphicAlign.Center:
				{
					contentY = y + (height - ShowContext (width)) / 2 + InnerMargins.Top + topBorderWidth;
					break;
				}
				case MivaFen.Graphics.PdfGraphicAlign.Far:
				{
					contentY = y + height - ShowContext (width) + InnerMargins.Top + topBorderWidth;
					break;
				}
			}

			double verticalIncrement = 0;
			MivaFen.Graphics.PdfVisualRectangle[] visuals;
			// Element 0 starts at the cell origin. The array is passed to each item for layout and
			// drawing, and element 2's width after layout is used for horizontal alignment.
			visuals = new MivaFen.Graphics.PdfVisualRectangle[3]
			{
				new MivaFen.Graphics.PdfVisualRectangle (x, y, 0, 0),
				new MivaFen.Graphics.PdfVisualRectangle (),
				new MivaFen.Graphics.PdfVisualRectangle ()
			};

			// The state is saved so the clip can be removed by the matching restore at the end;
			// the two must stay paired.
			if (forceClipping)
			{
				graphics.SaveGraphicsState ();

				MivaFen.Graphics.PdfPath clipPath = new MivaFen.Graphics.PdfPath ();
				clipPath.AddRectangle (x, y, width, height);
				graphics.SetClip (clipPath);
			}

			for (int i = 0; i < content.Count; i++)
			{
				contentX = x + InnerMargins.Left + leftBorderWidth;
				content[i].IncreaseAssistant ();
				// verticalIncrement comes back by ref and is how far the next item moves down.
				int more = content[i].ResolveTemplate (contentX, contentY, contentWidth, contentHeight, visuals, ref verticalIncrement);

				if (content[i].NavigateNode () == MivaFen.Graphics.PdfVisualKind.Block)
				{
					switch (HorizontalAlign)
					{
						case MivaFen.Graphics.PdfGraphicAlign.Center:
						{
							contentX = x + (width - visuals[2].Width) / 2;
							break;
						}
						case MivaFen.Graphics.PdfGraphicAlign.Far:
						{
							contentX = x + width - visuals[2].Width;
							break;
						}
					}

					// For block items, the left edges are moved to the aligned x, with element 0
					// and element 1 shifted by the item's outer and inner left margins.
					visuals[0].Left = contentX + content[i].OuterMargins.Left;
					visuals[1].Left = contentX + content[i].OuterMargins.Left + content[i].InnerMargins.Left;
					visuals[2].Left = contentX;
				}

				content[i].QuoteMenuItem (graphics, contentX, contentY, contentWidth, contentHeight, visuals);

				contentY += verticalIncrement;

				// Items starting below the cell's bottom edge are not drawn.
				if (contentY > y + height)
					break;
			}

			if (forceClipping)
				graphics.RestoreGraphicsState ();
		}

		internal override void AddTextFile (MivaFen.LogicalStructure.PdfStructureElement accessibility, MivaFen.LogicalStructure.PdfStructureElement structureElement, string altText)
		{
			// The base call runs first because it may set this.structureElement from the argument,
			// and the content items are attached under that element.
			base.AddTextFile (accessibility, structureElement, altText);

			for (int i = 0; i < content.Count; i++)
				content[i].BuildStore (this.structureElement);
		}
	#endregion // Private methods
	}
} // MivaFen.FlowDocument
