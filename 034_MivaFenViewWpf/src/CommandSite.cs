/*
 * Provides the on-page overlay for one PathManager: it sizes and places itself over the
 * annotation, shows a tooltip on hover, turns mouse clicks into annotation click events on the
 * PdfDocumentView and can open a DeviceEditor popup in the adorner layer. DeployBuilder positions
 * the element and may open the popup through OpenEmulator, and AllocateBuilder removes it again.
 * The nextHandler field holds the open popup and is null when none is shown. OnMouseDown records a
 * double click in isDoubleClick, and OnMouseUp consumes and clears it. Most members cast
 * activeCaption to PathManager directly, so they assume the base was built with one.
 */
namespace MivaFen.View.Wpf
{
    using Graphics;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using View;
    using View.Forms;
    using View.Wpf.Internal;

    /// <summary>
    /// Represents PDF annotation visual adorner.
    /// </summary>
    internal class CommandSite : EmulatorOptions
    {
        /// <summary>
        /// Annotation tool tip.
        /// </summary>
        private ToolTip annotationToolTip;

        /// <summary>
        /// Pdf annotation popup adorner.
        /// </summary>
        protected DeviceEditor nextHandler;

        /// <summary>
        /// Indicates if last mouse down was a double click.
        /// </summary>
        private bool isDoubleClick;

