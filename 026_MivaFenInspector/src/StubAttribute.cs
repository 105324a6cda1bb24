using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* Class name: StubAttribute
	 * Base class: ProcessEventArgs
	 * Purpose: 'Line' tool
	 * Target .NET framework: .NET 4.5 or above
	 */
	internal class StubAttribute : ProcessEventArgs
	{
		// Local variables.
		bool isDrawing;
		/// <summary>
		/// Line start from the mouse-down.
		/// </summary>
		Point startPoint;
		/// <summary>
		/// Current line end, updated by each preview.
		/// </summary>
		Point endPoint;
		/// <summary>
		/// Box spanned by the line. It is unioned with the new box while previewing so the old line
		/// is erased, then reset to the current box.
		/// </summary>
		Rectangle shapeBounds;
		/// <summary>
		/// Pen taken from the owner at construction.
		/// </summary>
		DeploymentType toolStyle;

		// Constructor.
		internal StubAttribute(TemplateDesigner owner)
			: base(owner)
		{
			// Initialize rectangle.
			shapeBounds = new Rectangle();

			// Get already selected pen.
			this.toolStyle = owner.SplitTeltanex;
		}

		// Checks conditions that make allow to proceed with drawing.
		internal override bool AttachAspect(Point location, MouseButtons buttons)
		{
			// The wrong button gives a fixed result. With the right button, true comes only from
			// the branches that compare start and end points.
			return (int)buttons != PaneScopeAspectDesigner.HideSolution(10600) ? PaneScopeAspectDesigner.HideSolution(10608) != 0 : this.startPoint.X != endPoint.X ? PaneScopeAspectDesigner.HideSolution(10604) != 0 : this.startPoint.Y == endPoint.Y;
		}

		// Checks when to start drawing line.
		internal override void RemoveToolbar(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that the expected mouse button was clicked and active page is set.
			if ((int)buttons != PaneScopeAspectDesigner.HideSolution(10612) ? PaneScopeAspectDesigner.HideSolution(10616) != 0 : page != null)
			{
				// Indicate, that we started line drawing.
				isDrawing = PaneScopeAspectDesigner.HideSolution(10620) != 0;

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
			// Check that we started line drawing.
			if (this.isDrawing)
			{
				// Check whether to draw with approximation.
				if (versionToken.BuildPlugin)
					location = GenerateImage(location);

				// Draw a temporary line.
				DrawPreview(page, location, PaneScopeAspectDesigner.HideSolution(10624) != 0);
			}
		}

		// Check whether to end line drawing.
		internal override void BatchBuildDeployment(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started line drawing.
			if ((this.isDrawing ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10628))
				return;

			// Mark that we completed line drawing.
			this.isDrawing = PaneScopeAspectDesigner.HideSolution(10632) != 0;

			// Check whether to draw with approximation.
			if (versionToken.BuildPlugin)
				location = GenerateImage(location);

			// Draw and complete a line.
			DrawPreview(reasonInstance, location, PaneScopeAspectDesigner.HideSolution(10636) != 0);

			// Start defining line properties, that will be sent to other library.
			ContextResolver line = new ContextResolver();

			// Get line location.
			line.InsertContext = reasonInstance.UpdatePage(shapeBounds);
			// A resolver built from a fixed identifier is attached to every line shape.
			NetworkResolver resolver = new NetworkResolver(ImageOptionsAspectDesigner.BuildDomain(19568));
			// Set whether or not a pen exists.
			line.PublishResource = resolver;

			// Get pen color.
			System.Drawing.Pen pen = toolStyle.Publish;
			// Without a pen the line keeps its location and resolver but gets no stroke style.
			if (pen != null)
			{
				// Get pen data.
				line.ToggleView = new VectorStack();

				// Get pen color
				line.ToggleView.ToggleResource = new OptionsOptions(pen.Color.R, pen.Color.G, pen.Color.B);

				// Get pen line thickness
				line.ToggleView.Join = pen.Width;

				// Get pen line cap style.
				if ((uint)pen.DashStyle > (uint)PaneScopeAspectDesigner.HideSolution(10640))
					line.ToggleView.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(10644);

				// Get pen line join style.
				line.ToggleView.SplitBookmark = DeploymentType.Join(pen);
			}

			// Draw a line in a pdf file.
			OrderProject(line);
		}

		// Displays temporary line.
		private void DrawPreview(BookmarkStack page, Point location, bool drawShape)
		{
			// Save current location.
			this.endPoint = location;

			// Get line location (along x axis).
			int x = this.startPoint.X;
			// Signed horizontal extent from start to cursor.
			int Width = this.endPoint.X - this.startPoint.X;
			// Normalise to a left edge and non-negative width.
			if (Width < PaneScopeAspectDesigner.HideSolution(10648))
			{
				// A leftward drag makes the end point the left edge.
				x = this.endPoint.X;
				// Width becomes non-negative.
				Width = -Width;
			}

			// Get line location (along y axis).
			int y = this.startPoint.Y;
			// Signed vertical extent.
			int Height = this.endPoint.Y - this.startPoint.Y;
			// Normalise to a top edge and non-negative height.
			if (Height < PaneScopeAspectDesigner.HideSolution(10652))
			{
				// An upward drag makes the end point the top edge.
				y = this.endPoint.Y;
				// Height becomes non-negative.
				Height = -Height;
			}

			// Create line rectangle.
			Rectangle rectangle = new Rectangle(x, y, Width, Height);

			// Check that max size of line taking into account pen thickness was not calculated yet.
			if ((shapeBounds.IsEmpty ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10656))
			{
				// Check whether new line exceeds already calculated max size.
				if ((shapeBounds.Contains(rectangle) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10660))
				{
					// Get line rectangle.
					shapeBounds = Rectangle.Union(shapeBounds, rectangle);
				}
			}

			// Get pen thickness to take it into account when dealing with line max size.
			int PenAdjustment = PaneScopeAspectDesigner.HideSolution(10664);
			// The margin includes the pen width so line ends and thickness fit inside the bitmap.
			if (toolStyle.Publish != null)
				PenAdjustment = (int)(toolStyle.Publish.Width + PaneScopeAspectDesigner.ReduceAspect(10668));

			// Create bitmap to draw line.
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(shapeBounds.Width + PaneScopeAspectDesigner.HideSolution(10676) * PenAdjustment, shapeBounds.Height + PaneScopeAspectDesigner.HideSolution(10680) * PenAdjustment, (System.Drawing.Imaging.PixelFormat)PaneScopeAspectDesigner.HideSolution(10684)))
			{
				// Create graphics to draw line.
				using (System.Drawing.Graphics bufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Shift origin to line location.
					bufferGraphics.TranslateTransform(-shapeBounds.X + PenAdjustment, -shapeBounds.Y + PenAdjustment);

					// Redraws PDF page to cover parts of a line outside a page.
					versionToken.CheckToolbar(bufferGraphics, new Rectangle(shapeBounds.X - PenAdjustment, shapeBounds.Y - PenAdjustment, shapeBounds.Width + PaneScopeAspectDesigner.HideSolution(10688) * PenAdjustment, shapeBounds.Height + PaneScopeAspectDesigner.HideSolution(10692) * PenAdjustment), PaneScopeAspectDesigner.HideSolution(10696) != 0, null);

					// Draw line.
					if (drawShape)
						DeleteProject(bufferGraphics);
				}

				// Draw line.
				using (System.Drawing.Graphics formGraphics = versionToken.CreateGraphics())
				{
					// Display bitmap on a form.
					formGraphics.DrawImageUnscaled(bitmap, shapeBounds.X - PenAdjustment, shapeBounds.Y - PenAdjustment);
				}
			}

			// Restore line rectangle.
			shapeBounds.X = x;
			// Keep only the current line box. The union was needed just for this repaint.
			shapeBounds.Y = y;
			// Width is non-negative after normalisation.
			shapeBounds.Width = Width;
			// UpdatePage on mouse-up converts this box to page coordinates.
			shapeBounds.Height = Height;
		}

		// Draws line to a buffer.
		internal override void DeleteProject(System.Drawing.Graphics graphics)
		{
			// Check that we started line drawing.
			if (this.isDrawing)
			{
				// Get line location (along x axis).
				int x = startPoint.X;
				// Signed extent, normalised as in DrawPreview.
				int Width = endPoint.X - startPoint.X;
				// A leftward line uses the end point as its left edge.
				if (Width < PaneScopeAspectDesigner.HideSolution(10700))
				{
					// Use the end point as the left edge.
					x = endPoint.X;
					// Make the width non-negative.
					Width = -Width;
				}

				// Get line location (along y axis).
				int y = startPoint.Y;
				// Signed vertical extent.
				int Height = endPoint.Y - startPoint.Y;
				// An upward line uses the end point as its top edge.
				if (Height < PaneScopeAspectDesigner.HideSolution(10704))
				{
					// Use the end point as the top edge.
					y = endPoint.Y;
					// Make the height non-negative.
					Height = -Height;
				}

				// Draw final line.
				versionToken.ShowPane(PaneScopeAspectDesigner.HideSolution(10708)).DeployProject(graphics, new Rectangle(x, y, Width, Height), toolStyle);
			}
		}
	}
}
