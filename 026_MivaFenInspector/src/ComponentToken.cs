using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* Class name: ComponentToken
	 * Base class: ProcessEventArgs
	 * Purpose: 'Ellipse' tool
	 * Target .NET framework: .NET 4.5 or above
	 */
	internal class ComponentToken : ProcessEventArgs
	{
		// Local variables.
		bool isDrawing;
		/// <summary>
		/// Drag origin from the mouse-down. It stays fixed while endPoint follows the cursor, so
		/// the two may lie in any corner order.
		/// </summary>
		Point startPoint;
		/// <summary>
		/// Latest cursor position, updated by DrawPreview. AttachAspect compares it with startPoint
		/// to tell whether the drag has moved.
		/// </summary>
		Point endPoint;
		/// <summary>
		/// Screen rectangle covered by the previous preview. DrawPreview unions it with the new
		/// rectangle so the old outline is painted over, then resets it to the current ellipse. The
		/// finished ellipse is converted to page coordinates from this value.
		/// </summary>
		Rectangle shapeBounds;
		/// <summary>
		/// Pen and brush set taken from the owner once, in the constructor. Style changes made on
		/// the owner afterwards are seen only if they change this same object.
		/// </summary>
		DeploymentType toolStyle;

		// Constructor.
		internal ComponentToken(TemplateDesigner owner)
			: base(owner)
		{
			// Initialize ellipse rectangle.
			shapeBounds = new Rectangle();

			// Get already selected pen.
			this.toolStyle = owner.DeployDockingPane;
		}

		// Checks conditions that make allow to proceed with drawing.
		internal override bool AttachAspect(Point location, MouseButtons buttons)
		{
			// Once the drag has moved away from its start point, the result depends only on which
			// mouse button is pressed.
			if (this.startPoint.X != endPoint.X || this.startPoint.Y != endPoint.Y)
				return (((int)buttons == PaneScopeAspectDesigner.HideSolution(10052)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10056);

			// A drag that has not moved yet gives a fixed answer, whatever the button.
			return PaneScopeAspectDesigner.HideSolution(10060) != 0;
		}

		// Checks when to start drawing ellipse.
		internal override void RemoveToolbar(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that the expected mouse button was clicked and active page is set.
			if ((int)buttons != PaneScopeAspectDesigner.HideSolution(10064) ? PaneScopeAspectDesigner.HideSolution(10068) != 0 : page != null)
			{
				// Indicate, that we started ellipse drawing.
				isDrawing = PaneScopeAspectDesigner.HideSolution(10072) != 0;

				// Set starting location.
				this.startPoint = location;

				// Set current location.
				this.endPoint = location;

				// Save active page.
				reasonInstance = page;
			}
		}

		// Handles mouse move event.
		internal override void DisposeOutline(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started ellipse drawing.
			if (this.isDrawing)
			{
				// Check whether to draw with approximation.
				if (versionToken.BuildPlugin)
					location = GenerateImage(location);
                
				// Draw a temporary ellipse.
				DrawPreview(page, location, PaneScopeAspectDesigner.HideSolution(10076) != 0);
			}
		}

		// Check whether to end ellipse drawing.
		internal override void BatchBuildDeployment(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started ellipse drawing.
			if ((this.isDrawing ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10080))
				return;

			// Mark that we completed ellipse drawing.
			this.isDrawing = PaneScopeAspectDesigner.HideSolution(10084) != 0;

			// Check whether to draw with approximation.
			if (versionToken.BuildPlugin)
				location = GenerateImage(location);

			// Draw and complete an ellipse.
			DrawPreview(reasonInstance, location, PaneScopeAspectDesigner.HideSolution(10088) != 0);

			// Check whether to draw an ellipse in pdf.
			if (shapeBounds.Width <= PaneScopeAspectDesigner.HideSolution(10092) ? PaneScopeAspectDesigner.HideSolution(10100) != 0 : shapeBounds.Height > PaneScopeAspectDesigner.HideSolution(10096))
			{
				// Get page coordinates.
				ComponentQueue ellipse = new ComponentQueue();

				// Get page coordinates of an ellipse.
				ellipse.InsertContext = reasonInstance.UpdatePage(shapeBounds);

				// Get brush color.
				System.Drawing.SolidBrush brush = toolStyle.ReduceAspect;
				// A null brush leaves the fill colour and fill transparency unset, so the ellipse
				// is outlined only.
				if (brush != null)
				{
					// Set ellipse color.
					ellipse.DetachActivator = new OptionsOptions(brush.Color.R, brush.Color.G, brush.Color.B);

					// Check whether to use alpha channel.
					if (brush.Color.A < PaneScopeAspectDesigner.HideSolution(10104))
					{
						// Specify transparent brush color.
						ellipse.ReduceDockingPane = brush.Color.A / PaneScopeAspectDesigner.ReduceAspect(10108);
					}
				}

				// Get pen color.
				System.Drawing.Pen pen = toolStyle.Publish;
				// The pen block runs after the brush block and writes the same ReduceDockingPane
				// field. When a pen exists, its alpha is the value that remains, even if the brush
				// set one.
				if (pen != null)
				{
					// Get ellipse color
					ellipse.IncreaseTemplate = new OptionsOptions(pen.Color.R, pen.Color.G, pen.Color.B);

					// Get ellipse line thickness
					ellipse.EditSelection = pen.Width;

					// Specify transparent ellipse color.
					ellipse.ReduceDockingPane = pen.Color.A / PaneScopeAspectDesigner.ReduceAspect(10116);
				}

				// Draw an ellipse in a pdf file.
				OrderProject(ellipse);
			}
		}

		// Displays temporary ellipse.
		private void DrawPreview(BookmarkStack page, Point location, bool drawShape)
		{
			// Save current location.
			this.endPoint = location;

			// Get ellipse location (along x axis).
			int x = this.startPoint.X;
			// Signed horizontal extent. It is negative when the cursor is left of the start point.
			int Width = this.endPoint.X - this.startPoint.X;
			// Normalise so that Rectangle gets a non-negative width and a left edge at the smaller
			// x.
			if (Width < PaneScopeAspectDesigner.HideSolution(10124))
			{
				// The end point is the left edge in this case, e.g. start 100 and end 60 give x 60
				// and width 40.
				x = this.endPoint.X;
				// Width becomes positive, so both drag directions give the same rectangle.
				Width = -Width;
			}

			// Get ellipse location (along y axis).
			int y = this.startPoint.Y;
			// Signed vertical extent. It is negative when dragging upward.
			int Height = this.endPoint.Y - this.startPoint.Y;
			// Same normalisation as the x axis, applied to the top edge and height.
			if (Height < PaneScopeAspectDesigner.HideSolution(10128))
			{
				// An upward drag makes the end point the top edge.
				y = this.endPoint.Y;
				// Height becomes non-negative.
				Height = -Height;
			}

			// Create ellipse rectangle.
			Rectangle rectangle = new Rectangle(x, y, Width, Height);

			// Check that max size of ellipse taking into account pen thickness was not calculated yet.
			if ((shapeBounds.IsEmpty ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10132))
			{
				// Check whether new ellipse exceeds already calculated max size.
				if ((shapeBounds.Contains(rectangle) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10136))
				{
					// Get ellipse rectangle.
					shapeBounds = Rectangle.Union(shapeBounds, rectangle);
				}
			}

			// Get pen thickness to take it into account when dealing with ellipse max size.
			int PenAdjustment = PaneScopeAspectDesigner.HideSolution(10140);
			// The preview margin grows with pen width so thick outlines are not clipped at the
			// bitmap edge. Without a pen the fixed default is kept.
			if (toolStyle.Publish != null)
				PenAdjustment = (int)(toolStyle.Publish.Width + PaneScopeAspectDesigner.ReduceAspect(10144));

			// Create bitmap to draw ellipse.
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(shapeBounds.Width + PaneScopeAspectDesigner.HideSolution(10152) * PenAdjustment, shapeBounds.Height + PaneScopeAspectDesigner.HideSolution(10156) * PenAdjustment, (System.Drawing.Imaging.PixelFormat)PaneScopeAspectDesigner.HideSolution(10160)))
			{
				// Create graphics to draw ellipse.
				using (System.Drawing.Graphics bufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Shift origin to ellipse location.
					bufferGraphics.TranslateTransform(-shapeBounds.X + PenAdjustment, -shapeBounds.Y + PenAdjustment);

					// Redraws PDF page to cover parts of an ellipse outside a page.
					versionToken.CheckToolbar(bufferGraphics, new Rectangle(shapeBounds.X - PenAdjustment, shapeBounds.Y - PenAdjustment, shapeBounds.Width + PaneScopeAspectDesigner.HideSolution(10164) * PenAdjustment, shapeBounds.Height + PaneScopeAspectDesigner.HideSolution(10168) * PenAdjustment), PaneScopeAspectDesigner.HideSolution(10172) != 0, null);

					// Draw ellipse.
					if (drawShape)
						DeleteProject(bufferGraphics);
				}

				// Draw ellipse.
				using (System.Drawing.Graphics formGraphics = versionToken.CreateGraphics())
				{
					// Display bitmap on a form.
					formGraphics.DrawImageUnscaled(bitmap, shapeBounds.X - PenAdjustment, shapeBounds.Y - PenAdjustment);
				}
			}

			// Restore ellipse rectangle.
			shapeBounds.X = x;
			// shapeBounds is reset to just the current ellipse, not the union. The next preview
			// then repaints only the area this frame covered, and the PDF shape uses the exact
			// ellipse bounds.
			shapeBounds.Y = y;
			// Width and height are set from the normalised values, so they are never negative
			// here.
			shapeBounds.Width = Width;
			// The mouse-up size check reads these values to decide whether an ellipse is added.
			shapeBounds.Height = Height;
		}

		// Draws ellipse to a buffer.
		internal override void DeleteProject(System.Drawing.Graphics graphics)
		{
			// Check that we started ellipse drawing.
			if (this.isDrawing)
			{
				// Get ellipse location (along x axis).
				int x = startPoint.X;
				// Same normalisation as DrawPreview, repeated because this method can be called
				// alone with any graphics target.
				int Width = endPoint.X - startPoint.X;
				// A negative width means the cursor moved left of the start point.
				if (Width < PaneScopeAspectDesigner.HideSolution(10176))
				{
					// Use the end point as the left edge.
					x = endPoint.X;
					// Make the width non-negative for the Rectangle.
					Width = -Width;
				}

				// Get ellipse location (along y axis).
				int y = startPoint.Y;
				// Signed vertical extent of the drag.
				int Height = endPoint.Y - startPoint.Y;
				// A negative height means an upward drag.
				if (Height < PaneScopeAspectDesigner.HideSolution(10180))
				{
					// Use the end point as the top edge.
					y = endPoint.Y;
					// Make the height non-negative.
					Height = -Height;
				}

				// Draw final ellipse.
				versionToken.ShowPane(PaneScopeAspectDesigner.HideSolution(10184)).DeployProject(graphics, new Rectangle(x, y, Width, Height), toolStyle);
			}
		}
	}
}
