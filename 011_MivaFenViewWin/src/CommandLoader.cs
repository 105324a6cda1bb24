/*
 * Lets the user drag a rectangle on a page and reports it through the view. A left press records
 * the start, each move extends the rectangle and repaints, and the release repaints once more. If
 * the rectangle has area, the release raises BatchBuildStream with both the view rectangle and its
 * page-space form from IncreaseCommand. A right click inside a non-empty selection raises
 * FormatTreeNode instead. Points are stored relative to the page offset (PrintOptions,
 * ShowActivity), so they can be rescaled on zoom and turned back into view coordinates when drawn.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class CommandLoader : AssistantEditor
	{
		private DialogToken selectionRenderer;

		private bool isSelecting;

		private System.Drawing.Point startPoint;

		private System.Drawing.Point endPoint;

		/// <summary>
		/// Normalized rectangle in view coordinates from the last repaint; RefreshSelection first
		/// treats it as the old area to cover, then replaces it.
		/// </summary>
		private System.Drawing.Rectangle selectionBounds;

		private PathVisualAppearance appearance;

		/// <summary>
		/// When true the rectangle stays drawn after the release; when false the final repaint
		/// leaves it out.
		/// </summary>
		private bool persistSelection;

		internal CommandLoader(PdfDocumentView view, PathVisualAppearance selectionAppearance, bool keepSelection)
			: base(view)
		{
			selectionBounds = default(System.Drawing.Rectangle);
			appearance = selectionAppearance;
			persistSelection = keepSelection;
			selectionRenderer = DialogToken.SortControl(view.ResizeHandleStyle, 0, 12);
		}

		/// <summary>
		/// Returns true for a non-left button outside the selection, or whenever start and end
		/// coincide, as after a click without dragging. A left button after a real drag gives
		/// false, as does any button inside the selection after a drag.
		/// </summary>
		internal override bool ExtractCommand(System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			bool result = false;
			if (button != System.Windows.Forms.MouseButtons.Left && !selectionBounds.Contains(location))
			{
				result = true;
			}
			else if (startPoint.X == endPoint.X && startPoint.Y == endPoint.Y)
			{
				result = true;
			}
			return result;
		}

		internal override void PrintOptions(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (selectionBounds.Width <= 0 || selectionBounds.Height <= 0 || !selectionBounds.Contains(location) || button != System.Windows.Forms.MouseButtons.Right)
			{
				return;
			}

			PdfVisualRectangle rect = versionHandle.IncreaseCommand(selectionBounds);
			PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(versionHandle.UpdatePane, selectionBounds, rect);
			messageSet.FormatTreeNode(args);
		}

		internal override void UnregisterDomain(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (button == System.Windows.Forms.MouseButtons.Left && pageView != null)
			{
				isSelecting = true;
				versionHandle = pageView;
				// Example: with an offset of (30, 50), a press at (130, 250) stores (100, 200).
				startPoint = new System.Drawing.Point(location.X - versionHandle.PrintOptions, location.Y - versionHandle.ShowActivity);
				endPoint = new System.Drawing.Point(location.X - versionHandle.PrintOptions, location.Y - versionHandle.ShowActivity);
			}
		}

		internal override void AllocateEmulator(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (isSelecting)
			{
				location = SortStream(location);
				endPoint.X = location.X - versionHandle.PrintOptions;
				endPoint.Y = location.Y - versionHandle.ShowActivity;
				RefreshSelection(pageView, location, drawSelection: true);
			}
		}

		internal override void GenerateDialog(DeviceDesigner pageView, System.Drawing.Point location, System.Windows.Forms.MouseButtons button)
		{
			if (!isSelecting)
			{
				return;
			}

			isSelecting = false;
			location = SortStream(location);
			endPoint.X = location.X - versionHandle.PrintOptions;
			endPoint.Y = location.Y - versionHandle.ShowActivity;
			// The final repaint draws the rectangle only if persistSelection is set; otherwise
			// just the page content behind it is restored.
			RefreshSelection(versionHandle, location, persistSelection);
			if (selectionBounds.Width > 0 && selectionBounds.Height > 0)
			{
				PdfVisualRectangle rect = versionHandle.IncreaseCommand(selectionBounds);
				PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(versionHandle.UpdatePane, selectionBounds, rect);
				messageSet.BatchBuildStream(args);
			}
		}

		/// <summary>
		/// Repaints the union of the old and new rectangles from an offscreen bitmap, so the old
		/// outline is erased and the new one drawn in a single blit. Example: start (10, 20) and
		/// end (4, 30) give left = 4 + offset X, width 6, top = 20 + offset Y, height 10.
		/// </summary>
		private void RefreshSelection(DeviceDesigner pageView, System.Drawing.Point location, bool drawSelection)
		{
			int left = startPoint.X + versionHandle.PrintOptions;
			int width = endPoint.X - startPoint.X;
			if (width < 0)
			{
				left = endPoint.X + versionHandle.PrintOptions;
				width = -width;
			}
			int top = startPoint.Y + versionHandle.ShowActivity;
			int height = endPoint.Y - startPoint.Y;
			if (height < 0)
			{
				top = endPoint.Y + versionHandle.ShowActivity;
				height = -height;
			}
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, width, height);
			// If the old bounds already contain the new rectangle, they alone cover the repaint.
			// Empty old bounds are not unioned.
			if (!selectionBounds.IsEmpty && !selectionBounds.Contains(rect))
			{
				selectionBounds = System.Drawing.Rectangle.Union(selectionBounds, rect);
			}
			int margin = 0;
			if (appearance.Outline != null)
			{
				// Extra border so the outline is not clipped; an outline width of 2 gives (int)7.5
				// = 7.
				margin = (int)(appearance.Outline.Width + 5.5);
			}
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(selectionBounds.Width + 2 * margin, selectionBounds.Height + 2 * margin, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Shifts drawing so the view point (X - margin, Y - margin) lands at the
					// bitmap's top-left corner.
					graphics.TranslateTransform(-selectionBounds.X + margin, -selectionBounds.Y + margin);
					versionHandle.OrderStream(graphics, new System.Drawing.Rectangle(selectionBounds.X - margin, selectionBounds.Y - margin, selectionBounds.Width + 2 * margin, selectionBounds.Height + 2 * margin), false, null);
					if (drawSelection)
					{
						RemoveNetwork(graphics);
					}
				}
				using (System.Drawing.Graphics viewGraphics = messageSet.CreateGraphics())
				{
					viewGraphics.DrawImageUnscaled(bitmap, selectionBounds.X - margin, selectionBounds.Y - margin);
				}
			}
			// Only after painting does selectionBounds become the new rectangle, ready to serve as
			// the old area on the next repaint.
			selectionBounds.X = left;
			selectionBounds.Y = top;
			selectionBounds.Width = width;
			selectionBounds.Height = height;
		}

		internal override void RemoveNetwork(System.Drawing.Graphics graphics)
		{
			// Draws only during a drag, or afterwards if the selection is kept.
			if (!isSelecting && !persistSelection)
			{
				return;
			}

			int left = startPoint.X + versionHandle.PrintOptions;
			int width = endPoint.X - startPoint.X;
			if (width < 0)
			{
				left = endPoint.X + versionHandle.PrintOptions;
				width = -width;
			}
			int top = startPoint.Y + versionHandle.ShowActivity;
			int height = endPoint.Y - startPoint.Y;
			if (height < 0)
			{
				top = endPoint.Y + versionHandle.ShowActivity;
				height = -height;
			}
			selectionRenderer.IncreaseSelection(graphics, new System.Drawing.Rectangle(left, top, width, height), appearance);
		}

		internal override void OpenStore(int zoom)
		{
			// Read before base.OpenStore so the ratio uses the zoom held before this call.
			// Example: going from 100 to 150 gives a scale of 1.5, and an X of 11 becomes
			// (int)(16.5 + 0.5) = 17.
			int previousZoom = cancelList;
			base.OpenStore(zoom);
			double scale = (double)zoom * 1.0 / (double)previousZoom;
			startPoint.X = (int)(scale * (double)startPoint.X + 0.5);
			startPoint.Y = (int)(scale * (double)startPoint.Y + 0.5);
			endPoint.X = (int)(scale * (double)endPoint.X + 0.5);
			endPoint.Y = (int)(scale * (double)endPoint.Y + 0.5);
			selectionBounds.X = (int)(scale * (double)selectionBounds.X + 0.5);
			selectionBounds.Y = (int)(scale * (double)selectionBounds.Y + 0.5);
			selectionBounds.Width = (int)(scale * (double)selectionBounds.Width + 0.5);
			selectionBounds.Height = (int)(scale * (double)selectionBounds.Height + 0.5);
		}

		/// <summary>
		/// Returns the rectangle in view coordinates, including the page offset, as of the last
		/// repaint.
		/// </summary>
		internal System.Drawing.Rectangle DeployWindow()
		{
			return selectionBounds;
		}
	}
}
