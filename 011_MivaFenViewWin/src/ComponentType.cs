/*
 * Provides the base handler behind a document view's interaction modes, along with the factory
 * that picks a handler for each PdfUserInteractionMode. Each handler keeps the view, the page its
 * current gesture works on, and a zoom value. Subclasses override the virtual hooks, which receive
 * a page, a location and a mouse button. The base class supplies two shared services: clamping
 * points to the page, and a common path for adding a finished annotation. That path raises one
 * view event before the annotation is inserted into the page and another after. Dispose runs the
 * HidePartition cleanup hook at most once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	internal class ComponentType : IDisposable
	{
		/// <summary>
		/// The view this handler serves; ClosePartition raises its events, and subclasses draw on
		/// it, add controls to it and read its settings.
		/// </summary>
		protected PdfDocumentView handlerHeader;
		
		/// <summary>
		/// Page the current gesture works on; subclasses set it when a gesture starts, and both
		/// BuildPlugin and ClosePartition read it, so it must be set before either is called.
		/// </summary>
		protected ActivatorStream userDataCache;
		
		/// <summary>
		/// Zoom taken from the view at construction and replaced by UncheckSolution; it stays zero
		/// when the view is null.
		/// </summary>
		protected int lastNode;
		
		/// <summary>
		/// Set once HidePartition has run, so a second Dispose does nothing; ContextContext also
		/// reads it to skip writing an edit back after disposal.
		/// </summary>
		protected bool childVersion;

		internal ComponentType(PdfDocumentView view)
		{
			this.handlerHeader = view;

			if (view != null)
			{
				this.lastNode = view.Zoom;
			}
		}

		internal ActivatorStream ExtractStub
		{
			get
			{
				return this.userDataCache;
			}
		}

		/// <summary>
		/// Empty defaults, so a subclass overrides only the steps it needs; the subclasses use
		/// ListPartition to begin a gesture, AddAction to track it and HideCommand to finish it.
		/// </summary>
		internal virtual void ListPartition(ActivatorStream page, Point location, MouseButtons button) {}
		
		internal virtual void AddAction(ActivatorStream page, Point location, MouseButtons button) {}
		
		internal virtual void HideCommand(ActivatorStream page, Point location, MouseButtons button) {}
		
		internal virtual void HideStore(ActivatorStream page, Point location, MouseButtons button) {}
		
		internal virtual void DisconnectTemplate(ActivatorStream page, Point location, MouseButtons button) {}

		/// <summary>
		/// The default is true for every location and button; ConditionOptions and LineFactory
		/// answer false in some left-button cases.
		/// </summary>
		internal virtual bool TestNetwork(Point location, MouseButtons button)
		{
			return true;
		}

		internal virtual bool DeletePane(KeyEventArgs e)
		{
			return true;
		}

		/// <summary>
		/// Hook for drawing a handler's overlay into the given graphics; LineFactory draws its
		/// tracking rectangle here.
		/// </summary>
		internal virtual void RebuildImage(System.Drawing.Graphics graphics) {}

		internal virtual void UncheckSolution(int zoom)
		{
			this.lastNode = zoom;
		}

		internal virtual void ConnectClient(object value) {}

		/// <summary>
		/// Clamps the point into the current page's span: x to [HideStore, HideStore +
		/// UncheckSolution] and y to [DeletePane, DeletePane + OpenTextFile]. For example, with
		/// HideStore 10 and UncheckSolution 100, an x of 150 becomes 110 and an x of -5 becomes 10.
		/// </summary>
		protected PointF BuildPlugin(PointF point)
		{
			if (point.X < this.userDataCache.HideStore)
			{
				point.X = this.userDataCache.HideStore;
			}

			if (point.Y < this.userDataCache.DeletePane)
			{
				point.Y = this.userDataCache.DeletePane;
			}

			if (point.X > this.userDataCache.HideStore + this.userDataCache.UncheckSolution)
			{
				point.X = this.userDataCache.HideStore + this.userDataCache.UncheckSolution;
			}

			if (point.Y > this.userDataCache.DeletePane + this.userDataCache.OpenTextFile)
			{
				point.Y = this.userDataCache.DeletePane + this.userDataCache.OpenTextFile;
			}

			return point;
		}

		/// <summary>
		/// Widens the point to PointF and reuses the float clamp; casting back truncates any
		/// fraction toward zero, so 10.7 becomes 10.
		/// </summary>
		protected Point BuildPlugin(Point point)
		{
			PointF clamped = point;

			clamped = BuildPlugin(clamped);

			point.X = (int)clamped.X;

			point.Y = (int)clamped.Y;

			return point;
		}

		/// <summary>
		/// Wraps the model annotation in a visual annotation for the current page and offers it to
		/// the view. Only if the view leaves AllowAdd set is it added to the page's
		/// VisualAnnotations, followed by a second notification and EndUpdate; otherwise the
		/// wrapper is dropped and the page stays unchanged.
		/// </summary>
		protected void ClosePartition(PdfAnnotation annotation)
		{
			MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.ListFile(annotation);

			// ResolveConfig stays false while the annotation is being offered and inserted, and
			// becomes true only after it has been added.
			visualAnnotation.ResolveConfig = false;

			visualAnnotation.VisualPage = userDataCache.CloseDatabase;

			PdfVisualAnnotationAddEventArgs args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

			handlerHeader.ReplaceDirectory(args);

			if (args.AllowAdd)
			{
				userDataCache.CloseDatabase.VisualAnnotations.Add(visualAnnotation);

				// A fresh args object carries the after-insertion notification rather than reusing
				// the one the view may have changed.
				args = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

				handlerHeader.IncreaseSymbol(args);

				visualAnnotation.ResolveConfig = true;

				visualAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// Maps a mode to its handler. Related modes share one class, told apart by a constructor
		/// argument: square and cloud square use LineFactory, the three polygon kinds use
		/// CommandToken, and annotation versus form field editing use AddinFactory. All the
		/// add-field modes share AssemblyList.
		/// </summary>
		internal static ComponentType CopyStream(PdfUserInteractionMode mode, PdfDocumentView view)
		{
			ComponentType swipe = null;

			switch (mode)
			{
				case PdfUserInteractionMode.PanAndScan:
					swipe = new WindowAttribute(view);
					break;

				case PdfUserInteractionMode.EditAnnotations:
					swipe = new AddinFactory(view, false);
					break;

				case PdfUserInteractionMode.AddTextAnnotation:
					swipe = new ConditionOptions(view);
					break;

				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					swipe = new DriveLayout(view);
					break;

				case PdfUserInteractionMode.AddCircleAnnotation:
					swipe = new IconStream(view);
					break;

                case PdfUserInteractionMode.AddSquareAnnotation:
                    swipe = new LineFactory(view, false);
                    break;

				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					swipe = new LineFactory(view, true);
					break;

				case PdfUserInteractionMode.AddLinkAnnotation:
					swipe = new ImageScope(view);
					break;

				case PdfUserInteractionMode.AddRubberStampAnnotation:
					swipe = new ToolbarLoader(view);
					break;

				case PdfUserInteractionMode.AddLineAnnotation:
					swipe = new DomainProvider(view, null);
					break;

				case PdfUserInteractionMode.AddInkAnnotation:
					swipe = new TemplateManager(view);
					break;

				case PdfUserInteractionMode.AddPolylineAnnotation:
					swipe = new CommandToken(view, MivaFen.Annotations.PdfAnnotationType.Polyline);
					break;

				case PdfUserInteractionMode.AddPolygonAnnotation:
					swipe = new CommandToken(view, MivaFen.Annotations.PdfAnnotationType.Polygon);
					break;

				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					swipe = new CommandToken(view, MivaFen.Annotations.PdfAnnotationType.CloudPolygon);
					break;

				case PdfUserInteractionMode.AddFreeTextAnnotation:
					swipe = new ClientProvider(view);
					break;

				case PdfUserInteractionMode.EditFormFields:
					swipe = new AddinFactory(view, true);
					break;

				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
					swipe = new AssemblyList(view);
					break;

				case PdfUserInteractionMode.SelectContent:
					// -1 cast to the markup type is passed here in place of a named markup type.
					swipe = new IconContext(view, view.TextSelectionAppearance, (MivaFen.Annotations.PdfTextMarkupAnnotationType)(-1));
					break;

				case PdfUserInteractionMode.HighlightText:
					swipe = new ActivityOptions(view, view.DefaultHighlightAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Highlight);
					break;

				case PdfUserInteractionMode.FlatUnderlineText:
					swipe = new ActivityOptions(view, view.DefaultUnderlineAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Underline);
					break;

				case PdfUserInteractionMode.SquigglyUnderlineText:
					swipe = new ActivityOptions(view, view.DefaultSquigglyAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Squiggly);
					break;

				case PdfUserInteractionMode.StrikeoutText:
					swipe = new ActivityOptions(view, view.DefaultStrikeoutAnnotationAppearance, MivaFen.Annotations.PdfTextMarkupAnnotationType.Strikeout);
					break;

				// None and any unlisted mode get the plain base class, whose hooks do nothing.
				case PdfUserInteractionMode.None:
				default:
					swipe = new ComponentType(view);
					break;
			}

			return swipe;
		}

		/// <summary>
		/// The disposing flag is not consulted; cleanup runs only on the first call.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.childVersion)
			{
				this.HidePartition();
				this.childVersion = true;
			}
		}

		protected virtual void HidePartition() {}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);

		}
	}
}
