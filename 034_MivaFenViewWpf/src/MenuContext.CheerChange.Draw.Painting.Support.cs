/*
 * Base of every interaction mode for a PdfDocumentView: SaveDrive picks a concrete mode object
 * from a PdfUserInteractionMode, and the virtual keyboard and mouse handlers here do nothing.
 * Subclasses set parentId to the page under the pointer, then use the protected helpers to clamp
 * points to that page, convert view coordinates into PDF page units, and add a finished annotation
 * through the view's before- and after-add events.
 */
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Represents a base class for handling the user interaction mode. The framework provides the derived interaction mode classes.
	/// </summary>
	class MenuContext
	{
		/// <summary>
		/// View the mode works on; it supplies the pages canvas, the default appearances and the
		/// add events.
		/// </summary>
		protected PdfDocumentView firstSyncObject;
		/// <summary>
		/// Page the current gesture targets; the clamp and conversion helpers and DeployPage
		/// dereference it, so it must be set before they run.
		/// </summary>
		protected DeploymentProvider parentId;

		protected int containerInstance;

		internal MenuContext(PdfDocumentView pdfView)
		{
			firstSyncObject = pdfView;

			// Starts from the view's zoom; ShowServer replaces it later.
			containerInstance = pdfView.Zoom;
		}

		internal DeploymentProvider SortCommand
		{
			get
			{
				return parentId;
			}
			set
			{
				parentId = value;
			}
		}

		/// <summary>
		/// Canvas the pages are drawn on, the same one SolutionList captures the mouse on during a
		/// drag.
		/// </summary>
		internal Canvas GenerateIcon
		{
			get
			{
				return firstSyncObject.PagesView;
			}
		}

		#region Methods

		/// <summary>
		/// The default returns true for every key event; subclasses override it to change that.
		/// </summary>
		internal virtual bool ConnectSelection(KeyEventArgs e)
		{
			return true;
		}

		internal virtual void FindWindow(DeploymentProvider pageView, Point pageMousePosition, Point startMousePosition, MouseButton mouseButton)
		{ }

		internal virtual void ListTemplate(DeploymentProvider pageView, Point pageMousePosition, Point startMousePosition, MouseButton mouseButton)
		{ }

		internal virtual void BuildConnection(DeploymentProvider pageView, Point pageMousePosition, Point startMousePosition, MouseButton mouseButton)
		{ }

		internal virtual void EditForm(DeploymentProvider pageView, Point pageMousePosition, Point startMousePosition, MouseButton mouseButton)
		{ }

		internal virtual void HideStore(DeploymentProvider pageView, Point pageMousePosition, Point startMousePosition, MouseButton mouseButton)
		{ }

		/// <summary>
		/// The base returns true for any point and button; the adding modes return true for any
		/// non-left button.
		/// </summary>
		internal virtual bool UncheckComponent(Point pos, MouseButton mouseButton)
		{
			return true;
		}

		internal virtual void ShowServer(int zoom)
		{
			containerInstance = zoom;
		}

		internal virtual void EditControl(object fields)
		{ }

		/// <summary>
		/// If the points are outside pdf page area, set them to the appropriate edges of the area.
		/// </summary>
		protected Point InsertEmulator(Point pagePoint)
		{
			// Clamps a view-space point to the page rectangle whose left and top are UpdateConfig
			// and BuildDomain and whose width and height are SplitTreeNode and AttachContext; with
			// left 100 and width 600, an X of 750 becomes 700 and an X of 40 becomes 100.
			if (pagePoint.X < parentId.UpdateConfig)
			{
				pagePoint.X = (double)parentId.UpdateConfig;
			}

			if (pagePoint.Y < parentId.BuildDomain)
			{
				pagePoint.Y = (double)parentId.BuildDomain;
			}

			if (pagePoint.X > parentId.UpdateConfig + parentId.SplitTreeNode)
			{
				pagePoint.X = (double)(parentId.UpdateConfig + parentId.SplitTreeNode);
			}

			if (pagePoint.Y > parentId.BuildDomain + parentId.AttachContext)
			{
				pagePoint.Y = (double)(parentId.BuildDomain + parentId.AttachContext);
			}

			return pagePoint;
		}

		/// <summary>
		/// If the points are outside pdf page area, set them to the appropriate edges of the area.
		/// The points are relative to the page rectangle origin.
		/// </summary>
		protected Point DetachTemplate(Point originalPoint)
		{
			// Same clamp, but for a point measured from the page's own top-left corner, so the
			// range is 0 to the width and 0 to the height.
			if (originalPoint.X < 0)
			{
				originalPoint.X = 0;
			}

			if (originalPoint.Y < 0)
			{
				originalPoint.Y = 0;
			}

			if (originalPoint.X > parentId.SplitTreeNode)
			{
				originalPoint.X = (double)parentId.SplitTreeNode;
			}

			if (originalPoint.Y > parentId.AttachContext)
			{
				originalPoint.Y = (double)parentId.AttachContext;
			}

			return originalPoint;
		}

		/// <summary>
		/// Returns a pdf page point that relates to the passed point.
		/// </summary>
		internal MivaFen.Graphics.PdfPoint RemoveAssistant(double x, double y)
		{
			// Scales by the ratio of PDF page size to on-screen page size, with no offset or axis
			// flip: a page 612 wide shown 1224 wide maps x 300 to 150.
			double X = parentId.UncheckComponent.Page.Width * x / (double)parentId.SplitTreeNode;
			double Y = parentId.UncheckComponent.Page.Height * y / (double)parentId.AttachContext;

			return new MivaFen.Graphics.PdfPoint(X, Y);
		}

		/// <summary>
		/// Returns a pdf page rectangle that relates to the passed rectangle.
		/// </summary>
		protected PdfVisualRectangle PublishAddin(Rect rect)
		{
			// Converts the two opposite corners and rebuilds the size from their difference, so at
			// a 0.5 scale the rectangle (100, 50, 200, 100) becomes (50, 25, 100, 50).
			var point1 = RemoveAssistant(rect.X, rect.Y);
			var point2 = RemoveAssistant(rect.X + rect.Width, rect.Y + rect.Height);

			return new PdfVisualRectangle(point1.X, point1.Y, point2.X - point1.X, point2.Y - point1.Y);
		}

		/// <summary>
		/// Add the created annotation into a page annotations set and into a pdf document.
		/// </summary>
		protected void DeployPage(PdfAnnotation annotation)
		{
			var nonInteractiveAnnotation = PdfVisualAnnotation.DisconnectBookmark(annotation);

			// The target page is set before the before-add event so handlers can inspect it;
			// DeletePlugin stays false while the add is pending.
			nonInteractiveAnnotation.DeletePlugin = false;
			nonInteractiveAnnotation.VisualPage = parentId.UncheckComponent;

			var args = new PdfVisualAnnotationAddEventArgs(nonInteractiveAnnotation);

			firstSyncObject.ChangePane(args);

			// A before-add handler can clear AllowAdd; the annotation is then dropped and never
			// gets EndUpdate or DeletePlugin set back to true.
			if (args.AllowAdd)
			{
				// GenerateXmlFile is true only for the duration of the Add call.
				nonInteractiveAnnotation.GenerateXmlFile = true;

				parentId.UncheckComponent.VisualAnnotations.Add(nonInteractiveAnnotation);

				nonInteractiveAnnotation.GenerateXmlFile = false;

				// The after-add event gets its own args object rather than reusing the one from
				// the veto check.
				args = new PdfVisualAnnotationAddEventArgs(nonInteractiveAnnotation);

				firstSyncObject.AttachConfig(args);

				nonInteractiveAnnotation.DeletePlugin = true;

				nonInteractiveAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// Return the interaction mode object which is passed as the parameter.
		/// </summary>
		internal static MenuContext SaveDrive(PdfUserInteractionMode mode, PdfDocumentView pdfView)
		{
			// Several modes share one class and differ only in constructor arguments: annotation
			// versus form-field editing, plain versus cloud square, the polyline, polygon or
			// cloud-polygon type, and the text markup type.
			MenuContext newMode = null;

			switch (mode)
			{
				case PdfUserInteractionMode.PanAndScan:
					newMode = new PluginSet(pdfView);
					break;

				case PdfUserInteractionMode.EditAnnotations:
					newMode = new SymbolOptions(pdfView, false);
					break;

				case PdfUserInteractionMode.AddTextAnnotation:
					newMode = new MemoryCollection(pdfView);
					break;

				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					newMode = new PluginOptions(pdfView);
					break;

				case PdfUserInteractionMode.AddCircleAnnotation:
					newMode = new RegistryCollection(pdfView);
					break;

				case PdfUserInteractionMode.AddSquareAnnotation:
					newMode = new LineCollection(pdfView, false, pdfView.DefaultSquareAnnotationAppearance);
					break;

				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					newMode = new LineCollection(pdfView, true, pdfView.DefaultCloudSquareAnnotationAppearance);
					break;

				case PdfUserInteractionMode.AddLinkAnnotation:
					newMode = new StoreSet(pdfView);
					break;

				case PdfUserInteractionMode.AddRubberStampAnnotation:
					newMode = new ToolboxSerializer(pdfView);
					break;

				case PdfUserInteractionMode.AddLineAnnotation:
					newMode = new CommandResolver(pdfView, null);
					break;

				case PdfUserInteractionMode.AddInkAnnotation:
					newMode = new BitmapService(pdfView);
					break;

				case PdfUserInteractionMode.AddPolylineAnnotation:
					newMode = new DockingPaneToken(pdfView, PdfAnnotationType.PdfPolylineAnnotation);
					break;

				case PdfUserInteractionMode.AddPolygonAnnotation:
					newMode = new DockingPaneToken(pdfView, PdfAnnotationType.PdfPolygonAnnotation);
					break;

				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					newMode = new DockingPaneToken(pdfView, PdfAnnotationType.PdfCloudPolygonAnnotation);
					break;

				case PdfUserInteractionMode.AddFreeTextAnnotation:
					newMode = new RegistrySite(pdfView);
					break;

				case PdfUserInteractionMode.EditFormFields:
					newMode = new SymbolOptions(pdfView, true);
					break;

				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:

					// Radio buttons preview as an ellipse and every other field type as a
					// rectangle; all share the default form field appearance.
					Shape shape = mode == PdfUserInteractionMode.AddRadioButtonField ? (Shape)new Ellipse() : new Rectangle();

					newMode = new ConnectionContext(pdfView, mode, pdfView.DefaultFormFieldAppearance, shape);
					break;

				case PdfUserInteractionMode.SelectContent:
					newMode = new NodeEditor(pdfView, pdfView.TextSelectionAppearance, PdfTextMarkupAnnotationType.None);
					break;

				case PdfUserInteractionMode.HighlightText:
					newMode = new BitmapType(pdfView, pdfView.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
					break;

				case PdfUserInteractionMode.FlatUnderlineText:
					newMode = new BitmapType(pdfView, pdfView.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
					break;

				case PdfUserInteractionMode.SquigglyUnderlineText:
					newMode = new BitmapType(pdfView, pdfView.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
					break;

				case PdfUserInteractionMode.StrikeoutText:
					newMode = new BitmapType(pdfView, pdfView.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.Strikeout);
					break;

				// None and any unlisted mode fall back to a plain MenuContext whose handlers do
				// nothing, so the result is never null.
				case PdfUserInteractionMode.None:
				default:
					newMode = new MenuContext(pdfView);
					break;
			}

			return newMode;
		}

		internal virtual void SaveXmlFile()
		{ }

		#endregion
	}
}