        /// <summary>
        /// Creates new instance of the <see cref="CommandSite"/> class.
        /// </summary>
        /// <param name="visualAnnotation">associated <see cref="PathManager"/> instance.</param>
        internal CommandSite(PathManager visualAnnotation) : base(visualAnnotation)
        {
            // The flag starts false so that the first mouse up is treated as a single click until
            // OnMouseDown sees a ClickCount above 1.
            isDoubleClick = false;
            // A zero delay makes the tooltip built in OnMouseEnter appear as soon as the pointer
            // rests on the element.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        /// <summary>
        /// Gets or sets associated popup menu instance.
        /// </summary>
        internal DeviceEditor SplitSelection
        {
            get { return nextHandler; }
            set { nextHandler = value; }
        }

        protected override void ViewAspect()
        {
            // Creates one slot per activeCaption.CopyForm; with a CopyForm of 3 the array gets
            // three entries.
            variableSet = new Dictionary<long, ActivatorContext>[activeCaption.CopyForm];

            // Each slot gets an empty dictionary, so later lookups can index any slot without
            // checking it for null.
            for (int c = 0; c < variableSet.Length; c++)
            {
                variableSet[c] = new Dictionary<long, ActivatorContext>();
            }
        }

        /// <summary>
        /// Returns 1 only when the annotation's ExtractDisk is a PdfVisualCheckWidget whose Checked
        /// is true; any other visual, or an unchecked box, gives 0.
        /// </summary>
        internal override int FindSymbol()
        {
            PdfVisualCheckWidget check = (activeCaption as PathManager).ExtractDisk as PdfVisualCheckWidget;
            if (check == null)
            {
                return 0;
            }
            else
            {
                return check.Checked ? 1 : 0;
            }
        }

        /// <summary>
        /// Initializes element representing visual annotation. 
        /// </summary>
        internal override void DetachOutline()
        {
            // Passes false, so the element is only positioned and sized here and no popup is
            // opened during setup.
            DeployBuilder(false);

            PathManager pdfAnnotationAdorner = activeCaption as PathManager;

            // ProcessAttribute visuals follow the view's ShowFormFields flag and all others follow
            // ShowAnnotations; this only ever hides the element and never sets it visible again.
            if (pdfAnnotationAdorner is ProcessAttribute)
            {
                if (!pdfAnnotationAdorner.ListMenu.ShowFormFields)
                {
                    Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (!pdfAnnotationAdorner.ListMenu.ShowAnnotations)
                {
                    Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Updates interface element when the link is toggled.
        /// </summary>
        internal override void DisablePackage()
        {
            // The base update runs first, then any open popup is closed, so no popup stays open
            // after the toggle.
            base.DisablePackage();

            AllocateBuilder();
        }

        /// <summary>
        /// Converts point from adorner coordinate system to visual annotation coordinate system.
        /// </summary>
        /// <param name="x">x coordinate.</param>
        /// <param name="y">y coordinate.</param>
        /// <returns>Converted point in visual annotation coordinate system.</returns>
        internal override Point ResolveSelection(double x, double y)
        {
            // Scales proportionally from the element's rendered size to the visual rectangle; with
            // ActualWidth 200, VisualRectangle.Width 100 and x 50, the result is 25. Before
            // layout, ActualWidth or ActualHeight can be 0, and the double division then gives
            // Infinity or NaN instead of throwing.
            x = (x / ActualWidth) * ((PathManager)activeCaption).ExtractDisk.VisualRectangle.Width;

            y = (y / ActualHeight) * ((PathManager)activeCaption).ExtractDisk.VisualRectangle.Height;

            return new Point(x, y);
        }

        /// <summary>
        /// Sets adorner position, transparency and visibility.
        /// </summary>
        /// <param name="isVisible">Forced visibility flag.</param>
        internal void DeployBuilder(bool isVisible)
        {
            PathManager hoverableAdorner = ((PathManager)activeCaption);
            GroupFactory view = hoverableAdorner.ListMenu;

            // Left, top, width and height all come from the PathManager and go through the view's
            // AdjustSizeWithScreenDpi, so the element covers the annotation at the current screen
            // DPI.
            Canvas.SetLeft(this, view.AdjustSizeWithScreenDpi(hoverableAdorner.RegisterDrive));
            Canvas.SetTop(this, view.AdjustSizeWithScreenDpi(hoverableAdorner.PrintToolbox));

            Width = view.AdjustSizeWithScreenDpi(hoverableAdorner.SortGroup);
            Height = view.AdjustSizeWithScreenDpi(hoverableAdorner.ReplacePath);

            // Runs the overridable page hook after the geometry is set and before any popup is
            // opened, so a subclass sees the new size.
            ViewXmlFile();

            // A popup opens only when all four conditions hold: the caller asked for it, the
            // active handler is a StubProvider, DisconnectDrive accepts this annotation, and no
            // popup is open yet. The last check keeps a second DeviceEditor from being stacked on
            // the first.
            if (isVisible)
            {
                StubProvider processor = view.ActiveInteractionHandler as StubProvider;
                if (processor != null)
                {
                    if (processor.DisconnectDrive(hoverableAdorner))
                    {
                        if (nextHandler == null)
                        {
                            // Uses index 0 when the processor's JoinNode is set and otherwise the
                            // annotation's RebuildOptions(), and always passes false as the flag.
                            OpenEmulator(processor.JoinNode ? 0 : hoverableAdorner.RebuildOptions(), false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates adorner to display another page.
        /// </summary>
        protected virtual void ViewXmlFile()
        {
        }

        /// <summary>
        /// Handles mouse enter events.
        /// </summary>
        /// <param name="e">Mouse enter event arguments.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The tooltip is rebuilt on each enter, so title and message reflect the handlers and
            // annotation as they are at that moment. It may be null when there is nothing to show.
            ToolTip = UpdateStub(activeCaption as PathManager);
        }

        /// <summary>
        /// Handles mouse leave events.
        /// </summary>
        /// <param name="e">Mouse leave event arguments.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Clearing it on leave drops the built tooltip, so the next enter builds a fresh one.
            ToolTip = null;
        }

        /// <summary>
        /// Handles tool tip open events.
        /// </summary>
        /// <param name="e">Tool tip open event argument.</param>
        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
        }

        /// <summary>
        /// Handles mouse down events.
        /// </summary>
        /// <param name="e">Mouse down event arguments.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // The click count is stored here because OnMouseUp has no click count of its own to
            // decide between the single and double click events.
            isDoubleClick = e.ClickCount > 1;
            // The event is marked handled only while an AssistantProvider is the active handler;
            // otherwise it keeps routing.
            e.Handled = activeCaption.ListMenu.ActiveInteractionHandler is AssistantProvider;
        }

        /// <summary>
        /// Handles mouse up events.
        /// </summary>
        /// <param name="e">Mouse up events arguments.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            PathManager visualAnnotation = (activeCaption as PathManager);

            PdfDocumentView pdfDocument = (visualAnnotation.ListMenu as PdfDocumentView);
            if (pdfDocument != null)
            {
                // The position is taken relative to PagesView, DPI-adjusted, mapped to a page
                // point by BatchBuild.RebuildTextFile, and then turned into standard page
                // coordinates, so the event carries all three points.
                Point screenPoint = e.GetPosition(pdfDocument.PagesView);
                PdfPage page = visualAnnotation.BatchBuild.SplitSelection.Page;

                PdfPoint pagePoint = visualAnnotation.BatchBuild.RebuildTextFile(visualAnnotation.ListMenu.AdjustSizeWithScreenDpi(screenPoint.X), visualAnnotation.ListMenu.AdjustSizeWithScreenDpi(screenPoint.Y));
                PdfPoint globalPoint = page.ConvertVisualPointToStandardPoint(pagePoint);

                PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(visualAnnotation.ExtractDisk, screenPoint, pagePoint, globalPoint, e.ChangedButton);
                // While a form field is active no click event is raised at all. UnregisterView
                // below still runs in that case.
                if (!pdfDocument.IsFormFieldActive)
                {
                    if (isDoubleClick)
                    {
                        // The flag is cleared before raising the event so that the next single
                        // release is not reported as a double click again; PagesView.SortAddin is
                        // also called after the double-click event.
                        isDoubleClick = false;
                        pdfDocument.UpdateConnection(eventArgs);
                        pdfDocument.PagesView.SortAddin();
                    }
                    else
                    {
                        pdfDocument.DisconnectAssistant(eventArgs);
                    }
                }

                // Runs for every button once the view is a PdfDocumentView, whether or not a click
                // event was raised.
                pdfDocument.UnregisterView(visualAnnotation, e.ChangedButton);
            }
        }

        /// <summary>
        /// Handles mouse left button up events.
        /// </summary>
        /// <param name="e">Mouse left button up events arguments.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // The base is not called and the event is marked handled, so left-button release
            // handling stops here. The click events themselves come from OnMouseUp.
            e.Handled = true;
        }

        /// <summary>
        /// Handles mouse right button up events.
        /// </summary>
        /// <param name="e">Mouse right button up events arguments.</param>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // OnMouseUp also receives right-button releases, since WPF raises MouseUp for every
            // button, so a right click passes through both methods.
            base.OnMouseRightButtonUp(e);
            PathManager pdfVisualAnnotation = activeCaption as PathManager;

            PdfDocumentView pdfDocument = (pdfVisualAnnotation.ListMenu as PdfDocumentView);

            if (pdfDocument != null)
            {
                // The built-in context menu is requested before the event is raised, and only when
                // the view's ShowDefaultAnnotationContextMenu is set.
                if (pdfDocument.ShowDefaultAnnotationContextMenu)
                {
                    pdfDocument.SaveIcon(((PathManager)activeCaption).ExtractDisk);
                }

                Point screenPoint = e.GetPosition(pdfDocument.PagesView);
                PdfPage page = pdfVisualAnnotation.BatchBuild.SplitSelection.Page;

                PdfPoint pagePoint = pdfVisualAnnotation.BatchBuild.RebuildTextFile(pdfVisualAnnotation.ListMenu.AdjustSizeWithScreenDpi(screenPoint.X), pdfVisualAnnotation.ListMenu.AdjustSizeWithScreenDpi(screenPoint.Y));
                PdfPoint globalPoint = page.ConvertVisualPointToStandardPoint(pagePoint);

                PdfVisualAnnotationClickEventArgs eventArgs = new PdfVisualAnnotationClickEventArgs(pdfVisualAnnotation.ExtractDisk, screenPoint, pagePoint, globalPoint, e.ChangedButton);

                pdfDocument.GenerateXmlFile(eventArgs);

                // Marking it handled keeps the right-button release from routing further once the
                // document view has processed it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles mouse left button down events.
        /// </summary>
        /// <param name="e">Mouse left button down events arguments.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The base is not called. Each early return below leaves the event unhandled, so it
            // keeps routing.
            PathManager pdfVisualAnnotation = (activeCaption as PathManager);

            PdfDocumentView pdfDocument = (pdfVisualAnnotation.ListMenu as PdfDocumentView);

            if (pdfDocument != null)
            {
                StubProvider processor = pdfDocument.ActiveInteractionHandler as StubProvider;

                // Without a StubProvider as the active handler, this element does nothing on left
                // press.
                if (processor == null)
                {
                    return;
                }

                // Because && binds tighter than ||, this returns in two cases: when editing
                // annotations and the annotation is a Widget, or when editing form fields and it
                // is not a Widget.
                if (pdfDocument.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && pdfVisualAnnotation.ExtractDisk.Annotation.Type == Annotations.PdfAnnotationType.Widget || pdfDocument.UserInteractionMode == PdfUserInteractionMode.EditFormFields && pdfVisualAnnotation.ExtractDisk.Annotation.Type != Annotations.PdfAnnotationType.Widget)
                {
                    return;
                }

                Point screenPoint = e.GetPosition(pdfDocument.PagesView);

                // Adding 0.5 before the cast rounds non-negative coordinates to the nearest
                // integer (12.5 becomes 13 and 12.4 becomes 12). The press is ignored when
                // NavigateReference rejects that point.
                if (!activeCaption.NavigateReference((int)(screenPoint.X + 0.5), (int)(screenPoint.Y + 0.5)))
                {
                    return;
                }

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

                // With Ctrl held, ClonePartition gets false when a popup is open and true
                // otherwise. Without Ctrl, processor.BatchBuild() runs first and ClonePartition
                // always gets true.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (nextHandler != null)
                    {
                        processor.ClonePartition((PathManager)activeCaption, false);
                    }
                    else
                    {
                        processor.ClonePartition((PathManager)activeCaption, true);
                    }
                }
                else
                {

                    processor.BatchBuild();
                    processor.ClonePartition((PathManager)activeCaption, true);
                }

                // Handled is set only after the processor has been called, so an ignored press
                // keeps routing.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Both arguments are passed straight to SavePlugin. When the element is not in an adorner
        /// layer, nothing is created and nextHandler keeps its old value.
        /// </summary>
        internal void OpenEmulator(int index, bool flag)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

            if (layer != null)
            {
                PathManager visualAnnotation = activeCaption as PathManager;
                // The new popup is stored before it is added, so DeployBuilder's null check and
                // AllocateBuilder can find it later.
                nextHandler = visualAnnotation.SavePlugin(index, flag);
                layer.Add(nextHandler);
            }
        }

        /// <summary>
        /// Hides popup menu.
        /// </summary>
        internal void AllocateBuilder()
        {
            if (nextHandler != null)
            {
                nextHandler.ToolTip = null;
                // The popup is removed, ReduceMenuItem is called on it, and the field is cleared
                // only when an adorner layer is found. Without a layer, nextHandler stays set and
                // the tooltip is the only thing cleared.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(nextHandler);

                    nextHandler.ReduceMenuItem();
                    nextHandler = null;
                }
            }
        }

        /// <summary>
        /// Builds the tool tip for the visual annotation.
        /// </summary>
        /// <param name="pdfVisualAnnotation">Visual annotation to build the tool tip for.</param>
        /// <returns>Tool tip, or null when there is nothing to show.</returns>
        internal ToolTip UpdateStub(PathManager pdfVisualAnnotation)
        {
            // Resetting the field first makes every early exit below return null instead of an
            // earlier tooltip.
            annotationToolTip = null;

            PdfDocumentView pdfDocument = pdfVisualAnnotation.ListMenu as PdfDocumentView;
            if (pdfDocument != null)
            {
                if (pdfDocument.AnnotationToolTips != null)
                {
                    // Erase old tooltip.
                    if (annotationToolTip != null)
                    {
                        annotationToolTip.Content = null;
                        annotationToolTip = null;
                    }

                    StackPanel panel = new StackPanel() { Orientation = Orientation.Vertical };

                    // Both text boxes are borderless with a transparent background, so they read
                    // as plain tooltip text while their text can still be selected.
                    TextBox title = new TextBox() { FontWeight = System.Windows.FontWeights.Bold, TextWrapping = TextWrapping.Wrap, Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent), BorderThickness = new Thickness(0) };
                    TextBox message = new TextBox() { TextWrapping = TextWrapping.Wrap, Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent), BorderThickness = new Thickness(0) };

                    string titleText = pdfDocument.AnnotationToolTips.ShowCondition(pdfVisualAnnotation.ExtractDisk);
                    if (!string.IsNullOrEmpty(titleText))
                    {
                        title.Text = titleText;
                    }

                    string messageText = pdfDocument.AnnotationToolTips.ProcessAssistant(pdfVisualAnnotation.ExtractDisk);
                    if (!string.IsNullOrEmpty(messageText))
                    {
                        message.Text = messageText;
                    }

                    // For a form field widget, the field's AlternateName replaces the message and
                    // the title is cleared, overriding both values from AnnotationToolTips.
                    PdfVisualFieldWidget fieldWidget = pdfVisualAnnotation.ExtractDisk as PdfVisualFieldWidget;

                    if (fieldWidget != null)
                    {
                        title.Text = "";
                        message.Text = fieldWidget.VisualField.Field.AlternateName;
                    }

                    PdfVisualAnnotationToolTipContentRequestedEventArgs eventArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(pdfVisualAnnotation.ExtractDisk, title.Text, message.Text);
                    // Handlers receive the current title and message and can replace them; the
                    // values are read back from the event args afterwards.
                    pdfDocument.DisconnectSolution(eventArgs);

                    title.Text = eventArgs.Title;
                    message.Text = eventArgs.Contents;

                    // Only non-empty boxes are added to the panel, and a ToolTip is created only
                    // when at least one was added, so an annotation with no text gets no tooltip.
                    bool isEmpty = true;

                    if (!string.IsNullOrEmpty(title.Text))
                    {
                        int index = panel.Children.Add(title);
                        isEmpty = false;
                    }

                    if (!string.IsNullOrEmpty(message.Text))
                    {
                        int index = panel.Children.Add(message);
                        isEmpty = false;
                    }

                    if (!isEmpty)
                    {
                        annotationToolTip = new ToolTip();
                        annotationToolTip.Content = panel;
                    }
                }
            }

            if (annotationToolTip != null)
            {
                // The size sent with the event is the new tooltip's ActualWidth and ActualHeight,
                // read before any layout pass has run.
                PdfVisualAnnotationToolTipPopupEventArgs eventArgs = new PdfVisualAnnotationToolTipPopupEventArgs(pdfVisualAnnotation.ExtractDisk, false, new System.Windows.Size(annotationToolTip.ActualWidth, annotationToolTip.ActualHeight));
                pdfDocument.DetachStore(eventArgs);


                // A cancelled event drops the tooltip. Otherwise the size from the handler is
                // applied only when both width and height are above 0, so a size of 300 by 0
                // leaves the tooltip to size itself.
                if (eventArgs.Cancel)
                {
                    annotationToolTip = null;
                }
                else if(eventArgs.ToolTipSize.Width > 0)
                {
                    if (eventArgs.ToolTipSize.Height > 0)
                    {
                        annotationToolTip.Width = eventArgs.ToolTipSize.Width;
                        annotationToolTip.Height = eventArgs.ToolTipSize.Height;
                    }
                }
            }

            return annotationToolTip;
        }
    }
}
