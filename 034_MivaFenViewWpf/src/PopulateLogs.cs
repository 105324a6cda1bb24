/*
 * Turns pointer gestures on a PDF page view into new PDF annotations and form fields.
 * ConditionList is the shared base: its SplitSelection, DeployBuilder and OpenEmulator start,
 * update and end a gesture, keeping its first and latest points in both view and PDF coordinates.
 * It also offers helpers that build normalized rectangles and turn a PathVisualAppearance into PDF
 * borders and colors. DomainInfo adds a drag-to-size preview shape and calls the ConnectMemory
 * hook when a drag ends with a non-empty rectangle; the link, circle, line and form-field tools
 * override that hook. The ink and polyline tools collect points in a temporary Polyline instead,
 * and the attachment and stamp tools act only on the final point.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using MivaFen.Forms;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Drag tool that creates a link annotation covering the dragged rectangle, drawn with a
	/// Rectangle preview.
	/// </summary>
	internal class ImageSet : DomainInfo
	{
		#region Constructors

		internal ImageSet(PdfDocumentView pdfView) : base(pdfView, pdfView.DefaultLinkAnnotationAppearance, new Rectangle())
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Runs only after DomainInfo.OpenEmulator has checked the rectangle. The URI comes from
		/// PackageInvoker.SearchEditor, the border from the outline pen, and RebuildMenu places the
		/// annotation.
		/// </summary>
		protected override void ConnectMemory()
		{
			PdfLinkAnnotation annot = new PdfLinkAnnotation();
			annot.Action = new PdfUriAction(PackageInvoker.SearchEditor(9707));
			double opacity;
			annot.Border = TestCommand(messagePosition, out opacity);
			RebuildMenu(annot);
			RegisterDatabase(annot);
		}

		#endregion
	}

	/// <summary>
	/// Freehand tool: every update of a left-button gesture adds a point, and the end of the
	/// gesture makes one ink annotation from all points collected.
	/// </summary>
	internal class ConnectionHelper : ConditionList
	{
		#region Fields

		/// <summary>
		/// Live preview; its Points is the same collection as points, so adding to points redraws
		/// it.
		/// </summary>
		private Polyline tempPolyline;

		/// <summary>
		/// View-coordinate points shown by the preview.
		/// </summary>
		private PointCollection points;

		/// <summary>
		/// PDF-coordinate points kept in step with points; these become the annotation.
		/// </summary>
		private List<Point> pdfPoints;

		/// <summary>
		/// True only between a left-button start on a page view and the end of that gesture; it
		/// makes DeployBuilder and OpenEmulator ignore other gestures.
		/// </summary>
		private bool isInkActive;

		#endregion

		#region Constructors

		internal ConnectionHelper(PdfDocumentView pdfView) : base(pdfView)
		{
			messagePosition = pdfView.DefaultInkAnnotationAppearance;
			points = new PointCollection();
			pdfPoints = new List<Point>();
			tempPolyline = new Polyline();
			tempPolyline.Points = points;
			// Without an outline pen the preview keeps default stroke settings.
			if (messagePosition.Outline != null)
			{
				tempPolyline.Stroke = messagePosition.Outline.Brush;
				tempPolyline.StrokeThickness = messagePosition.Outline.Thickness;
				tempPolyline.StrokeDashArray = messagePosition.Outline.DashStyle.Dashes;
				tempPolyline.StrokeDashOffset = messagePosition.Outline.DashStyle.Offset;
			}
		}

		#endregion

		#region Methods

		internal override bool QuoteCommand(Point point, MouseButton button)
		{
			// MouseButton.Left is 0, so if the start and latest view points differ this is true
			// only for buttons other than Left. If they are equal it is true for any button.
			if (mouseDownPoint.X != mouseUpPoint.X || mouseDownPoint.Y != mouseUpPoint.Y)
			{
				return button != 0;
			}
			return true;
		}

		internal override void SplitSelection(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.SplitSelection(pageView, viewPoint, pdfPoint, button);
			if (button == MouseButton.Left && pageView != null)
			{
				isInkActive = true;
				// Adds the preview to SearchSymbol.Children; OpenEmulator removes it again with
				// ClonePane.
				UnregisterXmlFile(tempPolyline);
				points.Add(viewPoint);
				pdfPoints.Add(pdfPoint);
			}
		}

		internal override void DeployBuilder(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.DeployBuilder(pageView, viewPoint, pdfPoint, button);
			if (isInkActive)
			{
				// With the restriction on, the view point goes through Register and the PDF point
				// through GenerateView before they are stored.
				if (dataLength.RestrictAnnotationsToVisiblePageArea)
				{
					mouseUpPoint = Register(viewPoint);
					pdfPoint = GenerateView(pdfPoint);
				}
				points.Add(mouseUpPoint);
				pdfPoints.Add(pdfPoint);
			}
		}

		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.OpenEmulator(pageView, viewPoint, pdfPoint, button);
			if (!isInkActive)
			{
				return;
			}
			// Cleared before any other work, so a later end call without a new start returns
			// early.
			isInkActive = false;
			if (dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				mouseUpPoint = Register(viewPoint);
				pdfPoint = GenerateView(pdfPoint);
			}
			points.Add(mouseUpPoint);
			pdfPoints.Add(pdfPoint);
			// An ink annotation takes an array of strokes; one gesture gives one stroke, so the
			// outer array has length 1.
			PdfPoint[][] pointsArray = new PdfPoint[1][];
			pointsArray[0] = ToPdfPoints(pdfPoints);
			// ClonePane removes the last child of SearchSymbol, so the preview must still be the
			// last shape added.
			ClonePane(tempPolyline);
			// Both lists are cleared only after pointsArray has been built, so the next gesture
			// starts empty.
			points.Clear();
			pdfPoints.Clear();
			PdfInkAnnotation annot = new PdfInkAnnotation();
			annot.Points = pointsArray;
			double opacity = 1;
			annot.Ink = TestCommand(messagePosition, out opacity);
			// Opacity is taken from the outline alpha only when a border was made, that is, when
			// the pen has a SolidColorBrush.
			if (annot.Ink != null)
			{
				annot.Opacity = opacity;
			}
			RegisterDatabase(annot);
		}

		/// <summary>
		/// Converts each PDF point through LoadImage, keeping order; an empty list gives an empty
		/// array.
		/// </summary>
		private PdfPoint[] ToPdfPoints(List<Point> pdfInkPoints)
		{
			PdfPoint[] pointsArray = new PdfPoint[pdfInkPoints.Count];
			int i = 0;
			while (i < pdfInkPoints.Count)
			{
				pointsArray[i] = LoadImage(pdfInkPoints[i].X, pdfInkPoints[i].Y);
				i++;
			}
			return pointsArray;
		}

		#endregion
	}

	/// <summary>
	/// Drag tool that creates a circle annotation from the dragged rectangle, drawn with an Ellipse
	/// preview.
	/// </summary>
	internal class CommandList : DomainInfo
	{
		#region Constructors

		internal CommandList(PdfDocumentView pdfView) : base(pdfView, pdfView.DefaultCircleAnnotationAppearance, new Ellipse())
		{
		}

		#endregion

		#region Methods

		protected override void ConnectMemory()
		{
			PdfCircleAnnotation annot = new PdfCircleAnnotation();
			double opacity = 1;
			annot.InteriorColor = UnregisterActivator(messagePosition, out opacity);
			if (annot.InteriorColor != null)
			{
				annot.Opacity = opacity;
			}
			// TestCommand resets opacity to 1 first, so when a border exists its alpha replaces
			// the fill alpha set above.
			annot.Border = TestCommand(messagePosition, out opacity);
			if (annot.Border != null)
			{
				annot.Opacity = opacity;
			}
			RebuildMenu(annot);
			RegisterDatabase(annot);
		}

		#endregion
	}

	/// <summary>
	/// Base for tools that size a shape by dragging: the start creates a preview, each update
	/// resizes it, and the end removes it and, if the rectangle has area, calls ConnectMemory.
	/// </summary>
	internal class DomainInfo : ConditionList
	{
		#region Fields

		/// <summary>
		/// The preview shape, styled once in the constructor from the appearance's outline and
		/// fill.
		/// </summary>
		protected Shape previewShape;

		/// <summary>
		/// True from a left-button start on a page view until the end of the gesture.
		/// </summary>
		protected bool isDrawing;

		#endregion

		#region Constructors

		internal DomainInfo(PdfDocumentView pdfView, PathVisualAppearance pdfGraphicAppearance, Shape primitive) : base(pdfView)
		{
			messagePosition = pdfGraphicAppearance;
			if (pdfGraphicAppearance.Outline != null)
			{
				primitive.Stroke = pdfGraphicAppearance.Outline.Brush;
				primitive.StrokeThickness = pdfGraphicAppearance.Outline.Thickness;
				primitive.StrokeDashArray = pdfGraphicAppearance.Outline.DashStyle.Dashes;
				primitive.StrokeDashOffset = pdfGraphicAppearance.Outline.DashStyle.Offset;
			}
			primitive.Fill = pdfGraphicAppearance.Fill;
			this.previewShape = primitive;
		}

		#endregion

		#region Methods

		internal override bool QuoteCommand(Point point, MouseButton button)
		{
			if (mouseDownPoint.X != mouseUpPoint.X || mouseDownPoint.Y != mouseUpPoint.Y)
			{
				return button != 0;
			}
			return true;
		}

		internal override void SplitSelection(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.SplitSelection(pageView, viewPoint, pdfPoint, button);
			if (button == MouseButton.Left && pageView != null)
			{
				this.isDrawing = true;
				// Capturing the mouse on PagesView keeps update and end calls coming when the
				// pointer leaves the page; OpenEmulator releases it.
				dataLength.PagesView.CaptureMouse();
				UnregisterXmlFile(this.previewShape);
				// Starts the preview with zero size at the start point.
				CleanWindow(mouseDownPoint, mouseDownPoint);
			}
		}

		internal override void DeployBuilder(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.DeployBuilder(pageView, viewPoint, pdfPoint, button);
			if (this.isDrawing)
			{
				if (dataLength.RestrictAnnotationsToVisiblePageArea)
				{
					mouseUpPoint = Register(viewPoint);
				}
				CleanWindow(mouseDownPoint, mouseUpPoint);
			}
		}

		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.OpenEmulator(pageView, viewPoint, pdfPoint, button);
			if (!this.isDrawing)
			{
				return;
			}
			// Capture is released before any other check, so it is not kept after the gesture.
			dataLength.PagesView.ReleaseMouseCapture();
			this.isDrawing = false;
			if (dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				mouseUpPoint = Register(viewPoint);
				// Only endPdfPoint is passed through GenerateView here; startPdfPoint is processed
				// later in UnregisterView when RebuildMenu runs.
				endPdfPoint = GenerateView(pdfPoint);
			}
			CleanWindow(mouseDownPoint, mouseUpPoint);
			ClonePane(this.previewShape);
			// Both sides must be positive in view units, so a click with no drag creates nothing.
			if (visualRectangle.Width > 0)
			{
				if (visualRectangle.Height > 0)
				{
					ConnectMemory();
				}
			}
			// Clears the page view stored by SplitSelection, whether or not an annotation was
			// created.
			dataAvailable = null;
		}

		/// <summary>
		/// Hook run once per finished drag with a non-empty rectangle; subclasses build the
		/// annotation here.
		/// </summary>
		protected virtual void ConnectMemory()
		{
		}

		/// <summary>
		/// FindControl normalizes the two points into visualRectangle, which then gives the
		/// preview's Canvas position and size.
		/// </summary>
		protected virtual void CleanWindow(Point startPoint, Point endPoint)
		{
			FindControl(startPoint, endPoint);
			Canvas.SetLeft(this.previewShape, visualRectangle.X);
			Canvas.SetTop(this.previewShape, visualRectangle.Y);
			this.previewShape.Width = visualRectangle.Width;
			this.previewShape.Height = visualRectangle.Height;
		}

		#endregion
	}

	/// <summary>
	/// Click-by-click tool for polyline, polygon and cloud polygon annotations: each finished
	/// gesture adds a vertex, updates move a rubber-band point, and ExitComponent makes the
	/// annotation.
	/// </summary>
	internal class DiskHelper : ConditionList
	{
		#region Fields

		/// <summary>
		/// Chooses the annotation class in ExitComponent; it also decides whether a closing vertex
		/// is dropped there.
		/// </summary>
		private PdfAnnotationType annotationType;

		private Polyline tempPolyline;

		private PointCollection points;

		private List<Point> pdfPoints;

		/// <summary>
		/// True while the last item in points is the rubber-band point, so updates overwrite it
		/// instead of appending.
		/// </summary>
		private bool hasMovePoint;

		#endregion

		#region Constructors

		internal DiskHelper(PdfDocumentView pdfView, PdfAnnotationType type) : base(pdfView)
		{
			annotationType = type;
			messagePosition = pdfView.DefaultPolylineAnnotationAppearance;
			points = new PointCollection();
			pdfPoints = new List<Point>();
			tempPolyline = new Polyline();
			tempPolyline.Points = points;
			if (messagePosition.Outline != null)
			{
				tempPolyline.Stroke = messagePosition.Outline.Brush;
				tempPolyline.StrokeThickness = messagePosition.Outline.Thickness;
				tempPolyline.StrokeDashArray = messagePosition.Outline.DashStyle.Dashes;
				tempPolyline.StrokeDashOffset = messagePosition.Outline.DashStyle.Offset;
			}
			tempPolyline.Fill = messagePosition.Fill;
			hasMovePoint = false;
		}

		#endregion

		#region Methods

		internal override bool QuoteCommand(Point point, MouseButton button)
		{
			// True for any button except MouseButton.Left, which is 0.
			return button != 0;
		}

		internal override void SplitSelection(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			// Once a shape is in progress, later gestures stay on the page view where it started,
			// even when they begin on another page.
			if (!ReferenceEquals(pageView, dataAvailable))
			{
				if (dataAvailable != null)
				{
					pageView = dataAvailable;
				}
			}
			base.SplitSelection(pageView, viewPoint, pdfPoint, button);
			// Only the first vertex is added here; later vertices are added in OpenEmulator.
			if (button == MouseButton.Left && pageView != null && points.Count == 0)
			{
				UnregisterXmlFile(tempPolyline);
				points.Add(viewPoint);
				pdfPoints.Add(pdfPoint);
			}
		}

		internal override void DeployBuilder(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.DeployBuilder(pageView, viewPoint, pdfPoint, button);
			if (points.Count > 0)
			{
				if (dataLength.RestrictAnnotationsToVisiblePageArea)
				{
					mouseUpPoint = Register(viewPoint);
				}
				// Only the view points move; pdfPoints gets no rubber-band entry.
				if (hasMovePoint)
				{
					points[points.Count - 1] = mouseUpPoint;
				}
				else
				{
					points.Add(mouseUpPoint);
					hasMovePoint = true;
				}
			}
		}

		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			// Cleared so the next update appends a new rubber-band point instead of overwriting
			// the vertex placed here.
			hasMovePoint = false;
			if (points.Count == 0)
			{
				return;
			}
			// base.OpenEmulator is not called, so unless this branch runs, mouseUpPoint keeps the
			// value from the last DeployBuilder or SplitSelection.
			if (dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				mouseUpPoint = Register(viewPoint);
				pdfPoint = GenerateView(pdfPoint);
			}
			points.Add(mouseUpPoint);
			pdfPoints.Add(pdfPoint);
			// Drops only the view point when it lands near the first vertex; the matching PDF
			// point stays until ExitComponent.
			if (IsClosingPoint())
			{
				points.RemoveAt(points.Count - 1);
			}
		}

		internal override void ExitComponent(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			if (points.Count > 0)
			{
				PdfPolylineAnnotation annot = null;
				switch (annotationType)
				{
				case PdfAnnotationType.Polyline:
					annot = new PdfPolylineAnnotation();
					break;
				case PdfAnnotationType.Polygon:
					annot = new PdfPolygonAnnotation();
					break;
				case PdfAnnotationType.CloudPolygon:
					annot = new PdfCloudPolygonAnnotation();
					break;
				}
				// For the polygon kinds a last vertex within the closing distance of the first is
				// removed from both lists.
				if (annotationType != PdfAnnotationType.Polyline && IsClosingPoint())
				{
					points.RemoveAt(points.Count - 1);
					pdfPoints.RemoveAt(pdfPoints.Count - 1);
				}
				// Fixes the winding direction of pdfPoints before they are converted.
				NormalizeOrientation();
				annot.Points = ToPdfPoints(pdfPoints);
				ClonePane(tempPolyline);
				points.Clear();
				pdfPoints.Clear();
				double opacity = 1;
				annot.InteriorColor = UnregisterActivator(messagePosition, out opacity);
				annot.Border = TestCommand(messagePosition, out opacity);
				if (annot.Border != null)
				{
					annot.Opacity = opacity;
				}
				RegisterDatabase(annot);
			}
			// Releases the page view that SplitSelection kept for the shape.
			dataAvailable = null;
		}

		private PdfPoint[] ToPdfPoints(List<Point> diskPoints)
		{
			PdfPoint[] pointsArray = new PdfPoint[diskPoints.Count];
			for (int i = 0; i < diskPoints.Count; i++)
			{
				pointsArray[i] = LoadImage(diskPoints[i].X, diskPoints[i].Y);
			}
			return pointsArray;
		}

		/// <summary>
		/// Measures view-space distance between the first and last point against the outline
		/// thickness, or 2 with no outline. For example, (10,10) and (11,10) with thickness 3 give
		/// 1 &lt; 3, so true. Callers make sure points is not empty.
		/// </summary>
		private bool IsClosingPoint()
		{
			Point pdfPoint1 = points[0];
			Point pdfPoint2 = points[points.Count - 1];
			double dist = Math.Sqrt((pdfPoint2.X - pdfPoint1.X) * (pdfPoint2.X - pdfPoint1.X) + (pdfPoint2.Y - pdfPoint1.Y) * (pdfPoint2.Y - pdfPoint1.Y));
			double epsilon;
			if (messagePosition.Outline == null)
			{
				epsilon = 2;
			}
			else
			{
				epsilon = messagePosition.Outline.Thickness;
			}
			return dist < epsilon;
		}

		/// <summary>
		/// Shoelace-style sum over edges from the previous point, wrapping at index 0. Triangle
		/// (0,0),(1,0),(0,1) gives 0 + 0 + (0-1)(1+0) = -1, so it is kept; a positive sum reverses
		/// the list.
		/// </summary>
		private void NormalizeOrientation()
		{
			double sum = 0;
			int i = 0;
			while (i < pdfPoints.Count)
			{
				Point pdfPoint = i == 0 ? pdfPoints[pdfPoints.Count - 1] : pdfPoints[i - 1];
				sum += (pdfPoints[i].X - pdfPoint.X) * (pdfPoints[i].Y + pdfPoint.Y);
				i++;
			}
			if (sum > 0)
			{
				pdfPoints.Reverse();
			}
		}

		#endregion
	}

	/// <summary>
	/// Tool that places a file attachment annotation at the point where a gesture ends.
	/// </summary>
	internal class BitmapLoader : ConditionList
	{
		#region Constructors

		internal BitmapLoader(PdfDocumentView pdfView) : base(pdfView)
		{
			messagePosition = pdfView.DefaultFileAttachmentAnnotationAppearance;
		}

		#endregion

		#region Methods

		internal override bool QuoteCommand(Point point, MouseButton button)
		{
			return button != 0;
		}

		/// <summary>
		/// base.OpenEmulator is not called; the PDF point passed in is used directly as the
		/// location.
		/// </summary>
		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			if (pageView != null)
			{
				dataAvailable = pageView;
				PdfFileAttachmentAnnotation annot = new PdfFileAttachmentAnnotation();
				annot.Location = LoadImage(pdfPoint.X, pdfPoint.Y);
				double opacity = 1;
				annot.InteriorColor = UnregisterActivator(messagePosition, out opacity);
				if (annot.InteriorColor != null)
				{
					annot.Opacity = opacity;
				}
				Pen pen = messagePosition.Outline;
				if (pen != null)
				{
					SolidColorBrush brush = pen.Brush as SolidColorBrush;
					if (brush != null)
					{
						annot.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						// Outline alpha is applied after the fill, so it replaces the fill opacity
						// when the pen has a SolidColorBrush.
						annot.Opacity = brush.Color.A / 255.0;
					}
				}
				RegisterDatabase(annot);
			}
			dataAvailable = null;
		}

		#endregion
	}

	/// <summary>
	/// Tool that places a rubber stamp annotation at the point where a gesture ends.
	/// </summary>
	internal class BuilderSite : ConditionList
	{
		#region Constructors

		internal BuilderSite(PdfDocumentView pdfView) : base(pdfView)
		{
			messagePosition = pdfView.DefaultRubberStampAnnotationAppearance;
		}

		#endregion

		#region Methods

		internal override bool QuoteCommand(Point point, MouseButton button)
		{
			return button != 0;
		}

		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			base.OpenEmulator(pageView, viewPoint, pdfPoint, button);
			if (pageView != null)
			{
				dataAvailable = pageView;
				PdfRubberStampAnnotation annot = new PdfRubberStampAnnotation();
				// Sets both ends to the final point, so UnregisterView builds a zero-size
				// rectangle there before RebuildMenu assigns VisualRectangle.
				startPdfPoint = endPdfPoint;
				RebuildMenu(annot);
				annot.StampName = annot.StampName;
				if (dataLength.RestrictAnnotationsToVisiblePageArea)
				{
					// Moves the rectangle left or up so its right and bottom edges stay within the
					// page. With page width 600, Left 580 and Width 50, Left becomes 550.
					PdfVisualRectangle rect = annot.VisualRectangle;
					if (rect.Left + rect.Width > pageView.SplitSelection.Page.Width)
					{
						rect.Left = pageView.SplitSelection.Page.Width - rect.Width;
					}
					if (rect.Top + rect.Height > pageView.SplitSelection.Page.Height)
					{
						rect.Top = pageView.SplitSelection.Page.Height - rect.Height;
					}
					annot.VisualRectangle = rect;
				}
				double opacity = 1;
				if (UnregisterActivator(messagePosition, out opacity) != null)
				{
					annot.Opacity = opacity;
				}
				RegisterDatabase(annot);
			}
			dataAvailable = null;
		}

		#endregion
	}

	/// <summary>
	/// Drag tool for a line annotation from the start point to the end point, drawn with a Line
	/// preview.
	/// </summary>
	internal class DiskResolver : DomainInfo
	{
		#region Constructors

		internal DiskResolver(PdfDocumentView pdfView, ImageToken type) : base(pdfView, pdfView.DefaultLineAnnotationAppearance, new Line())
		{
			lineCollection = type;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The line's endpoints come from startPdfPoint and endPdfPoint, not from a rectangle, so
		/// RebuildMenu is not called.
		/// </summary>
		protected override void ConnectMemory()
		{
			PdfLineAnnotation annot = new PdfLineAnnotation();
			double opacity = 1;
			annot.InteriorColor = UnregisterActivator(messagePosition, out opacity);
			if (annot.InteriorColor != null)
			{
				annot.Opacity = opacity;
			}
			annot.Line = TestCommand(messagePosition, out opacity);
			if (annot.Line != null)
			{
				annot.Opacity = opacity;
			}
			annot.SetPoints(LoadImage(startPdfPoint.X, startPdfPoint.Y), LoadImage(endPdfPoint.X, endPdfPoint.Y));
			RegisterDatabase(annot);
		}

		/// <summary>
		/// Sets only Width and Height of visualRectangle, for the size check in OpenEmulator; the
		/// Line is placed by its own endpoints, so X and Y are not set.
		/// </summary>
		protected override void CleanWindow(Point startPoint, Point endPoint)
		{
			visualRectangle.Width = Math.Abs(endPoint.X - startPoint.X);
			visualRectangle.Height = Math.Abs(endPoint.Y - startPoint.Y);
			Line line1 = previewShape as Line;
			line1.X1 = startPoint.X;
			line1.Y1 = startPoint.Y;
			line1.X2 = endPoint.X;
			line1.Y2 = endPoint.Y;
		}

		#endregion
	}

	/// <summary>
	/// Base for all tools here: keeps the start and latest points of the current gesture in view
	/// and PDF coordinates and builds annotation geometry and styling from them.
	/// </summary>
	internal class ConditionList : BookmarkAttribute
	{
		#region Fields

		/// <summary>
		/// View point where the gesture started.
		/// </summary>
		protected Point mouseDownPoint;

		/// <summary>
		/// Latest view point; SplitSelection sets it equal to mouseDownPoint.
		/// </summary>
		protected Point mouseUpPoint;

		protected Point startPdfPoint;

		protected Point endPdfPoint;

		protected Rect visualRectangle;

		/// <summary>
		/// Normalized PDF-space rectangle built by UnregisterView.
		/// </summary>
		protected Rect rectangle;

		#endregion

		#region Constructors

		internal ConditionList(PdfDocumentView pdfView) : base(pdfView)
		{
			visualRectangle = default(Rect);
			rectangle = default(Rect);
		}

		#endregion

		#region Properties

		internal Rect DisconnectToolbar
		{
			get
			{
				return visualRectangle;
			}
		}

		#endregion

		#region Methods

		internal override void SplitSelection(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			mouseDownPoint = viewPoint;
			mouseUpPoint = viewPoint;
			startPdfPoint = pdfPoint;
			endPdfPoint = pdfPoint;
			// Stores the page view for the gesture; subclasses set it back to null when they
			// finish.
			dataAvailable = pageView;
		}

		internal override void DeployBuilder(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			mouseUpPoint = viewPoint;
			endPdfPoint = pdfPoint;
		}

		internal override void OpenEmulator(ConnectionEditor pageView, Point viewPoint, Point pdfPoint, MouseButton button)
		{
			mouseUpPoint = viewPoint;
			endPdfPoint = pdfPoint;
		}

		/// <summary>
		/// Builds the PDF rectangle from the start and end PDF points and assigns it through
		/// SplitActivity to the annotation's VisualRectangle.
		/// </summary>
		protected virtual void RebuildMenu(PdfAnnotation annot)
		{
			UnregisterView();
			annot.VisualRectangle = SplitActivity(rectangle);
		}

		/// <summary>
		/// Makes a rectangle with non-negative size from two corners. Start (50,80) and end
		/// (20,100) give X 20, Width 30, Y 80, Height 20.
		/// </summary>
		protected void UnregisterView()
		{
			if (dataLength.RestrictAnnotationsToVisiblePageArea)
			{
				startPdfPoint = GenerateView(startPdfPoint);
				endPdfPoint = GenerateView(endPdfPoint);
			}
			rectangle.X = startPdfPoint.X;
			double rectWidth = endPdfPoint.X - startPdfPoint.X;
			if (rectWidth < 0.0)
			{
				rectangle.X = endPdfPoint.X;
				rectWidth = -rectWidth;
			}
			rectangle.Width = rectWidth;
			rectangle.Y = startPdfPoint.Y;
			double rectHeight = endPdfPoint.Y - startPdfPoint.Y;
			if (rectHeight < 0.0)
			{
				rectangle.Y = endPdfPoint.Y;
				rectHeight = -rectHeight;
			}
			rectangle.Height = rectHeight;
		}

		/// <summary>
		/// Same normalization as UnregisterView, for view points into visualRectangle.
		/// </summary>
		protected void FindControl(Point startPoint, Point endPoint)
		{
			visualRectangle.X = startPoint.X;
			double rectWidth = endPoint.X - startPoint.X;
			if (rectWidth < 0.0)
			{
				visualRectangle.X = endPoint.X;
				rectWidth = -rectWidth;
			}
			visualRectangle.Width = rectWidth;
			visualRectangle.Y = startPoint.Y;
			double rectHeight = endPoint.Y - startPoint.Y;
			if (rectHeight < 0.0)
			{
				visualRectangle.Y = endPoint.Y;
				rectHeight = -rectHeight;
			}
			visualRectangle.Height = rectHeight;
		}

		/// <summary>
		/// Returns null unless the outline pen has a SolidColorBrush; opacity is then that brush's
		/// alpha over 255, so alpha 128 gives about 0.502, and otherwise it stays 1.
		/// </summary>
		protected PdfAnnotationBorder TestCommand(PathVisualAppearance appearance, out double opacity)
		{
			PdfAnnotationBorder border = null;
			opacity = 1;
			Pen pen = appearance.Outline;
			if (pen != null)
			{
				SolidColorBrush brush = pen.Brush as SolidColorBrush;
				if (brush != null)
				{
					border = new PdfAnnotationBorder();
					border.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					border.Width = pen.Thickness;
					// Style is set to Dashed only when the pen has at least one dash entry;
					// otherwise the border's default style is kept.
					if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 0)
					{
						border.Style = PdfAnnotationBorderStyle.Dashed;
					}
					border.DashPattern = PathVisualAppearance.SortAddin(pen);
					opacity = brush.Color.A / 255.0;
				}
			}
			return border;
		}

		/// <summary>
		/// Returns null when there is no fill brush. Opacity is changed only for alpha below 255,
		/// since 255 would give 1 anyway.
		/// </summary>
		protected PdfColor UnregisterActivator(PathVisualAppearance appearance, out double opacity)
		{
			PdfColor color = null;
			opacity = 1;
			SolidColorBrush brush = appearance.Fill;
			if (brush != null)
			{
				color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
				if (brush.Color.A < 255)
				{
					opacity = brush.Color.A / 255.0;
				}
			}
			return color;
		}

		protected void UnregisterXmlFile(Shape shape)
		{
			int index = SearchSymbol.Children.Add(shape);
		}

		/// <summary>
		/// Removes the last child of SearchSymbol, not the shape passed in, so it relies on that
		/// shape being the most recent one added by UnregisterXmlFile.
		/// </summary>
		protected void ClonePane(Shape shape)
		{
			SearchSymbol.Children.RemoveAt(SearchSymbol.Children.Count - 1);
		}

		#endregion
	}

	/// <summary>
	/// Drag tool that creates a form field of the kind set by pdfMode, placing its first widget on
	/// the dragged rectangle.
	/// </summary>
	internal class ProcessHelper : DomainInfo
	{
		#region Fields

		private PdfUserInteractionMode pdfMode;

		#endregion

		#region Constructors

		internal ProcessHelper(PdfDocumentView pdfView, PdfUserInteractionMode mode, PathVisualAppearance pdfGraphicAppearance, Shape primitive) : base(pdfView, pdfGraphicAppearance, primitive)
		{
			pdfMode = mode;
		}

		#endregion

		#region Methods

		protected override void ConnectMemory()
		{
			PdfField field = null;
			// The name joins a string from PackageInvoker.SearchEditor with the current time,
			// formatted with a second string from it.
			string fieldLabel = PackageInvoker.SearchEditor(9680) + DateTime.Now.ToString(PackageInvoker.SearchEditor(9683));
			switch (pdfMode)
			{
			case PdfUserInteractionMode.AddTextBoxField:
				field = new PdfTextBoxField(fieldLabel);
				break;
			case PdfUserInteractionMode.AddCheckBoxField:
				field = new PdfCheckBoxField(fieldLabel);
				(field.Widgets[0] as PdfCheckWidget).ExportValue = PackageInvoker.SearchEditor(9700);
				(field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Cross;
				break;
			case PdfUserInteractionMode.AddRadioButtonField:
				field = new PdfRadioButtonField(fieldLabel);
				// Here the first widget is added explicitly before it is set up below.
				field.Widgets.Add(new PdfRadioButtonWidget());
				(field.Widgets[0] as PdfCheckWidget).ExportValue = PackageInvoker.SearchEditor(9700);
				(field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
				break;
			case PdfUserInteractionMode.AddListBoxField:
				field = new PdfListBoxField(fieldLabel);
				break;
			case PdfUserInteractionMode.AddComboBoxField:
				field = new PdfComboBoxField(fieldLabel);
				break;
			case PdfUserInteractionMode.AddPushButtonField:
				field = new PdfPushButtonField(fieldLabel);
				break;
			case PdfUserInteractionMode.AddSignatureField:
				field = new PdfSignatureField(fieldLabel);
				break;
			}
			// Fill and outline are applied to the first widget only.
			SolidColorBrush brush = messagePosition.Fill;
			if (brush != null)
			{
				field.Widgets[0].BackgroundColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
			}
			Pen pen = messagePosition.Outline;
			if (pen != null)
			{
				SolidColorBrush outlineBrush = pen.Brush as SolidColorBrush;
				if (outlineBrush != null)
				{
					field.Widgets[0].BorderColor = new PdfRgbColor(outlineBrush.Color.R, outlineBrush.Color.G, outlineBrush.Color.B);
					field.Widgets[0].BorderWidth = pen.Thickness;
				}
			}
			// Places the first widget on the dragged rectangle before the field is added to the
			// page.
			RebuildMenu(field.Widgets[0]);
			ExitEmulator(field);
		}

		/// <summary>
		/// Wraps the field as a visual field. A before-add handler can stop the add through
		/// AllowAdd; if it does, the field is not added and EndUpdate is not called.
		/// </summary>
		protected void ExitEmulator(PdfField pdfField)
		{
			PdfVisualField field = PdfVisualField.ProcessSelection(pdfField);
			field.VisualWidgets[0].OrderContext = false;
			field.SortAddin = true;
			bool addField = true;
			if (dataLength.BeforeFieldAddSupported)
			{
				// The page is assigned before the before-add event is raised.
				field.VisualWidgets[0].VisualPage = dataAvailable.SplitSelection;
				PdfVisualFieldAddEventArgs beforeFieldAddEventArgs = new PdfVisualFieldAddEventArgs(field);
				dataLength.DisconnectTextFile(beforeFieldAddEventArgs);
				addField = beforeFieldAddEventArgs.AllowAdd;
			}
			if (addField)
			{
				dataAvailable.SplitSelection.VisualFields.Add(field);
				if (dataLength.AfterFieldAddSupported)
				{
					PdfVisualFieldAddEventArgs afterFieldAddEventArgs = new PdfVisualFieldAddEventArgs(field);
					dataLength.SortContext(afterFieldAddEventArgs);
				}
				// OrderContext is false until the field is on the page and true only after it has
				// been added and the after-add event has run.
				field.VisualWidgets[0].OrderContext = true;
				field.VisualWidgets[0].EndUpdate();
			}
		}

		#endregion
	}
}
