/*
 * Turns mouse gestures over the PDF page view into annotations and form fields. AnnotationCreator
 * records each gesture in two pairs of points: pressPoint and nextPoint hold raw points that
 * position the on-canvas preview, and initialPoint and currentPoint hold clipped points that
 * become PDF geometry. ShapeAnnotationCreator drags one preview Shape on PagesView and, on
 * release, removes it and calls a CreateAnnotation override. The ink and polyline creators collect
 * point lists shown through a Polyline preview, and the file attachment creator acts on a single
 * release. Every creator expects down, move and up calls in that order, and the polyline creator
 * also needs a double-click to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Processor for annotation creation.
	/// </summary>
	internal class AnnotationCreator
		: AnnotationAssistant
	{
		/// <summary>
		/// Mouse capture point.
		/// </summary>
		protected Point pressPoint;

		/// <summary>
		/// Next point.
		/// </summary>
		protected Point nextPoint;

		/// <summary>
		/// Current initial point.
		/// </summary>
		protected Point initialPoint;

		/// <summary>
		/// Current point.
		/// </summary>
		protected Point currentPoint;


		/// <summary>
		/// Current shape rect.
		/// </summary>
		protected Rect shapeRect;

		/// <summary>
		/// Current clipped shape rect.
		/// </summary>
		protected Rect clippedShapeRect;


		/// <summary>
		/// Constructor.
		/// </summary>
		internal AnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			// shapeRect holds preview bounds in the canvas coordinates of PagesView, and
			// clippedShapeRect holds annotation bounds built from the clipped points; Rect is a
			// struct, so the Build methods update these fields in place.
			this.shapeRect = new Rect();
			this.clippedShapeRect = new Rect();
		}

		/// <summary>
		/// Shape rect.
		/// </summary>
		internal Rect ShapeRect
		{
			// Rect is a struct, so this returns a copy; changing it does not touch the stored
			// rect.
			get { return this.shapeRect; }
		}


		/// <summary>
		/// Mouse down.
		/// </summary>
		internal override void OnMouseDown(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			// Starting both pairs equal means a press with no movement gives a zero-sized rect.
			this.pressPoint = point;
			this.nextPoint = point;
			this.initialPoint = clippedPoint;
			this.currentPoint = clippedPoint;

			// Later steps such as AddField read the page from here; subclasses clear it when the
			// gesture ends.
			this.pageContainer = pdfPage;
		}

		/// <summary>
		/// Mouse move.
		/// </summary>
		internal override void OnMouseMove(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			// Only the latest position is kept; the press fields stay fixed so the two pairs span
			// the dragged area.
			this.nextPoint = point;
			this.currentPoint = clippedPoint;
		}

		/// <summary>
		/// Mouse up.
		/// </summary>
		internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			this.nextPoint = point;
			this.currentPoint = clippedPoint;
		}

		/// <summary>
		/// Builds annotation.
		/// </summary>
		protected virtual void BuildAnnotation(MivaFen.Annotations.PdfAnnotation annotation)
		{
			// clippedShapeRect is refreshed only here, so this must run before ToPdfRectangle
			// reads it.
			this.BuildClippedShapeRect();
			annotation.VisualRectangle = this.ToPdfRectangle(this.clippedShapeRect);
		}
		/// <summary>
		/// Builds clipped shape rect.
		/// </summary>
		protected void BuildClippedShapeRect()
		{
			// The clamped values overwrite initialPoint and currentPoint themselves, not only this
			// rect, so later readers of those fields see them clamped.
			if (this.documentView.RestrictAnnotationsToVisiblePageArea)
			{
				this.initialPoint = this.ClampToPageSize(this.initialPoint);
				this.currentPoint = this.ClampToPageSize(this.currentPoint);
			}

			// Normalizing makes the drag direction irrelevant: with initialPoint (100, 50) and
			// currentPoint (40, 80), dx is -60, so X becomes 40 and Width 60, while dy is 30, so Y
			// stays 50 and Height is 30.
			this.clippedShapeRect.X = this.initialPoint.X;
			double dx = this.currentPoint.X - this.initialPoint.X;
			if (dx < 0)
			{
				this.clippedShapeRect.X = this.currentPoint.X;
				dx = -dx;
			}
			this.clippedShapeRect.Width = dx;

			this.clippedShapeRect.Y = this.initialPoint.Y;
			double dy = this.currentPoint.Y - this.initialPoint.Y;
			if (dy < 0)
			{
				this.clippedShapeRect.Y = this.currentPoint.Y;
				dy = -dy;
			}
			this.clippedShapeRect.Height = dy;
		}
		/// <summary>
		/// Builds shape rect.
		/// </summary>
		protected void BuildShapeRect(Point point, Point clippedPoint)
		{
			// Same normalization on the two points passed in: dragging from (200, 120) to (150,
			// 100) gives X 150, Y 100, Width 50 and Height 20, which PlaceShape puts on the
			// canvas.
			this.shapeRect.X = point.X;
			double dx = clippedPoint.X - point.X;
			if (dx < 0)
			{
				this.shapeRect.X = clippedPoint.X;
				dx = -dx;
			}
			this.shapeRect.Width = dx;

			this.shapeRect.Y = point.Y;
			double dy = clippedPoint.Y - point.Y;
			if (dy < 0)
			{
				this.shapeRect.Y = clippedPoint.Y;
				dy = -dy;
			}
			this.shapeRect.Height = dy;
		}

		/// <summary>
		/// Creates PDF border from shape brush.
		/// </summary>
		protected MivaFen.Annotations.PdfAnnotationBorder CreateBorder(PathVisualAppearance appearanceInfo, out double strokeOpacity)
		{
			// Returns null, with strokeOpacity left at 1, when there is no outline or its brush is
			// not a SolidColorBrush, because only a solid brush gives one RGB color to copy.
			MivaFen.Annotations.PdfAnnotationBorder border = null;
			strokeOpacity = 1;
			Pen pen = appearanceInfo.Outline;
			if (pen != null)
			{
				SolidColorBrush brush = pen.Brush as SolidColorBrush;
				if (brush != null)
				{
					border = new MivaFen.Annotations.PdfAnnotationBorder();
					border.Color = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					border.Width = pen.Thickness;
					// A dash style with dashes marks the border as dashed; the solid style, a pen's
					// default, has none.
					if (pen.DashStyle != null && pen.DashStyle.Dashes.Count > 0)
					{
						border.Style = MivaFen.Annotations.PdfAnnotationBorderStyle.Dashed;
					}
					// The pattern is assigned for every pen with a solid brush, whether or not the
					// style above was set to Dashed.
					border.DashPattern = PathVisualAppearance.GetDashPattern(pen);
					// Alpha is dropped from the RGB color and returned separately: a brush alpha
					// of 128 gives 128 / 255, about 0.502.
					strokeOpacity = (double)brush.Color.A / 255;
				}
			}
			return border;
		}
		/// <summary>
		/// Creates PDF color from shape brush.
		/// </summary>
		protected MivaFen.Graphics.PdfColor CreateColor(PathVisualAppearance appearanceInfo, out double fillOpacity)
		{
			// A null result means no interior fill, and fillOpacity then stays 1.
			MivaFen.Graphics.PdfColor color = null;
			fillOpacity = 1;
			SolidColorBrush brush = appearanceInfo.Fill;
			if (brush != null)
			{
				color = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
				// Only a translucent fill lowers the opacity: alpha 255 keeps 1, and alpha 64
				// gives about 0.251.
				if (brush.Color.A < 255)
				{
					fillOpacity = (double)brush.Color.A / 255;
				}
			}
			return color;
		}

		/// <summary>
		/// Adds shape to canvas.
		/// </summary>
		protected void AddShape(Shape shape)
		{
			// The shape becomes the newest child of PagesView, which RemoveShape depends on.
			this.PagesView.Children.Add(shape);
		}
		/// <summary>
		/// Removes shape from canvas.
		/// </summary>
		protected void RemoveShape(Shape shape)
		{
			// This removes the last child of PagesView rather than searching for the shape, so no
			// other child may be added between AddShape and RemoveShape.
			this.PagesView.Children.RemoveAt(this.PagesView.Children.Count - 1);
		}
	}

	/// <summary>
	/// Circle annotation creator.
	/// </summary>
	internal class CircleAnnotationCreator
		: ShapeAnnotationCreator
	{
		/// <summary>
		/// The Ellipse previews the drag, and its bounding box is the rectangle the circle gets.
		/// </summary>
		internal CircleAnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView, pdfDocumentView.DefaultCircleAnnotationAppearance, new Ellipse()) { }


		protected override void CreateAnnotation()
		{
			MivaFen.Annotations.PdfCircleAnnotation annotation = new MivaFen.Annotations.PdfCircleAnnotation();

			// Opacity is written twice, first from the fill alpha and then from a solid outline's
			// alpha, so the outline wins whenever both exist.
			double fillOpacity = 1;
			annotation.InteriorColor = this.CreateColor(this.m_Appearance, out fillOpacity);
			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = fillOpacity;
			}

			double strokeOpacity = 1;
			annotation.Border = this.CreateBorder(this.m_Appearance, out strokeOpacity);
			if (annotation.Border != null)
			{
				annotation.Opacity = strokeOpacity;
			}

			// VisualRectangle comes from the clipped drag corners, which BuildClippedShapeRect
			// clamps to the page when the view restricts annotations.
			this.BuildAnnotation(annotation);

			this.AddAnnotation(annotation);
		}
	}

	/// <summary>
	/// File attachment annotation creator.
	/// </summary>
	internal class FileAttachmentAnnotationCreator
		: AnnotationCreator
	{
		internal FileAttachmentAnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			// No preview shape is made; the annotation is placed by a single release.
			this.m_Appearance = pdfDocumentView.DefaultFileAttachmentAnnotationAppearance;
		}

		internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
		{
			// Returns false only for the left button; every other button gives true.
			return mouseButton != MouseButton.Left;
		}

		internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			// A release off any page creates nothing, but pageContainer is still cleared below.
			if (pdfPage != null)
			{
				this.pageContainer = pdfPage;

				MivaFen.Annotations.PdfFileAttachmentAnnotation annotation = new MivaFen.Annotations.PdfFileAttachmentAnnotation();

				// Only the release point positions the icon; the press position is not used.
				annotation.Location = this.ToPdfPoint(clippedPoint.X, clippedPoint.Y);

				double opacity = 1;

				// The fill alpha sets Opacity first, and a solid outline then replaces it: an
				// outline alpha of 255 gives 1 even for a half-transparent fill.
				annotation.InteriorColor = this.CreateColor(this.m_Appearance, out opacity);
				if (annotation.InteriorColor != null)
				{
					annotation.Opacity = opacity;
				}

				Pen pen = this.m_Appearance.Outline;
				if (pen != null)
				{
					SolidColorBrush brush = pen.Brush as SolidColorBrush;
					if (brush != null)
					{
						annotation.OutlineColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

						annotation.Opacity = (double)brush.Color.A / 255;
					}
				}

				this.AddAnnotation(annotation);
			}

			this.pageContainer = null;
		}
	}

	/// <summary>
	/// Form field creator.
	/// </summary>
	internal class FormFieldCreator
		: ShapeAnnotationCreator
	{
		/// <summary>
		/// Interaction mode.
		/// </summary>
		private PdfUserInteractionMode userInteractionMode;


		/// <summary>
		/// The shape is the drag preview, and appearenceInfo styles both that preview and the
		/// field's first widget.
		/// </summary>
		internal FormFieldCreator(PdfDocumentView pdfDocumentView, PdfUserInteractionMode userInteractionMode, PathVisualAppearance appearenceInfo, Shape shape)
			: base(pdfDocumentView, appearenceInfo, shape)
		{
			this.userInteractionMode = userInteractionMode;
		}

		protected override void CreateAnnotation()
		{
			MivaFen.Forms.PdfField pdfField = null;
			// The name is "Field" plus minutes, month, day and hour from the local clock: at 14:05
			// on 3 March, "mmMMddHH" yields "Field05030314", so fields created in the same minute
			// share a name.
			string name = "Field";
			SolidColorBrush brush;
			Pen pen;

			name += DateTime.Now.ToString("mmMMddHH");

			// userInteractionMode must be one of the seven field modes below, since the code after
			// the switch reads pdfField.Widgets[0] without a null check.
			switch (this.userInteractionMode)
			{
				case PdfUserInteractionMode.AddTextBoxField:
					pdfField = new MivaFen.Forms.PdfTextBoxField(name);
					break;

				case PdfUserInteractionMode.AddCheckBoxField:
					pdfField = new MivaFen.Forms.PdfCheckBoxField(name);
					(pdfField.Widgets[0] as MivaFen.Forms.PdfCheckWidget).ExportValue = "YES";
					(pdfField.Widgets[0] as MivaFen.Forms.PdfCheckWidget).CheckStyle = MivaFen.Forms.PdfCheckStyle.Check;
					break;

				case PdfUserInteractionMode.AddRadioButtonField:
					// A PdfRadioButtonWidget is added, and the widget at index 0 then gets the
					// "YES" export value and the circle style through a cast to PdfCheckWidget.
					pdfField = new MivaFen.Forms.PdfRadioButtonField(name);
					pdfField.Widgets.Add(new MivaFen.Forms.PdfRadioButtonWidget());
					(pdfField.Widgets[0] as MivaFen.Forms.PdfCheckWidget).ExportValue = "YES";
					(pdfField.Widgets[0] as MivaFen.Forms.PdfCheckWidget).CheckStyle = MivaFen.Forms.PdfCheckStyle.Circle;

					break;

				case PdfUserInteractionMode.AddListBoxField:
					pdfField = new MivaFen.Forms.PdfListBoxField(name);
					break;

				case PdfUserInteractionMode.AddComboBoxField:
					pdfField = new MivaFen.Forms.PdfComboBoxField(name);
					break;

				case PdfUserInteractionMode.AddPushButtonField:
					pdfField = new MivaFen.Forms.PdfPushButtonField(name);
					break;

				case PdfUserInteractionMode.AddSignatureField:
					pdfField = new MivaFen.Forms.PdfSignatureField(name);
					break;
			}

			// Only the first widget is styled, and alpha channels are not carried over.
			brush = this.m_Appearance.Fill;
			if (brush != null)
			{
				pdfField.Widgets[0].BackgroundColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
			}

			pen = this.m_Appearance.Outline;
			if (pen != null)
			{
				SolidColorBrush pb = pen.Brush as SolidColorBrush;
				if (pb != null)
				{
					pdfField.Widgets[0].BorderColor = new MivaFen.Graphics.PdfRgbColor(pb.Color.R, pb.Color.G, pb.Color.B);
					pdfField.Widgets[0].BorderWidth = pen.Thickness;
				}
			}

			// The widget goes through BuildAnnotation, so its rectangle is the clipped drag
			// rectangle.
			this.BuildAnnotation(pdfField.Widgets[0]);

			this.AddField(pdfField);
		}
		/// <summary>
		/// Adds form field to page.
		/// </summary>
		protected void AddField(MivaFen.Forms.PdfField field)
		{
			// The first visual widget stays uninitialized while the add events run, and it is
			// initialized and EndUpdate is called only once the field is on the page.
			MivaFen.View.Forms.PdfVisualField visualField = MivaFen.View.Forms.PdfVisualField.Create(field);

			visualField.VisualWidgets[0].IsInitialized = false;

			visualField.AttachControls = true;
			bool allowAdd = true;

			// VisualPage is set only when BeforeFieldAdd will be raised, so handlers can see the
			// target page; a handler that sets AllowAdd to false stops the add, and the widget
			// then stays uninitialized.
			if (this.documentView.BeforeFieldAddSupported == true)
			{
				visualField.VisualWidgets[0].VisualPage = this.pageContainer.VisualPage;
				PdfVisualFieldAddEventArgs eveArgs = new PdfVisualFieldAddEventArgs(visualField);

				this.documentView.RaiseBeforeFieldAdd(eveArgs);
				allowAdd = eveArgs.AllowAdd;
			}

			if (allowAdd == true)
			{
				// pageContainer is still set here because ShapeAnnotationCreator.OnMouseUp calls
				// CreateAnnotation before clearing it.
				this.pageContainer.VisualPage.VisualFields.Add(visualField);

				if (this.documentView.AfterFieldAddSupported == true)
				{
					PdfVisualFieldAddEventArgs eveArgs = new PdfVisualFieldAddEventArgs(visualField);
					// AfterFieldAdd fires after the field is in VisualFields and before the widget
					// is initialized.
					this.documentView.RaiseAfterFieldAdd(eveArgs);
				}

				visualField.VisualWidgets[0].IsInitialized = true;
				visualField.VisualWidgets[0].EndUpdate();
			}
		}
	}

	/// <summary>
	/// Free text  annotation creator.
	/// </summary>
	internal class FreeTextAnnotationCreator
		: ShapeAnnotationCreator
	{
		/// <summary>
		/// A Rectangle previews the text box area.
		/// </summary>
		internal FreeTextAnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView, pdfDocumentView.DefaultFreeTextAnnotationAppearance, new Rectangle()) { }


		protected override void CreateAnnotation()
		{
			MivaFen.Annotations.PdfFreeTextAnnotation annotation = new MivaFen.Annotations.PdfFreeTextAnnotation();

			double fillOpacity = 1;
			annotation.InteriorColor = this.CreateColor(this.m_Appearance, out fillOpacity);
			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = fillOpacity;
			}

			// The outline sets border color and width, but not dash, and its alpha replaces the
			// fill opacity set above.
			Pen pen = this.m_Appearance.Outline;
			if (pen != null)
			{
				SolidColorBrush brush = pen.Brush as SolidColorBrush;
				if (brush != null)
				{
					annotation.BorderColor = new MivaFen.Graphics.PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					annotation.BorderWidth = pen.Thickness;
					annotation.Opacity = (double)brush.Color.A / 255;
				}
			}

			this.BuildAnnotation(annotation);

			this.AddAnnotation(annotation);
		}
	}

	/// <summary>
	/// Ink annotation creator.
	/// </summary>
	internal class InkAnnotationCreator
		: AnnotationCreator
	{
		/// <summary>
		/// previewLine draws the stroke on the canvas; its Points is activeLine itself, so adding
		/// to activeLine redraws it.
		/// </summary>
		private Polyline previewLine;

		private PointCollection activeLine;
		/// <summary>
		/// clippedPoints holds the matching clipped positions, and these become the ink path.
		/// </summary>
		private List<Point> clippedPoints;

		/// <summary>
		/// drawing is true from a left press on a page until the next release.
		/// </summary>
		private bool drawing;


		internal InkAnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
			this.m_Appearance = pdfDocumentView.DefaultInkAnnotationAppearance;

			this.activeLine = new PointCollection();
			this.clippedPoints = new List<Point>();

			this.previewLine = new Polyline();

			this.previewLine.Points = this.activeLine;
			if (this.m_Appearance.Outline != null)
			{
				this.previewLine.Stroke = this.m_Appearance.Outline.Brush;
				this.previewLine.StrokeThickness = this.m_Appearance.Outline.Thickness;
				// When an Outline is set, its DashStyle must not be null, because Dashes and
				// Offset are read directly.
				this.previewLine.StrokeDashArray = this.m_Appearance.Outline.DashStyle.Dashes;
				this.previewLine.StrokeDashOffset = this.m_Appearance.Outline.DashStyle.Offset;
			}
		}

		internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
		{
			// After the pointer has moved since the last press, the left button gives false and
			// others true; with no movement every button gives true, until the next press resets
			// both points.
			if ((this.pressPoint.X != this.nextPoint.X) || (this.pressPoint.Y != this.nextPoint.Y))
			{
				return mouseButton != MouseButton.Left;
			}
			return true;
		}

		internal override void OnMouseDown(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseDown(pdfPage, point, clippedPoint, mouseButton);
			if (mouseButton == MouseButton.Left)
			{
				// A press off any page starts no stroke, though the base still records the points.
				if (pdfPage != null)
				{
					this.drawing = true;

					// OnMouseUp removes the last canvas child, so nothing else may be added to
					// PagesView during the stroke.
					this.AddShape(this.previewLine);

					this.activeLine.Add(point);
					this.clippedPoints.Add(clippedPoint);
				}
			}
		}

		internal override void OnMouseMove(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseMove(pdfPage, point, clippedPoint, mouseButton);

			if (this.drawing == true)
			{
				// Clamping both points keeps the preview and the saved path in step; with
				// restriction off, nextPoint is the raw point the base just stored.
				if (this.documentView.RestrictAnnotationsToVisiblePageArea)
				{
					this.nextPoint = this.ClampToPage(point);
					clippedPoint = this.ClampToPageSize(clippedPoint);
				}

				this.activeLine.Add(this.nextPoint);
				this.clippedPoints.Add(clippedPoint);
			}
		}

		internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseUp(pdfPage, point, clippedPoint, mouseButton);

			// A release with no stroke in progress, such as a right-button release, does nothing
			// beyond the base update.
			if (this.drawing == false)
				return;

			this.drawing = false;

			if (this.documentView.RestrictAnnotationsToVisiblePageArea)
			{
				this.nextPoint = this.ClampToPage(point);
				clippedPoint = this.ClampToPageSize(clippedPoint);
			}

			this.activeLine.Add(this.nextPoint);
			this.clippedPoints.Add(clippedPoint);

			// Each stroke becomes its own annotation with one path: a press, three moves and a
			// release give one array of five PdfPoints.
			MivaFen.Graphics.PdfPoint[][] points = new MivaFen.Graphics.PdfPoint[1][];
			points[0] = this.ToPdfPoints(this.clippedPoints);

			// Both lists are emptied after conversion, so the next stroke starts from an empty
			// path.
			this.RemoveShape(this.previewLine);
			this.activeLine.Clear();
			this.clippedPoints.Clear();

			MivaFen.Annotations.PdfInkAnnotation annotation = new MivaFen.Annotations.PdfInkAnnotation();

			annotation.Points = points;

			double opacity = 1;
			// The pen becomes the ink style; without a solid outline brush, Ink is null and
			// Opacity is left unset.
			annotation.Ink = this.CreateBorder(this.m_Appearance, out opacity);
			if (annotation.Ink != null)
			{
				annotation.Opacity = opacity;
			}

			this.AddAnnotation(annotation);
		}

		/// <summary>
		/// Each clipped point is converted in order, and an empty list gives an empty array.
		/// </summary>
		private MivaFen.Graphics.PdfPoint[] ToPdfPoints(List<Point> points)
		{
			MivaFen.Graphics.PdfPoint[] pagePoints = new MivaFen.Graphics.PdfPoint[points.Count];

			for (int i = 0; i < points.Count; i++)
			{
				pagePoints[i] = this.ToPdfPoint(points[i].X, points[i].Y);
			}

			return pagePoints;
		}
	}

	/// <summary>
	/// Line annotation creator.
	/// </summary>
	internal class LineAnnotationCreator
		: ShapeAnnotationCreator
	{
		/// <summary>
		/// The Line preview uses the default line appearance, whose fill also becomes the
		/// annotation's interior color.
		/// </summary>
		internal LineAnnotationCreator(PdfDocumentView pdfDocumentView, LineAnnotationElement lineElement)
			: base(pdfDocumentView, pdfDocumentView.DefaultLineAnnotationAppearance, new System.Windows.Shapes.Line())
		{
			this.lineElement = lineElement;
		}

		private LineAnnotationElement lineElement;

		/// <summary>
		/// Starts a drag of one end of the line of lineElement: args holds the grabbed end (0 the
		/// start, 1 the end) and both end points in view coordinates; the other end stays put.
		/// </summary>
		internal void BeginEndPointDrag(object[] args)
		{
			// Only the raw press and next points change here; initialPoint and currentPoint keep
			// their values.
			int handleIndex = (int)args[0];
			Point[] points = (Point[])args[1];
			this.pressPoint = points[1 - handleIndex];
			this.nextPoint = points[handleIndex];
		}

		protected override void CreateAnnotation()
		{
			MivaFen.Annotations.PdfLineAnnotation annotation = new MivaFen.Annotations.PdfLineAnnotation();

			double fillOpacity = 1;
			annotation.InteriorColor = this.CreateColor(this.m_Appearance, out fillOpacity);
			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = fillOpacity;
			}

			double strokeOpacity = 1;
			annotation.Line = this.CreateBorder(this.m_Appearance, out strokeOpacity);
			if (annotation.Line != null)
			{
				annotation.Opacity = strokeOpacity;
			}

			// The PDF line runs from the clipped press to the clipped release, so direction is
			// kept; no rectangle is built for it.
			annotation.SetPoints(this.ToPdfPoint(this.initialPoint.X, this.initialPoint.Y), this.ToPdfPoint(this.currentPoint.X, this.currentPoint.Y));

			this.AddAnnotation(annotation);
		}

		protected override void PlaceShape(Point point, Point clippedPoint)
		{
			// Only the extent is set, for OnMouseUp's size test: a drag with no change in X or in
			// Y gives zero width or height, so no line annotation is made. X and Y stay as they
			// were.
			this.shapeRect.Width = Math.Abs(clippedPoint.X - point.X);
			this.shapeRect.Height = Math.Abs(clippedPoint.Y - point.Y);

			System.Windows.Shapes.Line line = this.shape as System.Windows.Shapes.Line;

			// The end points are canvas coordinates used directly, with no Canvas.SetLeft offset
			// as in the base PlaceShape.
			line.X1 = point.X;
			line.Y1 = point.Y;
			line.X2 = clippedPoint.X;
			line.Y2 = clippedPoint.Y;
		}
	}

	/// <summary>
	/// Link annotation creator.
	/// </summary>
	internal class LinkAnnotationCreator
		: ShapeAnnotationCreator
	{
		internal LinkAnnotationCreator(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView, pdfDocumentView.DefaultLinkAnnotationAppearance, new Rectangle()) { }


		protected override void CreateAnnotation()
		{
			MivaFen.Annotations.PdfLinkAnnotation annotation = new MivaFen.Annotations.PdfLinkAnnotation();

			annotation.Action = new MivaFen.Actions.PdfUriAction("https://bitbucket.org/mivoza"); //Demo action. Replace it with your own action.

			double opacity;
			// The opacity is discarded and no interior color is set, so only the outline's color,
			// width and dash reach the link.
			annotation.Border = this.CreateBorder(this.m_Appearance, out opacity);

			this.BuildAnnotation(annotation);

			this.AddAnnotation(annotation);
		}
	}

	/// <summary>
	/// Polyline and polygon annotation creator.
	/// </summary>
	internal class PolylineAnnotationCreator
		: AnnotationCreator
	{
		/// <summary>
		/// The type must be Polyline, Polygon or CloudPolygon, or OnMouseDoubleClick leaves
		/// annotation null.
		/// </summary>
		private MivaFen.Annotations.PdfAnnotationType annotationType;

		private Polyline previewLine;

		/// <summary>
		/// activeLine feeds only the preview and can hold extra points from mouse moves;
		/// clippedPoints gets one point for the first press and one per release, and it becomes the
		/// annotation.
		/// </summary>
		private PointCollection activeLine;
		private List<Point> clippedPoints;

		/// <summary>
		/// This is true when the last point in activeLine is the rubber-band point that follows the
		/// pointer.
		/// </summary>
		private bool previewPointAdded;


		internal PolylineAnnotationCreator(PdfDocumentView pdfDocumentView, MivaFen.Annotations.PdfAnnotationType annotationType)
			: base(pdfDocumentView)
		{
			this.annotationType = annotationType;

			this.m_Appearance = pdfDocumentView.DefaultPolylineAnnotationAppearance;

			this.activeLine = new PointCollection();
			this.clippedPoints = new List<Point>();

			this.previewLine = new Polyline();

			this.previewLine.Points = this.activeLine;
			if (this.m_Appearance.Outline != null)
			{
				this.previewLine.Stroke = this.m_Appearance.Outline.Brush;
				this.previewLine.StrokeThickness = this.m_Appearance.Outline.Thickness;
				this.previewLine.StrokeDashArray = this.m_Appearance.Outline.DashStyle.Dashes;
				this.previewLine.StrokeDashOffset = this.m_Appearance.Outline.DashStyle.Offset;
			}
			// Unlike the ink preview, this preview is filled, so a polygon shows its interior
			// while it is drawn.
			this.previewLine.Fill = this.m_Appearance.Fill;

			this.previewPointAdded = false;
		}

		internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
		{
			return mouseButton != MouseButton.Left;
		}

		internal override void OnMouseDown(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			// Once a shape has begun, a press on another page or off any page counts as being on
			// the starting page, so all vertices stay on one page.
			if (pdfPage != this.pageContainer)
			{
				if (this.pageContainer != null)
				{
					pdfPage = this.pageContainer;
				}
			}
			base.OnMouseDown(pdfPage, point, clippedPoint, mouseButton);
			if (mouseButton == MouseButton.Left)
			{
				if (pdfPage != null)
				{
					// Only the first press adds a point and the preview; later vertices arrive on
					// release.
					if (this.activeLine.Count == 0)
					{
						this.AddShape(this.previewLine);

						this.activeLine.Add(point);
						this.clippedPoints.Add(clippedPoint);
					}
				}
			}
		}

		internal override void OnMouseMove(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			if (this.activeLine.Count > 0)
			{
				if (this.documentView.RestrictAnnotationsToVisiblePageArea)
				{
					this.nextPoint = this.ClampToPage(point);
				}
				else
				{
					this.nextPoint = point;
				}

				// The first move after a release appends the rubber-band point, and further moves
				// overwrite it in place.
				if (this.previewPointAdded == true)
				{
					this.activeLine[this.activeLine.Count - 1] = this.nextPoint;
				}
				else
				{
					this.activeLine.Add(this.nextPoint);
					this.previewPointAdded = true;
				}
			}
		}

		internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			// Trace: a press at A and a release at B give activeLine [A, B] and clippedPoints [a,
			// b]; a move to C makes activeLine [A, B, C], and a release at D adds D to both lists,
			// leaving C in activeLine only.
			this.previewPointAdded = false;

			if (this.activeLine.Count == 0)
				return;

			if (this.documentView.RestrictAnnotationsToVisiblePageArea)
			{
				this.nextPoint = this.ClampToPage(point);
				clippedPoint = this.ClampToPageSize(clippedPoint);
			}
			else
			{
				this.nextPoint = point;
			}

			this.activeLine.Add(this.nextPoint);
			this.clippedPoints.Add(clippedPoint);
			// A release near the first vertex removes the point only from the preview;
			// clippedPoints keeps it until OnMouseDoubleClick decides.
			if (this.IsLastPointNearFirst() == true)
			{
				//if last mouse position is near first mouse position don't add point to points array.
				this.activeLine.RemoveAt(this.activeLine.Count - 1);
			}
		}

		internal override void OnMouseDoubleClick(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			if (this.activeLine.Count > 0)
			{
				MivaFen.Annotations.PdfPolylineAnnotation annotation = null;
				switch (this.annotationType)
				{
					case MivaFen.Annotations.PdfAnnotationType.Polyline:
						annotation = new MivaFen.Annotations.PdfPolylineAnnotation();
						break;

					case MivaFen.Annotations.PdfAnnotationType.Polygon:
						annotation = new MivaFen.Annotations.PdfPolygonAnnotation();
						break;

					case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
						annotation = new MivaFen.Annotations.PdfCloudPolygonAnnotation();
						break;
				}


				// For polygon types, a final vertex near the first one is dropped from both lists;
				// polylines keep it.
				if (this.annotationType != MivaFen.Annotations.PdfAnnotationType.Polyline)
				{
					if (this.IsLastPointNearFirst() == true)
					{
						this.activeLine.RemoveAt(this.activeLine.Count - 1);
						this.clippedPoints.RemoveAt(this.clippedPoints.Count - 1);
					}
				}

				// Vertex order is normalized for every type, polylines included, before the points
				// are converted.
				this.OrderClockwise();
				annotation.Points = this.ToPdfPoints(this.clippedPoints);
				this.RemoveShape(this.previewLine);
				this.activeLine.Clear();
				this.clippedPoints.Clear();

				double opacity = 1;
				// Both calls write the same variable, so Opacity reflects only the outline alpha
				// and stays unset without a solid outline brush.
				annotation.InteriorColor = this.CreateColor(this.m_Appearance, out opacity);

				annotation.Border = this.CreateBorder(this.m_Appearance, out opacity);
				if (annotation.Border != null)
				{
					annotation.Opacity = opacity;
				}

				this.AddAnnotation(annotation);
			}

			this.pageContainer = null;
		}

		private MivaFen.Graphics.PdfPoint[] ToPdfPoints(List<Point> points)
		{
			MivaFen.Graphics.PdfPoint[] pagePoints = new MivaFen.Graphics.PdfPoint[points.Count];

			for (int i = 0; i < points.Count; i++)
			{
				pagePoints[i] = this.ToPdfPoint(points[i].X, points[i].Y);
			}

			return pagePoints;
		}
		
		/// <summary>
		/// Requires a non-empty activeLine. The threshold is the outline thickness, or 2 without an
		/// outline: with thickness 3, first (10, 10) and last (12, 11), the distance is about 2.24,
		/// so they count as near.
		/// </summary>
		private bool IsLastPointNearFirst()
		{
			Point p = this.activeLine[0];
			Point p1 = this.activeLine[this.activeLine.Count - 1];

			double distance = Math.Sqrt((p1.X - p.X) * (p1.X - p.X) + (p1.Y - p.Y) * (p1.Y - p.Y));
			double dx = (this.m_Appearance.Outline != null) ? this.m_Appearance.Outline.Thickness : 2;

			return distance < dx;
		}
		/// <summary>
		/// The sum of (x - xPrev)(y + yPrev) over the closed ring is minus twice the shoelace area;
		/// if y grows downward, a negative total means clockwise on screen. For (0, 0), (10, 0),
		/// (10, 10), the terms are -100, 0 and 0, so the order is kept; only a positive total
		/// reverses the list.
		/// </summary>
		private void OrderClockwise()
		{
			//clock-wise.
			double areaTotal = 0;
			for (int i = 0; i < this.clippedPoints.Count; i++)
			{
				Point previousPoint = (i == 0) ? this.clippedPoints[this.clippedPoints.Count - 1] : this.clippedPoints[i - 1];
				areaTotal += ((this.clippedPoints[i].X - previousPoint.X) * (this.clippedPoints[i].Y + previousPoint.Y));
			}

			if (areaTotal > 0)
			{
				this.clippedPoints.Reverse();
			}
		}
	}

	/// <summary>
	/// Base PDF annotation creation like line, circle, etc process class. 
	/// </summary>
	internal class ShapeAnnotationCreator
		: AnnotationCreator
	{
		/// <summary>
		/// One preview shape is reused for every gesture, and drawing marks a left drag begun on a
		/// page.
		/// </summary>
		protected Shape shape;
		protected bool drawing;

		internal ShapeAnnotationCreator(PdfDocumentView pdfDocumentView, PathVisualAppearance appearenceInfo, Shape annotationShape)
			: base(pdfDocumentView)
		{
			this.m_Appearance = appearenceInfo;

			// Same DashStyle rule as the ink preview; Fill is copied even when it is null.
			if (appearenceInfo.Outline != null)
			{
				annotationShape.Stroke = appearenceInfo.Outline.Brush;
				annotationShape.StrokeThickness = appearenceInfo.Outline.Thickness;
				annotationShape.StrokeDashArray = appearenceInfo.Outline.DashStyle.Dashes;
				annotationShape.StrokeDashOffset = appearenceInfo.Outline.DashStyle.Offset;
			}
			annotationShape.Fill = appearenceInfo.Fill;

			this.shape = annotationShape;
		}

		internal override bool CanHandleMouse(Point point, MouseButton mouseButton)
		{
			if ((this.pressPoint.X != this.nextPoint.X) || (this.pressPoint.Y != this.nextPoint.Y))
			{
				return mouseButton != MouseButton.Left;
			}
			return true;
		}

		internal override void OnMouseDown(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseDown(pdfPage, point, clippedPoint, mouseButton);
			if (mouseButton == MouseButton.Left)
			{
				if (pdfPage != null)
				{
					this.drawing = true;

					// Capture keeps move and release events reaching the view when the pointer
					// leaves it, until OnMouseUp releases it.
					bool capt = this.documentView.PagesView.CaptureMouse();

					this.AddShape(this.shape);

					// Placing at the press point twice gives a zero-size shape until the first
					// move.
					this.PlaceShape(this.pressPoint, this.pressPoint);
				}
			}
		}

		internal override void OnMouseMove(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseMove(pdfPage, point, clippedPoint, mouseButton);

			if (this.drawing == true)
			{
				// Only the preview corner is clamped here; the clipped currentPoint is clamped
				// later by BuildClippedShapeRect.
				if (this.documentView.RestrictAnnotationsToVisiblePageArea)
				{
					this.nextPoint = this.ClampToPage(point);
				}

				this.PlaceShape(this.pressPoint, this.nextPoint);
			}
		}

		internal override void OnMouseUp(PageContainer pdfPage, Point point, Point clippedPoint, MouseButton mouseButton)
		{
			base.OnMouseUp(pdfPage, point, clippedPoint, mouseButton);

			// Without an active drag, capture and the canvas are left alone.
			if (this.drawing == false)
				return;

			this.documentView.PagesView.ReleaseMouseCapture();

			this.drawing = false;

			if (this.documentView.RestrictAnnotationsToVisiblePageArea)
			{
				this.nextPoint = this.ClampToPage(point);
				// Both final corners are clamped, so the size test and the annotation use the
				// page-bounded release.
				this.currentPoint = this.ClampToPageSize(clippedPoint);
			}

			this.PlaceShape(this.pressPoint, this.nextPoint);

			// The preview must be removed before CreateAnnotation adds the annotation, because
			// removal takes the last canvas child.
			this.RemoveShape(this.shape);

			// The test uses the preview rect: press (50, 50) and release (50, 90) give Width 0, so
			// a click, a straight vertical drag or a drag flattened by clamping creates nothing.
			if (this.shapeRect.Width > 0 && this.shapeRect.Height > 0)
			{
				this.CreateAnnotation();
			}
			// The page is cleared only after CreateAnnotation, which may still read it, as
			// AddField does.
			this.pageContainer = null;
		}

		/// <summary>
		/// The base does nothing, so this class used directly only draws and removes a preview.
		/// </summary>
		protected virtual void CreateAnnotation()
		{
			//override in the derived class.
		}

		/// <summary>
		/// Box shapes take their canvas position and size from the normalized rect;
		/// LineAnnotationCreator overrides this to draw between the end points.
		/// </summary>
		protected virtual void PlaceShape(Point point, Point clippedPoint)
		{
			this.BuildShapeRect(point, clippedPoint);

			Canvas.SetLeft(this.shape, this.shapeRect.X);
			Canvas.SetTop(this.shape, this.shapeRect.Y);
			this.shape.Width = this.shapeRect.Width;
			this.shape.Height = this.shapeRect.Height;
		}
	}
}
