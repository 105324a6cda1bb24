/*
 * Turns mouse gestures on a PDF page view into new annotations and form fields. RegistryProvider
 * keeps the start and current points of a gesture in both control and page coordinates, turns them
 * into rectangles, and converts WPF pens and brushes into PDF border, colour and opacity values.
 * Subclasses either inherit from OptionsQueue and build their object in ReplaceCommand, or
 * override the handlers that start, update and finish a gesture (LoadMemory, CheckTeltanex,
 * ChangeProject and ResolvePackage). Finished annotations go to ListQueue, and form fields go
 * through FreeAssistant, which raises the before-add and after-add events around the insertion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Forms;


namespace MivaFen.View.Wpf
{
	#region RegistryProvider.

	/// <summary>
	/// Shared state and helpers for modes that draw on a page. The handlers here only record
	/// points; each subclass decides when a gesture produces an object.
	/// </summary>
	internal class RegistryProvider : SelectionContext
	{
		#region Fields.

		/// <summary>
		/// Control-space point where the gesture started. containerMap is the current control-space
		/// point.
		/// </summary>
		protected Point uriSet;
		protected Point containerMap;
		/// <summary>
		/// Page-space start point. reasonEnabled is the current page-space point, and
		/// QuoteDeployment builds nextLock from these two.
		/// </summary>
		protected Point propStoreToken;
		protected Point reasonEnabled;
		/// <summary>
		/// Control-space rectangle filled by BuildDevice and exposed through UpdateProject.
		/// </summary>
		protected Rect rootData;
		protected Rect nextLock;

		#endregion

		#region Constructors and destructor.

		internal RegistryProvider(PdfDocumentView documentView) : base(documentView)
		{
			rootData = new Rect();
			nextLock = new Rect();
		}

		#endregion

		#region Properties.

		internal Rect UpdateProject
		{
			get { return rootData; }
		}

		#endregion

		#region Methods.

		internal override void LoadMemory(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			// Starting a gesture makes start and current the same point, so a gesture with no
			// movement produces a zero-size rectangle.
			uriSet = controlPoint;
			containerMap = controlPoint;
			propStoreToken = pagePoint;
			reasonEnabled = pagePoint;

			// Remembers the parameters the gesture began with. Subclasses that finish in
			// ChangeProject or ResolvePackage reset dataEnabled to null when they are done.
			dataEnabled = parameters;
		}

		internal override void CheckTeltanex(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			containerMap = controlPoint;
			reasonEnabled = pagePoint;
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			containerMap = controlPoint;
			reasonEnabled = pagePoint;
		}


		/// <summary>
		/// Sets the annotation's rectangle from the page points. QuoteDeployment has to run first,
		/// because ExtractAssembly reads nextLock.
		/// </summary>
		protected virtual void CleanForm(PdfAnnotation annotation)
		{
			QuoteDeployment();
		
			annotation.VisualRectangle = ExtractAssembly(nextLock);
		}

		/// <summary>
		/// Builds nextLock from the two page points so that the width and height are never
		/// negative. For example, start (10,50) and current (4,20) give X=4, Width=6, Y=20 and
		/// Height=30.
		/// </summary>
		protected void QuoteDeployment()
		{
			if (queryCount.RestrictAnnotationsToVisiblePageArea)
			{
				// When annotations are restricted to the visible page area, both corners are
				// passed through SortCondition before the rectangle is built.
				propStoreToken = SortCondition(propStoreToken);
				reasonEnabled = SortCondition(reasonEnabled);
			}

			nextLock.X = propStoreToken.X;
			double Width = reasonEnabled.X - propStoreToken.X;

			if (Width < 0)
			{
				nextLock.X = reasonEnabled.X;
				Width = -Width;
			}

			nextLock.Width = Width;

			nextLock.Y = propStoreToken.Y;
			double Height = reasonEnabled.Y - propStoreToken.Y;

			if (Height < 0)
			{
				nextLock.Y = reasonEnabled.Y;
				Height = -Height;
			}

			nextLock.Height = Height;
		}

		/// <summary>
		/// Same normalisation as QuoteDeployment, applied to the given points and stored in
		/// rootData. No clamping is done here.
		/// </summary>
		protected void BuildDevice(Point startPoint, Point endPoint)
		{
			rootData.X = startPoint.X;
			double width = endPoint.X - startPoint.X;

			if (width < 0)
			{
				rootData.X = endPoint.X;
				width = -width;
			}

			rootData.Width = width;

			rootData.Y = startPoint.Y;
			double height = endPoint.Y - startPoint.Y;

			if (height < 0)
			{
				rootData.Y = endPoint.Y;
				height = -height;
			}

			rootData.Height = height;
		}

		/// <summary>
		/// Returns null with opacity 1 when there is no outline or when its brush is not a
		/// SolidColorBrush. Otherwise the border takes the pen's RGB values and thickness, and
		/// opacity is alpha/255, so an alpha of 128 gives about 0.502.
		/// </summary>
		protected PdfAnnotationBorder InsertPartition(PathVisualAppearance appearance, out double opacity)
		{
			PdfAnnotationBorder border = null;
			opacity = 1;

			if (appearance.Outline != null)
			{
				SolidColorBrush brush = appearance.Outline.Brush as SolidColorBrush;

				if (brush != null)
				{
					border = new PdfAnnotationBorder();
					border.Color = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					border.Width = appearance.Outline.Thickness;

					// A dash style that has dashes marks the border as dashed. The pattern itself
					// comes from the pen.
					if (appearance.Outline.DashStyle != null && appearance.Outline.DashStyle.Dashes.Count > 0)
					{
						border.Style = PdfAnnotationBorderStyle.Dash;
					}

					// The dash pattern is copied even when the style was not set to Dash.
					border.DashPattern = PathVisualAppearance.DeployPartition(appearance.Outline);

					opacity = ((double)brush.Color.A) / 255.0;
				}
			}

			return border;
		}

		/// <summary>
		/// Fill colour and opacity. A null fill returns null with opacity 1, and an opaque fill
		/// keeps opacity at 1.0.
		/// </summary>
		protected PdfColor ReplaceDomain(PathVisualAppearance appearance, out double opacity)
		{
			PdfColor color = null;
			opacity = 1;

			SolidColorBrush fill = appearance.Fill;
	
			if (fill != null)
			{
				color = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);

				if (fill.Color.A < 255)
				{
					opacity = ((double)fill.Color.A) / 255.0;
				}
			}

			return color;
		}


		/// <summary>
		/// Puts the preview shape on FreeAddin so it shows while the gesture is in progress.
		/// </summary>
		protected void ReplaceOutline(Shape shape)
		{
			int n = FreeAddin.Children.Add(shape);
		}

		/// <summary>
		/// Removes whichever child was added last, not the given shape. Each call must therefore
		/// pair with a ReplaceOutline, with nothing added to FreeAddin in between.
		/// </summary>
		protected void FreeConfig(Shape shape)
		{
			FreeAddin.Children.RemoveAt(FreeAddin.Children.Count - 1);
		}

		#endregion
	}

	#endregion

	#region PathStack.

	/// <summary>
	/// Circle mode: an Ellipse preview, with the result built as a circle annotation using the
	/// default circle appearance.
	/// </summary>
	internal class PathStack : OptionsQueue
	{
		internal PathStack(PdfDocumentView documentView) : base(documentView, documentView.DefaultCircleAnnotationAppearance, new Ellipse())
		{ }

		protected override void ReplaceCommand()
		{
			PdfCircleAnnotation annotation = new PdfCircleAnnotation();

			double opacity = 1.0;

			// Fill opacity is applied first. If a border exists, its alpha then overwrites it, so
			// the outline's alpha wins when both are present.
			annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);

			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = opacity;
			}

			annotation.Border = InsertPartition(valuesInstance, out opacity);
			
			if (annotation.Border != null)
			{
				annotation.Opacity = opacity;
			}

			// Sets the annotation rectangle from the dragged page points.
			CleanForm(annotation);

			ListQueue(annotation);
		}
	}

	#endregion

	#region ControlTable.

	/// <summary>
	/// File attachment mode: places the annotation at the point where the gesture finishes. No
	/// preview shape is drawn.
	/// </summary>
	internal class ControlTable : RegistryProvider
	{
		internal ControlTable(PdfDocumentView documentView) : base(documentView)
		{
			valuesInstance = documentView.DefaultFileAttachmentAnnotationAppearance;
		}

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			// Returns false only for the left button.
			return (button != MouseButton.Left);
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			// Null parameters create no annotation, but dataEnabled is still cleared below.
			if (parameters != null)
			{
				dataEnabled = parameters;

				PdfFileAttachmentAnnotation annotation = new PdfFileAttachmentAnnotation();
				// Only the location is set; no rectangle is computed from the drag.
				annotation.Location = HideComponent(pagePoint.X, pagePoint.Y);

				double opacity = 1.0;

				annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);

				if (annotation.InteriorColor != null)
				{
					annotation.Opacity = opacity;
				}

				Pen outline = valuesInstance.Outline;

				if (outline != null)
				{
					SolidColorBrush brush = outline.Brush as SolidColorBrush;

					if (brush != null)
					{
						annotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						// Outline alpha replaces any opacity taken from the fill.
						annotation.Opacity = ((double)brush.Color.A) / 255.0;
					}
				}

				ListQueue(annotation);
			}

			dataEnabled = null;
		}
	}

	#endregion
	
	#region DeviceScope.

	/// <summary>
	/// Form-field mode: the drag defines the first widget's rectangle, and interactionMode chooses
	/// the kind of field.
	/// </summary>
	internal class DeviceScope : OptionsQueue
	{
		#region Fields.

		private PdfUserInteractionMode interactionMode;

		#endregion

		#region Constructors and destructor.

		internal DeviceScope(PdfDocumentView documentView, PdfUserInteractionMode newType, PathVisualAppearance appearance, Shape currentShape) : base(documentView, appearance, currentShape)
		{
			interactionMode = newType;
		}

		#endregion

		#region Methods.

		protected override void ReplaceCommand()
		{
			PdfField field = null;
			// The field name ends with the current local time, formatted by a pattern string from
			// RebuildConfig.
			string name = ConditionQueue.RebuildConfig(8867) + DateTime.Now.ToString(ConditionQueue.RebuildConfig(8870));

			// interactionMode must be one of the seven cases handled below. Otherwise field stays
			// null and the code after the switch dereferences it.
			switch (interactionMode)
			{
				case PdfUserInteractionMode.AddTextBoxField:
					field = new PdfTextBoxField(name);
					break;
				case PdfUserInteractionMode.AddCheckBoxField:
					field = new PdfCheckBoxField(name);
					(field.Widgets[0] as PdfCheckWidget).ExportValue = ConditionQueue.RebuildConfig(8887);
					(field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Cross;
					break;
				case PdfUserInteractionMode.AddRadioButtonField:
					field = new PdfRadioButtonField(name);
					// A radio button widget is added explicitly before Widgets[0] is configured as
					// a circle-style check.
					field.Widgets.Add(new PdfRadioButtonWidget());
					(field.Widgets[0] as PdfCheckWidget).ExportValue = ConditionQueue.RebuildConfig(8887);
					(field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
					break;
				case PdfUserInteractionMode.AddListBoxField:
					field = new PdfListBoxField(name);
					break;
				case PdfUserInteractionMode.AddComboBoxField:
					field = new PdfComboBoxField(name);
					break;
				case PdfUserInteractionMode.AddPushButtonField:
					field = new PdfPushButtonField(name);
					break;
				case PdfUserInteractionMode.AddSignatureField:
					field = new PdfSignatureField(name);
					break;
			}

			SolidColorBrush background = (SolidColorBrush)(valuesInstance.Fill);
			

			if (background != null)
			{
				// Only RGB is copied; the background's alpha is not carried over.
				field.Widgets[0].BackgroundColor = new PdfRgbColor(background.Color.R, background.Color.G, background.Color.B);
			}

			Pen outline = valuesInstance.Outline;

			if (outline != null)
			{
				SolidColorBrush brush = outline.Brush as SolidColorBrush;

				if (brush != null)
				{
					field.Widgets[0].BorderColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					field.Widgets[0].BorderWidth = outline.Thickness;
				}
			}

			// Rectangle, colours and border width all go to Widgets[0]. Any further widgets stay
			// at their defaults.
			CleanForm(field.Widgets[0]);

			FreeAssistant(field);
		}

		/// <summary>
		/// Wraps the field as a visual field and inserts it on the page of the current gesture.
		/// Inside the add sequence, DetachDomain is false and is set back to true only after a
		/// successful add.
		/// </summary>
		protected void FreeAssistant(PdfField field)
		{
			PdfVisualField visualField = PdfVisualField.DeleteConnection(field);
			visualField.VisualWidgets[0].DetachDomain = false;
			visualField.DeployPartition = true;

			bool allowAdd = true;

			// When the before-add event is supported, the widget's page is set first so handlers
			// can inspect it. A handler can then block the insertion through AllowAdd.
			if (queryCount.BeforeFieldAddSupported)
			{
				visualField.VisualWidgets[0].VisualPage = dataEnabled.RegisterTreeNode;

				PdfVisualFieldAddEventArgs args = new PdfVisualFieldAddEventArgs(visualField);

				queryCount.UpdateProject(args);

				allowAdd = args.AllowAdd;
			}

			// If the insertion is refused, the field is not added, no after-add event is raised,
			// and EndUpdate is not called.
			if (allowAdd)
			{		
				dataEnabled.RegisterTreeNode.VisualFields.Add(visualField);

				if (queryCount.AfterFieldAddSupported)
				{
					PdfVisualFieldAddEventArgs args = new PdfVisualFieldAddEventArgs(visualField);
					queryCount.QuoteDeployment(args);
				}

				visualField.VisualWidgets[0].DetachDomain = true;
				visualField.VisualWidgets[0].EndUpdate();
			}
		}

		#endregion
	}

	#endregion

	#region AspectToken.

	/// <summary>
	/// Freehand ink mode. Every update while drawing appends a point to the on-screen polyline and
	/// to the page-space list, and finishing turns them into a single stroke.
	/// </summary>
	internal class AspectToken : RegistryProvider
	{
		#region Fields.

		private Polyline shape;
		/// <summary>
		/// This is the same collection as shape.Points, so adding to it redraws the preview
		/// directly.
		/// </summary>
		private PointCollection screenPoints;
		private List<Point> pagePoints;
		private bool isDrawing;

		#endregion

		#region Constructors and destructor.

		internal AspectToken(PdfDocumentView documentView) : base(documentView)
		{
			valuesInstance = documentView.DefaultInkAnnotationAppearance;

			screenPoints = new PointCollection();
			pagePoints = new List<Point>();

			shape = new Polyline();
			shape.Points = screenPoints;

			if (valuesInstance.Outline != null)
			{
				shape.Stroke = valuesInstance.Outline.Brush;
				shape.StrokeThickness = valuesInstance.Outline.Thickness;
				// Whenever an outline is set, its DashStyle is read here.
				shape.StrokeDashArray = valuesInstance.Outline.DashStyle.Dashes;
				shape.StrokeDashOffset = valuesInstance.Outline.DashStyle.Offset;
			}
		}

		#endregion

		#region Methods.

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			// Once the pointer has moved since the start, returns false only for the left button.
			// Before that it returns true.
			if (uriSet != containerMap)
			{
				return (button != MouseButton.Left);
			}

			return true;
		}

		internal override void LoadMemory(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			base.LoadMemory(parameters, controlPoint, pagePoint, button);

			// Drawing starts only with the left button and non-null parameters. Otherwise later
			// updates and the finish are ignored.
			if (button == MouseButton.Left && parameters != null)
			{
				isDrawing = true;

				ReplaceOutline(shape);

				screenPoints.Add(controlPoint);
				pagePoints.Add(pagePoint);
			}
		}

		internal override void CheckTeltanex(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			base.CheckTeltanex(parameters, controlPoint, pagePoint, button);

			if (isDrawing)
			{
				// base.CheckTeltanex has already set containerMap to the raw point. Here it is
				// replaced by the clamped one, and the page point is clamped to match.
				if (queryCount.RestrictAnnotationsToVisiblePageArea)
				{
					containerMap = DeployControl(controlPoint);
					pagePoint = SortCondition(pagePoint);
				}

				screenPoints.Add(containerMap);
				pagePoints.Add(pagePoint);
			}
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			base.ChangeProject(parameters, controlPoint, pagePoint, button);

			// Without an active stroke, finishing only updates the current points.
			if (!isDrawing)
			{
				return;
			}

			isDrawing = false;

			if (queryCount.RestrictAnnotationsToVisiblePageArea)
			{
				containerMap = DeployControl(controlPoint);
				pagePoint = SortCondition(pagePoint);
			}

			screenPoints.Add(containerMap);
			pagePoints.Add(pagePoint);

			PdfPoint[][] inkPoints = new PdfPoint[1][];
			// The page points have to be converted before the lists are cleared below. The ink
			// annotation holds one stroke made from every recorded point.
			inkPoints[0] = ConvertToPdfPoints(pagePoints);

			// Takes the preview polyline off FreeAddin. This depends on it still being the last
			// child added.
			FreeConfig(shape);

			screenPoints.Clear();
			pagePoints.Clear();

			PdfInkAnnotation annotation = new PdfInkAnnotation();
			annotation.Points = inkPoints;

			double opacity = 1.0;
			annotation.Ink = InsertPartition(valuesInstance, out opacity);
			
			if (annotation.Ink != null)
			{
				annotation.Opacity = opacity;
			}

			ListQueue(annotation);
		}

		/// <summary>
		/// Converts each page point through HideComponent in the same order, so the stroke keeps
		/// the drawing order.
		/// </summary>
		private PdfPoint[] ConvertToPdfPoints(List<Point> points)
		{
			PdfPoint[] pdfPoints = new PdfPoint[points.Count];

			for (int i = 0; i < points.Count; i++)
			{
				pdfPoints[i] = HideComponent(points[i].X, points[i].Y);
			}

			return pdfPoints;
		}
		
		#endregion
	}

	#endregion

	#region FormDictionary.

	/// <summary>
	/// Line mode: a Line preview whose endpoints follow the drag, using the default line
	/// appearance.
	/// </summary>
	internal class FormDictionary : OptionsQueue
	{
		#region Constructors and destructor.

		internal FormDictionary(PdfDocumentView documentView, PartitionStream generator) : base(documentView, documentView.DefaultLineAnnotationAppearance, new Line())
		{
			childManager = generator;
		}

		#endregion

		#region Methods.

		protected override void ReplaceCommand()
		{
			PdfLineAnnotation annotation = new PdfLineAnnotation();

			double opacity = 1.0;

			// As in the circle mode, the line colour's opacity overrides the fill opacity whenever
			// both exist.
			annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);
			
			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = opacity;
			}

			annotation.Line = InsertPartition(valuesInstance, out opacity);
			
			if (annotation.Line != null)
			{
				annotation.Opacity = opacity;
			}

			// The endpoints come from the raw page start and current points in drag order. They
			// are not clamped or normalised, and no rectangle is set through CleanForm.
			annotation.SetPoints(HideComponent(propStoreToken.X, propStoreToken.Y), HideComponent(reasonEnabled.X, reasonEnabled.Y));

			ListQueue(annotation);
		}

		/// <summary>
		/// Keeps the direction of the drag for the Line, unlike the normalised rectangles. Only
		/// rootData's size is updated; its X and Y are left unchanged.
		/// </summary>
		protected override void OrderResource(Point startPoint, Point endPoint)
		{
			rootData.Width = Math.Abs(endPoint.X - startPoint.X);
			rootData.Height = Math.Abs(endPoint.Y - startPoint.Y);

			// The preview shape is expected to be a Line; the property assignments below
			// dereference the cast result.
			Line line = generatorInstance as Line;

			line.X1 = startPoint.X;
			line.Y1 = startPoint.Y;
			line.X2 = endPoint.X;
			line.Y2 = endPoint.Y;
		}

		#endregion
	}

	#endregion

	#region ToolboxDictionary.

	/// <summary>
	/// Link mode: the dragged rectangle becomes a link annotation with a URI action.
	/// </summary>
	internal class ToolboxDictionary : OptionsQueue
	{
		#region Constructors and destructor.

		internal ToolboxDictionary(PdfDocumentView documentView) : base(documentView, documentView.DefaultLinkAnnotationAppearance, new Rectangle())
		{ }

		#endregion

		#region Methods.

		protected override void ReplaceCommand()
		{
			PdfLinkAnnotation annotation = new PdfLinkAnnotation();

			// The URI text comes from RebuildConfig.
			annotation.Action = new PdfUriAction(ConditionQueue.RebuildConfig(8894));

			double opacity;
			// The opacity that InsertPartition returns is not used for links.
			annotation.Border = InsertPartition(valuesInstance, out opacity);

			CleanForm(annotation);

			ListQueue(annotation);
		}

		#endregion
	}

	#endregion

	#region MenuItemSet.

	/// <summary>
	/// Polyline, polygon and cloud polygon mode. Each finished click adds a vertex, moving the
	/// pointer drags a trailing preview point, and ResolvePackage builds the annotation.
	/// </summary>
	internal class MenuItemSet : RegistryProvider
	{
		#region Fields.

		private PdfAnnotationType type;

		private Polyline shape;
		private PointCollection screenPoints;
		private List<Point> pagePoints;
		/// <summary>
		/// True while the last entry in screenPoints is the moving preview point and not a
		/// committed vertex.
		/// </summary>
		private bool hasPreviewPoint;

		#endregion

		#region Constructors and destructor.

		internal MenuItemSet(PdfDocumentView documentView, PdfAnnotationType newType) : base(documentView)
		{
			type = newType;

			valuesInstance = documentView.DefaultPolylineAnnotationAppearance;

			screenPoints = new PointCollection();
			pagePoints = new List<Point>();

			shape = new Polyline();
			shape.Points = screenPoints;

			if (valuesInstance.Outline != null)
			{
				shape.Stroke = valuesInstance.Outline.Brush;
				shape.StrokeThickness = valuesInstance.Outline.Thickness;
				shape.StrokeDashArray = valuesInstance.Outline.DashStyle.Dashes;
				shape.StrokeDashOffset = valuesInstance.Outline.DashStyle.Offset;
			}

			shape.Fill = valuesInstance.Fill;

			hasPreviewPoint = false;
		}

		#endregion

		#region Methods.

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			return (button != MouseButton.Left);
		}

		internal override void LoadMemory(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			// Once a shape has started, the original parameters are kept even if a later click
			// reports different ones, so every vertex belongs to the first page.
			if (parameters != dataEnabled && dataEnabled != null)
			{
				parameters = dataEnabled;
			}

			base.LoadMemory(parameters, controlPoint, pagePoint, button);

			if (button == MouseButton.Left && parameters != null)
			{
				// Only the first click adds a starting vertex and shows the preview. Later
				// vertices are added in ChangeProject.
				if (screenPoints.Count == 0)
				{
					ReplaceOutline(shape);

					screenPoints.Add(controlPoint);
					pagePoints.Add(pagePoint);
				}
			}
		}

		internal override void CheckTeltanex(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			base.CheckTeltanex(parameters, controlPoint, pagePoint, button);

			if (screenPoints.Count > 0)
			{
				if (queryCount.RestrictAnnotationsToVisiblePageArea)
				{
					containerMap = DeployControl(controlPoint);
				}

				// The first move after a commit appends a preview entry; later moves overwrite
				// that same entry.
				if (hasPreviewPoint)
				{
					screenPoints[screenPoints.Count - 1] = containerMap;
				}
				else
				{
					screenPoints.Add(containerMap);
					hasPreviewPoint = true;
				}
			}
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			// Clearing the flag keeps the current preview entry, so the next move appends a new
			// one.
			hasPreviewPoint = false;

			if (screenPoints.Count == 0)
			{
				return;
			}

			if (queryCount.RestrictAnnotationsToVisiblePageArea)
			{
				containerMap = DeployControl(controlPoint);
				pagePoint = SortCondition(pagePoint);
			}

			screenPoints.Add(containerMap);
			pagePoints.Add(pagePoint);

			// A commit that lands within the closing threshold of the first vertex drops only its
			// screen copy. The page copy stays in pagePoints.
			if (IsNearStartPoint())
			{
				screenPoints.RemoveAt(screenPoints.Count - 1);
			}
		}

		/// <summary>
		/// Creates the annotation from the collected vertices, then resets the mode for the next
		/// shape.
		/// </summary>
		internal override void ResolvePackage(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			if (screenPoints.Count > 0)
			{
				PdfPolylineAnnotation annotation = null;

				// type must be Polyline, Polygon or CloudPolygon. Any other value leaves
				// annotation null when Points is assigned.
				switch (type)
				{
					case PdfAnnotationType.Polyline:
						annotation = new PdfPolylineAnnotation();
						break;
					case PdfAnnotationType.Polygon:
						annotation = new PdfPolygonAnnotation();
						break;
					case PdfAnnotationType.CloudPolygon:
						annotation = new PdfCloudPolygonAnnotation();
						break;
				}

				// For closed shapes, a last vertex that repeats the first is removed from both
				// lists. Open polylines keep it.
				if (type != PdfAnnotationType.Polyline)
				{
					if (IsNearStartPoint())
					{
						screenPoints.RemoveAt(screenPoints.Count - 1);
						pagePoints.RemoveAt(pagePoints.Count - 1);
					}
				}

				// Runs before conversion so the page points reach the annotation in their final
				// order.
				NormalizeOrientation();

				annotation.Points = ConvertToPdfPoints(pagePoints);

				FreeConfig(shape);

				screenPoints.Clear();
				pagePoints.Clear();

				double opacity = 1.0;
				// The fill colour is applied, but its opacity is ignored; only the border's alpha
				// sets Opacity.
				annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);

				annotation.Border = InsertPartition(valuesInstance, out opacity);
			
				if (annotation.Border != null)
				{
					annotation.Opacity = opacity;
				}

				ListQueue(annotation);
			}

			dataEnabled = null;
		}

		private PdfPoint[] ConvertToPdfPoints(List<Point> points)
		{
			PdfPoint[] pdfPoints = new PdfPoint[points.Count];

			for (int i = 0; i < points.Count; i++)
			{
				pdfPoints[i] = HideComponent(points[i].X, points[i].Y);
			}

			return pdfPoints;
		}

		/// <summary>
		/// Compares the screen-space distance between the first and last vertex with the outline
		/// thickness, or with 2 when there is no outline. For example, (0,0) to (1,1) is about
		/// 1.414, which counts as near with no outline. Requires at least one screen point.
		/// </summary>
		private bool IsNearStartPoint()
		{
			Point first = screenPoints[0];
			Point last = screenPoints[screenPoints.Count - 1];

			double length = Math.Sqrt((last.X - first.X) * (last.X - first.X) + (last.Y - first.Y) * (last.Y - first.Y));

			double threshold = valuesInstance.Outline == null ? 2 : valuesInstance.Outline.Thickness;

			return (length < threshold);

		}

		/// <summary>
		/// Adds (x_i - x_prev)(y_i + y_prev) around the closed loop; the sign of the sum gives the
		/// winding direction. For (0,0),(1,0),(1,1) the sum is -1, so the order is kept, while
		/// (0,0),(1,1),(1,0) sums to 1 and is reversed. Every shape therefore leaves with a
		/// non-positive sum.
		/// </summary>
		private void NormalizeOrientation()
		{
			double area = 0;

			for (int i = 0; i < pagePoints.Count; i++)
			{
				Point prev = (i == 0) ? pagePoints[pagePoints.Count - 1] : pagePoints[i - 1];
				area += (pagePoints[i].X - prev.X) * (pagePoints[i].Y + prev.Y);
			}

			if (area > 0)
			{
				pagePoints.Reverse();
			}
		}

		#endregion
	}

	#endregion

	#region ViewInfo.

	/// <summary>
	/// Rubber stamp mode: places a stamp at the point where the gesture finishes, using the default
	/// stamp appearance.
	/// </summary>
	internal class ViewInfo : RegistryProvider
	{
		internal ViewInfo(PdfDocumentView documentView) : base(documentView)
		{
			valuesInstance = documentView.DefaultRubberStampAnnotationAppearance;
		}

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			return (button != MouseButton.Left);
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			base.ChangeProject(parameters, controlPoint, pagePoint, button);

			if (parameters != null)
			{
				dataEnabled = parameters;

				PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();

				// Collapses the start point onto the final point, so CleanForm gives a zero-size
				// rectangle there. The stamp's own size is then read back from VisualRectangle.
				propStoreToken = reasonEnabled;

				CleanForm(annotation);

				annotation.StampName = annotation.StampName;

				// Shifts the stamp left or up so it ends inside the page. For example, page width
				// 612, Left 600 and Width 50 give Left 562. Negative coordinates are not adjusted.
				if (queryCount.RestrictAnnotationsToVisiblePageArea)
				{
					PdfVisualRectangle annotationRectangle = annotation.VisualRectangle;

					if (annotationRectangle.Left + annotationRectangle.Width > parameters.RegisterTreeNode.Page.Width)
					{
						annotationRectangle.Left = parameters.RegisterTreeNode.Page.Width - annotationRectangle.Width;
					}

					if (annotationRectangle.Top + annotationRectangle.Height > parameters.RegisterTreeNode.Page.Height)
					{
						annotationRectangle.Top = parameters.RegisterTreeNode.Page.Height - annotationRectangle.Height;
					}

					annotation.VisualRectangle = annotationRectangle;
				}

				double opacity = 1.0;

				// Only the fill's alpha sets the stamp's opacity; the outline is not used.
				if (ReplaceDomain(valuesInstance, out opacity) != null)
				{
					annotation.Opacity = opacity;
				}

				ListQueue(annotation);
			}

			dataEnabled = null;
		}
	}

	#endregion

	#region SymbolHelper.

	/// <summary>
	/// Square mode, or cloud square when cloudSquare is true. It uses a Rectangle preview and the
	/// appearance passed in.
	/// </summary>
	internal class SymbolHelper : OptionsQueue
	{
		#region Fields.

		private bool isCloud;

		#endregion

		#region Constructors and destructor.

		internal SymbolHelper(PdfDocumentView documentView, bool cloudSquare, PathVisualAppearance appearance) : base(documentView, appearance, new Rectangle())
		{
			isCloud = cloudSquare;
		}

		#endregion

		#region Methods.

		protected override void ReplaceCommand()
		{
			PdfSquareAnnotation annotation = (isCloud) ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

			double opacity = 1.0;

			// Fill opacity first; a border's alpha replaces it when present.
			annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);

			if (annotation.InteriorColor != null)
			{
				annotation.Opacity = opacity;
			}

			annotation.Border = InsertPartition(valuesInstance, out opacity);
			
			if (annotation.Border != null)
			{
				annotation.Opacity = opacity;
			}

			CleanForm(annotation);

			ListQueue(annotation);
		}

		#endregion
	}

	#endregion


	#region NodeTree.

	/// <summary>
	/// Text note mode: places a text annotation at the point where the gesture finishes, without a
	/// drag rectangle.
	/// </summary>
	internal class NodeTree : RegistryProvider
	{
		#region Constructors and destructor.

		internal NodeTree(PdfDocumentView documentView) : base(documentView)
		{
			valuesInstance = documentView.DefaultTextAnnotationAppearance;
		}

		#endregion

		#region Methods.

		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			return (button != MouseButton.Left);
		}

		internal override void ChangeProject(DialogSettings parameters, Point controlPoint, Point pagePoint, MouseButton button)
		{
			if (parameters != null)
			{
				dataEnabled = parameters;

				PdfTextAnnotation annotation = new PdfTextAnnotation();

				annotation.Location = HideComponent(pagePoint.X, pagePoint.Y);

				// Fill alpha sets opacity first; an outline with a SolidColorBrush then replaces
				// it with its own alpha.
				double opacity = 1;
				annotation.InteriorColor = ReplaceDomain(valuesInstance, out opacity);

				if (annotation.InteriorColor != null)
				{
					annotation.Opacity = opacity;
				}

				Pen outline = valuesInstance.Outline;

				if (outline != null)
				{
					SolidColorBrush brush = outline.Brush as SolidColorBrush;

					if (brush != null)
					{
						annotation.OutlineColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
						annotation.Opacity = ((double)brush.Color.A) / 255.0;
					}
				}

				ListQueue(annotation);
			}

			// Cleared in both branches so the next gesture starts without parameters held over
			// from this one.
			dataEnabled = null;
		}

		#endregion
	}

	#endregion
}
