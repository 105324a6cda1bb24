using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{

	/// <summary>
	/// Class DomainHelper.
	/// Implements the <see cref="MivaFen.View.Wpf.WindowHelper" />
	/// </summary>
	/// <seealso cref="MivaFen.View.Wpf.WindowHelper" />
	internal class DomainHelper : WindowHelper
	{
		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="DomainHelper"/> class.
		/// </summary>
		/// <param name="commonAppearence">The common appearence.</param>
		internal DomainHelper(PathVisualAppearance commonAppearence)
		: base(commonAppearence)
		{
		}

		#endregion // Ctors

		/// <summary>
		/// Creates the shape.
		/// </summary>
		/// <returns>Shape.</returns>
		protected override System.Windows.Shapes.Shape SortAddin()
		{
			// The shape must be a Path, because ArrangeOverride casts it to Path to assign the
			// diamond geometry.
			return new System.Windows.Shapes.Path();
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see
		/// cref="T:System.Windows.FrameworkElement" /> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// The diamond is fixed at 12 by 12 units regardless of finalSize.
			int size;
			size = 12;
			PathGeometry pathGeometry;
			pathGeometry = new PathGeometry();
			PathFigure pathFigure;
			pathFigure = new PathFigure();
			pathFigure.IsFilled = true;
			pathFigure.IsClosed = true;
			// The corners are (6,0), (12,6), (6,12) and (0,6), the midpoints of the square's
			// edges. Closing the figure adds the fourth edge back to (6,0).
			pathFigure.StartPoint = new System.Windows.Point((double)size / 2.0, 0.0);
			pathFigure.Segments.Add(new LineSegment(new System.Windows.Point(size, size / 2), true));
			pathFigure.Segments.Add(new LineSegment(new System.Windows.Point(size / 2, size), true));
			pathFigure.Segments.Add(new LineSegment(new System.Windows.Point(0.0, size / 2), true));
			pathGeometry.Figures.Add(pathFigure);
			(logPosition as System.Windows.Shapes.Path).Data = pathGeometry;
			// The geometry is rebuilt on every arrange pass, so each layout replaces the previous
			// one.
			return base.ArrangeOverride(finalSize);
		}
	}

	/// <summary>
	/// Class ControlEditor.
	/// Implements the <see cref="System.Windows.Controls.Primitives.Thumb" />
	/// </summary>
	/// <seealso cref="System.Windows.Controls.Primitives.Thumb" />
	internal class ControlEditor : Thumb
	{
		#region Properties

		/// <summary>
		/// The viewer that hosts the handle.
		/// </summary>
		private CommandSite viewer;

		/// <summary>
		/// Whether the next left button release is ignored.
		/// </summary>
		private bool skipNextMouseUp;

		/// <summary>
		/// The start point of the line.
		/// </summary>
		private System.Windows.Point startPoint;

		/// <summary>
		/// The end point of the line.
		/// </summary>
		private System.Windows.Point endPoint;

		/// <summary>
		/// The path that draws the line.
		/// </summary>
		private System.Windows.Shapes.Path linePath;

		/// <summary>
		/// The visual children of the handle.
		/// </summary>
		protected VisualCollection generatorDisposed;

		#endregion // Properties

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlEditor"/> class.
		/// </summary>
		/// <param name="viewer">The viewer.</param>
		/// <param name="commonAppearence">The common appearence.</param>
		/// <param name="skipFirstMouseUp">if set to <c>true</c> the first left button release is ignored.</param>
		internal ControlEditor(CommandSite viewer, PathVisualAppearance commonAppearence, bool skipFirstMouseUp)
		{
			// The line path is this handle's only visual child. VisualChildrenCount and
			// GetVisualChild both read it from this collection, so every child must be added here
			// to be rendered.
			generatorDisposed = new VisualCollection(this);
			linePath = new System.Windows.Shapes.Path();
			linePath.Fill = commonAppearence.Fill;
			if (commonAppearence.Outline != null)
			{
				linePath.Stroke = commonAppearence.Outline.Brush;
				linePath.StrokeThickness = commonAppearence.Outline.Thickness;
				// The dash pattern is read only when an outline exists. Without an outline the
				// path has a fill but no stroke.
				linePath.StrokeDashArray = commonAppearence.Outline.DashStyle.Dashes;
			}
			int index;
			index = generatorDisposed.Add(linePath);
			this.viewer = viewer;
			// When the flag is true, the first left-button release is swallowed. After that
			// release, Ctrl-clicks toggle selection normally.
			skipNextMouseUp = skipFirstMouseUp;
		}

		#endregion // Ctors

		/// <summary>
		/// Gets the number of visual child elements within this element.
		/// </summary>
		protected override int VisualChildrenCount => generatorDisposed.Count;

		/// <summary>
		/// Sets the line end points.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		internal void ProcessAssistant(System.Windows.Point start, System.Windows.Point end)
		{
			// This only stores the points. The geometry is built in ArrangeOverride, so the new
			// points appear after the next arrange pass.
			startPoint = start;
			endPoint = end;
		}

		/// <summary>
		/// Calculates the points.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <param name="thickness">The thickness.</param>
		/// <returns>Point[].</returns>
		private System.Windows.Point[] CalculatePoints(System.Windows.Point start, System.Windows.Point end, double thickness)
		{
			System.Windows.Point num;
			num = default(System.Windows.Point);
			System.Windows.Point num2;
			num2 = default(System.Windows.Point);
			System.Windows.Point num3;
			num3 = default(System.Windows.Point);
			System.Windows.Point num4;
			num4 = default(System.Windows.Point);
			// Vertical line: the corners are offset horizontally by half the thickness. For x=10
			// and thickness 4, the edges lie at x=8 and x=12.
			if (start.X == end.X)
			{
				num.X = start.X - thickness / 2.0;
				num.Y = start.Y;
				num4.X = start.X + thickness / 2.0;
				num4.Y = start.Y;
				num2.X = end.X - thickness / 2.0;
				num2.Y = end.Y;
				num3.X = end.X + thickness / 2.0;
				num3.Y = end.Y;
			}
			else if (start.Y == end.Y)
			{
				num.Y = start.Y - thickness / 2.0;
				num.X = start.X;
				num4.Y = start.Y + thickness / 2.0;
				num4.X = start.X;
				num2.Y = end.Y - thickness / 2.0;
				num2.X = end.X;
				num3.Y = end.Y + thickness / 2.0;
				num3.X = end.X;
			}
			else
			{
				double num5;
				// This is the slope of the perpendicular, with the vector (1, num5) pointing
				// across the line. The denominator is non-zero here because the horizontal case
				// was handled above.
				num5 = (start.X - end.X) / (end.Y - start.Y);
				double num6;
				// This scales the perpendicular to half the thickness. For start (0,0), end (4,4)
				// and thickness 4: num5 = -1, num6 ≈ 1.414 and num7 ≈ -1.414. The corners come out
				// near (-1.41,1.41), (2.59,5.41), (5.41,2.59) and (1.41,-1.41).
				num6 = thickness / Math.Sqrt(1.0 + num5 * num5) * 0.5;
				double num7;
				num7 = num5 * num6;
				num.X = start.X - num6;
				num.Y = start.Y - num7;
				num4.X = start.X + num6;
				num4.Y = start.Y + num7;
				num2.X = end.X - num6;
				num2.Y = end.Y - num7;
				num3.X = end.X + num6;
				num3.Y = end.Y + num7;
			}
			// The order is start-minus, end-minus, end-plus, start-plus. Walking the corners in
			// this order traces the rectangle without crossing itself.
			return new System.Windows.Point[4]
			{
				num,
				num2,
				num3,
				num4
			};
		}

		/// <summary>
		/// Overrides <see cref="M:System.Windows.Media.Visual.GetVisualChild(System.Int32)" />, and returns a child at the specified index from a collection of child elements.
		/// </summary>
		/// <param name="index">The zero-based index of the requested child element in the collection.</param>
		/// <returns>The requested child element. This should not return null; if the provided index is out of range, an exception is thrown.</returns>
		protected override Visual GetVisualChild(int index)
		{
			return generatorDisposed[index];
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a <see
		/// cref="T:System.Windows.FrameworkElement" /> derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			PdfVisualLineAnnotation pdfVisualLineAnnotation;
			// The hosting viewer must currently edit a line annotation through an ImageToken.
			// Otherwise the casts below yield null.
			pdfVisualLineAnnotation = ((viewer.ReduceStore as ImageToken).ExtractDisk as PdfVisualLineAnnotation);
			double num;
			num = 0.0;
			if (pdfVisualLineAnnotation.Line != null)
			{
				// This converts the line width from PDF points (72 per inch) to screen pixels at
				// the current zoom and DPI, then widens it by 4 to ease grabbing. For zoom 100,
				// width 1 and DPI 96: 1 × 96/72 + 4 ≈ 5.33. With no line style the thickness stays
				// 0.
				num = viewer.ReduceStore.ListMenu.Zoom / 100.0 * pdfVisualLineAnnotation.Line.Width * viewer.ReduceStore.ListMenu.ActiveDpi / 72.0 + 4.0;
			}
			PathGeometry pathGeometry;
			pathGeometry = new PathGeometry();
			System.Windows.Point[] array;
			array = CalculatePoints(startPoint, endPoint, num);
			PathFigure pathFigure;
			pathFigure = new PathFigure();
			pathFigure.IsFilled = true;
			pathFigure.IsClosed = true;
			pathFigure.StartPoint = array[0];
			// The rectangle's edges are not stroked, so it only adds a filled grab area around the
			// line.
			pathFigure.Segments.Add(new LineSegment(array[1], false));
			pathFigure.Segments.Add(new LineSegment(array[2], false));
			pathFigure.Segments.Add(new LineSegment(array[3], false));
			pathGeometry.Figures.Add(pathFigure);
			PathFigure pathFigure2;
			pathFigure2 = new PathFigure();
			// A second, stroked figure draws the line itself from the start point to the end
			// point.
			pathFigure2.StartPoint = startPoint;
			pathFigure2.Segments.Add(new LineSegment(endPoint, true));
			pathGeometry.Figures.Add(pathFigure2);
			linePath.Data = pathGeometry;
			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp" /> event
		/// occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// The base handler runs first, so the Thumb finishes its own release handling even
			// when the click is skipped.
			base.OnMouseLeftButtonUp(e);
			if (skipNextMouseUp)
			{
				// This consumes the pending release without toggling. Only one release is ever
				// skipped.
				skipNextMouseUp = false;
			}
			else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				// Ctrl+release toggles the selection of the edited annotation through the active
				// interaction handler. Marking the event handled keeps it from bubbling further.
				PathManager pathManager = viewer.ReduceStore as PathManager;
				(pathManager.ListMenu.ActiveInteractionHandler as StubProvider).ClonePartition(pathManager, false);
				e.Handled = true;
			}
		}
	}

	/// <summary>
	/// Class FileSettings.
	/// Implements the <see cref="System.Windows.Controls.Primitives.Thumb" />
	/// </summary>
	/// <seealso cref="System.Windows.Controls.Primitives.Thumb" />
	internal class FileSettings : Thumb
	{
		#region Properties

		/// <summary>
		/// The viewer that hosts the handle.
		/// </summary>
		private CommandSite viewer;

		/// <summary>
		/// Whether the next left button release is ignored.
		/// </summary>
		private bool skipNextMouseUp;

		#endregion // Properties

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSettings"/> class.
		/// </summary>
		/// <param name="viewer">The viewer.</param>
		/// <param name="commonAppearence">The common appearence.</param>
		/// <param name="skipFirstMouseUp">if set to <c>true</c> the first left button release is ignored.</param>
		internal FileSettings(CommandSite viewer, PathVisualAppearance commonAppearence, bool skipFirstMouseUp)
		{
			// The viewer and the skip flag are stored before the template is applied. The template
			// only uses the appearance.
			this.viewer = viewer;
			skipNextMouseUp = skipFirstMouseUp;
			ApplyAppearance(commonAppearence);
		}

		#endregion // Ctors

		/// <summary>
		/// Applies a rectangle template drawn with the given appearance.
		/// </summary>
		/// <param name="commonAppearence">The common appearence.</param>
		private void ApplyAppearance(PathVisualAppearance commonAppearence)
		{
			// The handle is drawn as a Rectangle through a style template rather than as a visual
			// child. The fill is always set; the stroke, thickness and dashes are set only when an
			// outline exists.
			ControlTemplate controlTemplate = new ControlTemplate(typeof(Thumb));
			FrameworkElementFactory frameworkElementFactory = new FrameworkElementFactory(typeof(System.Windows.Shapes.Rectangle));
			frameworkElementFactory.SetValue(System.Windows.Shapes.Shape.FillProperty, commonAppearence.Fill);
			if (commonAppearence.Outline != null)
			{
				frameworkElementFactory.SetValue(System.Windows.Shapes.Shape.StrokeProperty, commonAppearence.Outline.Brush);
				frameworkElementFactory.SetValue(System.Windows.Shapes.Shape.StrokeThicknessProperty, commonAppearence.Outline.Thickness);
				frameworkElementFactory.SetValue(System.Windows.Shapes.Shape.StrokeDashArrayProperty, commonAppearence.Outline.DashStyle.Dashes);
			}
			controlTemplate.VisualTree = frameworkElementFactory;
			Style style = new Style();
			style.Setters.Add(new System.Windows.Setter(Control.TemplateProperty, controlTemplate));
			base.Style = style;
		}

		/// <summary>
		/// Called before the <see cref="E:System.Windows.UIElement.MouseLeftButtonUp" /> event
		/// occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Same release logic as ControlEditor: the base handler runs first, one release can be
			// skipped, and a later Ctrl+release toggles selection.
			base.OnMouseLeftButtonUp(e);
			if (skipNextMouseUp)
			{
				skipNextMouseUp = false;
			}
			else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				// This toggles the selection of the edited annotation. The event is marked handled
				// so parents do not process the same click.
				PathManager pathManager = viewer.ReduceStore as PathManager;
				(pathManager.ListMenu.ActiveInteractionHandler as StubProvider).ClonePartition(pathManager, false);
				e.Handled = true;
			}
		}
	}
}
