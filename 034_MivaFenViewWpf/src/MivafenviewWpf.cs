/*
 * Routes mouse, key, zoom and selection input on a WPF PDF pages view to a handler chosen by
 * interaction mode, and supplies the ICommand objects behind outline item and page actions.
 * InteractionAssistant's virtual hooks do nothing by default. Create picks a subclass for each
 * mode, and subclasses share the base's helpers for clamping points, converting view coordinates
 * to page units and adding annotations. Those helpers need PageContainer to be set first.
 * OutlineItemViewModel and PageViewModel each build one command per action when constructed, bound
 * to a single outline item or page, and every command's Execute forwards to that item, that page
 * or its owning view. All commands report CanExecute as true, and the shown code never raises
 * CanExecuteChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// type of action which user performs now
	internal class InteractionAssistant
	{

		#region Fields

		/// <summary>
		/// Source of PagesView, the starting zoom, the default appearances that Create reads, and
		/// the annotation add events. It may be null, but only the zoom read in the constructor
		/// guards against that.
		/// </summary>
		protected MivaFen.View.PdfDocumentView documentView;
		/// <summary>
		/// The page currently being worked on. The clamp helpers, ToPdfPoint, ToPdfRectangle and
		/// AddAnnotation all dereference it.
		/// </summary>
		protected MivaFen.View.Wpf.PageContainer pageContainer;
		/// <summary>
		/// Copied from the view at construction and afterwards changed only by OnZoomChanged. It
		/// stays 0 when the constructor gets a null view.
		/// </summary>
		protected int zoom;

		#endregion

		#region Constructors

        internal InteractionAssistant(MivaFen.View.PdfDocumentView view)
		{
			this.documentView = view;

			// A null view does not throw here. The null reference is still stored, and zoom keeps
			// its default of 0.
			if (view != null)
			{
				zoom = view.Zoom;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Must be assigned before any coordinate helper or AddAnnotation runs, since they read
		/// pageContainer directly.
		/// </summary>
		internal MivaFen.View.Wpf.PageContainer PageContainer
		{
			get
			{
				return pageContainer;
			}
			set
			{
				pageContainer = value;
			}
		}

		internal Canvas PagesView
		{
			get
			{
				// Reads through documentView on every access, so an assistant built with a null
				// view cannot use this property.
				return documentView.PagesView;
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// The base ignores the key and returns true. Subclasses override it to react to keys.
		/// </summary>
		internal virtual bool OnKeyDown(KeyEventArgs e)
		{
			return true;
		}

		/// <summary>
		/// The base mouse hooks are empty, so the plain assistant that Create returns for None and
		/// unknown modes ignores all mouse input.
		/// </summary>
		internal virtual void OnMouseDown(MivaFen.View.Wpf.PageContainer container, Point viewPoint, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void OnMouseMove(MivaFen.View.Wpf.PageContainer container, Point viewPoint, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void OnMouseUp(MivaFen.View.Wpf.PageContainer container, Point viewPoint, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void OnMouseDoubleClick(MivaFen.View.Wpf.PageContainer container, Point viewPoint, Point pagePoint, MouseButton button)
		{
		}

		internal virtual void OnMouseLeave(MivaFen.View.Wpf.PageContainer container, Point viewPoint, Point pagePoint, MouseButton button)
		{
		}

		/// <summary>
		/// The base accepts every point and every button.
		/// </summary>
		internal virtual bool CanHandleMouse(Point point, MouseButton button)
		{
			return true;
		}

		/// <summary>
		/// Overrides that do not call this base method leave the zoom field at its old value.
		/// </summary>
		internal virtual void OnZoomChanged(int newZoom)
		{
			zoom = newZoom;
		}

		/// <summary>
		/// No-op in the base. Subclasses override it to respond to selection changes.
		/// </summary>
		internal virtual void OnSelectedObjectChanged(object selectedObject)
		{
		}

		/// <summary>
		/// Clamps a point to the page container's bounds in view coordinates, offset by Left
		/// and Top. The lower bounds are applied before the upper ones, so a container
		/// with negative size ends up at the upper edge.
		/// </summary>
		protected Point ClampToPage(Point point)
		{
			// Example: with Left 10, Top 20, Width 100 and Height 50, the point (5, 90) becomes
			// (10, 70). Point is a struct, so only the returned copy is changed.
			if (point.X < pageContainer.Left)
			{
				point.X = pageContainer.Left;
			}

			if (point.Y < pageContainer.Top)
			{
				point.Y = pageContainer.Top;
			}

			if (point.X > pageContainer.Left + pageContainer.Width)
			{
				point.X = pageContainer.Left + pageContainer.Width;
			}

			if (point.Y > pageContainer.Top + pageContainer.Height)
			{
				point.Y = pageContainer.Top + pageContainer.Height;
			}

			return point;
		}

		/// <summary>
		/// Same clamp as ClampToPage, but against the container's own origin (0, 0) rather than
		/// Left and Top, for points already relative to the page. Example: with Width 100, the
		/// point (120, -3) becomes (100, 0).
		/// </summary>
		protected Point ClampToPageSize(Point point)
		{
			if (point.X < 0)
			{
				point.X = 0;
			}

			if (point.Y < 0)
			{
				point.Y = 0;
			}

			if (point.X > pageContainer.Width)
			{
				point.X = pageContainer.Width;
			}

			if (point.Y > pageContainer.Height)
			{
				point.Y = pageContainer.Height;
			}

			return point;
		}

		/// <summary>
		/// Scales by the ratio of page size to container size on each axis, with no origin shift
		/// and no Y flip. Example: page width 612 in a container 306 wide, so x = 100 gives 200.
		/// Left and Top are not subtracted, so inputs must already be relative to the container. A
		/// container width or height of 0 makes the double division return infinity or NaN.
		/// </summary>
		internal MivaFen.Graphics.PdfPoint ToPdfPoint(double x, double y)
		{
			double pdfX = pageContainer.VisualPage.Page.Width * x / pageContainer.Width;
			double pdfY = pageContainer.VisualPage.Page.Height * y / pageContainer.Height;

			return new MivaFen.Graphics.PdfPoint(pdfX, pdfY);
		}

		/// <summary>
		/// Converts the top-left and bottom-right corners separately and takes their difference.
		/// Example: at scale 2, the rect (100, 50, 60, 20) becomes (200, 100, 120, 40).
		/// </summary>
		protected MivaFen.Graphics.PdfVisualRectangle ToPdfRectangle(Rect rect)
		{
			MivaFen.Graphics.PdfPoint startPoint = ToPdfPoint(rect.X, rect.Y);
			MivaFen.Graphics.PdfPoint endPoint = ToPdfPoint(rect.X + rect.Width, rect.Y + rect.Height);

			return new MivaFen.Graphics.PdfVisualRectangle(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
		}

		/// <summary>
		/// Order matters here. The add handler runs before the annotation is attached to the page
		/// and can veto it through AllowAdd. Only after the Add does the second event fire, with a
		/// new args object. IsAddedByViewer is true only around the collection Add.
		/// </summary>
		protected void AddAnnotation(MivaFen.Annotations.PdfAnnotation annotation)
		{
			// Create picks the visual wrapper type that matches the annotation.
			MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.Create(annotation);

			visualAnnotation.IsInitialized = false;
			// Sets the page before the before-add event fires, so handlers can see which page the
			// annotation is headed for.
			visualAnnotation.VisualPage = pageContainer.VisualPage;

			PdfVisualAnnotationAddEventArgs e = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

			documentView.RaiseBeforeAnnotationAdd(e);

			// If the add is vetoed, the annotation is never added to the page. IsInitialized
			// stays false and EndUpdate is not called.
			if (!e.AllowAdd)
			{
				return;
			}

			visualAnnotation.IsAddedByViewer = true;

			// Adding to the page's VisualAnnotations collection is the step that actually places
			// the annotation on the page.
			pageContainer.VisualPage.VisualAnnotations.Add(visualAnnotation);

			visualAnnotation.IsAddedByViewer = false;

			e = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
			documentView.RaiseAfterAnnotationAdd(e);

			// Re-enabling IsInitialized and calling EndUpdate come last, after the annotation
			// is on the page and the added event has fired.
			visualAnnotation.IsInitialized = true;
			visualAnnotation.EndUpdate();
		}

        /// <summary>
        /// Maps each mode to a new assistant. None and any unlisted value fall back to the base
        /// class, which ignores input. Most modes read default appearances from the view, so those
        /// branches need a non-null view. Example: AddCloudSquareAnnotation gives a
        /// SquareAnnotationCreator with true and the cloud square appearance, while
        /// AddSquareAnnotation gives the same class with false and the plain appearance.
        /// </summary>
        internal static InteractionAssistant Create(PdfUserInteractionMode mode, MivaFen.View.PdfDocumentView view)
		{
			InteractionAssistant assistant = null;

			// set assistant depending on mode
			switch (mode)
			{
				case PdfUserInteractionMode.PanAndScan:
					{
                        assistant = new PanAndScanAssistant(view);
						break;
					}
				case PdfUserInteractionMode.EditAnnotations:
					{
						// The same edit assistant handles form fields further down. Its flag is
						// false here and true for EditFormFields.
						assistant = new AnnotationEditAssistant(view, false);
						break;
					}
				case PdfUserInteractionMode.AddTextAnnotation:
					{
                        assistant = new TextAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					{
						assistant = new FileAttachmentAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddCircleAnnotation:
					{
                        assistant = new CircleAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddSquareAnnotation:
					{
						assistant = new SquareAnnotationCreator(view, false, view.DefaultSquareAnnotationAppearance);
						break;
					}
				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					{
						assistant = new SquareAnnotationCreator(view, true, view.DefaultCloudSquareAnnotationAppearance);
						break;
					}
				case PdfUserInteractionMode.AddLinkAnnotation:
					{
                        assistant = new LinkAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddRubberStampAnnotation:
					{
						assistant = new RubberStampAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddLineAnnotation:
					{
                        assistant = new LineAnnotationCreator(view, null);
						break;
					}
				case PdfUserInteractionMode.AddInkAnnotation:
					{
						assistant = new InkAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.AddPolylineAnnotation:
					{
						// One creator class serves polyline, polygon and cloud polygon. Only the
						// annotation type argument differs.
						assistant = new PolylineAnnotationCreator(view, MivaFen.Annotations.PdfAnnotationType.Polyline);
						break;
					}
				case PdfUserInteractionMode.AddPolygonAnnotation:
					{
						assistant = new PolylineAnnotationCreator(view, MivaFen.Annotations.PdfAnnotationType.Polygon);
						break;
					}
				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					{
						assistant = new PolylineAnnotationCreator(view, MivaFen.Annotations.PdfAnnotationType.CloudPolygon);
						break;
					}
				case PdfUserInteractionMode.AddFreeTextAnnotation:
					{
						assistant = new FreeTextAnnotationCreator(view);
						break;
					}
				case PdfUserInteractionMode.EditFormFields:
					{
						assistant = new AnnotationEditAssistant(view, true);
						break;
					}
				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:
					{
						// Radio button fields get an Ellipse and every other field mode gets a
						// Rectangle. A new shape is created for each assistant. The cast to Shape
						// gives both branches of the conditional one common type.
						Shape formFieldShape = mode == PdfUserInteractionMode.AddRadioButtonField ? (Shape)new System.Windows.Shapes.Ellipse() : new System.Windows.Shapes.Rectangle();
						assistant = new FormFieldCreator(view, mode, view.DefaultFormFieldAppearance, formFieldShape);
						break;
					}
				case PdfUserInteractionMode.SelectContent:
					{
						// Plain content selection uses markup type -1, which sets it apart from the
						// highlight, underline, squiggly and strikeout modes below.
						assistant = new ContentSelectionAssistant(view, view.TextSelectionAppearance, (MivaFen.Annotations.PdfTextMarkupAnnotationType)(-1));
						break;
					}
				case PdfUserInteractionMode.HighlightText:
					{
						// Highlight, underline, squiggly and strikeout all use
						// TextSelectionAssistant. Each differs only in its default appearance and
						// markup type.
						assistant = new TextSelectionAssistant(view, view.DefaultHighlightAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight);
						break;
					}
				case PdfUserInteractionMode.FlatUnderlineText:
					{
						assistant = new TextSelectionAssistant(view, view.DefaultUnderlineAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Underline);
						break;
					}
				case PdfUserInteractionMode.SquigglyUnderlineText:
					{
						assistant = new TextSelectionAssistant(view, view.DefaultSquigglyAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Squiggly);
						break;
					}
				case PdfUserInteractionMode.StrikeoutText:
					{
						assistant = new TextSelectionAssistant(view, view.DefaultStrikeoutAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.StrikeOut);
						break;
					}
				case PdfUserInteractionMode.None:
				default:
					{
						assistant = new InteractionAssistant(view);
						break;
					}
			}

			return assistant;
		}

        /// <summary>
        /// No-op in the base. Subclasses override it to release state when their mode ends.
        /// </summary>
        internal virtual void Deactivate()
		{
		}

		#endregion

	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// Base view model which holds the owning pages view.
	/// </summary>
	internal class PagesViewModelBase
	{
		#region Fields

		/// <summary>
		/// The view handed in at construction. Subclasses pass it on to commands such as page
		/// deletion.
		/// </summary>
		protected MivaFen.View.Wpf.IPdfView pagesView;

		#endregion

		#region Constructors

        public PagesViewModelBase(MivaFen.View.Wpf.IPdfView pagesView)
		{
			this.pagesView = pagesView;
		}

		#endregion

		#region Properties

		internal MivaFen.View.Wpf.IPdfView PagesView
		{
			get
			{
				return pagesView;
			}
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// Implements view model commands.
	/// </summary>
	internal class OutlineItemViewModel
	{
		#region Fields

		private ICommand addClickCommand;
		private ICommand editTextClickCommand;
		private ICommand editColorClickCommand;
		private ICommand editVisualStyleClickCommand;
		private ICommand deleteClickCommand;

		#endregion

		#region Constructors

        /// <summary>
        /// Builds all five commands once for a single outline item. Add and Delete also receive the
        /// outline view, which performs the change, while the three edit commands act on the item
        /// alone. The public setters let callers replace a command later.
        /// </summary>
        public OutlineItemViewModel(MivaFen.View.PdfDocumentOutlineView documentOutline, MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
            OutlineItemAddClickCommand = new MivaFen.View.Wpf.AddOutlineItemCommand(documentOutline, visualOutlineItem);
            OutlineItemEditTextClickCommand = new MivaFen.View.Wpf.EditOutlineItemTextCommand(visualOutlineItem);
            OutlineItemEditColorClickCommand = new MivaFen.View.Wpf.EditOutlineItemColorCommand(visualOutlineItem);
            OutlineItemEditVisualStyleClickCommand = new MivaFen.View.Wpf.EditOutlineItemVisualStyleCommand(visualOutlineItem);
            OutlineItemDeleteClickCommand = new MivaFen.View.Wpf.DeleteOutlineItemCommand(documentOutline, visualOutlineItem);
		}

		#endregion

		#region Properties

		public ICommand OutlineItemAddClickCommand
		{
			get
			{
				return addClickCommand;
			}
			set
			{
				addClickCommand = value;
			}
		}

		public ICommand OutlineItemEditTextClickCommand
		{
			get
			{
				return editTextClickCommand;
			}
			set
			{
				editTextClickCommand = value;
			}
		}

		public ICommand OutlineItemEditColorClickCommand
		{
			get
			{
				return editColorClickCommand;
			}
			set
			{
				editColorClickCommand = value;
			}
		}

		public ICommand OutlineItemEditVisualStyleClickCommand
		{
			get
			{
				return editVisualStyleClickCommand;
			}
			set
			{
				editVisualStyleClickCommand = value;
			}
		}

		public ICommand OutlineItemDeleteClickCommand
		{
			get
			{
				return deleteClickCommand;
			}
			set
			{
				deleteClickCommand = value;
			}
		}
		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which adds outline item.
	/// </summary>
	internal class AddOutlineItemCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfDocumentOutlineView documentOutline;
		private MivaFen.View.PdfVisualOutlineItem visualOutlineItem;

		#endregion

		#region Constructors

        public AddOutlineItemCommand(MivaFen.View.PdfDocumentOutlineView documentOutline, MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
			this.documentOutline = documentOutline;
			this.visualOutlineItem = visualOutlineItem;
		}

		#endregion

		#region Events

        public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Always true, and CanExecuteChanged is never raised, so bound controls stay enabled.
		/// </summary>
		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Ignores the command parameter. Creates an item titled "NewBookmark" and passes the
			// bound item as the first argument to AddOutlineItem, along with the new item.
			MivaFen.View.PdfVisualOutlineItem item = new MivaFen.View.PdfVisualOutlineItem();
			item.Title = "NewBookmark";

			documentOutline.AddOutlineItem(visualOutlineItem, item);
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which edits outline item color.
	/// </summary>
	internal class EditOutlineItemColorCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfVisualOutlineItem visualOutlineItem;

		#endregion

		#region Constructors

        public EditOutlineItemColorCommand(MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
			this.visualOutlineItem = visualOutlineItem;
		}

		#endregion

		#region Events

		public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The parameter must be a string that WPF's ColorConverter can parse, such as a color
			// name or "#80FF0000". Only R, G and B are copied, so alpha is dropped; that example
			// gives PdfRgbColor(255, 0, 0).
			Color color = (Color)ColorConverter.ConvertFromString(parameter as string);

			visualOutlineItem.Color = new MivaFen.Graphics.PdfRgbColor(color.R, color.G, color.B);
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which deletes outline item.
	/// </summary>
	internal class DeleteOutlineItemCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfDocumentOutlineView documentOutline;
		private MivaFen.View.PdfVisualOutlineItem visualOutlineItem;

		#endregion

		#region Constructors

        public DeleteOutlineItemCommand(MivaFen.View.PdfDocumentOutlineView documentOutline, MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
			this.documentOutline = documentOutline;
			this.visualOutlineItem = visualOutlineItem;
		}

		#endregion

		#region Events

        public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Ignores the command parameter and removes the item bound at construction through the
			// outline view.
			documentOutline.DeleteOutlineItem(visualOutlineItem);
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which starts edit outline item text.
	/// </summary>
	internal class EditOutlineItemTextCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfVisualOutlineItem visualOutlineItem;

		#endregion

		#region Constructors

        public EditOutlineItemTextCommand(MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
			this.visualOutlineItem = visualOutlineItem;
		}

		#endregion

		#region Events

		public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Only sets IsEditing to true; the parameter is ignored.
			visualOutlineItem.IsEditing = true;
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which edits outline item visual style.
	/// </summary>
	internal class EditOutlineItemVisualStyleCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfVisualOutlineItem visualOutlineItem;

		#endregion

		#region Constructors

        public EditOutlineItemVisualStyleCommand(MivaFen.View.PdfVisualOutlineItem visualOutlineItem)
		{
			this.visualOutlineItem = visualOutlineItem;
		}

		#endregion

		#region Events

		public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
            String para = parameter as String;

			// Comparisons are exact and case-sensitive. "bold", null or any other value falls
			// through to Regular.
			if (para == "Italic")
			{
				visualOutlineItem.VisualStyle = PdfOutlineItemVisualStyle.Italic;
			}
			else if (para == "Bold")
			{
				visualOutlineItem.VisualStyle = PdfOutlineItemVisualStyle.Bold;
			}
			else if (para == "BoldItalic")
			{
				// Combines both flags into one value for "BoldItalic".
				visualOutlineItem.VisualStyle = PdfOutlineItemVisualStyle.Italic | PdfOutlineItemVisualStyle.Bold;
			}
			else
			{
				visualOutlineItem.VisualStyle = PdfOutlineItemVisualStyle.Regular;
			}
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// Implements view model commands.
	/// </summary>
	internal class PageViewModel : MivaFen.View.Wpf.PagesViewModelBase
	{
		#region Fields

		private ICommand rotateClockwiseClickCommand;
		private ICommand rotateCounterclockwiseClickCommand;
		private ICommand deleteClickCommand;

		#endregion

		#region Constructors

        /// <summary>
        /// Builds three commands bound to one page. The same pagesView goes to the base class and
        /// to the delete command.
        /// </summary>
        public PageViewModel(MivaFen.View.Wpf.IPdfView pagesView, MivaFen.View.PdfVisualPage visualPage)
            : base(pagesView)
		{
            PageRotate90CWClickCommand = new MivaFen.View.Wpf.RotatePageClockwiseCommand(visualPage);
            PageRotate90CCWClickCommand = new MivaFen.View.Wpf.RotatePageCounterclockwiseCommand(visualPage);
            PageDeleteClickCommand = new MivaFen.View.Wpf.DeletePageCommand(pagesView, visualPage);
		}

		#endregion

		#region Properties

		public ICommand PageRotate90CWClickCommand
		{
			get
			{
				return rotateClockwiseClickCommand;
			}
			set
			{
				rotateClockwiseClickCommand = value;
			}
		}

		public ICommand PageRotate90CCWClickCommand
		{
			get
			{
				return rotateCounterclockwiseClickCommand;
			}
			set
			{
				rotateCounterclockwiseClickCommand = value;
			}
		}

		public ICommand PageDeleteClickCommand
		{
			get
			{
				return deleteClickCommand;
			}
			set
			{
				deleteClickCommand = value;
			}
		}
		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which deletes page.
	/// </summary>
	internal class DeletePageCommand : ICommand
	{
		#region Fields

		private MivaFen.View.Wpf.IPdfView pagesView;
		private MivaFen.View.PdfVisualPage visualPage;

		#endregion

		#region Constructors

        public DeletePageCommand(MivaFen.View.Wpf.IPdfView pagesView, MivaFen.View.PdfVisualPage visualPage)
		{
			this.pagesView = pagesView;
			this.visualPage = visualPage;
		}

		#endregion

		#region Events

        public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Deletion goes through the owning view's DeletePageWithEvents rather than the page
			// itself; the parameter is ignored.
			pagesView.DeletePageWithEvents(visualPage);
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which rotates page counterclockwise.
	/// </summary>
	internal class RotatePageCounterclockwiseCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfVisualPage visualPage;

		#endregion

		#region Constructors

        public RotatePageCounterclockwiseCommand(MivaFen.View.PdfVisualPage visualPage)
		{
			this.visualPage = visualPage;
		}

		#endregion

		#region Events

        public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Steps back by 90 and wraps once. Examples: 0 becomes 270, and 270 becomes 180.
			// Values in 0 to 359 stay in that range.
			int rotation = visualPage.Rotation;

			rotation -= 90;

			if (rotation < 0)
			{
				rotation += 360;
			}

			visualPage.Rotation = rotation;
		}

		#endregion
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace MivaFen.View.Wpf
{
    /// <summary>
	/// ICommand implementation which rotates page clockwise.
	/// </summary>
	internal class RotatePageClockwiseCommand : ICommand
	{
		#region Fields

		private MivaFen.View.PdfVisualPage visualPage;

		#endregion

		#region Constructors

        public RotatePageClockwiseCommand(MivaFen.View.PdfVisualPage visualPage)
		{
			this.visualPage = visualPage;
		}

		#endregion

		#region Events

        public event EventHandler CanExecuteChanged;

		#endregion

		#region Methods

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Steps forward by 90 and wraps once. Examples: 270 becomes 0, and 90 becomes 180.
			// Values in 0 to 359 stay in that range.
			int rotation = visualPage.Rotation;

			rotation += 90;

			if (rotation >= 360)
			{
				rotation -= 360;
			}

			visualPage.Rotation = rotation;
		}

		#endregion
	}
}
#pragma warning restore 1591
