/*
 * Base class for the view's interaction modes. It holds the view, the current page and the last
 * zoom, and provides virtual handlers that subclasses override; by default they do nothing or
 * return true. It also offers helpers that clamp points to a page and add an annotation.
 * IncreaseLine maps each PdfUserInteractionMode to its handler class and falls back to a plain
 * FunctionTable. Dispose calls the CopyForm hook at most once, guarded by sessionCount, which
 * subclasses also read to learn that disposal has begun.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win;

internal class FunctionTable : IDisposable
{
	protected PdfDocumentView syncObjectInstance;

	/// <summary>
	/// The page the current gesture works on. Subclasses set it and RemoveActivator exposes it.
	/// CopyActivity and AllocateNode both dereference it, so it must be set before either is
	/// called.
	/// </summary>
	protected PathTable pathPosition;

	/// <summary>
	/// The zoom captured at construction when a view is given, then replaced by each EditDirectory
	/// call.
	/// </summary>
	protected int previousData;

	/// <summary>
	/// Set once Dispose has run CopyForm.
	/// </summary>
	protected bool sessionCount;

	internal PathTable RemoveActivator => pathPosition;

	internal FunctionTable(PdfDocumentView view)
	{
		syncObjectInstance = view;
		if (view != null)
		{
			previousData = view.Zoom;
		}
	}

	internal virtual void Delete(PathTable page, Point point, MouseButtons buttons)
	{
	}

	internal virtual void RemoveSymbol(PathTable page, Point point, MouseButtons buttons)
	{
	}

	internal virtual void UnregisterClient(PathTable page, Point point, MouseButtons buttons)
	{
	}

	internal virtual void ToggleResource(PathTable page, Point point, MouseButtons buttons)
	{
	}

	internal virtual void OpenView(PathTable page, Point point, MouseButtons buttons)
	{
	}

	/// <summary>
	/// By default every point and button returns true, and ViewAssistant likewise returns true for
	/// every key.
	/// </summary>
	internal virtual bool CloneOutline(Point point, MouseButtons buttons)
	{
		return true;
	}

	internal virtual bool ViewAssistant(KeyEventArgs e)
	{
		return true;
	}

	internal virtual void ReplaceDockingPane(System.Drawing.Graphics graphics)
	{
	}

	internal virtual void EditDirectory(int zoom)
	{
		previousData = zoom;
	}

	internal virtual void HideAspect(object state)
	{
	}

	/// <summary>
	/// Clamps a point into the page rectangle. OpenView and CopyForm give its left and top, and
	/// ToggleResource and ViewAssistant give its width and height. For a page at (40, 100) sized
	/// 600x800, the point (20, 950) becomes (40, 900).
	/// </summary>
	protected PointF CopyActivity(PointF point)
	{
		if (point.X < (float)pathPosition.OpenView)
		{
			point.X = pathPosition.OpenView;
		}
		if (point.Y < (float)pathPosition.CopyForm)
		{
			point.Y = pathPosition.CopyForm;
		}
		if (point.X > (float)(pathPosition.OpenView + pathPosition.ToggleResource))
		{
			point.X = pathPosition.OpenView + pathPosition.ToggleResource;
		}
		if (point.Y > (float)(pathPosition.CopyForm + pathPosition.ViewAssistant))
		{
			point.Y = pathPosition.CopyForm + pathPosition.ViewAssistant;
		}
		return point;
	}

	protected Point CopyActivity(Point point)
	{
		// The integer overload converts the point to float, clamps it, and truncates back. Because
		// the page bounds are integers, the clamped result loses nothing.
		PointF clamped = point;
		clamped = CopyActivity(clamped);
		point.X = (int)clamped.X;
		point.Y = (int)clamped.Y;
		return point;
	}

	/// <summary>
	/// Wraps the annotation in a visual annotation for the current page and raises the add event
	/// through IncreaseSolution. Only if AllowAdd is still true afterwards is it appended to the
	/// page's collection, followed by a second event with fresh args through CloneReference, then
	/// HideBuilder set to true and EndUpdate. If the add is refused, nothing is added.
	/// </summary>
	protected void AllocateNode(PdfAnnotation annotation)
	{
		PdfVisualAnnotation pdfVisualAnnotation = PdfVisualAnnotation.ExtractOptions(annotation);
		pdfVisualAnnotation.HideBuilder = false;
		pdfVisualAnnotation.VisualPage = pathPosition.SaveClient;
		PdfVisualAnnotationAddEventArgs pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
		syncObjectInstance.IncreaseSolution(pdfVisualAnnotationAddEventArgs);
		if (pdfVisualAnnotationAddEventArgs.AllowAdd)
		{
			pathPosition.SaveClient.VisualAnnotations.Add(pdfVisualAnnotation);
			pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
			syncObjectInstance.CloneReference(pdfVisualAnnotationAddEventArgs);
			pdfVisualAnnotation.HideBuilder = true;
			pdfVisualAnnotation.EndUpdate();
		}
	}

	/// <summary>
	/// All seven form-field modes share TreeNodeLoader, and the square and polygon variants differ
	/// only by constructor arguments. An unlisted mode gets a base FunctionTable, whose handlers do
	/// nothing.
	/// </summary>
	internal static FunctionTable IncreaseLine(PdfUserInteractionMode mode, PdfDocumentView view)
	{
		return mode switch
		{
			PdfUserInteractionMode.PanAndScan => new ConnectionQueue(view), 
			PdfUserInteractionMode.EditAnnotations => new LineService(view, addFormField: false), 
			PdfUserInteractionMode.AddTextAnnotation => new ContextList(view), 
			PdfUserInteractionMode.AddFileAttachmentAnnotation => new DeviceProvider(view), 
			PdfUserInteractionMode.AddCircleAnnotation => new EditorEventArgs(view), 
			PdfUserInteractionMode.AddSquareAnnotation => new ConfigList(view, false), 
			PdfUserInteractionMode.AddCloudSquareAnnotation => new ConfigList(view, true), 
			PdfUserInteractionMode.AddLinkAnnotation => new FileContext(view), 
			PdfUserInteractionMode.AddRubberStampAnnotation => new FormAttribute(view), 
			PdfUserInteractionMode.AddLineAnnotation => new TemplateStream(view, null), 
			PdfUserInteractionMode.AddInkAnnotation => new OutlineLoader(view), 
			PdfUserInteractionMode.AddPolylineAnnotation => new OutlineCollection(view, PdfAnnotationType.Polyline), 
			PdfUserInteractionMode.AddPolygonAnnotation => new OutlineCollection(view, PdfAnnotationType.Polygon), 
			PdfUserInteractionMode.AddCloudPolygonAnnotation => new OutlineCollection(view, PdfAnnotationType.CloudPolygon), 
			PdfUserInteractionMode.AddFreeTextAnnotation => new StubSettings(view), 
			PdfUserInteractionMode.EditFormFields => new LineService(view, addFormField: true), 
			PdfUserInteractionMode.AddTextBoxField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddCheckBoxField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddRadioButtonField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddComboBoxField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddListBoxField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddPushButtonField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.AddSignatureField => new TreeNodeLoader(view), 
			PdfUserInteractionMode.SelectContent => new DirectoryLoader(view, view.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1)), 
			PdfUserInteractionMode.HighlightText => new WindowSet(view, view.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight), 
			PdfUserInteractionMode.FlatUnderlineText => new WindowSet(view, view.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline), 
			PdfUserInteractionMode.SquigglyUnderlineText => new WindowSet(view, view.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly), 
			PdfUserInteractionMode.StrikeoutText => new WindowSet(view, view.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.Strikeout), 
			_ => new FunctionTable(view), 
		};
	}

	/// <summary>
	/// The disposing flag is not used. The sessionCount check makes repeated Dispose calls run
	/// CopyForm only once.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (!sessionCount)
		{
			CopyForm();
			sessionCount = true;
		}
	}

	/// <summary>
	/// Hook for subclasses to release what they placed on the view. The base version does nothing.
	/// </summary>
	protected virtual void CopyForm()
	{
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}
