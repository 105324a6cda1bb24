/*
 * Handles pointer and keyboard input for each user interaction mode of a PdfDocumentView.
 * FormatBookmark maps a PdfUserInteractionMode to a LineQueue subclass, and events then come in
 * through the virtual hooks. In the base class these hooks do nothing or return true. ControlSet
 * treats ReplaceWindow, RebuildToolbox and CleanMenuItem as a start, move and end sequence that
 * pans the view by pointer deltas. EmulatorType has no behaviour of its own: on a left press over
 * a target it picks an inner handler (VectorInvoker or ProcessStack) and forwards all later events
 * to it. Dispose runs the DisconnectAddin cleanup hook at most once per instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Acts directly as the handler for PdfUserInteractionMode.None and for any mode FormatBookmark
    /// does not list, so all its hooks are no-ops and its bool hooks return true.
    /// </summary>
    internal class LineQueue : IDisposable
    {
        /// <summary>
        /// View the handler acts on: it raises annotation events, pans, and hosts child controls
        /// for subclasses.
        /// </summary>
        protected PdfDocumentView namesHeader;
        /// <summary>
        /// Current target area. DeleteDatabase and BatchBuildIcon read its members without a null
        /// check, so it must be assigned first, as EmulatorType.ReplaceWindow does.
        /// </summary>
        protected ToolboxAttribute firstValues;
        /// <summary>
        /// Zoom copied from the view at construction and replaced by RegisterPage; stays 0 when the
        /// view passed in is null.
        /// </summary>
        protected int lastOutput;
        /// <summary>
        /// Becomes true once teardown has run, so a repeated Dispose does not run DisconnectAddin
        /// again; VectorService also reads it to stop committing edits.
        /// </summary>
        protected Boolean previousContainer;
        internal LineQueue(PdfDocumentView previousMessage)
        {
            namesHeader = previousMessage;
            if (previousMessage != null) lastOutput = previousMessage.Zoom;
        }
        /// <summary>
        /// Exposes the current target; null until a subclass assigns it.
        /// </summary>
        internal ToolboxAttribute NavigateActivator
        {
            get { return firstValues; }
        }
        internal virtual void ReplaceWindow(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
        }
        internal virtual void RebuildToolbox(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
        }
        internal virtual void CleanMenuItem(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
        }
        internal virtual void SearchNetwork(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
        }
        internal virtual void CloneActivity(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
        }
        /// <summary>
        /// Default answer is true for every point and button; EmulatorType also returns true while
        /// it has no inner handler.
        /// </summary>
        internal virtual Boolean ConnectImage(Point previousMessage, MouseButtons wrapperInitialized)
        {
            return true;
        }
        internal virtual Boolean HideXmlFile(KeyEventArgs previousMessage)
        {
            return true;
        }
        internal virtual void UnregisterSelection(Graphics previousMessage)
        {
        }
        internal virtual void RegisterPage(Int32 previousMessage)
        {
            lastOutput = previousMessage;
        }

        internal virtual void RemoveServer(Object previousMessage)
        {
        }
        /// <summary>
        /// Clamps a point into the target's rectangle: X into [DisconnectAddin, DisconnectAddin +
        /// HideXmlFile] and Y into [SearchNetwork, SearchNetwork + RegisterPage]. With
        /// DisconnectAddin 10 and HideXmlFile 100, X 5 becomes 10, X 150 becomes 110 and X 40 is
        /// kept. Lower bounds are applied first, so with a negative extent the upper bound wins.
        /// </summary>
        protected PointF DeleteDatabase(PointF previousMessage)
        {

            if (previousMessage.X < firstValues.DisconnectAddin) previousMessage.X = firstValues.DisconnectAddin;
            if (previousMessage.Y < firstValues.SearchNetwork) previousMessage.Y = firstValues.SearchNetwork;
            if (previousMessage.X > firstValues.DisconnectAddin + firstValues.HideXmlFile) previousMessage.X = firstValues.DisconnectAddin + firstValues.HideXmlFile;
            if (previousMessage.Y > firstValues.SearchNetwork + firstValues.RegisterPage) previousMessage.Y = firstValues.SearchNetwork + firstValues.RegisterPage;
            return previousMessage;
        }

        /// <summary>
        /// Integer overload: widens to PointF, clamps through the float version, then casts back,
        /// which truncates any fractional bound toward zero.
        /// </summary>
        protected Point DeleteDatabase(Point previousMessage)
        {
            PointF basicPlan = previousMessage;
            basicPlan = DeleteDatabase(basicPlan);
            previousMessage.X = (int)basicPlan.X;
            previousMessage.Y = (int)basicPlan.Y;
            return previousMessage;
        }

        /// <summary>
        /// Wraps an annotation for display on the target's page and offers it to the view.
        /// JoinDialog receives a first args object. Only if its AllowAdd is still true is the
        /// annotation added to the page's VisualAnnotations. It is then reported through SaveSymbol
        /// with a separate args object, set to CloseMemory true, and EndUpdate is called. When
        /// AllowAdd is false nothing is added and CloseMemory stays false.
        /// </summary>
        protected void BatchBuildIcon(PdfAnnotation previousMessage)
        {
            PdfVisualAnnotation addElement = PdfVisualAnnotation.EditDialog(previousMessage);
            addElement.CloseMemory = false;
            addElement.VisualPage = firstValues.DisposePane;
            PdfVisualAnnotationAddEventArgs readQuotas = new PdfVisualAnnotationAddEventArgs(addElement);
            namesHeader.JoinDialog(readQuotas);
            if (readQuotas.AllowAdd)
            {
                firstValues.DisposePane.VisualAnnotations.Add(addElement);
                readQuotas = new PdfVisualAnnotationAddEventArgs(addElement);
                namesHeader.SaveSymbol(readQuotas);
                addElement.CloseMemory = true;
                addElement.EndUpdate();
            }
        }
        /// <summary>
        /// Factory from interaction mode to handler. The cloud variants reuse a shape handler with
        /// a flag or type: ReferenceEditor with true, DockingPaneInfo with CloudPolygon.
        /// EditAnnotations and EditFormFields share CommandLoader, differing only in the bool. All
        /// seven field-adding modes share ConfigLoader. SelectContent gets EmulatorType with the
        /// text selection appearance and markup type None. The four text markup modes get
        /// VectorInvoker with their own default appearance.
        /// </summary>
        internal static LineQueue FormatBookmark(PdfUserInteractionMode previousMessage, PdfDocumentView wrapperInitialized)
        {
            LineQueue mentionShort = null;
            switch (previousMessage)
            {

                case PdfUserInteractionMode.PanAndScan:
                    mentionShort = new ControlSet(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.EditAnnotations:
                    mentionShort = new CommandLoader(wrapperInitialized, false);
                    break;
                case PdfUserInteractionMode.AddTextAnnotation:
                    mentionShort = new StreamSet(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddFileAttachmentAnnotation:
                    mentionShort = new LineSite(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddCircleAnnotation:
                    mentionShort = new ReferenceList(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddSquareAnnotation:
                    mentionShort = new ReferenceEditor(wrapperInitialized, false);
                    break;
                case PdfUserInteractionMode.AddCloudSquareAnnotation:
                    mentionShort = new ReferenceEditor(wrapperInitialized, true);
                    break;
                case PdfUserInteractionMode.AddLinkAnnotation:
                    mentionShort = new GroupCollection(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddRubberStampAnnotation:
                    mentionShort = new DialogList(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddLineAnnotation:
                    mentionShort = new BookmarkStream(wrapperInitialized, null);
                    break;
                case PdfUserInteractionMode.AddInkAnnotation:
                    mentionShort = new Toolbox(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.AddPolylineAnnotation:
                    mentionShort = new DockingPaneInfo(wrapperInitialized, PdfAnnotationType.Polyline);
                    break;
                case PdfUserInteractionMode.AddPolygonAnnotation:
                    mentionShort = new DockingPaneInfo(wrapperInitialized, PdfAnnotationType.Polygon);
                    break;
                case PdfUserInteractionMode.AddCloudPolygonAnnotation:
                    mentionShort = new DockingPaneInfo(wrapperInitialized, PdfAnnotationType.CloudPolygon);
                    break;
                case PdfUserInteractionMode.AddFreeTextAnnotation:
                    mentionShort = new ControlFactory(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.EditFormFields:
                    mentionShort = new CommandLoader(wrapperInitialized, true);
                    break;
                case PdfUserInteractionMode.AddTextBoxField:
                case PdfUserInteractionMode.AddCheckBoxField:
                case PdfUserInteractionMode.AddRadioButtonField:
                case PdfUserInteractionMode.AddComboBoxField:
                case PdfUserInteractionMode.AddListBoxField:
                case PdfUserInteractionMode.AddPushButtonField:
                case PdfUserInteractionMode.AddSignatureField:
                    mentionShort = new ConfigLoader(wrapperInitialized);
                    break;
                case PdfUserInteractionMode.SelectContent:
                    mentionShort = new EmulatorType(wrapperInitialized, wrapperInitialized.TextSelectionAppearance, PdfTextMarkupAnnotationType.None);
                    break;
                case PdfUserInteractionMode.HighlightText:
                    mentionShort = new VectorInvoker(wrapperInitialized, wrapperInitialized.DefaultHighlightAnnotationAppearance, PdfTextMarkupAnnotationType.Highlight);
                    break;
                case PdfUserInteractionMode.FlatUnderlineText:
                    mentionShort = new VectorInvoker(wrapperInitialized, wrapperInitialized.DefaultUnderlineAnnotationAppearance, PdfTextMarkupAnnotationType.Underline);
                    break;
                case PdfUserInteractionMode.SquigglyUnderlineText:
                    mentionShort = new VectorInvoker(wrapperInitialized, wrapperInitialized.DefaultSquigglyAnnotationAppearance, PdfTextMarkupAnnotationType.Squiggly);
                    break;
                case PdfUserInteractionMode.StrikeoutText:
                    mentionShort = new VectorInvoker(wrapperInitialized, wrapperInitialized.DefaultStrikeoutAnnotationAppearance, PdfTextMarkupAnnotationType.StrikeOut);
                    break;
                // None and any unlisted value fall back to the inert base handler, so the result
                // is never null.
                case PdfUserInteractionMode.None:
                default:
                    mentionShort = new LineQueue(wrapperInitialized);
                    break;
            }
            return mentionShort;
        }
        /// <summary>
        /// Runs DisconnectAddin at most once. The flag is set only after the hook returns, so if
        /// the base-class hook throws, the flag stays clear and a later Dispose tries again.
        /// </summary>
        private void ConnectContext(Boolean previousMessage)
        {
            if (!previousContainer)
            {
                DisconnectAddin();
                previousContainer = true;
            }
        }
        /// <summary>
        /// Cleanup hook for subclasses, reached from Dispose through ConnectContext.
        /// </summary>
        protected virtual void DisconnectAddin()
        {
        }
        public void Dispose()
        {
            ConnectContext(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Pan handler: a left press starts tracking, each move shifts the view by the distance since
    /// the previous call, and the end call stops tracking.
    /// </summary>
    internal class ControlSet : LineQueue
    {
        /// <summary>
        /// True from a left press until the next CleanMenuItem; CleanMenuItem clears it whatever
        /// button is passed.
        /// </summary>
        private Boolean previousMessage;
        /// <summary>
        /// Last point seen, so each move reports only the step since the previous one.
        /// </summary>
        private Point optionsInstance;

        internal ControlSet(PdfDocumentView previousMessage)
            : base(previousMessage)
        {
            this.previousMessage = false;
        }

        internal override Boolean ConnectImage(Point previousMessage, MouseButtons wrapperInitialized)
        {
            return true;
        }

        internal override void ReplaceWindow(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (fontCollection == MouseButtons.Left)
            {
                this.previousMessage = true;
                optionsInstance = wrapperInitialized;
            }
        }

        /// <summary>
        /// Example: stored point (100, 50) and new point (110, 45) give ListImage(10, -5), and
        /// (110, 45) becomes the base for the next move. Nothing happens unless a left press
        /// started tracking.
        /// </summary>
        internal override void RebuildToolbox(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (this.previousMessage)
            {
                Int32 relayFiles = wrapperInitialized.X - optionsInstance.X;
                Int32 costType = wrapperInitialized.Y - optionsInstance.Y;
                namesHeader.ListImage(relayFiles, costType);
                optionsInstance = wrapperInitialized;
            }
        }

        internal override void CleanMenuItem(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            this.previousMessage = false;
        }
    }
    /// <summary>
    /// Selection handler that decides on each left press whether to act as text markup or as a
    /// rectangle selection, then passes the later events to the chosen inner handler.
    /// </summary>
    internal class EmulatorType : LineQueue
    {
        /// <summary>
        /// Inner handler for the current gesture. It is null until the first left press on a
        /// non-null target; before that, events are ignored and the bool hooks return true.
        /// </summary>
        private LineQueue previousOptions;
        private PathVisualAppearance syncObjectEnabled;
        private PdfTextMarkupAnnotationType optionsPosition;

        internal EmulatorType(PdfDocumentView previousMessage, PathVisualAppearance wrapperInitialized, PdfTextMarkupAnnotationType fontCollection)
            : base(previousMessage)
        {
            syncObjectEnabled = wrapperInitialized;
            optionsPosition = fontCollection;
        }

        internal override Boolean HideXmlFile(KeyEventArgs previousMessage)
        {
            if (previousOptions == null) return true;
            return previousOptions.HideXmlFile(previousMessage);
        }

        internal override Boolean ConnectImage(Point previousMessage, MouseButtons wrapperInitialized)
        {
            if (previousOptions == null) return true;
            return previousOptions.ConnectImage(previousMessage, wrapperInitialized);

        }

        /// <summary>
        /// Only a left press with a target replaces the inner handler. The old handler is finished
        /// first, while firstValues still holds the old target, and only then is the new target
        /// stored. If VectorInvoker.ListComponent returns anything but -1 for the point in the
        /// page's data, a VectorInvoker with this handler's appearance and type is used. Otherwise
        /// a ProcessStack with the view's selection rectangle appearance is used. The same press is
        /// then passed to the new handler so it sees its own start.
        /// </summary>
        internal override void ReplaceWindow(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (fontCollection == MouseButtons.Left && previousMessage != null)
            {
                ExtractAspect();
                firstValues = previousMessage;
                Int32 retrieveField;
                if (VectorInvoker.ListComponent(previousMessage, namesHeader.Document.InsertDisk(namesHeader.UISyncContext, previousMessage.DisposePane.Page).RebuildXmlFile, wrapperInitialized, out retrieveField) != -1)
                {
                    previousOptions = new VectorInvoker(namesHeader, syncObjectEnabled, optionsPosition);
                }
                else
                {
                    previousOptions = new ProcessStack(namesHeader, namesHeader.SelectionRectangleAppearance, true);
                }
                previousOptions.ReplaceWindow(previousMessage, wrapperInitialized, fontCollection);
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (previousOptions != null)
            {
                previousOptions.RebuildToolbox(previousMessage, wrapperInitialized, fontCollection);
            }
        }

        internal override void CleanMenuItem(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (previousOptions != null)
            {
                previousOptions.CleanMenuItem(previousMessage, wrapperInitialized, fontCollection);
            }
        }

        internal override void SearchNetwork(ToolboxAttribute previousMessage, Point wrapperInitialized, MouseButtons fontCollection)
        {
            if (previousOptions != null)
            {
                previousOptions.SearchNetwork(previousMessage, wrapperInitialized, fontCollection);
            }
        }
        internal override void UnregisterSelection(Graphics previousMessage)
        {
            if (previousOptions != null)
            {
                previousOptions.UnregisterSelection(previousMessage);
            }
        }
        internal override void RegisterPage(Int32 previousMessage)
        {
            if (previousOptions != null)
            {
                previousOptions.RegisterPage(previousMessage);
            }
        }
        /// <summary>
        /// Disposing this handler also finishes any inner handler.
        /// </summary>
        protected override void DisconnectAddin()
        {
            ExtractAspect();
        }

        /// <summary>
        /// Ends the current inner handler by replaying a left press and a CleanMenuItem at the
        /// target's top-left corner (DisconnectAddin, SearchNetwork), then disposes it so its own
        /// teardown runs.
        /// </summary>
        private void ExtractAspect()
        {
            if (previousOptions != null)
            {

                Point purchaseConfig = new Point(firstValues.DisconnectAddin, firstValues.SearchNetwork);
                previousOptions.ReplaceWindow(firstValues, purchaseConfig, MouseButtons.Left);
                previousOptions.CleanMenuItem(firstValues, purchaseConfig, MouseButtons.Left);
                previousOptions.Dispose();
            }
        }
    }
}
