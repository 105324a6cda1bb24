/*
 * Implements rubber-band rectangle selection with the mouse over a page view. A left-button press
 * stores a start point relative to the page offsets. Each move while selecting updates the end
 * point and repaints the affected area. Release ends selecting, repaints once more and passes
 * PdfRectangleSelectEventArgs, holding the view rectangle and its page-space counterpart, to
 * ExtractPlugin. A later right click inside a nonempty rectangle passes the same kind of arguments
 * to SelectActivity. Stored points are rescaled when the tile size changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Overlay;

namespace MivaFen.View.Win
{
	internal class TextFileInfo : FunctionTable
	{
		/// <summary>
		/// Created once in the constructor and used only by ReplaceDockingPane to draw the
		/// rectangle.
		/// </summary>
		private FileProvider selectionPainter;
		private bool isSelecting;
		/// <summary>
		/// Page-relative: the page offsets OpenView and CopyForm are subtracted on input and added
		/// back when drawing.
		/// </summary>
		private Point startPoint, endPoint;
		/// <summary>
		/// In view coordinates, this holds the last drawn normalized rectangle between moves.
		/// </summary>
		private Rectangle selectionRectangle;

		private PathVisualAppearance appearance;
		private bool persistSelection;

		internal TextFileInfo(PdfDocumentView view, PathVisualAppearance appearance, bool persistSelection)
			: base(view)
		{
			selectionRectangle = new Rectangle();

			this.appearance = appearance;
			this.persistSelection = persistSelection;
			selectionPainter = FileProvider.DetachMenu(view.ResizeHandleStyle, 0, 12);
		}

		internal override bool CloneOutline(Point point, MouseButtons button)
		{
			bool result = false;

			// A non-left button outside the rectangle gives true. Otherwise the result is true
			// only when start equals end, so a left click without a drag gives true.
			if (button != MouseButtons.Left && !selectionRectangle.Contains(point))
			{
				result = true;
			}
			else
			{
				result = startPoint.X == endPoint.X && startPoint.Y == endPoint.Y;
			}

			return result;
		}

		internal override void ToggleResource(PathTable page, Point point, MouseButtons button)
		{
			// Acts only on a rectangle with positive width and height when the right button is
			// clicked inside it.
			if (selectionRectangle.Width > 0)
			{
				if (selectionRectangle.Height > 0)
				{
					if (selectionRectangle.Contains(point))
					{
						if (button == MouseButtons.Right)
						{
							PdfVisualRectangle visualRectangle = pathPosition.NavigatePath(selectionRectangle);
							PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pathPosition.SaveClient, selectionRectangle, visualRectangle);
							syncObjectInstance.SelectActivity(args);
						}
					}
				}
			}
		}

		internal override void Delete(PathTable page, Point point, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (page != null)
				{
					isSelecting = true;
					pathPosition = page;
					// Example: a point (150, 90) with offsets (100, 40) is stored as (50, 50).
					startPoint = new Point(point.X - pathPosition.OpenView, point.Y - pathPosition.CopyForm);
					endPoint = new Point(point.X - pathPosition.OpenView, point.Y - pathPosition.CopyForm);
				}
			}
		}

		internal override void RemoveSymbol(PathTable page, Point point, MouseButtons button)
		{
			if (isSelecting)
			{
				point = CopyActivity(point);

				endPoint.X = point.X - pathPosition.OpenView;
				endPoint.Y = point.Y - pathPosition.CopyForm;

				PrintProcess(page, point, true);
			}
		}

		internal override void UnregisterClient(PathTable page, Point point, MouseButtons button)
		{
			if (isSelecting)
			{
				isSelecting = false;

				point = CopyActivity(point);

				endPoint.X = point.X - pathPosition.OpenView;
				endPoint.Y = point.Y - pathPosition.CopyForm;

				// The final repaint draws the rectangle only when persistSelection is set.
				// Otherwise the area is repainted without it, erasing the rubber band.
				PrintProcess(pathPosition, point, persistSelection);

				if (selectionRectangle.Width > 0)
				{
					if (selectionRectangle.Height > 0)
					{
						PdfVisualRectangle visualRectangle = pathPosition.NavigatePath(selectionRectangle);
						PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(pathPosition.SaveClient, selectionRectangle, visualRectangle);
						syncObjectInstance.ExtractPlugin(args);
					}
				}
			}
		}

		private void PrintProcess(PathTable page, Point point, bool drawSelection)
		{
			int left, top;
			int width, height;

			// Normalizes a drag in any direction. With start X 80 and end X 30, width is -50, so
			// left becomes 30 plus the offset and width becomes 50.
			left = startPoint.X + pathPosition.OpenView;
			width = endPoint.X - startPoint.X;

			if (width < 0)
			{
				left = endPoint.X + pathPosition.OpenView;
				width = -width;
			}

			top = startPoint.Y + pathPosition.CopyForm;
			height = endPoint.Y - startPoint.Y;

			if (height < 0)
			{
				top = endPoint.Y + pathPosition.CopyForm;
				height = -height;
			}

			Rectangle curRectangle = new Rectangle(left, top, width, height);

			// The union makes the repaint also cover the area the old rectangle leaves behind. On
			// the first move the stored rectangle is still empty, so only the new rectangle
			// is repainted.
			if (!selectionRectangle.IsEmpty)
			{
				if (!selectionRectangle.Contains(curRectangle))
				{
					selectionRectangle = Rectangle.Union(selectionRectangle, curRectangle);
				}
			}
			else
			{
				selectionRectangle = curRectangle;
			}

			// Adds a margin so an outline drawn outside the rectangle is also repainted. An
			// outline width of 2 gives (int)7.5, which is 7 pixels on each side.
			int adj = 0;

			if (appearance.Outline != null)
			{
				adj = (int)((appearance.Outline.Width) + 5.5);
			}

			//Bitmap
			using (Bitmap img = new Bitmap(Math.Max(1, selectionRectangle.Width + (2 * adj)), Math.Max(1, selectionRectangle.Height + (2 * adj)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(img))
				{
					// Shifts drawing so that the view point (X - adj, Y - adj) lands at the bitmap
					// origin. The page and rectangle are composed off-screen and then copied to
					// the control in one call. Math.Max keeps the bitmap at least 1x1 in size.
					g.TranslateTransform(-selectionRectangle.X + adj, -selectionRectangle.Y + adj);

					pathPosition.QuoteAspect(g, new Rectangle(selectionRectangle.X - adj, selectionRectangle.Y - adj, selectionRectangle.Width + 2 * adj, selectionRectangle.Height + 2 * adj), false, null);

					if (drawSelection)
					{
						ReplaceDockingPane(g);
					}
				}

				using (Graphics g = syncObjectInstance.CreateGraphics())
				{
					g.DrawImageUnscaled(img, selectionRectangle.X - adj, selectionRectangle.Y - adj);
				}
			}

			// Narrows the stored rectangle back from the union to the current one, so the next
			// move unions only with what is now on screen.
			selectionRectangle.X = left;
			selectionRectangle.Y = top;
			selectionRectangle.Width = width;
			selectionRectangle.Height = height;
		}

		internal override void ReplaceDockingPane(Graphics graphics)
		{
			// Draws while dragging, or at any time when persistSelection is set.
			if (isSelecting || persistSelection)
			{
				int left, top;
				int width, height;

				left = startPoint.X + pathPosition.OpenView;
				width = endPoint.X - startPoint.X;

				if (width < 0)
				{
					left = endPoint.X + pathPosition.OpenView;
					width = -width;
				}

				top = startPoint.Y + pathPosition.CopyForm;
				height = endPoint.Y - startPoint.Y;

				if (height < 0)
				{
					top = endPoint.Y + pathPosition.CopyForm;
					height = -height;
				}

				selectionPainter.UncheckImage(graphics, new Rectangle(left, top, width, height), appearance);
			}
		}

		internal override void EditDirectory(int newTileSize)
		{
			// Read before base.EditDirectory runs. Example: going from 256 to 512 gives a zoom of
			// 2, so a coordinate of 37 becomes 74. Adding .5 and truncating rounds non-negative
			// values.
			int previousTileSize = previousData;

			base.EditDirectory(newTileSize);

			double zoom = newTileSize / (double)previousTileSize;

			startPoint.X = (int)(zoom * startPoint.X + .5);
			startPoint.Y = (int)(zoom * startPoint.Y + .5);

			endPoint.X = (int)(zoom * endPoint.X + .5);
			endPoint.Y = (int)(zoom * endPoint.Y + .5);

			selectionRectangle.X = (int)(zoom * selectionRectangle.X + .5);
			selectionRectangle.Y = (int)(zoom * selectionRectangle.Y + .5);
			selectionRectangle.Width = (int)(zoom * selectionRectangle.Width + .5);
			selectionRectangle.Height = (int)(zoom * selectionRectangle.Height + .5);
		}

		internal Rectangle ProcessPage()
		{
			// Returns the last drawn rectangle in view coordinates.
			return selectionRectangle;
		}
	}
}
