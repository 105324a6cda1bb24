/*
 * Provides the base behaviour for one interaction mode of a PdfDocumentView, plus the ListControl
 * factory that picks the subclass for a PdfUserInteractionMode. The view forwards pointer, key,
 * paint, zoom and value calls to the virtual handlers; here they do nothing and report true, so
 * the None mode ignores input. Subclasses share the view, the cached zoom and the current page,
 * and use SortStream to keep points on that page and ExitOutline to hand a new annotation to the
 * view. Dispose runs the TestEditor cleanup hook at most once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MivaFen;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	#region class AssistantEditor

	internal class AssistantEditor : IDisposable
	{
		/// <summary>
		/// The owning view: it raises annotation events in ExitOutline and gives subclasses their
		/// controls and capture.
		/// </summary>
		protected PdfDocumentView messageSet;
		
		/// <summary>
		/// Zoom cached at construction and replaced by OpenStore; it stays 0 when the editor is
		/// built without a view.
		/// </summary>
		protected int cancelList;

		/// <summary>
		/// Page the editor works on; it supplies the clamping rectangle for SortStream and the
		/// visual page for ExitOutline, so both need it set first.
		/// </summary>
		protected DeviceDesigner versionHandle;

		/// <summary>
		/// Set once cleanup has run, so a second Dispose call does nothing.
		/// </summary>
		protected bool nextNames;

		internal AssistantEditor (PdfDocumentView documentView)
		{
			this.messageSet = documentView;
			if (documentView != null)
				this.cancelList = documentView.Zoom;
		}

		internal DeviceDesigner OrderStream 
		{ 
			get { return this.versionHandle; } 
		}
		
		internal virtual void UnregisterDomain(DeviceDesigner page, Point location, MouseButtons buttons)
		{ 
		}

		internal virtual void AllocateEmulator(DeviceDesigner page, Point location, MouseButtons buttons)
		{ 
		}
		
		internal virtual void GenerateDialog(DeviceDesigner page, Point location, MouseButtons buttons)
		{ 
		}

		internal virtual void PrintOptions(DeviceDesigner page, Point location, MouseButtons buttons)
		{ 
		}
		
		internal virtual void ExtractBookmark(DeviceDesigner page, Point location, MouseButtons buttons)
		{ 
		}

		internal virtual bool ExtractCommand(Point location, MouseButtons buttons)
		{ 
			return true; 
		}

		internal virtual bool ShowActivity(KeyEventArgs e)
		{
			return true;
		}
		
		internal virtual void RemoveNetwork(Graphics graphics)
		{
		}

		internal virtual void OpenStore(int zoom)
		{
			this.cancelList = zoom;
		}

		internal virtual void EnableDevice(Object value)
		{ 
		}
		
		/// <summary>
		/// Clamps a point into the page rectangle, with PrintOptions and ShowActivity as the left
		/// and top edges and OpenStore and ToggleOptions as the width and height. For example, with
		/// PrintOptions 10 and OpenStore 100, X 5 becomes 10 and X 150 becomes 110. The low edges
		/// are tested first, so the high edges win if the width is negative.
		/// </summary>
		protected PointF SortStream(PointF point)
		{
			if (point.X < this.versionHandle.PrintOptions)
				point.X = this.versionHandle.PrintOptions;
			if (point.Y < this.versionHandle.ShowActivity)
				point.Y = this.versionHandle.ShowActivity;
			if (point.X > this.versionHandle.PrintOptions + this.versionHandle.OpenStore)
				point.X = this.versionHandle.PrintOptions + this.versionHandle.OpenStore;
			if (point.Y > this.versionHandle.ShowActivity + this.versionHandle.ToggleOptions)
				point.Y = this.versionHandle.ShowActivity + this.versionHandle.ToggleOptions;
			return point;
		}

		/// <summary>
		/// Integer form: the point is widened to PointF, clamped, then cast back to int, which
		/// truncates any fraction.
		/// </summary>
		protected Point SortStream(Point point)
		{
			PointF pointF = point;
			pointF = this.SortStream(pointF);
			point.X = (int)pointF.X;
			point.Y = (int)pointF.Y;
			return point;
		}

		/// <summary>
		/// Wraps a model annotation in a visual one and offers it to the view. PrintToolbar stays
		/// false while it is set up, and the view sees the args through ListLine first. Only if
		/// AllowAdd is still true is it added to the page, announced through AllocateContext with
		/// fresh args, re-enabled, and ended with EndUpdate. If it is refused it is left off the
		/// page with PrintToolbar false.
		/// </summary>
		protected void ExitOutline(PdfAnnotation annotation)
		{
			MivaFen.View.Annotations.PdfVisualAnnotation visualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.RemoveAssistant(annotation);
			visualAnnotation.PrintToolbar = false;
			visualAnnotation.VisualPage = this.versionHandle.UpdatePane;
			PdfVisualAnnotationAddEventArgs addArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
			this.messageSet.ListLine(addArgs);
			if (addArgs.AllowAdd)
			{
				this.versionHandle.UpdatePane.VisualAnnotations.Add(visualAnnotation);
				addArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
				this.messageSet.AllocateContext(addArgs);
				visualAnnotation.PrintToolbar = true;
				visualAnnotation.EndUpdate();
			}
		}

		/// <summary>
		/// Maps a mode to its editor. The seven add-field modes share one class, the text-markup
		/// modes pass the view's matching appearance, and selection passes a markup type of -1,
		/// which none of the named markup modes use. None and unlisted modes get this no-op base
		/// class.
		/// </summary>
		internal static AssistantEditor ListControl(PdfUserInteractionMode mode, PdfDocumentView documentView)
		{
			AssistantEditor result = null;
			switch (mode)
			{
			case PdfUserInteractionMode.PanAndScan:
				result = new StoreLayout(documentView);
				break;
			case PdfUserInteractionMode.EditAnnotations:
				result = new ActivatorSettings(documentView, false);
				break;
			case PdfUserInteractionMode.AddTextAnnotation:
				result = new ProcessCollection(documentView);
				break;
			case PdfUserInteractionMode.AddFileAttachmentAnnotation:
				result = new GroupManager(documentView);
				break;
			case PdfUserInteractionMode.AddCircleAnnotation:
				result = new TextFileContext(documentView);
				break;
			case PdfUserInteractionMode.AddSquareAnnotation:
				result = new ComponentConverter(documentView, false);
				break;
			case PdfUserInteractionMode.AddCloudSquareAnnotation:
				result = new ComponentConverter(documentView, true);
				break;
			case PdfUserInteractionMode.AddLinkAnnotation:
				result = new ControlAttribute(documentView);
				break;
			case PdfUserInteractionMode.AddRubberStampAnnotation:
				result = new OutlineStream(documentView);
				break;
			case PdfUserInteractionMode.AddLineAnnotation:
				result = new ConditionToken(documentView, null);
				break;
			case PdfUserInteractionMode.AddInkAnnotation:
				result = new AspectToken(documentView);
				break;
			case PdfUserInteractionMode.AddPolylineAnnotation:
				result = new OutlineScope(documentView, PdfAnnotationType.Polyline);
				break;
			case PdfUserInteractionMode.AddPolygonAnnotation:
				result = new OutlineScope(documentView, PdfAnnotationType.Polygon);
				break;
			case PdfUserInteractionMode.AddCloudPolygonAnnotation:
				result = new OutlineScope(documentView, PdfAnnotationType.CloudPolygon);
				break;
			case PdfUserInteractionMode.AddFreeTextAnnotation:
				result = new VectorConverter(documentView);
				break;
			case PdfUserInteractionMode.EditFormFields:
				result = new ActivatorSettings(documentView, true);
				break;
			case PdfUserInteractionMode.AddTextBoxField:
			case PdfUserInteractionMode.AddCheckBoxField:
			case PdfUserInteractionMode.AddRadioButtonField:
			case PdfUserInteractionMode.AddComboBoxField:
			case PdfUserInteractionMode.AddListBoxField:
			case PdfUserInteractionMode.AddPushButtonField:
			case PdfUserInteractionMode.AddSignatureField:
				result = new DirectoryEditor(documentView);
				break;
			case PdfUserInteractionMode.SelectContent:
				result = new ActionConverter(documentView, documentView.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1));
				break;
			case PdfUserInteractionMode.HighlightText:
				result = new NetworkTree(documentView, documentView.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
				break;
			case PdfUserInteractionMode.FlatUnderlineText:
				result = new NetworkTree(documentView, documentView.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.FlatUnderline);
				break;
			case PdfUserInteractionMode.SquigglyUnderlineText:
				result = new NetworkTree(documentView, documentView.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.SquigglyUnderline);
				break;
			case PdfUserInteractionMode.StrikeoutText:
				result = new NetworkTree(documentView, documentView.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.Strikeout);
				break;
			case PdfUserInteractionMode.None:
			default:
				result = new AssistantEditor(documentView);
				break;
			}
			return result;
		}

		/// <summary>
		/// Runs TestEditor only the first time and then sets the flag, so overrides need not guard
		/// against repeat calls.
		/// </summary>
		private void ReleaseEditor(bool disposing)
		{
			if (!(this.nextNames))
			{
				this.TestEditor();
				this.nextNames = true;
			}
		}

		protected virtual void TestEditor()
		{ 
		}

		public void Dispose()
		{
			this.ReleaseEditor(true);
			GC.SuppressFinalize(this);
		}
	}

	#endregion
}
