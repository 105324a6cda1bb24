/*
 * Lets the user drag a rectangle over a page with the left mouse button and reports it to
 * lineList. JoinCommand records the start point relative to the page offsets TestTreeNode and
 * BuildMenuItem. SelectNode moves the end point and redraws during the drag, and DisableStub
 * finishes the drag and raises AllocateXmlFile. A right click inside the rectangle raises
 * ViewAssistant. BuildGroup rescales the stored coordinates when the zoom changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class DomainSet : OutlineProvider
	{
		private ContextOptions rectangleRenderer;

		private bool isSelecting;
		private Point startPoint;
		private Point endPoint;
		private Rectangle selectionBounds;
		private PathVisualAppearance appearance;
		private bool persistSelection;

		internal DomainSet(PdfDocumentView view, PathVisualAppearance appearance, bool persistSelection)
			: base(view)
		{
			this.selectionBounds = Rectangle.Empty;
			this.appearance = appearance;
			this.persistSelection = persistSelection;
			// SaveBuilder uses this renderer to draw the rectangle outline.
			this.rectangleRenderer = ContextOptions.SearchXmlFile(view.ResizeHandleStyle, 0, 12);
		}

		internal override bool SortSymbol(Point location, MouseButtons button)
		{
			// && binds tighter than ||, so this is true when a non-left button is pressed outside
			// the rectangle, or when no area has been dragged.
			return button != MouseButtons.Left && !this.selectionBounds.Contains(location)
				||
				this.startPoint.X == this.endPoint.X && this.startPoint.Y == this.endPoint.Y;
		}

		internal override void TestTreeNode(ProcessService page, Point location, MouseButtons button)
		{
			// Only a right click inside a rectangle of nonzero size is reported, with
			// RebuildCommand's conversion of the bounds passed along.
			if (this.selectionBounds.Width > 0 && this.selectionBounds.Height > 0 && this.selectionBounds.Contains(location) && button == MouseButtons.Right)
			{
				PdfVisualRectangle visualRectangle = this.windowSet.RebuildCommand(this.selectionBounds);
				PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(this.windowSet.SortStub, this.selectionBounds, visualRectangle);
				this.lineList.ViewAssistant(args);
			}
		}

		internal override void JoinCommand(ProcessService page, Point location, MouseButtons button)
		{
			if (button != MouseButtons.Left)
				return;
			// A press that is not over a page starts no drag.
			if (page != null)
			{
				this.isSelecting = true;
				this.windowSet = page;
				// Start and end begin equal, so a click with no movement leaves a zero-size
				// rectangle.
				this.startPoint = new Point(location.X - this.windowSet.TestTreeNode, location.Y - this.windowSet.BuildMenuItem);
				this.endPoint = new Point(location.X - this.windowSet.TestTreeNode, location.Y - this.windowSet.BuildMenuItem);
			}
		}

		internal override void SelectNode(ProcessService page, Point location, MouseButtons button)
		{
			if (this.isSelecting)
			{
				location = this.SearchBitmap(location);
				this.endPoint.X = location.X - this.windowSet.TestTreeNode;
				this.endPoint.Y = location.Y - this.windowSet.BuildMenuItem;

				this.RedrawSelection(page, location, true);
			}
		}

		internal override void DisableStub(ProcessService page, Point location, MouseButtons button)
		{
			if(!this.isSelecting)
				return;

			// Clearing the flag before the final redraw means SaveBuilder draws the outline only
			// when persistSelection is set, so otherwise the rectangle is erased on release.
			this.isSelecting = false;

			location = this.SearchBitmap(location);
			this.endPoint.X = location.X - this.windowSet.TestTreeNode;
			this.endPoint.Y = location.Y - this.windowSet.BuildMenuItem;

			this.RedrawSelection(this.windowSet, location, this.persistSelection);

			// A plain click gives zero width or height and raises no event.
			if (this.selectionBounds.Width > 0 && this.selectionBounds.Height > 0)
			{
				PdfVisualRectangle visualRectangle = this.windowSet.RebuildCommand(this.selectionBounds);
				PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(this.windowSet.SortStub, this.selectionBounds, visualRectangle);
				this.lineList.AllocateXmlFile(args);
			}
		}

		private void RedrawSelection(ProcessService page, Point location, bool drawSelection)
		{
			// The bounds are normalised so dragging up or left works. For example, start (50,40),
			// end (20,70) and offsets (10,5) give left 30, width 30, top 45 and height 30.
			int left = this.startPoint.X + this.windowSet.TestTreeNode;
			int width = this.endPoint.X - this.startPoint.X;
			if (width < 0)
			{
				left = this.endPoint.X + this.windowSet.TestTreeNode;
				width = -width;
			}

			int top = this.startPoint.Y + this.windowSet.BuildMenuItem;
			int height = this.endPoint.Y - this.startPoint.Y;
			if (height < 0)
			{
				top = this.endPoint.Y + this.windowSet.BuildMenuItem;
				height = -height;
			}

			Rectangle newBounds = new Rectangle(left, top, width, height);
			// Uniting with the previous bounds makes the repaint cover the old outline as well,
			// which erases it when the rectangle shrinks.
			if (this.selectionBounds.IsEmpty)
			{
				this.selectionBounds = newBounds;
			}
			else if (!this.selectionBounds.Contains(newBounds))
			{
				this.selectionBounds = Rectangle.Union(this.selectionBounds, newBounds);
			}

			int margin = 0;
			if (this.appearance.Outline != null)
			{
				// The padding keeps the stroke inside the repainted area. An outline width of 1
				// gives (int)6.5 = 6.
				margin = (int)(this.appearance.Outline.Width + 5.5);
			}

			// Math.Max keeps the bitmap at least 1×1, because Bitmap rejects zero sizes.
			using (Bitmap buffer = new Bitmap(Math.Max(1, this.selectionBounds.Width + 2 * margin), Math.Max(1, this.selectionBounds.Height + 2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics bufferGraphics = System.Drawing.Graphics.FromImage(buffer))
				{
					// Shifting the origin maps the padded area's top-left corner to the bitmap's
					// (0,0).
					bufferGraphics.TranslateTransform(-this.selectionBounds.X + margin, -this.selectionBounds.Y + margin);
					// ExtractProcess is given the padded area first, so whatever it draws lies
					// beneath the outline added by SaveBuilder.
					this.windowSet.ExtractProcess(bufferGraphics, new Rectangle(this.selectionBounds.X - margin, this.selectionBounds.Y - margin, this.selectionBounds.Width + 2 * margin, this.selectionBounds.Height + 2 * margin), false, null);

					if (drawSelection)
					{
						this.SaveBuilder(bufferGraphics);
					}
				}

				using (System.Drawing.Graphics viewGraphics = this.lineList.CreateGraphics())
				{
					// The composed buffer is drawn to the control in one call.
					viewGraphics.DrawImageUnscaled(buffer, this.selectionBounds.X - margin, this.selectionBounds.Y - margin);
				}
			}

			// After painting, the bounds shrink back to the new rectangle, so the next union does
			// not keep growing.
			this.selectionBounds.X = left;
			this.selectionBounds.Y = top;
			this.selectionBounds.Width = width;
			this.selectionBounds.Height = height;
		}

		internal override void SaveBuilder(System.Drawing.Graphics graphics)
		{
			// The outline is drawn during a drag or, once the drag has finished, only when the
			// selection persists. The bounds are normalised in the same way as in RedrawSelection.
			if (this.isSelecting || this.persistSelection)
			{
				int left = this.startPoint.X + this.windowSet.TestTreeNode;
				int width = this.endPoint.X - this.startPoint.X;
				if (width < 0)
				{
					left = this.endPoint.X + this.windowSet.TestTreeNode;
					width = -width;
				}

				int top = this.startPoint.Y + this.windowSet.BuildMenuItem;
				int height = this.endPoint.Y - this.startPoint.Y;
				if (height < 0)
				{
					top = this.endPoint.Y + this.windowSet.BuildMenuItem;
					height = -height;
				}

				this.rectangleRenderer.QuoteNode(graphics, new Rectangle(left, top, width, height), this.appearance);
			}
		}


		internal override void BuildGroup(int zoom)
		{
			// The old zoom is read before base.BuildGroup runs, so the ratio uses the value from
			// before the call.
			int oldZoom = this.lastMessage;

			base.BuildGroup(zoom);

			// For zoom 100 to 150 the scale is 1.5. A coordinate of 41 becomes (int)(61.5+0.5) =
			// 62, and 20 becomes 30.
			double scale = zoom * 1.0 / oldZoom;
			this.startPoint.X = (int)(scale * startPoint.X + 0.5);
			this.startPoint.Y = (int)(scale * startPoint.Y + 0.5);
			this.endPoint.X = (int)(scale * endPoint.X + 0.5);
			this.endPoint.Y = (int)(scale * endPoint.Y + 0.5);
			this.selectionBounds.X = (int)(scale * selectionBounds.X + 0.5);
			this.selectionBounds.Y = (int)(scale * selectionBounds.Y + 0.5);
			this.selectionBounds.Width = (int)(scale * selectionBounds.Width + 0.5);
			this.selectionBounds.Height = (int)(scale * selectionBounds.Height + 0.5);
		}

		/// <summary>
		/// Returns the last normalised rectangle, with the page offsets added back.
		/// </summary>
		internal Rectangle FormatDockingPane()
		{
			return this.selectionBounds;
		}
	}
}
