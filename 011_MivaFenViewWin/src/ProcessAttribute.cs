/*
 * Provides the base handler for mouse and keyboard input on a PdfDocumentView, plus the factory
 * that picks a handler for each interaction mode. Its input methods do nothing or return true, so
 * each mode overrides only what it needs. Derived handlers share the view, the page in
 * renderConfig and the zoom snapshot. The base also clamps points to that page and gives a common
 * path for adding a finished annotation to it. Dispose runs the ConnectAssembly hook once.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using MivaFen.Annotations;
	using MivaFen.Graphics;
	using MivaFen.View.Annotations;

	internal class ProcessAttribute : IDisposable
	{
		protected PdfDocumentView pdfDocumentView;

		/// <summary>
		/// Page the handler is working on; derived classes set it, and UnregisterConfig and
		/// CloneTextFile need it to be non-null.
		/// </summary>
		protected RegistryCollection renderConfig;

		/// <summary>
		/// Zoom captured at construction and replaced only through DeployForm.
		/// </summary>
		protected int zoom;

		/// <summary>
		/// Set once cleanup has run, so repeated Dispose calls do not run ConnectAssembly again.
		/// </summary>
		protected bool disposed;

		internal ProcessAttribute(PdfDocumentView pdfDocumentView)
		{
			this.pdfDocumentView = pdfDocumentView;
			this.zoom = pdfDocumentView.Zoom;
		}

		internal RegistryCollection GenerateActivator
		{
			get
			{
				return this.renderConfig;
			}
		}

		internal virtual void ChangeMenu(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal virtual void ClosePartition(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal virtual void ClearTemplate(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal virtual void ViewDockingPane(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal virtual void UpdateMenu(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
		}

		internal virtual bool RegisterResource(Point cursorLocation, MouseButtons buttons)
		{
			return true;
		}

		internal virtual bool DisposeAction(KeyEventArgs keyArgs)
		{
			return true;
		}

		internal virtual void CloneReference(Graphics graphics)
		{
		}

		internal virtual void DeployForm(int value)
		{
			this.zoom = value;
		}

		internal virtual void BuildAspect(object graphics)
		{
		}

		/// <summary>
		/// Clamps a point to the page rectangle, whose left and top are BuildAspect and UpdateMenu
		/// and whose width and height are ConnectAssembly and ViewDockingPane. A page at (10, 20)
		/// sized 100 × 200 turns (-5, 250) into (10, 220).
		/// </summary>
		protected PointF UnregisterConfig(PointF point)
		{
			if (point.X < this.renderConfig.BuildAspect)
			{
				point.X = this.renderConfig.BuildAspect;
			}

			if (point.Y < this.renderConfig.UpdateMenu)
			{
				point.Y = this.renderConfig.UpdateMenu;
			}

			if (point.X > this.renderConfig.BuildAspect + this.renderConfig.ConnectAssembly)
			{
				point.X = this.renderConfig.BuildAspect + this.renderConfig.ConnectAssembly;
			}

			if (point.Y > this.renderConfig.UpdateMenu + this.renderConfig.ViewDockingPane)
			{
				point.Y = this.renderConfig.UpdateMenu + this.renderConfig.ViewDockingPane;
			}

			return point;
		}

		/// <summary>
		/// Integer overload: converts the point to PointF, clamps it, then truncates the clamped
		/// coordinates back to integers.
		/// </summary>
		protected Point UnregisterConfig(Point point)
		{
			PointF pointF = point;

			pointF = this.UnregisterConfig(pointF);

			point.X = (int)pointF.X;
			point.Y = (int)pointF.Y;

			return point;
		}

		/// <summary>
		/// Wraps the annotation in a visual annotation for the page and offers it through
		/// ToggleMenuItem. Only if AllowAdd is still true afterwards is it added to the page's
		/// VisualAnnotations, reported through CloneEmulator with fresh arguments, and finished
		/// with EndUpdate.
		/// </summary>
		protected void CloneTextFile(PdfAnnotation annotation)
		{
			PdfVisualAnnotation visualAnnotation = PdfVisualAnnotation.UncheckTextFile(annotation);

			// OrderReference stays false unless the annotation is accepted and added.
			visualAnnotation.OrderReference = false;

			visualAnnotation.VisualPage = this.renderConfig.TestSolution;

			PdfVisualAnnotationAddEventArgs addArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

			this.pdfDocumentView.ToggleMenuItem(addArgs);

			if (addArgs.AllowAdd)
			{
				this.renderConfig.TestSolution.VisualAnnotations.Add(visualAnnotation);

				addArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

				this.pdfDocumentView.CloneEmulator(addArgs);

				visualAnnotation.OrderReference = true;
				visualAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// Creates a new handler for each call according to the mode; None and any unlisted mode
		/// get this no-op base class.
		/// </summary>
		internal static ProcessAttribute JoinDevice(PdfUserInteractionMode mode, PdfDocumentView view)
		{
			ProcessAttribute operation = null;

			switch (mode)
			{
				case PdfUserInteractionMode.PanAndScan:
					operation = new AspectSite(view);
					break;
				// Annotation editing and form-field editing share one handler type, told apart by
				// the boolean.
				case PdfUserInteractionMode.EditAnnotations:
					operation = new BookmarkCollection(view, false);
					break;
				case PdfUserInteractionMode.AddTextAnnotation:
					operation = new PaneTable(view);
					break;
				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					operation = new EmulatorLoader(view);
					break;
				case PdfUserInteractionMode.AddCircleAnnotation:
					operation = new OutlineTable(view);
					break;
				case PdfUserInteractionMode.AddSquareAnnotation:
					operation = new OptionsProvider(view, false);
					break;
				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					operation = new OptionsProvider(view, true);
					break;
				case PdfUserInteractionMode.AddLinkAnnotation:
					operation = new BookmarkManager(view);
					break;
				case PdfUserInteractionMode.AddRubberStampAnnotation:
					operation = new StreamAttribute(view);
					break;
				case PdfUserInteractionMode.AddLineAnnotation:
					operation = new DeviceTable(view, null);
					break;
				case PdfUserInteractionMode.AddInkAnnotation:
					operation = new AssemblyFactory(view);
					break;
				case PdfUserInteractionMode.AddPolylineAnnotation:
					operation = new MenuItemInfo(view, PdfAnnotationType.Polyline);
					break;
				case PdfUserInteractionMode.AddPolygonAnnotation:
					operation = new MenuItemInfo(view, PdfAnnotationType.Polygon);
					break;
				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					operation = new MenuItemInfo(view, PdfAnnotationType.CloudPolygon);
					break;
				case PdfUserInteractionMode.AddFreeTextAnnotation:
					operation = new VectorToken(view);
					break;
				case PdfUserInteractionMode.EditFormFields:
					operation = new BookmarkCollection(view, true);
					break;
				// All seven form-field kinds share one handler type.
				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:
					operation = new ProjectList(view);
					break;
				case PdfUserInteractionMode.SelectContent:
					operation = new GroupLayout(view, view.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1));
					break;
				case PdfUserInteractionMode.HighlightText:
					operation = new ConfigHelper(view, view.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
					break;
				case PdfUserInteractionMode.FlatUnderlineText:
					operation = new ConfigHelper(view, view.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
					break;
				case PdfUserInteractionMode.SquigglyUnderlineText:
					operation = new ConfigHelper(view, view.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
					break;
				case PdfUserInteractionMode.StrikeoutText:
					operation = new ConfigHelper(view, view.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
					break;
				case PdfUserInteractionMode.None:
				default:
					operation = new ProcessAttribute(view);
					break;
			}

			return operation;
		}

		/// <summary>
		/// Runs ConnectAssembly at most once, guarded by disposed.
		/// </summary>
		private void FormatPath(bool disposing)
		{
			if (!this.disposed)
			{
				this.ConnectAssembly();
				this.disposed = true;
			}
		}

		/// <summary>
		/// Cleanup hook for subclasses; it runs before disposed is set here, though an override may
		/// set the flag itself.
		/// </summary>
		protected virtual void ConnectAssembly()
		{
		}

		public void Dispose()
		{
			this.FormatPath(true);
			GC.SuppressFinalize(this);
		}
	}
}
