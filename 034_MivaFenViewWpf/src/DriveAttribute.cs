/*
 * Routes mouse, keyboard and zoom input for a document view through a base handler class, and adds
 * small command objects bound to a view, a page or an annotation. NavigateNode picks a handler
 * type from the interaction mode. Callers then set the current page through InsertPath, and the
 * handler's helpers clamp points to that page and convert view coordinates to page units.
 * CloseStub raises a before-add event, adds the annotation only if the event allows it, then
 * raises an after-add event. The command classes rotate a page, open a page dialog, set annotation
 * border style or width, and copy text box text into annotation contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Base input handler. Its virtual hooks do nothing or return true, so with this type alone
	/// every mouse action is ignored; the handler types built in NavigateNode are assigned as this
	/// type and can replace the hooks.
	/// </summary>
	internal class DriveAttribute
	{
		/// <summary>
		/// Owning view, used for the pages canvas and for raising the annotation add events.
		/// </summary>
		protected PdfDocumentView rootCategory;
		/// <summary>
		/// Current page. It stays null until InsertPath is set, and every helper below reads it.
		/// </summary>
		protected GroupDictionary nameDisposed;
		/// <summary>
		/// Zoom value taken from the view at construction and replaced by DisconnectView.
		/// </summary>
		protected int generatorList;

		internal DriveAttribute(PdfDocumentView documentView)
		{
			rootCategory = documentView;
			generatorList = documentView.Zoom;
		}

		/// <summary>
		/// Must be set before CloneConfig, BatchBuildXmlFile, TestImage, CleanOptions or CloseStub
		/// is called, because each of them dereferences this page.
		/// </summary>
		internal GroupDictionary InsertPath
		{
			get { return nameDisposed; }
			set { nameDisposed = value; }
		}

		internal System.Windows.Controls.Canvas PublishAspect
		{
			get { return rootCategory.PagesView; }
		}

		/// <summary>
		/// The base version accepts every key event by returning true.
		/// </summary>
		internal virtual bool DisposeOptions(KeyEventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Each mouse hook receives the page, the point in view space and the point relative to the
		/// page, plus the button. The base versions are empty.
		/// </summary>
		internal virtual void DisposeWindow(GroupDictionary page, Point point, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void AttachFunction(GroupDictionary page, Point point, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void BatchBuildProject(GroupDictionary page, Point point, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void LoadToolbox(GroupDictionary page, Point point, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void SearchNode(GroupDictionary page, Point point, Point pagePoint, MouseButton button)
		{
		}

		/// <summary>
		/// The base version returns true for every point and button.
		/// </summary>
		internal virtual bool CloneStub(Point point, MouseButton button)
		{
			return true;
		}

		/// <summary>
		/// Keeps the handler's copy of the zoom in step when the view's zoom changes.
		/// </summary>
		internal virtual void DisconnectView(int zoom)
		{
			generatorList = zoom;
		}

		internal virtual void ChangePage(object value)
		{
		}

		/// <summary>
		/// Clamps a view-space point to the page box from FindDevice to FindDevice + BuildStream on
		/// X, and from SaveDomain to SaveDomain + CleanFile on Y. For example, with FindDevice 10
		/// and BuildStream 100, X = 5 becomes 10, X = 130 becomes 110, and X = 60 is kept.
		/// </summary>
		protected Point CloneConfig(Point point)
		{
			if (point.X < nameDisposed.FindDevice)
				point.X = nameDisposed.FindDevice;
			if (point.Y < nameDisposed.SaveDomain)
				point.Y = nameDisposed.SaveDomain;
			if (point.X > nameDisposed.FindDevice + nameDisposed.BuildStream)
				point.X = (double)(nameDisposed.FindDevice + nameDisposed.BuildStream);
			if (point.Y > nameDisposed.SaveDomain + nameDisposed.CleanFile)
				point.Y = (double)(nameDisposed.SaveDomain + nameDisposed.CleanFile);
			return point;
		}

		/// <summary>
		/// Does the same clamping as CloneConfig, but for a page-relative point with the origin at
		/// 0. For example, with BuildStream 200, X = -4 becomes 0 and X = 250 becomes 200.
		/// </summary>
		protected Point BatchBuildXmlFile(Point point)
		{
			if (point.X < 0)
				point.X = 0;
			if (point.Y < 0)
				point.Y = 0;
			if (point.X > nameDisposed.BuildStream)
				point.X = nameDisposed.BuildStream;
			if (point.Y > nameDisposed.CleanFile)
				point.Y = nameDisposed.CleanFile;
			return point;
		}

		/// <summary>
		/// Scales a page-relative point into page units by the ratio of page size to view extent.
		/// For example, with a page Width of 612 and BuildStream 306, x = 100 gives 200. No offset
		/// is subtracted and Y is not flipped, so the input must already be page-relative, as
		/// BatchBuildXmlFile returns it.
		/// </summary>
		internal PdfPoint TestImage(double x, double y)
		{
			double pdfX = (double)nameDisposed.DisposeOptions.Page.Width * x / nameDisposed.BuildStream;
			double pdfY = (double)nameDisposed.DisposeOptions.Page.Height * y / nameDisposed.CleanFile;

			return new PdfPoint(pdfX, pdfY);
		}

		/// <summary>
		/// Converts the two opposite corners separately and takes their differences as width and
		/// height. Under uniform scaling this equals scaling the size directly. For example, at
		/// ratio 2, Rect(10, 20, 30, 40) gives (20, 40, 60, 80).
		/// </summary>
		protected PdfVisualRectangle CleanOptions(Rect rect)
		{
			PdfPoint topLeft = TestImage(rect.X, rect.Y);
			PdfPoint bottomRight = TestImage(rect.X + rect.Width, rect.Y + rect.Height);
			return new PdfVisualRectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
		}

		/// <summary>
		/// Attaches the annotation to the current page and then offers it to the view.
		/// GenerateBuilder stays false while the annotation is set up and is set back to true only
		/// after a successful add, followed by EndUpdate. If the view refuses the add, the
		/// annotation is left with GenerateBuilder false and is never added.
		/// </summary>
		protected void CloseStub(PdfAnnotation annotation)
		{
			PdfVisualAnnotation visualAnnotation = PdfVisualAnnotation.NavigateReference(annotation);
			visualAnnotation.GenerateBuilder = false;
			visualAnnotation.VisualPage = nameDisposed.DisposeOptions;

			// Listeners on the view can veto the add through AllowAdd before the page's collection
			// is touched.
			PdfVisualAnnotationAddEventArgs args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
			rootCategory.GenerateReference(args);

			if (args.AllowAdd)
			{
				// ToggleAssistant is true only around the Add call and is reset right after it.
				visualAnnotation.ToggleAssistant = true;
				nameDisposed.DisposeOptions.VisualAnnotations.Add(visualAnnotation);
				visualAnnotation.ToggleAssistant = false;

				// A new args object is used for the post-add notification, so the veto flag from
				// the first event is not carried over.
				args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
				rootCategory.UncheckTreeNode(args);

				visualAnnotation.GenerateBuilder = true;
				visualAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// Maps an interaction mode to a new handler. Modes without a case, and None, get the base
		/// type, which ignores mouse input.
		/// </summary>
		internal static DriveAttribute NavigateNode(PdfUserInteractionMode mode, PdfDocumentView documentView)
		{
			DriveAttribute handler = null;

			switch (mode)
			{
				case PdfUserInteractionMode.PanAndScan:
					handler = new ServerScope(documentView);
					break;

				case PdfUserInteractionMode.EditAnnotations:
					// The same handler type serves form field editing further down, with the flag
					// set to true.
					handler = new TreeNodeOptions(documentView, false);
					break;

				case PdfUserInteractionMode.AddTextAnnotation:
					handler = new DialogQueue(documentView);
					break;

				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					handler = new DomainAttribute(documentView);
					break;

				case PdfUserInteractionMode.AddCircleAnnotation:
					handler = new BookmarkSerializer(documentView);
					break;

				case PdfUserInteractionMode.AddSquareAnnotation:
					// Plain and cloud squares share one handler type, which differs only by the
					// flag and the default appearance passed in.
					handler = new TreeNodeEventArgs(documentView, false, documentView.DefaultSquareAnnotationAppearance);
					break;

				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					handler = new TreeNodeEventArgs(documentView, true, documentView.DefaultCloudSquareAnnotationAppearance);
					break;

				case PdfUserInteractionMode.AddLinkAnnotation:
					handler = new IconFactory(documentView);
					break;

				case PdfUserInteractionMode.AddRubberStampAnnotation:
					handler = new FormEditor(documentView);
					break;

				case PdfUserInteractionMode.AddLineAnnotation:
					handler = new BitmapEventArgs(documentView, null);
					break;

				case PdfUserInteractionMode.AddInkAnnotation:
					handler = new DeploymentResolver(documentView);
					break;

				case PdfUserInteractionMode.AddPolylineAnnotation:
					// Polyline, polygon and cloud polygon share one handler type, which is told
					// the annotation type to create.
					handler = new BookmarkOptions(documentView, PdfAnnotationType.Polyline);
					break;

				case PdfUserInteractionMode.AddPolygonAnnotation:
					handler = new BookmarkOptions(documentView, PdfAnnotationType.Polygon);
					break;

				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					handler = new BookmarkOptions(documentView, PdfAnnotationType.PolygonCloud);
					break;

				case PdfUserInteractionMode.AddFreeTextAnnotation:
					handler = new ProcessHelper(documentView);
					break;

				case PdfUserInteractionMode.EditFormFields:
					handler = new TreeNodeOptions(documentView, true);
					break;

				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:
					// Every form field mode shares one handler type. A radio button gets an
					// ellipse shape and the others get a rectangle.
					System.Windows.Shapes.Shape shape = mode != PdfUserInteractionMode.AddRadioButtonField ? (System.Windows.Shapes.Shape)new System.Windows.Shapes.Rectangle() : new System.Windows.Shapes.Ellipse();
					handler = new ReferenceHelper(documentView, mode, documentView.DefaultFormFieldAppearance, shape);
					break;

				case PdfUserInteractionMode.SelectContent:
					// Content selection reuses the text markup machinery with
					// PdfTextMarkupAnnotationType.None, which differs from the highlight and
					// underline modes below.
					handler = new ImageFactory(documentView, documentView.TextSelectionAppearance, PdfTextMarkupAnnotationType.None);
					break;

				case PdfUserInteractionMode.HighlightText:
					handler = new OutlineLoader(documentView, documentView.DefaultHighlightAnnotationAppearance,
						PdfTextMarkupAnnotationType.Highlight);
					break;

				case PdfUserInteractionMode.FlatUnderlineText:
					handler = new OutlineLoader(documentView, documentView.DefaultUnderlineAnnotationAppearance,
						PdfTextMarkupAnnotationType.Underline);
					break;

				case PdfUserInteractionMode.SquigglyUnderlineText:
					handler = new OutlineLoader(documentView, documentView.DefaultSquigglyAnnotationAppearance,
						PdfTextMarkupAnnotationType.Squiggly);
					break;

				case PdfUserInteractionMode.StrikeoutText:
					handler = new OutlineLoader(documentView, documentView.DefaultStrikeoutAnnotationAppearance,
						PdfTextMarkupAnnotationType.StrikeOut);
					break;

				case PdfUserInteractionMode.None:
				default:
					handler = new DriveAttribute(documentView);
					break;
			}
			return handler;
		}

		internal virtual void DisposeProject()
		{
		}
	}

	/// <summary>
	/// Holds a document view and exposes it read-only through InsertToolbox.
	/// </summary>
	internal class DeploymentStack
	{
		protected PdfDocumentView uriInitialized;

		public DeploymentStack(PdfDocumentView documentView)
		{
			this.uriInitialized = documentView;
		}

		internal PdfDocumentView InsertToolbox
		{
			get { return uriInitialized; }
		}
	}

	/// <summary>
	/// Command that opens EditDialog for the page it was created with. CanExecute is always true
	/// and the command parameter is ignored.
	/// </summary>
	internal class DeploymentQueue : ICommand
	{
		private PdfDocumentView documentView;
		private PdfVisualPage visualPage;

		public DeploymentQueue(PdfDocumentView documentView, PdfVisualPage visualPage)
		{
			this.documentView = documentView;
			this.visualPage = visualPage;
		}

		#region ICommand Members
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			documentView.EditDialog(visualPage);
		}

		#endregion ICommand Members
	}

	/// <summary>
	/// Command that lowers the captured page's rotation by 90 and wraps negative results by adding
	/// 360. For example, 0 becomes 270 and 90 becomes 0.
	/// </summary>
	internal class BitmapAttribute : ICommand
	{
		private PdfDocumentView documentView;
		private PdfVisualPage visualPage;

		public BitmapAttribute(PdfDocumentView documentView, PdfVisualPage visualPage)
		{
			this.documentView = documentView;
			this.visualPage = visualPage;
		}

		#region ICommand Members
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			int rotation = visualPage.Rotation;
			rotation -= 90;

			if (rotation < 0)
				rotation += 360;

			visualPage.Rotation = rotation;
		}

		#endregion ICommand Members
	}

	/// <summary>
	/// Command that applies a border style, passed as a string parameter, to the captured
	/// annotation. Annotation types without a case are left unchanged.
	/// </summary>
	internal class ActionSerializer : ICommand
	{
		private PdfVisualAnnotation visualAnnotation;

		public ActionSerializer(PdfVisualAnnotation visualAnnotation)
		{
			this.visualAnnotation = visualAnnotation;
		}

		#region ICommand Members
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// A parameter that is not a string becomes null, which matches no style, so the style
			// is left as it was.
			string style = parameter as string;

			switch (visualAnnotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					PdfVisualCircleAnnotation visualCircleAnnotation = visualAnnotation as PdfVisualCircleAnnotation;
					visualCircleAnnotation.Border = UpdateBorderStyle(visualCircleAnnotation.Border, style);
					break;

				case PdfAnnotationType.Ink:
					PdfVisualInkAnnotation visualInkAnnotation = visualAnnotation as PdfVisualInkAnnotation;
					visualInkAnnotation.Ink = UpdateBorderStyle(visualInkAnnotation.Ink, style);
					break;

				case PdfAnnotationType.Line:
					PdfVisualLineAnnotation visualLineAnnotation = visualAnnotation as PdfVisualLineAnnotation;
					visualLineAnnotation.Line = UpdateBorderStyle(visualLineAnnotation.Line, style);
					break;

				case PdfAnnotationType.Link:
					PdfVisualLinkAnnotation visualLinkAnnotation = visualAnnotation as PdfVisualLinkAnnotation;
					visualLinkAnnotation.Border = UpdateBorderStyle(visualLinkAnnotation.Border, style);
					break;

				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolygonCloud:
					PdfVisualPolylineAnnotation visualPolylineAnnotation = visualAnnotation as PdfVisualPolylineAnnotation;
					visualPolylineAnnotation.Border = UpdateBorderStyle(visualPolylineAnnotation.Border, style);
					break;

				case PdfAnnotationType.Square:
				case PdfAnnotationType.SquareCloud:
					PdfVisualSquareAnnotation visualSquareAnnotation = visualAnnotation as PdfVisualSquareAnnotation;
					visualSquareAnnotation.Border = UpdateBorderStyle(visualSquareAnnotation.Border, style);
					break;

				// Text fields keep their border settings on the widget itself rather than in a
				// border object. The changes are made between BeginUpdate and EndUpdate.
				case PdfAnnotationType.TextField:
					PdfVisualFieldWidget visualFieldWidget = visualAnnotation as PdfVisualFieldWidget;

					visualFieldWidget.BeginUpdate();

					// A style that matches none of the branches leaves the widget's style and dash
					// pattern as they were, but BeginUpdate and EndUpdate still run.
					if (style == WindowContext.RegisterTemplate(5750))
					{
						visualFieldWidget.BorderStyle = PdfAnnotationBorderStyle.Solid;
						visualFieldWidget.BorderDashPattern = null;
					}
					else if (style == WindowContext.RegisterTemplate(5761) || style == WindowContext.RegisterTemplate(5770) || style == WindowContext.RegisterTemplate(5785) || style == WindowContext.RegisterTemplate(5806))
					{
						visualFieldWidget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
						visualFieldWidget.BorderDashPattern = GetDashPattern(style, visualFieldWidget.BorderWidth);
					}

					visualFieldWidget.EndUpdate();
					break;
			}
		}

		/// <summary>
		/// Creates a border when the annotation has none, so assigning the result back gives the
		/// annotation a border. The solid style clears the dash pattern, and the four dashed styles
		/// derive a pattern from the border width.
		/// </summary>
		private PdfAnnotationBorder UpdateBorderStyle(PdfAnnotationBorder border, string style)
		{
			if (border == null)
				border = new PdfAnnotationBorder();

			if (style == WindowContext.RegisterTemplate(5750))
			{
				border.Style = PdfAnnotationBorderStyle.Solid;
				border.DashPattern = null;
			}
			else if (style == WindowContext.RegisterTemplate(5761) || style == WindowContext.RegisterTemplate(5770) || style == WindowContext.RegisterTemplate(5785) || style == WindowContext.RegisterTemplate(5806))
			{
				border.Style = PdfAnnotationBorderStyle.Dashed;
				border.DashPattern = GetDashPattern(style, border.Width);
			}

			return border;
		}

		/// <summary>
		/// Builds dash and gap lengths that scale with the line width. The 0.1 entries are fixed
		/// and do not scale. For example, the first dashed style at width 2 gives {6, 8}. An
		/// unmatched style returns null.
		/// </summary>
		private double[] GetDashPattern(string style, double width)
		{
			double[] dashPattern = null;

			if (style == WindowContext.RegisterTemplate(5761))
				dashPattern = new double[] { width * 3, width * 4 };
			else if (style == WindowContext.RegisterTemplate(5770))
				dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2 };
			else if (style == WindowContext.RegisterTemplate(5785))
				dashPattern = new double[] { width * 3, width * 2, 0.1, width * 2, 0.1, width * 2 };
			else if (style == WindowContext.RegisterTemplate(5806))
				dashPattern = new double[] { 0.1, width * 2 };

			return dashPattern;
		}

		#endregion ICommand Members
	}

	/// <summary>
	/// Command that sets the border width of the captured annotation from a numeric string
	/// parameter. Link annotations have no case here, so they keep their width.
	/// </summary>
	internal class MemoryLayout : ICommand
	{
		private PdfVisualAnnotation visualAnnotation;

		public MemoryLayout(PdfVisualAnnotation visualAnnotation)
		{
			this.visualAnnotation = visualAnnotation;
		}

		#region ICommand Members
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// int.Parse throws if the parameter is null or not an integer string, and in that case
			// no annotation is changed.
			int width = int.Parse(parameter as string);

			switch (visualAnnotation.Annotation.Type)
			{
				case PdfAnnotationType.Circle:
					PdfVisualCircleAnnotation circleAnnot = visualAnnotation as PdfVisualCircleAnnotation;

					circleAnnot.Border = UpdateBorderWidth(circleAnnot.Border, width);
					break;

				case PdfAnnotationType.Ink:
					PdfVisualInkAnnotation inkAnnot = visualAnnotation as PdfVisualInkAnnotation;

					inkAnnot.Ink = UpdateBorderWidth(inkAnnot.Ink, width);
					break;

				case PdfAnnotationType.Line:
					PdfVisualLineAnnotation lineAnnot = visualAnnotation as PdfVisualLineAnnotation;

					lineAnnot.Line = UpdateBorderWidth(lineAnnot.Line, width);
					break;

				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolygonCloud:
					PdfVisualPolylineAnnotation polylineAnnot = visualAnnotation as PdfVisualPolylineAnnotation;

					polylineAnnot.Border = UpdateBorderWidth(polylineAnnot.Border, width);
					break;

				case PdfAnnotationType.Square:
				case PdfAnnotationType.SquareCloud:
					PdfVisualSquareAnnotation visualSquareAnnotation = visualAnnotation as PdfVisualSquareAnnotation;

					visualSquareAnnotation.Border = UpdateBorderWidth(visualSquareAnnotation.Border, width);
					break;

				case PdfAnnotationType.TextField:
					PdfVisualFieldWidget visualFieldWidget = visualAnnotation as PdfVisualFieldWidget;

					// Text fields take the width on the widget directly instead of through a
					// border object.
					visualFieldWidget.BorderWidth = width;
					break;
			}
		}

		/// <summary>
		/// Creates a border when none exists, so the width always lands on a border that the caller
		/// assigns back.
		/// </summary>
		private PdfAnnotationBorder UpdateBorderWidth(PdfAnnotationBorder border, double width)
		{
			if (border == null)
				border = new PdfAnnotationBorder();

			border.Width = width;

			return border;
		}

		#endregion ICommand Members
	}

	/// <summary>
	/// Command that copies the captured text box's text into a markup annotation's Contents.
	/// Nothing happens if the annotation is not a markup annotation or if the text box is null.
	/// </summary>
	internal class DeploymentList : ICommand
	{
		private TextBox contentsTextBox;
		private PdfVisualAnnotation visualAnnotation;

		public DeploymentList(PdfVisualAnnotation visualAnnotation, TextBox contentsTextBox)
		{
			this.visualAnnotation = visualAnnotation;
			this.contentsTextBox = contentsTextBox;
		}

		#region ICommand Members
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			PdfMarkupAnnotation markupAnnotation = visualAnnotation.Annotation as PdfMarkupAnnotation;

			if (markupAnnotation != null)
			{
				if (contentsTextBox != null)
				{
					markupAnnotation.Contents = contentsTextBox.Text;
				}
			}
		}

		#endregion ICommand Members
	}
}
