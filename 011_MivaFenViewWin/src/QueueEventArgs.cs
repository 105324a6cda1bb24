/*
 * Base interaction mode for a PDF view: its mouse, key and paint hooks are virtual and do nothing,
 * or return true, until a subclass overrides them, while BatchBuildStream only records the zoom.
 * SplitDomain maps each PdfUserInteractionMode to the subclass that handles it, and unmatched
 * modes get this base class. Subclasses keep the page area they work on in change, clamp points
 * into it with DeleteConfig, and add finished annotations through GenerateNode. Dispose runs the
 * subclass's Join once, so a subclass can complete pending work on disposal.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class QueueEventArgs : IDisposable
	{
		
		protected PdfDocumentView process;
		protected VectorSet change;
		/// <summary>
		/// Starts as the view's zoom and follows every BatchBuildStream call, unless a subclass
		/// overrides that method without calling the base.
		/// </summary>
		protected int toolbarIndex;
		/// <summary>
		/// Set once Join has run, so repeated Dispose calls do not run it again.
		/// </summary>
		protected bool cancel;

		internal QueueEventArgs(PdfDocumentView process)
		{
			this.process = process;
			this.toolbarIndex = process.Zoom;
		}


		internal VectorSet SplitConfig
		{
			get { return change; }
		}
		internal virtual void LoadOutline(VectorSet color, Point point, MouseButtons buttons)
		{
		}
		internal virtual void ConnectMethod(VectorSet color, Point point, MouseButtons buttons)
		{
		}
		internal virtual void ExitTeltanex(VectorSet color, Point point, MouseButtons buttons)
		{
		}
		internal virtual void DisposeContext(VectorSet color, Point point, MouseButtons buttons)
		{
		}
		internal virtual void SplitMethod(VectorSet color, Point point, MouseButtons buttons)
		{
		}
		/// <summary>
		/// The default accepts; Drive also returns true while it has no helper.
		/// </summary>
		internal virtual bool DeleteProcess(Point point, MouseButtons buttons)
		{
			return true;
		}
		internal virtual bool ClearQueue(KeyEventArgs keys)
		{
			return true;
		}
		internal virtual void ToggleMenuItem(Graphics graphic)
		{
		}
		internal virtual void BatchBuildStream(int zoom)
		{
			this.toolbarIndex = zoom;
		}
		internal virtual void ConnectCondition(object item)
		{
		}

		/// <summary>
		/// Clamps x into Join to Join + ClearQueue and y into DisposeContext to DisposeContext +
		/// BatchBuildStream of change, which must be set first. With Join 100 and ClearQueue 50, x
		/// 30 becomes 100 and x 170 becomes 150.
		/// </summary>
		protected PointF DeleteConfig(PointF point)
		{
			if (point.X < this.change.Join)
			{
				point.X = (float)this.change.Join;
			}

			if (point.Y < this.change.DisposeContext)
			{
				point.Y = (float)this.change.DisposeContext;
			}

			if (point.X > this.change.Join + this.change.ClearQueue)
			{
				point.X = (float)(this.change.Join + this.change.ClearQueue);
			}

			if (point.Y > this.change.DisposeContext + this.change.BatchBuildStream)
			{
				point.Y = (float)(this.change.DisposeContext + this.change.BatchBuildStream);
			}

			return point;
		}

		protected Point DeleteConfig(Point point)
		{
			// Clamping runs in float, and the cast back truncates toward zero, so bounds with
			// fractions round down for positive coordinates.
			PointF pointf = (PointF)point;
			pointf = this.DeleteConfig(pointf);
			point.X = (int)pointf.X;
			point.Y = (int)pointf.Y;
			return point;
		}

		protected void GenerateNode(PdfAnnotation annotation)
		{
			// The visual annotation is built with ChangeImage off and is attached to change's page
			// before AttachWindow sees it. If the handler clears AllowAdd, the annotation is never
			// added to the page.
			PdfVisualAnnotation visual_annotation = PdfVisualAnnotation.DetachCondition(annotation);
			visual_annotation.ChangeImage = false;
			visual_annotation.VisualPage = this.change.UncheckTeltanex;
			PdfVisualAnnotationAddEventArgs add_e = new PdfVisualAnnotationAddEventArgs(visual_annotation);
			this.process.AttachWindow(add_e);
			if (add_e.AllowAdd == true)
			{
				this.change.UncheckTeltanex.VisualAnnotations.Add(visual_annotation);
				// A fresh event args object is raised after adding, so the earlier handler's
				// AllowAdd answer does not carry over into LoadAction.
				add_e = new PdfVisualAnnotationAddEventArgs(visual_annotation);
				this.process.LoadAction(add_e);

				// Updates are re-enabled only after the annotation is on the page and LoadAction
				// has run.
				visual_annotation.ChangeImage = true;
				visual_annotation.EndUpdate();
			}
        }
		/// <summary>
		/// Returns a new instance on each call. The seven form field modes share DeploymentFactory,
		/// and FormScope gets true for EditFormFields and false for EditAnnotations.
		/// </summary>
		internal static QueueEventArgs SplitDomain(PdfUserInteractionMode new_value, PdfDocumentView parent)
		{
			QueueEventArgs user_data = null;
			switch (new_value)
			{
				case PdfUserInteractionMode.PanAndScan:
					user_data = new NodeConverter(parent);
                    break;
				case PdfUserInteractionMode.EditAnnotations:
					user_data = new FormScope(parent,false);
					break;
				case PdfUserInteractionMode.AddTextAnnotation:
					user_data = new SolutionSettings(parent);
					break;
				case PdfUserInteractionMode.AddFileAttachmentAnnotation:
					user_data = new PageTable(parent);
					break;
				case PdfUserInteractionMode.AddCircleAnnotation:
					user_data = new NodeLoader(parent);
					break;
				case PdfUserInteractionMode.AddSquareAnnotation:
					user_data = new EditorLayout(parent,false);
					break;
				case PdfUserInteractionMode.AddCloudSquareAnnotation:
					user_data = new EditorLayout(parent,true);
					break;
				case PdfUserInteractionMode.AddLinkAnnotation:
					user_data = new ClientHelper(parent);
					break;
				case PdfUserInteractionMode.AddRubberStampAnnotation:
					user_data = new ClientList(parent);
					break;
				case PdfUserInteractionMode.AddLineAnnotation:
					user_data = new MenuItemSet(parent, null);
					break;
				case PdfUserInteractionMode.AddInkAnnotation:
					user_data = new EditorStream(parent);
					break;
				case PdfUserInteractionMode.AddPolylineAnnotation:
					user_data = new AddinHelper(parent, PdfAnnotationType.Polyline);
					break;
				case PdfUserInteractionMode.AddPolygonAnnotation:
					user_data = new AddinHelper(parent, PdfAnnotationType.Polygon);
					break;
				case PdfUserInteractionMode.AddCloudPolygonAnnotation:
					user_data = new AddinHelper(parent, PdfAnnotationType.CloudPolygon);
					break;
				case PdfUserInteractionMode.AddFreeTextAnnotation:
					user_data = new ToolbarSerializer(parent);
					break;
				case PdfUserInteractionMode.EditFormFields:
					user_data = new FormScope(parent,true);
					break;
				case PdfUserInteractionMode.AddTextBoxField:
				case PdfUserInteractionMode.AddCheckBoxField:
				case PdfUserInteractionMode.AddRadioButtonField:
				case PdfUserInteractionMode.AddComboBoxField:
				case PdfUserInteractionMode.AddListBoxField:
				case PdfUserInteractionMode.AddPushButtonField:
				case PdfUserInteractionMode.AddSignatureField:
					user_data = new DeploymentFactory(parent);
					break;
				case PdfUserInteractionMode.SelectContent:									
					// Selection passes -1 cast to the markup type rather than a named member of
					// that type.
					user_data = new Drive(parent,parent.TextSelectionAppearance, (PdfTextMarkupAnnotationType)(-1));					
					break;
				case PdfUserInteractionMode.HighlightText:									
					user_data = new XmlFileToken(parent, parent.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);					
					break;
				case PdfUserInteractionMode.FlatUnderlineText:									
					user_data = new XmlFileToken(parent,parent.DefaultUnderlineAnnotationAppearance,PdfTextMarkupAnnotationType.Underline);					
					break;
				case PdfUserInteractionMode.SquigglyUnderlineText:									
					user_data = new XmlFileToken(parent,parent.DefaultSquigglyAnnotationAppearance,PdfTextMarkupAnnotationType.Squiggly);					
					break;
				case PdfUserInteractionMode.StrikeoutText:									
					user_data = new XmlFileToken(parent,parent.DefaultStrikeoutAnnotationAppearance,PdfTextMarkupAnnotationType.StrikeOut);					
					break;
				// None and any unlisted value get the base class, whose hooks leave the view
				// unchanged.
				case PdfUserInteractionMode.None:
				default:
					user_data = new QueueEventArgs(parent);
					break;
			}
			return user_data;
		}

		/// <summary>
		/// Runs Join at most once per instance, however often Dispose is called.
		/// </summary>
		private void InsertAction(bool disposing)
		{
			if (this.cancel == false)
			{
				Join();
				this.cancel = true;
			}
		}
		protected virtual void Join()
		{			
		}
		

		#region IDisposable Members

		public void Dispose()
		{
			this.InsertAction(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
