/*
 * Base handler for mouse, keyboard and paint events on the document view, plus a factory that
 * picks the handler for an interaction mode. Its virtual hooks do nothing or return true, so the
 * plain class acts as an inert handler and subclasses override only what they need; in the
 * subclasses shown, AddCondition starts a gesture, FormatDeployment follows the pointer and
 * HideStream ends it. Subclasses share the view (idCache), the page they work on (uriCount) and
 * the last recorded zoom (parentUri). Helpers clamp points into the current page and add a new
 * annotation to it with events raised before and after, and Dispose runs the SearchAssistant
 * cleanup hook at most once.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

namespace MivaFen.View.Win
{
  internal class FormInfo : IDisposable
  {
    #region Private Fields

    /// <summary>
    /// The view that owns this handler; events, controls and screen drawing go through it.
    /// </summary>
    protected PdfDocumentView idCache;
    /// <summary>
    /// Page the handler last worked on; it stays null until a subclass sets it, and FormatEditor
    /// and CloneBookmark dereference it.
    /// </summary>
    protected PartitionSerializer uriCount;
    /// <summary>
    /// Zoom recorded at construction and replaced by ReduceEmulator; subclasses read it as the
    /// previous zoom when rescaling stored coordinates.
    /// </summary>
    protected int parentUri;
    /// <summary>
    /// Set once cleanup has run; DisposeInternal checks it so SearchAssistant runs only once, and
    /// StubTable also reads it to refuse further work.
    /// </summary>
    protected bool rootMessage;
    #endregion Private Fields

    #region Constructor

    /// <summary>
    /// A null view is accepted here and leaves parentUri at 0.
    /// </summary>
    internal FormInfo(PdfDocumentView view)
    {
      this.idCache = view;
      if (view != null)
      {
        this.parentUri = view.Zoom;
      }
    }
    #endregion

    #region Internal Properties

    internal PartitionSerializer DeleteDialog
    {
      get
      {
        return this.uriCount;
      }
    }
    #endregion Internal Properties

    #region Internal Methods

    internal virtual void AddCondition(PartitionSerializer page, Point point, MouseButtons button)
    {

    }

    internal virtual void FormatDeployment(PartitionSerializer page, Point point, MouseButtons button)
    {

    }

    internal virtual void HideStream(PartitionSerializer page, Point point, MouseButtons button)
    {
    }

    internal virtual void ExitStream(PartitionSerializer page, Point point, MouseButtons button)
    {

    }

    internal virtual void ToggleMenu(PartitionSerializer page, Point point, MouseButtons button)
    {

    }

    /// <summary>
    /// The default answer is true; overrides decide per point and button.
    /// </summary>
    internal virtual bool SortSymbol(Point point, MouseButtons button)
    {
      return true;
    }

    internal virtual bool ConnectAspect(KeyEventArgs e)
    {
      return true;
    }

    internal virtual void QuoteDeployment(System.Drawing.Graphics graphics)
    {
    }

    /// <summary>
    /// Overrides call this base method so parentUri always holds the latest zoom.
    /// </summary>
    internal virtual void ReduceEmulator(int zoom)
    {
      this.parentUri = zoom;
    }

    internal virtual void RegisterCondition(object parameter)
    {

    }

    #endregion

    /// <summary>
    /// Clamps the point into the page rectangle from (ExitStream, ConnectAspect) to (ExitStream +
    /// ReduceEmulator, ConnectAspect + FreeNode). Example: ExitStream 100 and ReduceEmulator 500
    /// allow X from 100 to 600, so X 650 becomes 600 and X 40 becomes 100. uriCount must already be
    /// set.
    /// </summary>
    protected PointF FormatEditor(PointF point)
    {
      if (point.X < this.uriCount.ExitStream)
      {
        point.X = this.uriCount.ExitStream;
      }

      if (point.Y < this.uriCount.ConnectAspect)
      {
        point.Y = this.uriCount.ConnectAspect;
      }

      if (point.X > this.uriCount.ExitStream + this.uriCount.ReduceEmulator)
      {
        point.X = this.uriCount.ExitStream + this.uriCount.ReduceEmulator;
      }

      if (point.Y > this.uriCount.ConnectAspect + this.uriCount.FreeNode)
      {
        point.Y = this.uriCount.ConnectAspect + this.uriCount.FreeNode;
      }

      return point;
    }

    /// <summary>
    /// Integer form of the clamp; the float result is cast back, which truncates any fraction.
    /// </summary>
    protected Point FormatEditor(Point point)
    {
      PointF tmp_pointF = point;

      tmp_pointF = this.FormatEditor(tmp_pointF);

      point.X = (int)tmp_pointF.X;
      point.Y = (int)tmp_pointF.Y;

      return point;
    }

    /// <summary>
    /// Adds an annotation to the current page in two announced steps. AttachForm stays false while
    /// the visual annotation is set up, and its page is set to uriCount's FormatWindow before the
    /// view is asked about it.
    /// </summary>
    protected void CloneBookmark(Pdf.Annotations.PdfAnnotation annotation)
    {
      MivaFen.View.Annotations.PdfVisualAnnotation tmp_visualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.ResolveSelection(annotation);

      tmp_visualAnnotation.AttachForm = false;
      tmp_visualAnnotation.VisualPage = this.uriCount.FormatWindow;

      PdfVisualAnnotationAddEventArgs eventArgs = new PdfVisualAnnotationAddEventArgs(tmp_visualAnnotation);
      this.idCache.NavigateVector(eventArgs);
      // The add goes ahead only if AllowAdd is still true after NavigateVector; a refused
      // annotation is never added and stays detached.
      if (eventArgs.AllowAdd)
      {
        this.uriCount.FormatWindow.VisualAnnotations.Add(tmp_visualAnnotation);

        // ProcessSelection gets fresh event args for the completed add, after which the annotation
        // is reattached and EndUpdate is called.
        eventArgs = new PdfVisualAnnotationAddEventArgs(tmp_visualAnnotation);
        this.idCache.ProcessSelection(eventArgs);

        tmp_visualAnnotation.AttachForm = true;
        tmp_visualAnnotation.EndUpdate();
      }
    }

    /// <summary>
    /// Maps an interaction mode to a new handler. Several modes share a class and differ only by a
    /// constructor argument, such as the flag given to AddinTable and DatabaseSite or the
    /// annotation type given to ConditionSite.
    /// </summary>
    internal static FormInfo TestComponent(PdfUserInteractionMode mode, PdfDocumentView view)
    {
      FormInfo tmp_context = null;

      switch (mode)
      {

        case PdfUserInteractionMode.PanAndScan:
          tmp_context = new ConnectionTable(view);
          break;

        case PdfUserInteractionMode.EditAnnotations:
          tmp_context = new AddinTable(view, false);
          break;

        case PdfUserInteractionMode.AddTextAnnotation:
          tmp_context = new ToolbarManager(view);
          break;

        case PdfUserInteractionMode.AddFileAttachmentAnnotation:
          tmp_context = new AssemblyService(view);
          break;

        case PdfUserInteractionMode.AddCircleAnnotation:
          tmp_context = new ProcessStream(view);
          break;

        case PdfUserInteractionMode.AddSquareAnnotation:
          tmp_context = new DatabaseSite(view, false);
          break;

        case PdfUserInteractionMode.AddCloudSquareAnnotation:
          tmp_context = new DatabaseSite(view, true);
          break;

        case PdfUserInteractionMode.AddLinkAnnotation:
          tmp_context = new DockingPaneScope(view);
          break;

        case PdfUserInteractionMode.AddRubberStampAnnotation:
          tmp_context = new ActionScope(view);
          break;

        case PdfUserInteractionMode.AddLineAnnotation:
          tmp_context = new MethodService(view, null);
          break;

        case PdfUserInteractionMode.AddInkAnnotation:
          tmp_context = new ActionQueue(view);
          break;

        case PdfUserInteractionMode.AddPolylineAnnotation:
          tmp_context = new ConditionSite(view, Pdf.Annotations.PdfAnnotationType.Polyline);
          break;

        case PdfUserInteractionMode.AddPolygonAnnotation:
          tmp_context = new ConditionSite(view, Pdf.Annotations.PdfAnnotationType.Polygon);
          break;

        case PdfUserInteractionMode.AddCloudPolygonAnnotation:
          tmp_context = new ConditionSite(view, Pdf.Annotations.PdfAnnotationType.CloudPolygon);
          break;


        case PdfUserInteractionMode.AddFreeTextAnnotation:
          tmp_context = new ConnectionEditor(view);
          break;


        case PdfUserInteractionMode.EditFormFields:
          tmp_context = new AddinTable(view, true);
          break;

        // Every form field creation mode uses the same handler class.
        case PdfUserInteractionMode.AddTextBoxField:
        case PdfUserInteractionMode.AddCheckBoxField:
        case PdfUserInteractionMode.AddRadioButtonField:
        case PdfUserInteractionMode.AddComboBoxField:
        case PdfUserInteractionMode.AddListBoxField:
        case PdfUserInteractionMode.AddPushButtonField:
        case PdfUserInteractionMode.AddSignatureField:
          tmp_context = new ControlTree(view);
          break;


        // This case and the four markup cases read appearances from the view before constructing,
        // so view must not be null for them.
        case PdfUserInteractionMode.SelectContent:
          tmp_context = new NetworkEventArgs(view, view.TextSelectionAppearance, Pdf.Annotations.PdfTextMarkupAnnotationType.None_);
          break;

        case PdfUserInteractionMode.HighlightText:
          tmp_context = new MethodLoader(view, view.DefaultHighlightAnnotationAppearance, Pdf.Annotations.PdfTextMarkupAnnotationType.Highlight);
          break;

        case PdfUserInteractionMode.FlatUnderlineText:
          tmp_context = new MethodLoader(view, view.DefaultUnderlineAnnotationAppearance, Pdf.Annotations.PdfTextMarkupAnnotationType.Underline);
          break;

        case PdfUserInteractionMode.SquigglyUnderlineText:
          tmp_context = new MethodLoader(view, view.DefaultSquigglyAnnotationAppearance, Pdf.Annotations.PdfTextMarkupAnnotationType.Squiggly);
          break;

        case PdfUserInteractionMode.StrikeoutText:
          tmp_context = new MethodLoader(view, view.DefaultStrikeoutAnnotationAppearance, Pdf.Annotations.PdfTextMarkupAnnotationType.Strikeout);
          break;

        // None and any mode not listed get an inert FormInfo whose hooks do nothing.
        case PdfUserInteractionMode.None:
        default:
          tmp_context = new FormInfo(view);
          break;
      }

      return tmp_context;
    }
    /// <summary>
    /// Runs SearchAssistant once and marks the handler disposed, so repeated Dispose calls do
    /// nothing more.
    /// </summary>
    private void DisposeInternal(bool disposing)
    {
      if (!this.rootMessage)
      {
        this.SearchAssistant();
        this.rootMessage = true;
      }
    }

    /// <summary>
    /// Cleanup hook for subclasses, reached only through Dispose and at most once.
    /// </summary>
    protected virtual void SearchAssistant()
    {
    }

    #region IDisposable Members

    public void Dispose()
    {
      this.DisposeInternal(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }

}
