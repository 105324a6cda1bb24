/*
 * Represents one annotation as a WPF element placed over a page, reached through the inherited
 * generatorCache cast to ConnectionScope. CleanStore positions and sizes the element from the
 * scope's DPI-adjusted bounds. When asked, it also attaches one adorner (parentAddress) through
 * HideControl, and AddSymbol later removes that adorner. The mouse handlers turn clicks into
 * PdfVisualAnnotationClickEventArgs and pass them to the PdfDocumentView; syncObject carries a
 * double click from mouse down to the following mouse up. On hover, ResolveAction builds a tooltip
 * from the viewer's annotation tooltip text, and viewer handlers may rewrite, resize or cancel it.
 * ExitProject collapses the element when the viewer setting for its kind of scope is off.
 */
using MivaFen.Annotations;
using System;
using System.Windows;
using System.Windows.Documents;
using MivaFen.Graphics;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class PartitionScope : ClientAttribute
    {
        /// <summary>
        /// Tooltip built by the latest ResolveAction call. It is reset to null at the start of each
        /// call and stays null when there is no text or the viewer cancels the popup.
        /// </summary>
        private ToolTip activeCategory;
        /// <summary>
        /// True when the last mouse down had ClickCount above 1. OnMouseUp reads and clears it to
        /// choose the double-click path.
        /// </summary>
        private bool syncObject;

        /// <summary>
        /// Adorner currently added to this element's adorner layer, or null. CleanStore attaches
        /// one only while this is null, so at most one adorner is added from there.
        /// </summary>
        protected ContextSite parentAddress;

        internal PartitionScope(ConnectionScope valuesEnabled) : base(valuesEnabled)
        {
            syncObject = false;
            // A zero delay lets the tooltip that OnMouseEnter builds appear as soon as the pointer
            // enters.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        internal ContextSite BuildReference
        {
            get
            {
                return parentAddress;
            }
            set
            {
                parentAddress = value;
            }
        }

        protected override void ShowDomain()
        {
            // Creates one empty dictionary per slot, with generatorCache.CleanQueue as the count.
            // For example, a CleanQueue of 3 gives three empty dictionaries keyed by long.
            parentCancel = new Dictionary<long, VectorDictionary>[generatorCache.CleanQueue];
            for (int onSet = 0; onSet < parentCancel.Length; onSet++)
            {
                parentCancel[onSet] = new Dictionary<long, VectorDictionary>();
            }
        }

        internal override int JoinToolbox()
        {
            // Returns 1 only when the annotation is a PdfVisualCheckWidget whose Checked is not
            // false. Any other annotation type gives 0.
            PdfVisualCheckWidget check = (generatorCache as ConnectionScope).OrderProcess as PdfVisualCheckWidget;

            if (check == null)
            {
                return 0;
            }

            return (check.Checked != false) ? 1 : 0;
        }

        internal override void ExitProject()
        {
            // Position and size are refreshed without attaching an adorner before visibility is
            // decided, so the bounds stay current even when the element ends up collapsed.
            CleanStore(false);

            ConnectionScope interactionHandler = generatorCache as ConnectionScope;

            // ActivityEventArgs scopes follow the viewer's ShowFormFields setting and all other
            // scopes follow ShowAnnotations. Only the false case changes visibility here.
            if (interactionHandler is ActivityEventArgs)
            {
                if (interactionHandler.ResolvePath.ShowFormFields == false)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
            }

            if (!(interactionHandler is ActivityEventArgs))
            {
                if (interactionHandler.ResolvePath.ShowAnnotations == false)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
            }
        }

        internal override void PrintNode()
        {
            base.PrintNode();
            // Removes any adorner after the base work runs, so no adorner stays attached to the
            // element.
            AddSymbol();
        }

        internal override Point TestProcess(double valuesEnabled, double optionsCollection)
        {
            // Scales element-local coordinates to the annotation's visual rectangle by ratio. For
            // example, x = 50 on an element 100 wide with a rectangle 200 wide gives 100. The y
            // value scales by height in the same way.
            valuesEnabled = (valuesEnabled / ActualWidth) * (generatorCache as ConnectionScope).OrderProcess.VisualRectangle.Width;
            optionsCollection = (optionsCollection / ActualHeight) * (generatorCache as ConnectionScope).OrderProcess.VisualRectangle.Height;

            Point point = new Point(valuesEnabled, optionsCollection);
            return point;
        }

        internal void CleanStore(bool valuesEnabled)
        {
            ConnectionScope baseView = generatorCache as ConnectionScope;
            DomainSet visualRectangle = baseView.ResolvePath;

            // Sets the Canvas attached Left/Top from IncreaseView/GenerateEmulator and the size
            // from ResolveResource/ListDomain, each converted by AdjustSizeWithScreenDpi.
            SetLeft(this, visualRectangle.AdjustSizeWithScreenDpi(baseView.IncreaseView));
            SetTop(this, visualRectangle.AdjustSizeWithScreenDpi(baseView.GenerateEmulator));
            Width = visualRectangle.AdjustSizeWithScreenDpi(baseView.ResolveResource);
            Height = visualRectangle.AdjustSizeWithScreenDpi(baseView.ListDomain);
   
            // Subclasses hook in here once position and size are set.
            ListDevice();

            if (valuesEnabled)
            {
                FormEventArgs controller = visualRectangle.ActiveInteractionHandler as FormEventArgs;

                if (controller != null)
                {
                    // An adorner is attached only when the active handler is a FormEventArgs, its
                    // DetachEditor accepts this scope, and no adorner exists yet. The first
                    // argument is 0 when InsertXmlFile is true; otherwise it is the scope's
                    // ProcessBookmark result.
                    if (controller.DetachEditor(baseView) && parentAddress == null)
                    {
                        HideControl(controller.InsertXmlFile == true ? 0 : baseView.ProcessBookmark(), false);
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses, called at the end of each CleanStore.
        /// </summary>
        protected virtual void ListDevice()
        {

        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The tooltip is rebuilt on each enter and cleared on leave, so its text reflects the
            // annotation at hover time.
            this.ToolTip = ResolveAction(generatorCache as ConnectionScope);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.ToolTip = null;
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            // call base implementation
            base.OnToolTipOpening(e);
            

        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Records a double click; the flag is consumed in OnMouseUp.
            syncObject = e.ClickCount > 1;

            // Stops the event from routing further only when the active interaction handler is a
            // MemoryLoader.
            e.Handled = generatorCache.ResolvePath.ActiveInteractionHandler is MemoryLoader;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            ConnectionScope visualAnnotation = generatorCache as ConnectionScope;
            PdfDocumentView pdfViewer = visualAnnotation.ResolvePath as PdfDocumentView;

            if (pdfViewer != null)
            {
                // The position is taken relative to PagesView and adjusted for DPI.
                // CheckAspect.DisableCondition turns it into a page visual point, and the page
                // then converts that into a standard PDF point.
                Point startPoint = e.GetPosition(pdfViewer.PagesView);

                PdfPage page = visualAnnotation.CheckAspect.EnableDockingPane.Page;
                PdfPoint visualPoint = visualAnnotation.CheckAspect.DisableCondition(visualAnnotation.ResolvePath.AdjustSizeWithScreenDpi(startPoint.X), visualAnnotation.ResolvePath.AdjustSizeWithScreenDpi(startPoint.Y));
                PdfPoint point = page.ConvertVisualPointToStandardPoint(visualPoint);
                
                PdfVisualAnnotationClickEventArgs clickEventArgs = new PdfVisualAnnotationClickEventArgs(visualAnnotation.OrderProcess, startPoint, visualPoint, point, e.ChangedButton);

                // While a form field is active, no click or double-click event is raised, but
                // ReduceAssembly below still runs.
                if (!pdfViewer.IsFormFieldActive)
                {
                    if (syncObject)
                    {
                        // The flag is cleared before the double-click handlers run, so the next
                        // single click takes the ShowMemory path.
                        syncObject = false;
                        pdfViewer.DisconnectServer(clickEventArgs);
                        pdfViewer.PagesView.SearchTextFile();
                    }
                    else
                    {
                        pdfViewer.ShowMemory(clickEventArgs);
                    }
                }

                pdfViewer.ReduceAssembly(visualAnnotation, e.ChangedButton);
            }            
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marks the left-button-up as handled without calling the base method.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            ConnectionScope visualAnnotation = generatorCache as ConnectionScope;
            PdfDocumentView pdfViewer = visualAnnotation.ResolvePath as PdfDocumentView;

            if(pdfViewer != null)
            {
                // The default annotation context menu is set up only when the viewer allows it.
                // The BuildToolbar call and the Handled flag follow in either case.
                if(pdfViewer.ShowDefaultAnnotationContextMenu)
                {
                    pdfViewer.ReplaceConfig((generatorCache as ConnectionScope).OrderProcess);
                }

                Point startPoint = e.GetPosition(pdfViewer.PagesView);

                PdfPage page = visualAnnotation.CheckAspect.EnableDockingPane.Page;
                PdfPoint visualPoint = visualAnnotation.CheckAspect.DisableCondition(visualAnnotation.ResolvePath.AdjustSizeWithScreenDpi(startPoint.X), visualAnnotation.ResolvePath.AdjustSizeWithScreenDpi(startPoint.Y));
                PdfPoint point = page.ConvertVisualPointToStandardPoint(visualPoint);

                PdfVisualAnnotationClickEventArgs clickEventArgs = new PdfVisualAnnotationClickEventArgs(visualAnnotation.OrderProcess, startPoint, visualPoint, point, e.ChangedButton);

                pdfViewer.BuildToolbar(clickEventArgs);
                // Marking the event handled keeps the right-button-up from bubbling further.
                e.Handled = true;
            }
                        
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            ConnectionScope visualAnnotation = generatorCache as ConnectionScope;
            PdfDocumentView pdfViewer = visualAnnotation.ResolvePath as PdfDocumentView;

            if (pdfViewer != null)
            {
                FormEventArgs manager = pdfViewer.ActiveInteractionHandler as FormEventArgs;

                // The left click is acted on only when the viewer's active interaction handler is
                // a FormEventArgs.
                if (manager == null)
                {
                    return;
                }

                // Each edit mode reacts only to its own kind of annotation. Widgets are ignored in
                // EditAnnotations mode, and non-widgets are ignored in EditFormFields mode.
                if (pdfViewer.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && visualAnnotation.OrderProcess.Annotation.Type == PdfAnnotationType.Widget
                   || pdfViewer.UserInteractionMode == PdfUserInteractionMode.EditFormFields && visualAnnotation.OrderProcess.Annotation.Type != PdfAnnotationType.Widget)
                {
                    return;
                }

                Point startPoint = e.GetPosition(pdfViewer.PagesView);
    
                // Adding 0.5 before the int cast rounds positive coordinates to the nearest pixel.
                // For example, 10.6 becomes 11.1 and then 11.
                if (!generatorCache.CleanBitmap((int)(startPoint.X + 0.5), (int)(startPoint.Y + 0.5)))
                {
                    // react only when the visual area is hit, not the rest of the control
                    return;
                }

                AdornerLayer lay = AdornerLayer.GetAdornerLayer(this);
            

                // With Ctrl held, CheckAspect gets false when this element already has an adorner
                // and true when it has none. Without Ctrl, OrderProcess runs first and CheckAspect
                // then gets true.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                
                    if (parentAddress != null)
                    {
                        manager.CheckAspect(generatorCache as ConnectionScope, false);
                    }
                    else
                    {
                        manager.CheckAspect(generatorCache as ConnectionScope, true);
                    }
                }
                else
                {
                    manager.OrderProcess();
                    manager.CheckAspect(generatorCache as ConnectionScope, true);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Asks the scope for an adorner through ResolveStream, stores it and adds it to the layer.
        /// AdornerLayer.GetAdornerLayer returns null when no layer exists above the element; in
        /// that case nothing is created and parentAddress is unchanged.
        /// </summary>
        internal void HideControl(int valuesEnabled, bool optionsCollection)
        {
            AdornerLayer lay = AdornerLayer.GetAdornerLayer(this);

            if (lay != null)
            {
                ConnectionScope generatorIndex = generatorCache as ConnectionScope;
                parentAddress = generatorIndex.ResolveStream(valuesEnabled, optionsCollection);
                lay.Add(parentAddress);
            }
        }

        /// <summary>
        /// Clears the adorner's tooltip, removes it from the layer, calls FreeMemory and drops the
        /// reference. When no layer is found, the adorner stays referenced.
        /// </summary>
        internal void AddSymbol()
        {

            if (parentAddress != null)
            {
                parentAddress.ToolTip = null;
                AdornerLayer lay = AdornerLayer.GetAdornerLayer(this);
                if (lay != null)
                {
                    lay.Remove(parentAddress);
                    parentAddress.FreeMemory();
                    parentAddress = null;

                }
            }
        }

        /// <summary>
        /// Returns null when the viewer is not a PdfDocumentView or has no AnnotationToolTips. It
        /// also returns null when neither title nor content ends up non-empty, or when the popup
        /// event cancels.
        /// </summary>
        internal ToolTip ResolveAction(ConnectionScope valuesEnabled)
        {
            
            activeCategory = null;

            PdfDocumentView pdfViewer = valuesEnabled.ResolvePath as PdfDocumentView;
            if (pdfViewer != null)
            {
                if (pdfViewer.AnnotationToolTips != null)
                {
                    if (activeCategory != null)
                    {
                        activeCategory.Content = null;
                        activeCategory = null;
                    }

                    StackPanel toolTipContentPanel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Vertical };

                    // Borderless, transparent TextBoxes make the text read as plain labels inside
                    // the tooltip.
                    TextBox titleTextBox = new TextBox() { FontWeight = FontWeights.Bold, TextWrapping = System.Windows.TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0) };
                    TextBox contentTextBox = new TextBox() { TextWrapping = System.Windows.TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0) };

                    string title = pdfViewer.AnnotationToolTips.ChangeGroup(valuesEnabled.OrderProcess);
                    if (!string.IsNullOrEmpty(title))
                    {
                        titleTextBox.Text = title;
                    }

                    string content = pdfViewer.AnnotationToolTips.CloneXmlFile(valuesEnabled.OrderProcess);
                    if (!string.IsNullOrEmpty(content))
                    {
                        contentTextBox.Text = content;
                    }

                    // Field widgets override the tooltip text: the title is blanked and the
                    // content becomes the field's AlternateName.
                    PdfVisualFieldWidget annotation = valuesEnabled.OrderProcess as PdfVisualFieldWidget;
                    if (annotation != null)
                    {
                        titleTextBox.Text = "";
                        contentTextBox.Text = annotation.VisualField.Field.AlternateName;
                    }

                    PdfVisualAnnotationToolTipContentRequestedEventArgs eventArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(valuesEnabled.OrderProcess, titleTextBox.Text, contentTextBox.Text);

                    // OrderCommand lets viewer handlers replace the title and contents, so the
                    // event's values are written back before deciding what to show.
                    pdfViewer.OrderCommand(eventArgs);

                    titleTextBox.Text = eventArgs.Title;
                    contentTextBox.Text = eventArgs.Contents;

                    // valid stays true only when nothing was added to the panel; in that case no
                    // ToolTip is created.
                    bool valid = true;

                    if (!string.IsNullOrEmpty(titleTextBox.Text))
                    {
                        int index = toolTipContentPanel.Children.Add(titleTextBox);
                        valid = false;
                    }

                    if (!string.IsNullOrEmpty(contentTextBox.Text))
                    {
                        int index = toolTipContentPanel.Children.Add(contentTextBox);
                        valid = false;
                    }

                    if (!valid)
                    {
                        activeCategory = new System.Windows.Controls.ToolTip();
                        activeCategory.Content = toolTipContentPanel;
                    }
                }
            }

            if (activeCategory != null)
            {
                PdfVisualAnnotationToolTipPopupEventArgs popupArgs = new PdfVisualAnnotationToolTipPopupEventArgs(valuesEnabled.OrderProcess, false, new Size(activeCategory.ActualWidth, activeCategory.ActualHeight));

                // DetachResource lets handlers cancel the popup or ask for a size.
                pdfViewer.DetachResource(popupArgs);

                if (popupArgs.Cancel)
                {
                    activeCategory = null;
                }
                else
                {
                    // The requested size is applied only when both width and height are positive.
                    // For example, 200 by 0 leaves the tooltip at its natural size.
                    if (popupArgs.ToolTipSize.Width > 0)
                    {
                        if (popupArgs.ToolTipSize.Height > 0)
                        {
                            activeCategory.Width = popupArgs.ToolTipSize.Width;
                            activeCategory.Height = popupArgs.ToolTipSize.Height;
                        }
                    }
                }
            }

            return activeCategory;
        }
    }
}
