using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* Class name: DriveTable
	 * Base class: ProcessEventArgs
	 * Purpose: 'Freehand' tool
	 * Target .NET framework: .NET 4.5 or above
	 */
	internal class DriveTable : ProcessEventArgs
	{
		// Local variables.
		bool isDrawing;
		/// <summary>
		/// Stroke points in screen coordinates, in mouse order. They are converted to page
		/// coordinates only on mouse-up and cleared afterwards.
		/// </summary>
		List<Point> points;
		/// <summary>
		/// Declared as RectangleF but only ever set to an empty rectangle in the shown code.
		/// </summary>
		RectangleF shapeBounds;
		/// <summary>
		/// Pen and brush set taken from the owner at construction.
		/// </summary>
		DeploymentType toolStyle;
		/// <summary>
		/// Graphics created on mouse-down and kept across mouse moves so each segment is drawn
		/// straight to the control. It is disposed on mouse-up, and a mouse-up without a started
		/// stroke returns before disposing.
		/// </summary>
		System.Drawing.Graphics previewGraphics;

		// Constructor.
		internal DriveTable(TemplateDesigner owner)
			: base(owner)
		{
			// Initialize rectangle.
			shapeBounds = new Rectangle();

			// Get already selected pen.
			this.toolStyle = owner.DeleteResource;

			// Set list for drawing coordinates.
			points = new List<Point>();
		}

		// Checks conditions that make allow to proceed with drawing.
		internal override bool AttachAspect(Point location, MouseButtons buttons)
		{
			// With the expected button and points present, the check depends on the stroke's
			// points. With no points it always gives the fixed answer below.
			if ((int)buttons == PaneScopeAspectDesigner.HideSolution(10188) && points.Count != PaneScopeAspectDesigner.HideSolution(10192))
			{
				// Compares two specific points of a stroke with a given count. The result is true
				// only when they coincide in both x and y.
				if (points.Count == PaneScopeAspectDesigner.HideSolution(10196) && points[PaneScopeAspectDesigner.HideSolution(10200)].X == points[PaneScopeAspectDesigner.HideSolution(10204)].X)
					return points[PaneScopeAspectDesigner.HideSolution(10208)].Y == points[PaneScopeAspectDesigner.HideSolution(10212)].Y;

				// Points present but not matching the special case above.
				return PaneScopeAspectDesigner.HideSolution(10216) != 0;
			}

			// Wrong button or no points yet.
			return PaneScopeAspectDesigner.HideSolution(10220) != 0;
		}

		// Checks when to start drawing.
		internal override void RemoveToolbar(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that the expected mouse button was clicked and active page is set.
			if ((int)buttons != PaneScopeAspectDesigner.HideSolution(10224) ? PaneScopeAspectDesigner.HideSolution(10228) != 0 : page != null)
			{
				// Create graphics to paint.
				this.previewGraphics = versionToken.CreateGraphics();

				// Indicate, that we started drawing.
				this.isDrawing = PaneScopeAspectDesigner.HideSolution(10232) != 0;

				// Save active page.
				reasonInstance = page;

				// Add drawing start location.
				points.Add(location);
			}
		}

		// Handles mouse move event.
		internal override void DisposeOutline(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started drawing.
			if (this.isDrawing)
			{
				// Check whether to draw with approximation.
				if (versionToken.BuildPlugin)
					location = GenerateImage(location);

				// Draw temporary line.
				if (toolStyle.Publish != null)
					previewGraphics.DrawLine(toolStyle.Publish, points[points.Count - PaneScopeAspectDesigner.HideSolution(10236)].X, points[points.Count - PaneScopeAspectDesigner.HideSolution(10240)].Y, location.X, location.Y);

				// Set new point data in the list.
				points.Add(location);
			}
		}

		// Check whether to end drawing.
		internal override void BatchBuildDeployment(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that we started drawing.
			if ((this.isDrawing ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(10244))
				return;

			// Reset flag that we started drawing.
			this.isDrawing = PaneScopeAspectDesigner.HideSolution(10248) != 0;

			// Release graphics.
			previewGraphics.Dispose();

			// Check whether to draw with approximation.
			if (versionToken.BuildPlugin)
				location = GenerateImage(location);

			// Get pen properties.
			LineDesigner line = new LineDesigner();

			// Get line coordinates.
			OutlineStack[][] coordinates = new OutlineStack[PaneScopeAspectDesigner.HideSolution(10252)][];
			// A single path whose length equals the number of captured points.
			coordinates[PaneScopeAspectDesigner.HideSolution(10256)] = new OutlineStack[points.Count];
			// Each screen point is converted separately because the page mapping is done by
			// HidePartition per coordinate pair.
			for (int i = PaneScopeAspectDesigner.HideSolution(10260); i < points.Count; i += PaneScopeAspectDesigner.HideSolution(10268))
			{
				// Uses the page saved on mouse-down, not the page passed to mouse-up, so the whole
				// stroke maps through one page.
				coordinates[PaneScopeAspectDesigner.HideSolution(10264)][i] = reasonInstance.HidePartition(points[i].X, points[i].Y);
			}
			// Assigned before pen checks, so a stroke with a null pen still carries its geometry.
			line.UpdateStream = coordinates;

			// Get pen color.
			System.Drawing.Pen pen = toolStyle.Publish;
			// Without a pen no line style or transparency is set on the shape.
			if (pen != null)
			{
				// Get pen data.
				line.EnableImage = new VectorStack();

				// Get pen color
				line.EnableImage.ToggleResource = new OptionsOptions(pen.Color.R, pen.Color.G, pen.Color.B);

				// Get pen line thickness
				line.EnableImage.Join = pen.Width;

				// Get pen line cap style.
				if ((uint)pen.DashStyle > (uint)PaneScopeAspectDesigner.HideSolution(10272))
					line.EnableImage.ReduceAspect = (BitmapEventArgs)PaneScopeAspectDesigner.HideSolution(10276);

				// Get pen line join style.
				line.EnableImage.SplitBookmark = DeploymentType.Join(pen);

				// Specify transparent line color.
				line.ReduceDockingPane = pen.Color.A / PaneScopeAspectDesigner.ReduceAspect(10280);
			}

			// Draw a line in a pdf file.
			OrderProject(line);

			// Clear coordinates of drawing.
			points.Clear();
		}

		// Draws line to a buffer.
		internal override void DeleteProject(System.Drawing.Graphics graphics)
		{
			// Check that we started drawing.
			if (this.isDrawing)
			{
				// Draw lines.
				if (toolStyle.Publish != null)
					for (int i = PaneScopeAspectDesigner.HideSolution(10288); i < points.Count - PaneScopeAspectDesigner.HideSolution(10304); i += PaneScopeAspectDesigner.HideSolution(10300))
					{
						// Draws segment i to i+1. The loop bound stops before the last point so
						// that i+1 stays within the list.
						graphics.DrawLine(toolStyle.Publish, points[i].X, points[i].Y, points[i + PaneScopeAspectDesigner.HideSolution(10292)].X, points[i + PaneScopeAspectDesigner.HideSolution(10296)].Y);
					}
			}
		}
	}
}
