using MivaFen.Forms;
using MivaFen.View.Annotations;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Base for the modes where the user drags out a shape. It shows a preview shape while the
	/// mouse moves and creates the annotation on release.
	/// </summary>
	class SolutionList : StreamSettings
	{
		protected Shape availabilityID;
		/// <summary>
		/// This flag is true only between a left press on a page and the release that follows, so
		/// move and release events outside a drag are ignored.
		/// </summary>
		protected bool childManager;

		internal SolutionList(PdfDocumentView pdfView, PathVisualAppearance appearance, Shape shape)
			: base(pdfView)
		{
			lineToken = appearance;

			// Set outline properties.
			if (appearance.Outline != null)
			{
				shape.Stroke = appearance.Outline.Brush;
				shape.StrokeThickness = appearance.Outline.Thickness;
				// This assumes the outline pen has a dash style, because its members are read
				// without a null check.
				shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
				shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
			}

			// Set fill properties.
			shape.Fill = appearance.Fill;

			availabilityID = shape;
		}

		internal override bool UncheckComponent(System.Windows.Point pos, System.Windows.Input.MouseButton mouseButton)
		{
			// The gesture is treated as finished when the mouse is released at the point where it
			// was pressed, or when the button is not the left one.
			return userDataID.X == previousPath.X && userDataID.Y == previousPath.Y || mouseButton != System.Windows.Input.MouseButton.Left;
		}

		internal override void FindWindow(DeploymentProvider pageView, System.Windows.Point pageMousePosition, System.Windows.Point startMousePosition, System.Windows.Input.MouseButton mouseButton)
		{
			base.FindWindow(pageView, pageMousePosition, startMousePosition, mouseButton);

			if (mouseButton != System.Windows.Input.MouseButton.Left || pageView == null)
			{
				return;
			}

			// Mouse capture keeps move and release events arriving even when the pointer leaves
			// the pages view during the drag.
			childManager = true;

			// Capture pages view mouse.
			firstSyncObject.PagesView.CaptureMouse();

			// Add the shape for the new annotation.
			ProcessEmulator(availabilityID);

			// Set properties for a new shape.
			IncreaseActivator(userDataID, userDataID);
		}

		internal override void ListTemplate(DeploymentProvider pageView, System.Windows.Point pageMousePosition, System.Windows.Point startMousePosition, System.Windows.Input.MouseButton mouseButton)
		{
			base.ListTemplate(pageView, pageMousePosition, startMousePosition, mouseButton);

			if (!childManager)
			{
				return;
			}

			// Support for the points inside the page area.
			if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
			{
				// Clamps the moving corner to the page area, so the preview cannot grow past the
				// page edges.
				previousPath = InsertEmulator(pageMousePosition);
			}

			// Set properties for a new shape.
			IncreaseActivator(userDataID, previousPath);
		}

		internal override void BuildConnection(DeploymentProvider pageView, System.Windows.Point pageMousePosition, System.Windows.Point startMousePosition, System.Windows.Input.MouseButton mouseButton)
		{
			base.BuildConnection(pageView, pageMousePosition, startMousePosition, mouseButton);

			if (!childManager)
			{
				return;
			}

			// Release captured pages view mouse.
			firstSyncObject.PagesView.ReleaseMouseCapture();

			// The flag is cleared before the annotation is created so that a second release cannot
			// create a duplicate.
			childManager = false;

			// Support for the points inside the page area.
			if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
			{
				previousPath = InsertEmulator(pageMousePosition);
				// The start point is clamped relative to the page origin, and subclasses use it as
				// their line start.
				lockInitialized = DetachTemplate(startMousePosition);
			}

			// Set shape properties.
			IncreaseActivator(userDataID, previousPath);

			// Remove the shape used for the new annotation.
			LoadSymbol(availabilityID);

			// Check if new annotation exists.
			if (firstSession.Width > 0 && firstSession.Height > 0)
			{
				// Create a new annotation.
				ChangePlugin();
			}

			// The current page is cleared after every drag, whether or not an annotation was
			// created.
			parentId = null;
		}

		/// <summary>
		/// Creates a new annotation and adds it to the page annotations.
		/// </summary>
		protected virtual void ChangePlugin()
		{
		}

		/// <summary>
		/// Set properties to the new shape.
		/// </summary>
		protected virtual void IncreaseActivator(System.Windows.Point pointA, System.Windows.Point pointB)
		{
			// Recomputes the bounds from the two corner points. The drag direction does not
			// matter.
			UnregisterActivator(pointA, pointB);

			// Set shape location.
			Canvas.SetLeft(availabilityID, firstSession.X);
			Canvas.SetTop(availabilityID, firstSession.Y);

			// Set shape size.
			availabilityID.Width = firstSession.Width;
			availabilityID.Height = firstSession.Height;
		}
	}
}
