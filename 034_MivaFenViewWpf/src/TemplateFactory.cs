/*
 * Base for the document view's interaction modes. It holds the view and the current page info and
 * offers virtual handlers that do nothing until a subclass overrides them; BookmarkFactory and
 * XmlFileSerializer use LoadMemory, CheckTeltanex and ChangeProject as the press, move and release
 * of a drag. Helpers clamp view points to a page, convert view coordinates to page coordinates and
 * add an annotation, with notifications to the view before and after. BatchBuildConnection picks
 * the subclass for a PdfUserInteractionMode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class TemplateFactory
	{
		/// <summary>
		/// The document view this mode works on; its PagesView canvas is where subclasses draw.
		/// </summary>
		protected PdfDocumentView queryCount;
		/// <summary>
		/// Page info stored by subclasses at press time or through OrderImage; the clamping,
		/// conversion and annotation helpers read it and need it non-null.
		/// </summary>
		protected DialogSettings dataEnabled;
		/// <summary>
		/// Zoom taken from the view at construction; it stays 0 when the view is null and is
		/// replaced by UpdateQueue.
		/// </summary>
		protected int cancelHandle;

		internal DialogSettings OrderImage
		{
			get
			{
				return dataEnabled;
			}
			set
			{
				dataEnabled = value;
			}
		}

		internal Canvas FreeAddin
		{
			get
			{
				return queryCount.PagesView;
			}
		}

		internal TemplateFactory(PdfDocumentView view)
		{
			queryCount = view;
			if (view != null)
			{
				cancelHandle = view.Zoom;
			}
		}

		/// <summary>
		/// Key handling defaults to returning true unless a subclass overrides it.
		/// </summary>
		internal virtual bool SaveDisk(KeyEventArgs e)
		{
			return true;
		}

		internal virtual void LoadMemory(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
		}

		internal virtual void CheckTeltanex(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
		}

		internal virtual void ChangeProject(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
		}

		internal virtual void OrderPartition(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
		}

		internal virtual void ResolvePackage(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
		}

		internal virtual bool RegisterTreeNode(Point position, MouseButton button)
		{
			return true;
		}

		internal virtual void UpdateQueue(int zoom)
		{
			cancelHandle = zoom;
		}

		internal virtual void SelectEditor(object parameter)
		{
		}

		/// <summary>
		/// Clamps a point into the page rectangle that starts at (DeployImage, RegisterComponent)
		/// and has size InsertMenuItem by CloneDeployment. With DeployImage 100 and InsertMenuItem
		/// 500, X 650 becomes 600 and X 40 becomes 100.
		/// </summary>
		protected Point DeployControl(Point point)
		{
			if (point.X < dataEnabled.DeployImage)
			{
				point.X = dataEnabled.DeployImage;
			}
			if (point.Y < dataEnabled.RegisterComponent)
			{
				point.Y = dataEnabled.RegisterComponent;
			}
			if (point.X > dataEnabled.DeployImage + dataEnabled.InsertMenuItem)
			{
				point.X = dataEnabled.DeployImage + dataEnabled.InsertMenuItem;
			}
			if (point.Y > dataEnabled.RegisterComponent + dataEnabled.CloneDeployment)
			{
				point.Y = dataEnabled.RegisterComponent + dataEnabled.CloneDeployment;
			}
			return point;
		}

		/// <summary>
		/// Same clamp relative to the page's own origin, limiting X to 0..InsertMenuItem and Y to
		/// 0..CloneDeployment.
		/// </summary>
		protected Point SortCondition(Point point)
		{
			if (point.X < 0.0)
			{
				point.X = 0.0;
			}
			if (point.Y < 0.0)
			{
				point.Y = 0.0;
			}
			if (point.X > dataEnabled.InsertMenuItem)
			{
				point.X = dataEnabled.InsertMenuItem;
			}
			if (point.Y > dataEnabled.CloneDeployment)
			{
				point.Y = dataEnabled.CloneDeployment;
			}
			return point;
		}

		/// <summary>
		/// Scales a point from view size to page size; with page width 612 and InsertMenuItem 1224,
		/// viewX 100 gives 50. Only scaling is applied, with no offset or axis flip, so the input
		/// is taken as page-relative.
		/// </summary>
		internal PdfPoint HideComponent(double viewX, double viewY)
		{
			double x = dataEnabled.RegisterTreeNode.Page.Width * viewX / dataEnabled.InsertMenuItem;
			double y = dataEnabled.RegisterTreeNode.Page.Height * viewY / dataEnabled.CloneDeployment;
			return new PdfPoint(x, y);
		}

		/// <summary>
		/// Converts the top-left and bottom-right corners separately and rebuilds width and height
		/// from their difference.
		/// </summary>
		protected MivaFen.Graphics.PdfVisualRectangle ExtractAssembly(Rect rect)
		{
			PdfPoint pdfPoint = HideComponent(rect.X, rect.Y);
			PdfPoint pdfPoint2 = HideComponent(rect.X + rect.Width, rect.Y + rect.Height);
			return new MivaFen.Graphics.PdfVisualRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X - pdfPoint.X, pdfPoint2.Y - pdfPoint.Y);
		}

		/// <summary>
		/// Builds the visual annotation and offers it to the view through ListNode. Only if the
		/// args still allow adding does it go into the page's VisualAnnotations; InsertBitmap then
		/// receives fresh args for the added annotation.
		/// </summary>
		protected void ListQueue(PdfAnnotation annotation)
		{
			PdfVisualAnnotation pdfVisualAnnotation = PdfVisualAnnotation.FormatMenu(annotation);
			pdfVisualAnnotation.DetachDomain = false;
			pdfVisualAnnotation.VisualPage = dataEnabled.RegisterTreeNode;
			PdfVisualAnnotationAddEventArgs pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
			queryCount.ListNode(pdfVisualAnnotationAddEventArgs);
			if (pdfVisualAnnotationAddEventArgs.AllowAdd)
			{
				// IncreaseDomain is true only for the duration of the Add call.
				pdfVisualAnnotation.IncreaseDomain = true;
				dataEnabled.RegisterTreeNode.VisualAnnotations.Add(pdfVisualAnnotation);
				pdfVisualAnnotation.IncreaseDomain = false;
				pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
				queryCount.InsertBitmap(pdfVisualAnnotationAddEventArgs);
				// DetachDomain stays false until the add has been reported to the view.
				pdfVisualAnnotation.DetachDomain = true;
				pdfVisualAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// None and any unlisted mode fall back to a plain TemplateFactory whose handlers do
		/// nothing. Several modes share one class and differ only by the flag, appearance or
		/// annotation type passed in.
		/// </summary>
		internal static TemplateFactory BatchBuildConnection(PdfUserInteractionMode mode, PdfDocumentView view)
		{
			TemplateFactory result = null;
			switch (mode)
			{
			case PdfUserInteractionMode.None:
			default:
				result = new TemplateFactory(view);
				break;
			case PdfUserInteractionMode.PanAndScan:
				result = new XmlFileSerializer(view);
				break;
			case PdfUserInteractionMode.EditAnnotations:
				result = new ImageEventArgs(view, false);
				break;
			case PdfUserInteractionMode.AddTextAnnotation:
				result = new NodeTree(view);
				break;
			case PdfUserInteractionMode.AddFileAttachmentAnnotation:
				result = new ControlTable(view);
				break;
			case PdfUserInteractionMode.AddCircleAnnotation:
				result = new PathStack(view);
				break;
			case PdfUserInteractionMode.AddSquareAnnotation:
				result = new SymbolHelper(view, false, view.DefaultSquareAnnotationAppearance);
				break;
			case PdfUserInteractionMode.AddCloudSquareAnnotation:
				result = new SymbolHelper(view, true, view.DefaultCloudSquareAnnotationAppearance);
				break;
			case PdfUserInteractionMode.AddLinkAnnotation:
				result = new ToolboxDictionary(view);
				break;
			case PdfUserInteractionMode.AddRubberStampAnnotation:
				result = new ViewInfo(view);
				break;
			case PdfUserInteractionMode.AddLineAnnotation:
				result = new FormDictionary(view, null);
				break;
			case PdfUserInteractionMode.AddInkAnnotation:
				result = new AspectToken(view);
				break;
			case PdfUserInteractionMode.AddPolylineAnnotation:
				result = new MenuItemSet(view, PdfAnnotationType.Polyline);
				break;
			case PdfUserInteractionMode.AddPolygonAnnotation:
				result = new MenuItemSet(view, PdfAnnotationType.Polygon);
				break;
			case PdfUserInteractionMode.AddCloudPolygonAnnotation:
				result = new MenuItemSet(view, PdfAnnotationType.CloudPolygon);
				break;
			case PdfUserInteractionMode.AddFreeTextAnnotation:
				result = new OptionsStream(view);
				break;
			case PdfUserInteractionMode.EditFormFields:
				result = new ImageEventArgs(view, true);
				break;
			case PdfUserInteractionMode.AddTextBoxField:
			case PdfUserInteractionMode.AddCheckBoxField:
			case PdfUserInteractionMode.AddRadioButtonField:
			case PdfUserInteractionMode.AddComboBoxField:
			case PdfUserInteractionMode.AddListBoxField:
			case PdfUserInteractionMode.AddPushButtonField:
			case PdfUserInteractionMode.AddSignatureField:
			{
				// Radio button fields are drawn with an Ellipse and every other field mode with a
				// Rectangle.
				Shape shape = ((mode != PdfUserInteractionMode.AddRadioButtonField) ? ((Shape)new Rectangle()) : ((Shape)new Ellipse()));
				result = new DeviceScope(view, mode, view.DefaultFormFieldAppearance, shape);
				break;
			}
			case PdfUserInteractionMode.SelectContent:
				result = new TextFileEditor(view, view.TextSelectionAppearance, PdfTextMarkupAnnotationType.Unknown);
				break;
			case PdfUserInteractionMode.HighlightText:
				result = new QueueStack(view, view.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
				break;
			case PdfUserInteractionMode.FlatUnderlineText:
				result = new QueueStack(view, view.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
				break;
			case PdfUserInteractionMode.SquigglyUnderlineText:
				result = new QueueStack(view, view.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
				break;
			case PdfUserInteractionMode.StrikeoutText:
				result = new QueueStack(view, view.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
				break;
			}
			return result;
		}

		/// <summary>
		/// Does nothing here; BookmarkFactory overrides it to unhook and remove its shape.
		/// </summary>
		internal virtual void ShowMenu()
		{
		}
	}
}
