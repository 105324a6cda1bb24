using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/* Class name: BookmarkCollection
	 * Base class: ProcessEventArgs
	 * Purpose: 'Text' tool
	 * Target .NET framework: .NET 4.5 or above
	 */
	internal class BookmarkCollection : ProcessEventArgs
	{
		// Local variables.
		DeploymentType toolStyle;

		// Constructor.
		internal BookmarkCollection(TemplateDesigner owner)
			: base(owner)
		{
			// Get already selected pen.
			this.toolStyle = owner.DisposeMenuItem;
		}

		// Checks conditions that make allow to proceed with text drawing.
		internal override bool AttachAspect(Point location, MouseButtons buttons)
		{
			// Check that the expected mouse button was clicked.
			return (((int)buttons == PaneScopeAspectDesigner.HideSolution(11256)) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(11260);
		}

		// Checks text drawing start point.
		internal override void RemoveToolbar(BookmarkStack page, Point location, MouseButtons buttons)
		{
		}

		// Handles mouse move event.
		internal override void DisposeOutline(BookmarkStack page, Point location, MouseButtons buttons)
		{
		}

		// Check whether to draw text.
		internal override void BatchBuildDeployment(BookmarkStack page, Point location, MouseButtons buttons)
		{
			// Check that page is active.
			if (page != null)
			{
				// Set active page.
				reasonInstance = page;

				// Specify text starting location.
				FunctionLoader text = new FunctionLoader();

				// Get coordinates of clicked point.
				text.CloseVector = reasonInstance.HidePartition(location.X, location.Y);

				// Get brush color.
				System.Drawing.SolidBrush brush = toolStyle.ReduceAspect;
				// A null brush leaves the text colour and its transparency unset.
				if (brush != null)
				{
					// Set text color.
					text.DetachActivator = new OptionsOptions(brush.Color.R, brush.Color.G, brush.Color.B);

					// Check whether to use alpha channel.
					if (brush.Color.A < PaneScopeAspectDesigner.HideSolution(11264))
					{
						// Specify transparent brush color.
						text.ReduceDockingPane = brush.Color.A / PaneScopeAspectDesigner.ReduceAspect(11268);
					}
				}

				// Get pen color.
				System.Drawing.Pen pen = toolStyle.Publish;
				// When a pen exists, its alpha replaces any transparency set from the brush,
				// because both write ReduceDockingPane.
				if (pen != null)
				{
					// Set border color.
					text.CloseAspect = new OptionsOptions(pen.Color.R, pen.Color.G, pen.Color.B);

					// Specify transparent border color.
					text.ReduceDockingPane = pen.Color.A / PaneScopeAspectDesigner.ReduceAspect(11276);
				}

				// Draw text in a pdf file.
				OrderProject(text);
			}
		}
	}
}
