/*
 * Acts as the base for per-mode interaction handlers of a PdfDocumentView. The owner forwards page
 * mouse events, mouse-down, key-down, paint, zoom and page changes to it, and here every hook does
 * nothing. CreateInteractionState maps a PdfUserInteractionMode to the subclass that handles it.
 * Subclasses share ClampToPage, to keep points on the active page, and AddAnnotation, to place a
 * new annotation on that page. Dispose runs the virtual OnCleanup at most once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.View.Contents;
using MivaFen.View.Annotations;
using MivaFen.GenericTypes;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	using VisualAnnotationContainer = PdfVisualAnnotation;

	internal class ResourceLayout : IDisposable
	{
		#region Member Declarations

		/// <summary>
		/// Layout of the page being worked on. ClampToPage and AddAnnotation dereference it, so
		/// they need it set. Its ReplaceDomain and InsertStream form the page origin, and
		/// ChangeCommand and ReduceTreeNode the extents added to it.
		/// </summary>
		protected ConditionHelper activePageLayout;

		protected PdfDocumentView Owner = null;
		/// <summary>
		/// Starts at the owner's zoom and is later overwritten with the previous zoom passed to
		/// OnZoomChanged.
		/// </summary>
		protected int lastZoom = 0;
		protected bool disposed = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Reads owner.Zoom at once, so the owner must not be null.
		/// </summary>
		internal ResourceLayout(PdfDocumentView owner)
		{
			this.Owner = owner;
			this.lastZoom = owner.Zoom;
		}

		#endregion

		#region Properties

		internal ConditionHelper ActivePageLayout
		{
			get
			{
				return this.activePageLayout;
			}
		}


		#endregion

		/// <summary>
		/// Default page mouse hooks ignore input. Subclasses override only the events their mode
		/// needs.
		/// </summary>
		internal virtual void OnPageMouseDown(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
		{
		}

		internal virtual void OnPageMouseMove(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
		{
		}

		internal virtual void OnPageMouseUp(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
		{
		}

		internal virtual void OnPageMouseClick(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
		{
		}

		internal virtual void OnPageMouseDoubleClick(ConditionHelper shiftOffset, Point p, MouseButtons buttons)
		{
		}

		/// <summary>
		/// Default answer is true for both mouse-down and key-down. Subclasses may override it.
		/// </summary>
		internal virtual bool OnMouseDown(Point p, MouseButtons buttons)
		{
			return true;
		}

		internal virtual bool OnKeyDown(KeyEventArgs e)
		{
			return true;
		}

		internal virtual void OnPaint(System.Drawing.Graphics graphics)
		{
		}

		/// <summary>
		/// Keeps the zoom value that was in force before the change.
		/// </summary>
		internal virtual void OnZoomChanged(int oldZoom)
		{
			lastZoom = oldZoom; 
		}

		internal virtual void OnActiveVisualPageChanged(object activeVisualPage)
		{
		}

		/// <summary>
		/// Clamps each axis to the page box separately. With ReplaceDomain 10 and ChangeCommand
		/// 200, X is kept in 10 to 210, so 5 becomes 10 and 250 becomes 210. Y works the same way
		/// with InsertStream and ReduceTreeNode.
		/// </summary>
		protected PointF ClampToPage(PointF location)   
		{
			if (location.X < this.activePageLayout.ReplaceDomain)
			{
				location.X = this.activePageLayout.ReplaceDomain;
			}
			if (location.Y < this.activePageLayout.InsertStream)
			{
				location.Y = this.activePageLayout.InsertStream;
			}
			if (location.X > this.activePageLayout.ReplaceDomain + this.activePageLayout.ChangeCommand)
			{
				location.X = this.activePageLayout.ReplaceDomain + this.activePageLayout.ChangeCommand;
			}
			if (location.Y > this.activePageLayout.InsertStream + this.activePageLayout.ReduceTreeNode)
			{
				location.Y = this.activePageLayout.InsertStream + this.activePageLayout.ReduceTreeNode;
			}
			return location;
		}

		/// <summary>
		/// Clamps through the float overload and casts back to int, which truncates any fraction.
		/// </summary>
		protected Point ClampToPage(Point location)
		{
			PointF lf = (PointF)location;
			lf = this.ClampToPage(lf);
			location.X = (int)lf.X;
			location.Y = (int)lf.Y;
			return location;
		}

		/// <summary>
		/// Wraps the annotation in a visual annotation tied to the active page, with ProcessOutline
		/// off while it is set up. Owner.FreeImage is called first. Only when that leaves AllowAdd
		/// true is the annotation added to the page's list. Then Owner.TestConfig is called with
		/// fresh args, ProcessOutline is turned back on and EndUpdate runs. When AllowAdd is false,
		/// nothing is added.
		/// </summary>
		protected void AddAnnotation(PdfAnnotation annotation)
		{
			VisualAnnotationContainer va = VisualAnnotationContainer.DetachControl(annotation);
			va.ProcessOutline = false;
			va.VisualPage = this.activePageLayout.ExitTextFile;
			PdfVisualAnnotationAddEventArgs e = new PdfVisualAnnotationAddEventArgs(va);
			this.Owner.FreeImage(e);
			if (e.AllowAdd)
			{
				this.activePageLayout.ExitTextFile.VisualAnnotations.Add(va);
				e = new PdfVisualAnnotationAddEventArgs(va);
				this.Owner.TestConfig(e);
				va.ProcessOutline = true;
				va.EndUpdate();
			}
		}

		/// <summary>
		/// EditAnnotations and EditFormFields share one class, told apart by the boolean. Both
		/// square modes share a class, with the flag set for cloud squares. The polyline-style
		/// modes pass their PdfAnnotationType. All seven add-field modes use the same handler. The
		/// four markup modes each take their own default appearance. None, and any mode not listed,
		/// get this base class, which ignores input.
		/// </summary>
		internal static ResourceLayout CreateInteractionState(PdfUserInteractionMode userInteractionMode, PdfDocumentView ownerControl)
		{
			ResourceLayout interactionState = null;

			switch (userInteractionMode)
			{
				case PdfUserInteractionMode.PanAndScan:
					interactionState = new PaneEventArgs(ownerControl);
					break;
				case PdfUserInteractionMode.EditAnnotations:
					interactionState = new ActivityStack(ownerControl, false);
					break;
				case PdfUserInteractionMode.AddTextAnnotation:
					interactionState = new ConnectionScope(ownerControl);
					break;
				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					interactionState = new StubToken(ownerControl);
					break;
				case PdfUserInteractionMode.AddCircleAnnotation:
					interactionState = new TemplateStack(ownerControl);
					break;
				case PdfUserInteractionMode.AddSquareAnnotation:
					interactionState = new DialogInvoker(ownerControl, false);
					break;
				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					interactionState = new DialogInvoker(ownerControl, true);
					break;
				case PdfUserInteractionMode.AddLinkAnnotation:
					interactionState = new FormFactory(ownerControl);
					break;
				case PdfUserInteractionMode.AddRubberStampAnnotation:
					interactionState = new MenuManager(ownerControl);
					break;
				case PdfUserInteractionMode.AddLineAnnotation:
					interactionState = new FileOptions(ownerControl, null);
					break;
				case PdfUserInteractionMode.AddInkAnnotation:
					interactionState = new WindowOptions(ownerControl);
					break;
				case PdfUserInteractionMode.AddPolylineAnnotation:
					interactionState = new MenuResolver(ownerControl, PdfAnnotationType.Polyline);
					break;
				case PdfUserInteractionMode.AddPolygonAnnotation:
					interactionState = new MenuResolver(ownerControl, PdfAnnotationType.Polygon);
					break;
				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					interactionState = new MenuResolver(ownerControl, PdfAnnotationType.CloudPolygon);
					break;
				case PdfUserInteractionMode.AddFreeTextAnnotation:
					interactionState = new StoreService(ownerControl);
					break;				
				case PdfUserInteractionMode.EditFormFields:
					interactionState = new ActivityStack(ownerControl, true);
					break;
				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:
					interactionState = new MemoryType(ownerControl);
					break;
				case PdfUserInteractionMode.SelectContent:
					interactionState = new ServerProvider(ownerControl, ownerControl.TextSelectionAppearance, PdfTextMarkupAnnotationType.Unknown);
					break;
				case PdfUserInteractionMode.HighlightText:
					interactionState = new ImageSet(ownerControl, ownerControl.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
					break;
				case PdfUserInteractionMode.FlatUnderlineText:
					interactionState = new ImageSet(ownerControl, ownerControl.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
					break;
				case PdfUserInteractionMode.SquigglyUnderlineText:
					interactionState = new ImageSet(ownerControl, ownerControl.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
					break;
				case PdfUserInteractionMode.StrikeoutText:
					interactionState = new ImageSet(ownerControl, ownerControl.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.Strikeout);
					break;
				case PdfUserInteractionMode.None:
				default:
					interactionState = new ResourceLayout(ownerControl);
					break;
			}
			return interactionState;
		}

		/// <summary>
		/// The disposing flag is not read. The disposed check means the virtual cleanup runs only
		/// on the first call.
		/// </summary>
		private void OnCleanup(bool disposing)
		{
			if (!this.disposed)
			{
				this.OnCleanup();
				this.disposed = true;
			}
		}

		protected virtual void OnCleanup()
		{
		}

		#region IDisposable Members

		/// <summary>
		/// Runs the one-time cleanup. A subclass that overrides OnCleanup gets it called from here.
		/// </summary>
		public void Dispose()
		{
			this.OnCleanup(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
