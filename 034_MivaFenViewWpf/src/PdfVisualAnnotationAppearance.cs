/*
 * Provides WPF pieces for editing PDF annotations: two ICommand classes that copy a command
 * parameter onto a visual annotation, two subclasses whose only override supplies a diamond-shaped
 * FileLayout thumb, and two Thumb subclasses that draw either a line with a widened outline or a
 * templated rectangle. Both Thumb subclasses use the same mouse-up rule. When asked to at
 * construction, they ignore the first left-button release. After that, a release with either Ctrl
 * key down asks the interaction handler of the owner's partition to build a dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using MivaFen.View.Wpf;
using MivaFen.Wpf;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using System.Windows.Shapes;
using System.Windows.Input;
using MivaFen.Graphics;
using MivaFen.Actions;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Command that reads an integer from a string parameter and stores it as the Intensity of a
	/// cloud square or cloud polygon annotation. Other annotation types are ignored. CanExecute
	/// returns true, and nothing in this class raises CanExecuteChanged.
	/// </summary>
	internal class DomainProvider : ICommand
        {
            #region Fields (2) 

            PdfVisualAnnotation annotation;
            EventHandler canExecuteChanged;

            #endregion Fields 

            #region Constructors (1) 

            public DomainProvider(PdfVisualAnnotation annotation)
            {
                this.annotation = annotation;
            }

            #endregion Constructors 

            #region Methods (3) 

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // The parameter is parsed with the invariant culture, so "3" yields 3 whatever the
                // UI culture is. A non-string or non-numeric parameter makes int.Parse throw
                // before any annotation is touched.
                int intensity = int.Parse(parameter as string, System.Globalization.CultureInfo.InvariantCulture);

                // The annotation's runtime class must match its Type, because the as-cast result
                // is dereferenced without a null check.
                switch (annotation.Annotation.Type)
                {
                    case PdfAnnotationType.CloudSquare:
                        (annotation as PdfVisualCloudSquareAnnotation).Intensity = intensity;
                        break;
                    case PdfAnnotationType.CloudPolygon:
                        (annotation as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
                        break;
                }
            }

            /// <summary>
            /// Add and remove update the delegate field without a lock. Each builds a new combined
            /// delegate from a snapshot and publishes it only if the field still holds that
            /// snapshot.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add
                {
                    EventHandler options;
                    EventHandler optionsCache = this.canExecuteChanged;
                    do
                    {
                        options = optionsCache;
                        EventHandler options2 = (EventHandler)Delegate.Combine(options, value);
                        // CompareExchange returns the value the field held. If that value differs
                        // from the snapshot, another thread changed the field in between, so the
                        // loop retries with the newer value.
                        optionsCache = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChanged, options2, options);
                    }
                    while ((object)optionsCache != (object)options);
                }
                remove
                {
                    EventHandler options;
                    EventHandler optionsCache = this.canExecuteChanged;
                    do
                    {
                        options = optionsCache;
                        EventHandler options2 = (EventHandler)Delegate.Remove(options, value);
                        optionsCache = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChanged, options2, options);
                    }
                    while ((object)optionsCache != (object)options);
                }
            }

            #endregion Methods 
        }
    /// <summary>
    /// Command that sets the StampName of a rubber stamp annotation to the command parameter. A
    /// null or non-string parameter sets the name to null. The annotation passed in must be a
    /// PdfVisualRubberStampAnnotation, since the cast is not checked.
    /// </summary>
    internal class XmlFileInfo : ICommand
        {
            #region Fields (2) 

            PdfVisualAnnotation annotation;
            EventHandler canExecuteChanged;

            #endregion Fields 

            #region Constructors (1) 

            public XmlFileInfo(PdfVisualAnnotation annotation)
            {
                this.annotation = annotation;
            }

            #endregion Constructors 

            #region Methods (3) 

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                (annotation as PdfVisualRubberStampAnnotation).StampName = parameter as string;
            }

            public event EventHandler CanExecuteChanged
            {
                add
                {
                    EventHandler options;
                    EventHandler optionsCache = this.canExecuteChanged;
                    do
                    {
                        options = optionsCache;
                        EventHandler options2 = (EventHandler)Delegate.Combine(options, value);
                        optionsCache = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChanged, options2, options);
                    }
                    while ((object)optionsCache != (object)options);
                }
                remove
                {
                    EventHandler options;
                    EventHandler optionsCache = this.canExecuteChanged;
                    do
                    {
                        options = optionsCache;
                        EventHandler options2 = (EventHandler)Delegate.Remove(options, value);
                        optionsCache = System.Threading.Interlocked.CompareExchange(ref this.canExecuteChanged, options2, options);
                    }
                    while ((object)optionsCache != (object)options);
                }
            }

            #endregion Methods 
        }

	/// <summary>
	/// Differs from its base only in the thumb it allocates: a FileLayout built from the given
	/// appearance.
	/// </summary>
	internal class ViewTree : DeploymentManager
	{
		internal ViewTree(ServerInfo owner, int index, bool skipFirstMouseUp) : base(owner, index, skipFirstMouseUp){ }

		internal override Thumb AllocateRegistry(PathVisualAppearance appearance)
		{
			Thumb thumb = new FileLayout(appearance);
			return thumb;
		}
	}

	/// <summary>
	/// Same override as ViewTree but over DomainDictionary, so both hand out diamond-shaped
	/// FileLayout thumbs.
	/// </summary>
	internal class XmlFileSite : DomainDictionary
	{
		internal XmlFileSite(ServerInfo owner, int index, bool skipFirstMouseUp) : base(owner, index, skipFirstMouseUp){ }

		internal override Thumb AllocateRegistry(PathVisualAppearance appearance)
		{
			Thumb thumb = new FileLayout(appearance);
			return thumb;
		}
	}

	internal class FileLayout : EditorTree
	{
		internal FileLayout(PathVisualAppearance appearance) : base(appearance){ }

		/// <summary>
		/// ArrangeOverride casts activeCancel to Path, so the shape it works on must be a Path.
		/// </summary>
		protected override Shape DeployPartition()
		{
			Shape shape = new Path();
			return shape;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Integer division keeps the corners whole. With side 12, half is 6, giving corners
			// (6,0), (12,6), (6,12) and (0,6): a diamond in a 12 by 12 box, regardless of
			// finalSize.
			int sideLength = 12;
			PathGeometry geometry = new PathGeometry();

			PathFigure figure = new PathFigure();
			// The figure is closed, so the last corner (0,6) joins back to the start (6,0).
			figure.IsFilled = true;
			figure.IsClosed = true;

			figure.StartPoint = new Point(sideLength / 2, 0);
			figure.Segments.Add(new LineSegment(new Point(sideLength, sideLength / 2), true));
			figure.Segments.Add(new LineSegment(new Point(sideLength / 2, sideLength), true));
			figure.Segments.Add(new LineSegment(new Point(0, sideLength / 2), true));
			geometry.Figures.Add(figure);

			(activeCancel as System.Windows.Shapes.Path).Data = geometry;

			return base.ArrangeOverride(finalSize);
		}
	}

	/// <summary>
	/// Thumb that hosts one Path in its own visual collection. The endpoints are stored by
	/// PrintResource, and the geometry is rebuilt from them on every arrange pass.
	/// </summary>
	internal class NetworkTree : Thumb
	{
		private ServerInfo owner;
		private bool skipNextMouseUp;
		private Point startPoint;
		private Point endPoint;
		private Path linePath;
		/// <summary>
		/// Backs VisualChildrenCount and GetVisualChild. linePath, added in the constructor, is its
		/// only child, at index 0.
		/// </summary>
		protected VisualCollection currentGenerator;

		internal NetworkTree(ServerInfo owner, PathVisualAppearance appearance, bool skipFirstMouseUp)
		{
			currentGenerator = new VisualCollection(this);

			linePath = new Path();
			linePath.Fill = appearance.Fill;

			if (appearance.Outline != null)
			{
				linePath.Stroke = appearance.Outline.Brush;
				linePath.StrokeThickness = appearance.Outline.Thickness;
				// When an Outline is present, its DashStyle is dereferenced too, so it must not be
				// null.
				linePath.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}

			int childIndex = currentGenerator.Add(linePath);

			this.owner = owner;
			this.skipNextMouseUp = skipFirstMouseUp;
		}

		protected override int VisualChildrenCount
		{
			get { return currentGenerator.Count; }
		}

		/// <summary>
		/// Only stores the endpoints. It does not request layout itself, so the drawn line follows
		/// them at the next arrange pass.
		/// </summary>
		internal void PrintResource(Point start, Point end)
		{
			this.startPoint = start;
			this.endPoint = end;
		}

		/// <summary>
		/// Returns the corners of a rectangle around the segment, offset width/2 to each side. p1
		/// and p2 lie on one side and p3 and p4 on the other, so visiting them in order traces the
		/// outline without crossing.
		/// </summary>
		private Point[] GetOutlinePoints(Point start, Point end, double width)
		{
			Point p1 = new Point();
			Point p2 = new Point();
			Point p3 = new Point();
			Point p4 = new Point();

			if (start.X == end.X)
			{
				p1.X = start.X - width / 2;
				p1.Y = start.Y;
				p4.X = start.X + width / 2;
				p4.Y = start.Y;

				p2.X = end.X - width / 2;
				p2.Y = end.Y;
				p3.X = end.X + width / 2;
				p3.Y = end.Y;
			}
			else if (start.Y == end.Y)
			{
				// The horizontal case is handled apart because the general slope formula would
				// divide by zero when the Y values are equal.
				p1.Y = start.Y - width / 2;
				p1.X = start.X;
				p4.Y = start.Y + width / 2;
				p4.X = start.X;

				p2.Y = end.Y - width / 2;
				p2.X = end.X;
				p3.Y = end.Y + width / 2;
				p3.X = end.X;
			}
			else
			{
				// With the direction (dx,dy) = end - start, k = -dx/dy, and (1,k) is perpendicular
				// to the segment. Scaling by 1/sqrt(1+k*k) makes the offset exactly width/2 long.
				// For example, start (0,0), end (4,4) and width 2 give k = -1, epsilon ≈ 0.707 and
				// deltaY ≈ -0.707, so p1 ≈ (-0.707, 0.707).
				double k = (start.X - end.X) / (end.Y - start.Y);
				double epsilon = (width / Math.Sqrt(1 + k * k)) * 0.5;
				double deltaY = k * epsilon;

				p1.X = start.X - epsilon;
				p1.Y = start.Y - deltaY;
				p4.X = start.X + epsilon;
				p4.Y = start.Y + deltaY;

				p2.X = end.X - epsilon;
				p2.Y = end.Y - deltaY;
				p3.X = end.X + epsilon;
				p3.Y = end.Y + deltaY;
			}

			return new Point[4] {p1, p2, p3, p4};
		}

		protected override Visual GetVisualChild(int index)
		{
			return currentGenerator[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The owner's partition must be a PartitionStream whose SearchServer is a
			// PdfVisualLineAnnotation, because neither cast is checked.
			PdfVisualLineAnnotation lineAnnotation = (owner.OrderPartition as MivaFen.View.Wpf.PartitionStream).SearchServer as PdfVisualLineAnnotation;

			double outlineWidth = 0.0d;

			if (lineAnnotation.Line != null)
			{
				// Converts the line width from points to device pixels at the current zoom, then
				// adds 4. At zoom 100, width 1 and 96 dpi: 1 × 96 / 72 + 4 ≈ 5.33. With no Line,
				// the width stays 0 and the outline collapses onto the segment.
				outlineWidth = (((owner.OrderPartition.GenerateRegistry.Zoom / 100d) * lineAnnotation.Line.Width) * owner.OrderPartition.GenerateRegistry.ActiveDpi / 72.0d) + 4;
			}

			PathGeometry geometry = new PathGeometry();

			Point[] corners = GetOutlinePoints(startPoint, endPoint, outlineWidth);

			PathFigure outlineFigure = new PathFigure();
			outlineFigure.IsFilled = true;
			outlineFigure.IsClosed = true;
			outlineFigure.StartPoint = corners[0];
			// The outline segments pass false for isStroked, so the rectangle is filled but not
			// stroked. Only the second figure, the line itself, is stroked.
			outlineFigure.Segments.Add(new LineSegment(corners[1], false));
			outlineFigure.Segments.Add(new LineSegment(corners[2], false));
			outlineFigure.Segments.Add(new LineSegment(corners[3], false));
			geometry.Figures.Add(outlineFigure);

			PathFigure lineFigure = new PathFigure();
			lineFigure.StartPoint = startPoint;
			lineFigure.Segments.Add(new LineSegment(endPoint, true));
			geometry.Figures.Add(lineFigure);

			linePath.Data = geometry;

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// When skipFirstMouseUp was set, the first release after construction is swallowed. Later
		/// releases with Ctrl held call BuildDialog on the owner's partition and mark the event
		/// handled.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (skipNextMouseUp == true)
			{
				// This flips the flag to false, so at most one release is ever skipped.
				skipNextMouseUp = !skipNextMouseUp;
			}
			else if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
				System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
			{
				// The owner's partition must be a ConditionStream, and its active interaction
				// handler an ImageEventArgs, for this call to work.
				ConditionStream condition = owner.OrderPartition as ConditionStream;
				(condition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs).BuildDialog(condition, false);
				e.Handled = true;
			}
		}
	}

	/// <summary>
	/// Thumb drawn as a rectangle from the appearance's fill and outline, with the same
	/// Ctrl-release rule as NetworkTree.
	/// </summary>
	internal class StubConverter : Thumb
	{
		private ServerInfo owner;
		private bool skipNextMouseUp;

		internal StubConverter(ServerInfo owner, PathVisualAppearance appearance, bool skipFirstMouseUp)
		{
			this.owner = owner;
			this.skipNextMouseUp = skipFirstMouseUp;
			BuildStyle(appearance);
		}

		private void BuildStyle(PathVisualAppearance appearance)
		{
			// The template is built in code with a FrameworkElementFactory and applied through a
			// Style setter, so the rectangle takes whatever size the thumb is arranged to.
			ControlTemplate template = new ControlTemplate(typeof(Thumb));
			FrameworkElementFactory rectangleFactory = new FrameworkElementFactory(typeof(Rectangle));
			rectangleFactory.SetValue(Rectangle.FillProperty, appearance.Fill);

			if (appearance.Outline != null)
			{
				rectangleFactory.SetValue(Rectangle.StrokeProperty, appearance.Outline.Brush);
				rectangleFactory.SetValue(Rectangle.StrokeThicknessProperty, appearance.Outline.Thickness);
				rectangleFactory.SetValue(Rectangle.StrokeDashArrayProperty, appearance.Outline.DashStyle.Dashes);
			}

			template.VisualTree = rectangleFactory;

			System.Windows.Style style = new Style();
			style.Setters.Add(new Setter(Control.TemplateProperty, template));

			this.Style = style;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (skipNextMouseUp == true)
			{
				skipNextMouseUp = !skipNextMouseUp;
			}
			else if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
				System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
			{
				ConditionStream condition = owner.OrderPartition as ConditionStream;
				(condition.GenerateRegistry.ActiveInteractionHandler as ImageEventArgs).BuildDialog(condition, false);
				e.Handled = true;
			}
		}
	}
}
