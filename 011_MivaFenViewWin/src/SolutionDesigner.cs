/*
 * Base for the interaction tools of a PdfDocumentView, and the factory that builds the tool for
 * each PdfUserInteractionMode. Subclasses override the virtual hooks, which here do nothing or
 * return true, and share the view, the current page in valuesInstance, a copy of the zoom and a
 * disposed flag. The protected helpers clamp points to the current page and pass a new annotation
 * through the view's add calls before putting it on that page. Dispose runs the ClearServer hook
 * once, however often it is called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.View.Annotations;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class SolutionDesigner : IDisposable
    {
        /// <summary>
        /// Value outside the defined markup types, handed to the SelectContent tool in place of a
        /// markup type.
        /// </summary>
        private const PdfTextMarkupAnnotationType NoTextMarkup = (PdfTextMarkupAnnotationType)(-1);

        protected PdfDocumentView optionsEnabled;
        /// <summary>
        /// Current page, null until a subclass sets it; CloseDisk and FreeToolbox read it without a
        /// null check.
        /// </summary>
        protected ProcessTree valuesInstance;
        /// <summary>
        /// Zoom copied from the view at construction and replaced through FindSelection.
        /// </summary>
        protected int dataInitialized;
        /// <summary>
        /// Set once disposal has run; MemoryQueue reads it to skip its commit afterwards.
        /// </summary>
        protected bool reasonHandle;

        internal SolutionDesigner(PdfDocumentView valuesCount)
        {
            this.optionsEnabled = valuesCount;
            this.dataInitialized = valuesCount.Zoom;
        }
        internal ProcessTree AddActivity
        {
            get
            {
                return this.valuesInstance;
            }
        }
        internal virtual void CleanConnection(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal virtual void UnregisterActivity(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal virtual void ShowActivator(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal virtual void HideClient(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        internal virtual void ChangeResource(ProcessTree valuesCount, Point handlerCollection, MouseButtons userDataLength)
        {
        }
        /// <summary>
        /// Default true for any point and button; subclasses narrow it.
        /// </summary>
        internal virtual bool DeletePackage(Point valuesCount, MouseButtons handlerCollection)
        {
            return true;
        }
        internal virtual bool CloseNetwork(KeyEventArgs valuesCount)
        {
            return true;
        }
        internal virtual void ClearXmlFile(System.Drawing.Graphics valuesCount)
        {
        }
        internal virtual void FindSelection(int valuesCount)
        {
            this.dataInitialized = valuesCount;
        }
        internal virtual void FindPlugin(object valuesCount)
        {
        }
        /// <summary>
        /// Clamps the point to the page box: X to FindPlugin through FindPlugin+ClearServer and Y
        /// to ChangeResource through ChangeResource+HideClient. A page at (10,20) sized 100 by 200
        /// moves (5,250) to (10,220).
        /// </summary>
        protected PointF CloseDisk(PointF valuesCount)
        {
            if (valuesCount.X < (float)this.valuesInstance.FindPlugin)
            {
                valuesCount.X = (float)this.valuesInstance.FindPlugin;
            }
            if (valuesCount.Y < (float)this.valuesInstance.ChangeResource)
            {
                valuesCount.Y = (float)this.valuesInstance.ChangeResource;
            }
            if (valuesCount.X > (float)(this.valuesInstance.FindPlugin + this.valuesInstance.ClearServer))
            {
                valuesCount.X = (float)(this.valuesInstance.FindPlugin + this.valuesInstance.ClearServer);
            }
            if (valuesCount.Y > (float)(this.valuesInstance.ChangeResource + this.valuesInstance.HideClient))
            {
                valuesCount.Y = (float)(this.valuesInstance.ChangeResource + this.valuesInstance.HideClient);
            }
            return valuesCount;
        }
        /// <summary>
        /// Integer variant; because the bounds are integers, every clamped value converts back
        /// exactly.
        /// </summary>
        protected Point CloseDisk(Point valuesCount)
        {
            PointF point = (PointF)valuesCount;
            point = this.CloseDisk(point);
            valuesCount.X = (int)point.X;
            valuesCount.Y = (int)point.Y;
            return valuesCount;
        }
        /// <summary>
        /// Wraps the annotation in a visual annotation for the current page and passes it to the
        /// view's UnregisterTextFile with event args. Only if AllowAdd is still true afterwards is
        /// it added to the page, passed to ChangeTemplate and finished with EndUpdate; otherwise it
        /// is added nowhere.
        /// </summary>
        protected void FreeToolbox(PdfAnnotation valuesCount)
        {
            PdfVisualAnnotation pdfVisualAnnotation = MivaFen.View.Annotations.PdfVisualAnnotation.ShowPage(valuesCount);
            // ClearTemplate stays false while the annotation is offered and added, and becomes
            // true only after ChangeTemplate.
            pdfVisualAnnotation.ClearTemplate = false;
            pdfVisualAnnotation.VisualPage = this.valuesInstance.UncheckSolution;
            PdfVisualAnnotationAddEventArgs pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
            this.optionsEnabled.UnregisterTextFile(pdfVisualAnnotationAddEventArgs);
            if (pdfVisualAnnotationAddEventArgs.AllowAdd)
            {
                this.valuesInstance.UncheckSolution.VisualAnnotations.Add(pdfVisualAnnotation);
                pdfVisualAnnotationAddEventArgs = new PdfVisualAnnotationAddEventArgs(pdfVisualAnnotation);
                this.optionsEnabled.ChangeTemplate(pdfVisualAnnotationAddEventArgs);
                pdfVisualAnnotation.ClearTemplate = true;
                pdfVisualAnnotation.EndUpdate();
            }
        }
        /// <summary>
        /// Maps a mode to a new tool; None and any unlisted value get a plain SolutionDesigner
        /// whose hooks do nothing.
        /// </summary>
        internal static SolutionDesigner OrderTextFile(PdfUserInteractionMode valuesCount, PdfDocumentView handlerCollection)
        {
            SolutionDesigner solutionDesigner = null;
            switch (valuesCount)
            {
                case PdfUserInteractionMode.PanAndScan:
                    solutionDesigner = new MenuConverter(handlerCollection);
                    break;
                // Annotation editing and form field editing share TemplateManager, told apart by
                // the bool.
                case PdfUserInteractionMode.EditAnnotations:
                    solutionDesigner = new TemplateManager(handlerCollection, false);
                    break;
                case PdfUserInteractionMode.AddTextAnnotation:
                    solutionDesigner = new MethodConverter(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    solutionDesigner = new Connection(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddCircleAnnotation:
                    solutionDesigner = new DeploymentEventArgs(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddSquareAnnotation:
                    solutionDesigner = new MemoryConverter(handlerCollection, false);
                    break;
                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    solutionDesigner = new MemoryConverter(handlerCollection, true);
                    break;
                case PdfUserInteractionMode.AddLinkAnnotation:
                    solutionDesigner = new EmulatorManager(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    solutionDesigner = new DatabaseDesigner(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddLineAnnotation:
                    solutionDesigner = new EmulatorStream(handlerCollection, null);
                    break;
                case PdfUserInteractionMode.AddInkAnnotation:
                    solutionDesigner = new AddinType(handlerCollection);
                    break;
                case PdfUserInteractionMode.AddPolylineAnnotation:
                    solutionDesigner = new RegistryDictionary(handlerCollection, PdfAnnotationType.Polyline);
                    break;
                case PdfUserInteractionMode.AddPolygonAnnotation:
                    solutionDesigner = new RegistryDictionary(handlerCollection, PdfAnnotationType.Polygon);
                    break;
                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    solutionDesigner = new RegistryDictionary(handlerCollection, PdfAnnotationType.CloudPolygon);
                    break;
                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    solutionDesigner = new OptionsLoader(handlerCollection);
                    break;
                case PdfUserInteractionMode.EditFormFields:
                    solutionDesigner = new TemplateManager(handlerCollection, true);
                    break;
                // All seven field-adding modes share one MenuEditor tool.
                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    solutionDesigner = new MenuEditor(handlerCollection);
                    break;
                // Plain selection uses the selection appearance with NoTextMarkup, while the four
                // markup modes below pass their own appearance and markup type.
                case PdfUserInteractionMode.SelectContent:
                    solutionDesigner = new OptionsCollection(handlerCollection, handlerCollection.TextSelectionAppearance, NoTextMarkup);
                    break;
                case PdfUserInteractionMode.HighlightText:
                    solutionDesigner = new Memory(handlerCollection, handlerCollection.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;
                case PdfUserInteractionMode.FlatUnderlineText:
                    solutionDesigner = new Memory(handlerCollection, handlerCollection.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;
                case PdfUserInteractionMode.SquigglyUnderlineText:
                    solutionDesigner = new Memory(handlerCollection, handlerCollection.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;
                case PdfUserInteractionMode.StrikeoutText:
                    solutionDesigner = new Memory(handlerCollection, handlerCollection.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.Strikeout);
                    break;
                case PdfUserInteractionMode.None:
                default:
                    solutionDesigner = new SolutionDesigner(handlerCollection);
                    break;
            }
            return solutionDesigner;
        }
        /// <summary>
        /// Runs ClearServer only on the first call; reasonHandle blocks repeats.
        /// </summary>
        private void BatchBuildTextFile(bool valuesCount)
        {
            if (this.reasonHandle == false)
            {
                this.ClearServer();
                this.reasonHandle = true;
            }
        }
        /// <summary>
        /// Subclasses override this to release their resources on disposal; the base does nothing.
        /// </summary>
        protected virtual void ClearServer()
        {
        }
        public void Dispose()
        {
            this.BatchBuildTextFile(true);
            GC.SuppressFinalize(this);
        }
    }
}
