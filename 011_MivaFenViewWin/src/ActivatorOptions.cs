/*
 * Base input handler for a PdfDocumentView, plus a factory that picks a handler for each
 * PdfUserInteractionMode. The view passes pointer events, key presses, paint calls and zoom
 * changes to the virtual hooks, which do nothing here, so None and any unlisted mode get a handler
 * that ignores input. Subclasses keep the OutlineSet under interaction in childUri and use the
 * shared clamp and annotation-add helpers. Dispose runs the subclass cleanup hook once.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Graphics;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.FormFields;
    using MivaFen.View.Annotations;

    internal class ActivatorOptions : IDisposable
    {
        /// <summary>
        /// The owning view; the helpers raise its events and subclasses call back into it.
        /// </summary>
        protected PdfDocumentView lastOptions;
        /// <summary>
        /// OutlineSet under interaction, null until a subclass sets it. JoinVector and ReplaceFile
        /// give its left and top, and ExitOutline and ClearMemory its width and height.
        /// BuildBookmark and RebuildBitmap read it, so they need it set first.
        /// </summary>
        protected OutlineSet childUri;
        /// <summary>
        /// Zoom this handler's stored coordinates belong to, seeded from the view and replaced by
        /// ClearMemory.
        /// </summary>
        protected int activeSyncObject;
        /// <summary>
        /// Set once the cleanup hook has run, so repeated Dispose calls do not run it again.
        /// </summary>
        protected bool pathMap;

        internal ActivatorOptions(PdfDocumentView dataSet)
        {
            this.lastOptions = dataSet;
            this.activeSyncObject = dataSet.Zoom;
        }

        internal OutlineSet ClearActivity
        {
            get
            {
                return this.childUri;
            }
        }

        /// <summary>
        /// Pointer hooks called with the OutlineSet under the pointer, the position and the
        /// buttons, and ignored here. The subclasses shown use ReplaceBuilder to start a drag,
        /// AllocateTreeNode to extend it, DisconnectPane to end it and ReplaceFile for a click.
        /// </summary>
        internal virtual void ReplaceBuilder(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
        }

        internal virtual void AllocateTreeNode(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
        }

        internal virtual void DisconnectPane(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
        }

        internal virtual void ReplaceFile(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
        }

        internal virtual void QuoteEditor(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
        }

        /// <summary>
        /// Returns true by default; the selection handler forwards this query to its inner handler.
        /// </summary>
        internal virtual bool ReduceTextFile(Point dataSet, MouseButtons keywordsList)
        {
            return true;
        }

        internal virtual bool ExitOutline(KeyEventArgs dataSet)
        {
            return true;
        }

        /// <summary>
        /// Paint hook that lets a subclass draw its overlay on the given Graphics.
        /// </summary>
        internal virtual void DisposeNode(Graphics dataSet)
        {
        }

        /// <summary>
        /// Overwrites the stored zoom, so a subclass that rescales coordinates must read
        /// activeSyncObject before calling this.
        /// </summary>
        internal virtual void ClearMemory(int dataSet)
        {
            this.activeSyncObject = dataSet;
        }

        internal virtual void JoinMemory(object dataSet)
        {
        }

        /// <summary>
        /// Clamps a point into childUri's rectangle, left and top bounds first, then right and
        /// bottom. Example: JoinVector 10 and ExitOutline 100 give an X range of 10 to 110, so X 5
        /// becomes 10 and X 150 becomes 110.
        /// </summary>
        protected PointF BuildBookmark(PointF dataSet)
        {
            if (dataSet.X < this.childUri.JoinVector)
            {
                dataSet.X = this.childUri.JoinVector;
            }

            if (dataSet.Y < this.childUri.ReplaceFile)
            {
                dataSet.Y = this.childUri.ReplaceFile;
            }

            if (dataSet.X > (this.childUri.JoinVector + this.childUri.ExitOutline))
            {
                dataSet.X = this.childUri.JoinVector + this.childUri.ExitOutline;
            }

            if (dataSet.Y > (this.childUri.ReplaceFile + this.childUri.ClearMemory))
            {
                dataSet.Y = this.childUri.ReplaceFile + this.childUri.ClearMemory;
            }

            return dataSet;
        }

        /// <summary>
        /// Integer overload: widens to PointF, clamps, then casts back, truncating any fractional
        /// bound.
        /// </summary>
        protected Point BuildBookmark(Point dataSet)
        {
            PointF tmpPoint = (PointF)dataSet;
            tmpPoint = this.BuildBookmark(tmpPoint);
            dataSet.X = (int)tmpPoint.X;
            dataSet.Y = (int)tmpPoint.Y;
            return dataSet;
        }

        /// <summary>
        /// Adds an annotation to childUri's page. The wrapper is tied to RegisterImage and LoadDisk
        /// is raised on the view. Only if AllowAdd is then true is it added, reported through
        /// DisposeAction with new args, flagged with SplitContext true and finished with EndUpdate.
        /// Otherwise nothing is added and SplitContext stays false.
        /// </summary>
        protected void RebuildBitmap(PdfAnnotation dataSet)
        {
            PdfVisualAnnotation visualAnnotation = PdfVisualAnnotation.EditComponent(dataSet);
            visualAnnotation.SplitContext = false;
            visualAnnotation.VisualPage = this.childUri.RegisterImage;
            PdfVisualAnnotationAddEventArgs eventArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);

            this.lastOptions.LoadDisk(eventArgs);

            if (eventArgs.AllowAdd)
            {
                this.childUri.RegisterImage.VisualAnnotations.Add(visualAnnotation);
                eventArgs = new PdfVisualAnnotationAddEventArgs(visualAnnotation);
                this.lastOptions.DisposeAction(eventArgs);
                visualAnnotation.SplitContext = true;
                visualAnnotation.EndUpdate();
            }
        }

        /// <summary>
        /// Maps each mode to a handler instance bound to the view. Modes sharing a class differ
        /// only by constructor arguments: DeviceService gets the polyline, polygon or cloud-polygon
        /// type, FormResolver a cloud flag, and ControlQueue the view's default appearance and
        /// markup type. All seven form-field modes share DomainEditor.
        /// </summary>
        internal static ActivatorOptions SortAssistant(PdfUserInteractionMode dataSet, PdfDocumentView keywordsList)
        {
            ActivatorOptions tmpViewAssistant = null;

            switch (dataSet)
            {
                case PdfUserInteractionMode.PanAndScan:
                    tmpViewAssistant = new LineTree(keywordsList);
                    break;
                case PdfUserInteractionMode.EditAnnotations:
                    tmpViewAssistant = new MenuItemEditor(keywordsList, false);
                    break;
                case PdfUserInteractionMode.AddTextAnnotation:
                    tmpViewAssistant = new IconConverter(keywordsList);
                    break;
                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    tmpViewAssistant = new TreeNodeEventArgs(keywordsList);
                    break;
                case PdfUserInteractionMode.AddCircleAnnotation:
                    tmpViewAssistant = new BookmarkProvider(keywordsList);
                    break;
                case PdfUserInteractionMode.AddSquareAnnotation:
                    tmpViewAssistant = new FormResolver(keywordsList, false);
                    break;
                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    tmpViewAssistant = new FormResolver(keywordsList, true);
                    break;
                case PdfUserInteractionMode.AddLinkAnnotation:
                    tmpViewAssistant = new ActivatorTree(keywordsList);
                    break;
                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    tmpViewAssistant = new TextFileService(keywordsList);
                    break;
                case PdfUserInteractionMode.AddLineAnnotation:
                    tmpViewAssistant = new ToolbarLoader(keywordsList, null);
                    break;
                case PdfUserInteractionMode.AddInkAnnotation:
                    tmpViewAssistant = new DockingPaneSet(keywordsList);
                    break;
                case PdfUserInteractionMode.AddPolylineAnnotation:
                    tmpViewAssistant = new DeviceService(keywordsList, PdfAnnotationType.Polyline);
                    break;
                case PdfUserInteractionMode.AddPolygonAnnotation:
                    tmpViewAssistant = new DeviceService(keywordsList, PdfAnnotationType.Polygon);
                    break;
                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    tmpViewAssistant = new DeviceService(keywordsList, PdfAnnotationType.CloudPolygon);
                    break;
                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    tmpViewAssistant = new LineInfo(keywordsList);
                    break;
                case PdfUserInteractionMode.EditFormFields:
                    tmpViewAssistant = new MenuItemEditor(keywordsList, true);
                    break;
                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    tmpViewAssistant = new DomainEditor(keywordsList);
                    break;
                case PdfUserInteractionMode.SelectContent:
                    tmpViewAssistant = new TeltanexService(keywordsList, keywordsList.TextSelectionAppearance, PdfTextMarkupAnnotationType.Unknown);
                    break;
                case PdfUserInteractionMode.HighlightText:
                    tmpViewAssistant = new ControlQueue(keywordsList, keywordsList.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;
                case PdfUserInteractionMode.FlatUnderlineText:
                    tmpViewAssistant = new ControlQueue(keywordsList, keywordsList.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;
                case PdfUserInteractionMode.SquigglyUnderlineText:
                    tmpViewAssistant = new ControlQueue(keywordsList, keywordsList.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;
                case PdfUserInteractionMode.StrikeoutText:
                    tmpViewAssistant = new ControlQueue(keywordsList, keywordsList.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
                    break;
                // None and any unlisted value fall back to this base class, whose hooks ignore
                // input.
                case PdfUserInteractionMode.None:
                default:
                    tmpViewAssistant = new ActivatorOptions(keywordsList);
                    break;
            }

            return tmpViewAssistant;
        }

        /// <summary>
        /// Runs the JoinVector cleanup hook at most once; the pathMap guard makes Dispose safe to
        /// repeat.
        /// </summary>
        private void LoadSelection(bool dataSet)
        {
            if (!this.pathMap)
            {
                this.JoinVector();
                this.pathMap = true;
            }
        }

        /// <summary>
        /// Cleanup hook for subclasses, run only on the first Dispose.
        /// </summary>
        protected virtual void JoinVector()
        {
        }

        public void Dispose()
        {
            this.LoadSelection(true);
            GC.SuppressFinalize(this);
        }
    }
}
