/*
 * Provides the canvases that show annotations and tiled images over PDF pages. TreeNodeService
 * keeps a table of tile images keyed by id and inserts, rescales and drops them as tile sets with
 * differing ToggleBuilder values arrive. It also links itself back to its DomainInfo through
 * GenerateTextFile. WindowEditor extends it for one annotation: it places and sizes itself from
 * the annotation's geometry and shows or collapses by the view's display switches. It builds its
 * tooltip on mouse entry and turns clicks into annotation events and selection. Its selection
 * adorner lives in currentNames; BuildMemory adds it to the adorner layer and IncreaseView removes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.View.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Relies on its DomainInfo being an AspectLoader; most members cast reasonCount to it and use
    /// the result directly.
    /// </summary>
    class WindowEditor : TreeNodeService
    {
        private ToolTip toolTip;
        /// <summary>
        /// True between a mouse down with ClickCount above 1 and the next mouse up, which then
        /// raises the double-click event.
        /// </summary>
        private bool mouse_down;        
        /// <summary>
        /// Selection adorner for this annotation, or null when none is shown; BuildMemory sets it
        /// and IncreaseView clears it.
        /// </summary>
        protected ControlStream currentNames;

        internal WindowEditor(AspectLoader annotationContainer) : base(annotationContainer)        
        {            
            this.mouse_down = false;
            // A zero initial delay makes the tooltip built in OnMouseEnter appear at once.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        internal ControlStream OrderAspect
        {
            get
            {
                return this.currentNames;
            }
            set
            {
                this.currentNames = value;
            }
        }

        protected override void GenerateBuilder()
        {
            // Allocates IncreaseProcess tile dictionaries, one per state index, so
            // ToggleAssistant's result can index nodeCount. This runs from the base constructor,
            // after reasonCount has been set there.
            this.nodeCount = new Dictionary<long, ConditionScope>[this.reasonCount.IncreaseProcess];
            for (int i = 0; i < this.nodeCount.Length; i++)
            {
                this.nodeCount[i] = new Dictionary<long, ConditionScope>();
            }
        }

        /// <summary>
        /// Picks the nodeCount slot: 1 for a checked check-box widget, 0 for everything else,
        /// including annotations that are not check boxes.
        /// </summary>
        internal override int ToggleAssistant()
        {
            PdfVisualCheckWidget visualCheckBox = (this.reasonCount as AspectLoader).PrintBitmap as PdfVisualCheckWidget;
            if (visualCheckBox == null)
            {
                return 0;
            }
            return visualCheckBox.Checked ? 1 : 0;
        }

        /// <summary>
        /// Repositions first, then hides the control when the view's matching switch is off:
        /// ShowFormFields for PackageAttribute containers, ShowAnnotations for all others.
        /// Otherwise the control is made visible.
        /// </summary>
        internal override void UncheckAssembly()
        {
            this.SaveTemplate(false);
            AspectLoader annotationContainer = this.reasonCount as AspectLoader;
            if (annotationContainer is PackageAttribute)
            {
                if (!annotationContainer.DisconnectStream.ShowFormFields)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            if (!(annotationContainer is PackageAttribute))
            {
                if (!annotationContainer.DisconnectStream.ShowAnnotations)
                {
                    this.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Besides clearing tiles, removes any selection adorner.
        /// </summary>
        internal override void DeleteFunction()
        {
            base.DeleteFunction();
            this.IncreaseView();
        }

        /// <summary>
        /// Scales a point in this control's pixels to the annotation's VisualRectangle in
        /// proportion. With ActualWidth 200 and a rectangle width of 100, x 50 maps to 25. Before
        /// layout ActualWidth and ActualHeight are 0, and the division then yields infinity or NaN.
        /// </summary>
        internal override Point ShowGroup(double x, double y)
        {
            x = (x / this.ActualWidth) * (this.reasonCount as AspectLoader).PrintBitmap.VisualRectangle.Width;
            y = (y / this.ActualHeight) * (this.reasonCount as AspectLoader).PrintBitmap.VisualRectangle.Height;
            return new Point(x, y);
        }        

        internal void SaveTemplate(bool selectElement)
        {
            AspectLoader annotationContainer = this.reasonCount as AspectLoader;
            PdfDocumentView pdfView = annotationContainer.DisconnectStream;
            // Every position and size value from the container passes through the view's
            // ExtractEmulator before it is applied.
            Canvas.SetLeft(this, pdfView.ExtractEmulator(annotationContainer.FindDevice));
            Canvas.SetTop(this, pdfView.ExtractEmulator(annotationContainer.SaveDomain));
            this.Width = pdfView.ExtractEmulator(annotationContainer.BuildStream);
            this.Height = pdfView.ExtractEmulator(annotationContainer.CleanFile);
            // Hook for subclasses to update their content once the new size and position are set.
            this.InsertToolbox();
            // When asked to select, an adorner is created only if the handler is a
            // TreeNodeOptions, TestDatabase accepts this container, and no adorner exists yet.
            if (selectElement)
            {
                TreeNodeOptions pdfAnnotationInteractionHandler = pdfView.InteractionHandler as TreeNodeOptions;
                if (pdfAnnotationInteractionHandler != null && pdfAnnotationInteractionHandler.TestDatabase(annotationContainer))
                {
                    if (this.currentNames == null)
                    {
                        // The first argument is 0 when SaveForm is set, otherwise the container's
                        // LoadXmlFile value.
                        this.BuildMemory(pdfAnnotationInteractionHandler.SaveForm ? 0 : annotationContainer.LoadXmlFile(), false);
                    }
                }
            }
        }
        protected virtual void InsertToolbox()
        {            
        }        

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The tooltip is rebuilt on every entry so it reflects the current provider text and
            // event handlers; leaving clears it.
            this.ToolTip = this.DisposeProject(this.reasonCount as AspectLoader);  
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);            
            this.ToolTip = null;
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
        }       
 
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Records whether this press is a double-click, for OnMouseUp to consume.
            this.mouse_down = e.ClickCount > 1;
            // While the handler is a ServerScope the press is marked handled, so ancestors'
            // ordinary MouseDown handlers do not see it.
            e.Handled = this.reasonCount.DisconnectStream.InteractionHandler is ServerScope;
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            
            PdfDocumentView pdfView = this.reasonCount.DisconnectStream;
            AspectLoader annotationContainer = this.reasonCount as AspectLoader;
            // Window, page-visual and standard coordinates are derived as for page clicks, but
            // measured relative to PagesView.
            Point position = e.GetPosition(annotationContainer.DisconnectStream.PagesView);
            PdfPage page = annotationContainer.DisableGroup.DisposeOptions.Page;
            PdfPoint visualPoint = annotationContainer.DisableGroup.SearchNode(annotationContainer.DisconnectStream.ExtractEmulator(position.X), annotationContainer.DisconnectStream.ExtractEmulator(position.Y));
            PdfPoint point = page.ConvertVisualPointToStandardPoint(visualPoint);
            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(annotationContainer.PrintBitmap, position, visualPoint, point, e.ChangedButton);
            // Click events are raised only when no form field is active; BuildView below runs in
            // every case.
            if (!pdfView.IsFormFieldActive)
            {
                if (this.mouse_down)
                {
                    this.mouse_down = false;                    
                    // After raising the double-click event, UnregisterPane tells the pages pane to
                    // drop its own pending double-click, so the pane does not act on it a second
                    // time.
                    pdfView.ExtractStore(args);
                    pdfView.PagesView.UnregisterPane();
                }
                else
                {
                    this.reasonCount.DisconnectStream.GenerateAssembly(args);
                }
            }
            pdfView.BuildView(annotationContainer, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {            
            // Marks the left release handled without calling base, so it does not bubble further
            // as MouseLeftButtonUp.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // The default context menu for the annotation appears only when enabled;
            // RegisterStream is raised either way and the release is marked handled.
            if (this.reasonCount.DisconnectStream.ShowDefaultAnnotationContextMenu)
            {
                this.reasonCount.DisconnectStream.LoadAssistant((this.reasonCount as AspectLoader).PrintBitmap);
            }

            AspectLoader annotationContainer = this.reasonCount as AspectLoader;
            Point position = e.GetPosition(annotationContainer.DisconnectStream.PagesView);
            PdfPage page = annotationContainer.DisableGroup.DisposeOptions.Page;
            PdfPoint visualPoint = annotationContainer.DisableGroup.SearchNode(annotationContainer.DisconnectStream.ExtractEmulator(position.X), annotationContainer.DisconnectStream.ExtractEmulator(position.Y));
            PdfPoint point = page.ConvertVisualPointToStandardPoint(visualPoint);
            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(annotationContainer.PrintBitmap, position, visualPoint, point, e.ChangedButton);
            this.reasonCount.DisconnectStream.RegisterStream(args);
            e.Handled = true;
        }  

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {            
            AspectLoader annotationContainer = this.reasonCount as AspectLoader;         
            // Selection by click works only under an annotation interaction handler.
            TreeNodeOptions pdfAnnotationInteractionHandler = annotationContainer.DisconnectStream.InteractionHandler as TreeNodeOptions;
            if(pdfAnnotationInteractionHandler == null)
            {
                return;
            }            

            // The && binds tighter than the ||, so widgets are ignored while editing annotations
            // and every other annotation type is ignored while editing form fields.
            if (annotationContainer.DisconnectStream.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && annotationContainer.PrintBitmap.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.Widget
                || annotationContainer.DisconnectStream.UserInteractionMode == PdfUserInteractionMode.EditFormFields && annotationContainer.PrintBitmap.Annotation.Type != MivaFen.Annotations.PdfAnnotationType.Widget)            
            {                
                return;
            }            

            Point position = e.GetPosition(annotationContainer.DisconnectStream.PagesView);
            // Rejects presses whose rounded position falls outside the annotation's own hit area
            // per SortMethod, even when the press lies inside the control's bounds.
            if (!this.reasonCount.SortMethod((int)(position.X + 0.5), (int)(position.Y + 0.5)))
            {                
                return;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            // Ctrl toggles this annotation's selection, taking a non-null adorner as the sign that
            // it is currently selected. A plain click calls SelectWindow first and then selects
            // the annotation.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (this.currentNames != null)
                {
                    pdfAnnotationInteractionHandler.ShowSolution(this.reasonCount as AspectLoader, false);
                }
                else
                {
                    pdfAnnotationInteractionHandler.ShowSolution(this.reasonCount as AspectLoader, true);
                }
            }
            else
            {
                pdfAnnotationInteractionHandler.SelectWindow();                
                pdfAnnotationInteractionHandler.ShowSolution(this.reasonCount as AspectLoader, true);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Does nothing when no adorner layer is found above the control, and currentNames then
        /// stays as it was.
        /// </summary>
        internal void BuildMemory(int coordinate, bool forceLocation)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                AspectLoader pdfAnnotationControl = this.reasonCount as AspectLoader;                
                this.currentNames = pdfAnnotationControl.OrderAspect(coordinate, forceLocation);
                layer.Add(this.currentNames);
            }
        }

        /// <summary>
        /// Clears the adorner's tooltip, removes it from the layer and calls TestReference on it.
        /// If no layer is found, currentNames is kept.
        /// </summary>
        internal void IncreaseView()
        {
            if (this.currentNames != null)
            {
                this.currentNames.ToolTip = null;
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(this.currentNames);
                    this.currentNames.TestReference();
                    this.currentNames = null;
                }
            }
        }

        /// <summary>
        /// Returns null when the view has no AnnotationToolTips provider, when both texts end up
        /// empty, or when a popup handler cancels.
        /// </summary>
        internal ToolTip DisposeProject(AspectLoader pdfVisualControl)
        {
            this.toolTip = null;
            if (pdfVisualControl.DisconnectStream.AnnotationToolTips != null)
            {
                if (this.toolTip != null)
                {
                    this.toolTip.Content = null;
                    this.toolTip = null;
                }
                StackPanel panel = new StackPanel { Orientation = Orientation.Vertical };
                TextBox txtBxTitle = new TextBox() { FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0) };
                TextBox txtBxContents = new TextBox() { TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new Thickness(0) };
                string title = pdfVisualControl.DisconnectStream.AnnotationToolTips.SelectDatabase(pdfVisualControl.PrintBitmap);
                if (!String.IsNullOrEmpty(title))
                {
                    txtBxTitle.Text = title;
                }                
                string comments = pdfVisualControl.DisconnectStream.AnnotationToolTips.PublishPartition(pdfVisualControl.PrintBitmap);
                if (!String.IsNullOrEmpty(comments))
                {
                    txtBxContents.Text = comments;
                }
                // For form field widgets the provider's text is replaced: the title becomes empty
                // and the contents become the field's AlternateName.
                PdfVisualFieldWidget fieldWidget = pdfVisualControl.PrintBitmap as PdfVisualFieldWidget;
                if (fieldWidget != null)
                {
                    txtBxTitle.Text = "";
                    txtBxContents.Text = fieldWidget.VisualField.Field.AlternateName;
                }
                // Handlers of this event may rewrite the title and contents; the values are read
                // back from the args before deciding what to show.
                PdfVisualAnnotationToolTipContentRequestedEventArgs args = new PdfVisualAnnotationToolTipContentRequestedEventArgs(pdfVisualControl.PrintBitmap, txtBxTitle.Text, txtBxContents.Text);
                pdfVisualControl.DisconnectStream.RegisterProcess(args);
                txtBxTitle.Text = args.Title;
                txtBxContents.Text = args.Contents;

                // addTooltip stays true only if both texts are empty, and in that case no tooltip
                // is created.
                bool addTooltip = true;
                if (!String.IsNullOrEmpty(txtBxTitle.Text))
                {
                    panel.Children.Add(txtBxTitle);
                    addTooltip = false;
                }
                if (!String.IsNullOrEmpty(txtBxContents.Text))
                {
                    panel.Children.Add(txtBxContents);
                    addTooltip = false;
                }

                if (!addTooltip)
                {
                    this.toolTip = new ToolTip();
                    this.toolTip.Content = panel;
                }
            }
            if (this.toolTip != null)
            {
                // A second event lets handlers cancel the popup or set its size. A size is applied
                // only when both width and height are positive; otherwise WPF sizes the tooltip to
                // its content.
                PdfVisualAnnotationToolTipPopupEventArgs args = new PdfVisualAnnotationToolTipPopupEventArgs(pdfVisualControl.PrintBitmap, false, new Size(this.toolTip.ActualWidth, this.toolTip.ActualHeight));
                pdfVisualControl.DisconnectStream.EnableTreeNode(args);
                if (args.Cancel)
                {
                    this.toolTip = null;
                }
                else
                {
                    if (args.ToolTipSize.Width > 0 && args.ToolTipSize.Height > 0)
                    {
                        this.toolTip.Width = args.ToolTipSize.Width;
                        this.toolTip.Height = args.ToolTipSize.Height;
                    }
                }
            }
            return this.toolTip;
        }
    }

    /// <summary>
    /// Base canvas for tiled image content tied to one DomainInfo. The overloads that take a Canvas
    /// let a subclass run the same bookkeeping against another panel, while the parameterless
    /// virtuals default to this canvas.
    /// </summary>
    class TreeNodeService : Canvas
    {
        /// <summary>
        /// Tile images currently on the panel, keyed by each ConditionScope's ClearProject id;
        /// inserts and removals below update it together with the panel's children.
        /// </summary>
        protected Dictionary<long, FileLayout> log;
        /// <summary>
        /// One tile dictionary per state index chosen by ToggleAssistant; the base class has a
        /// single slot.
        /// </summary>
        protected Dictionary<long, ConditionScope>[] nodeCount;
        protected DomainInfo reasonCount;
        internal TreeNodeService(DomainInfo annotationContainer)
        {
            this.reasonCount = annotationContainer;
            if (annotationContainer != null)
            {
                // Back-reference so the DomainInfo can reach this canvas through GenerateTextFile.
                annotationContainer.GenerateTextFile = this;
            }
            this.log = new Dictionary<long, FileLayout>();
            // Virtual call from the constructor: a subclass override runs before the subclass's
            // own constructor body.
            this.GenerateBuilder();
        }

        internal DomainInfo DisconnectView
        {
            get
            {
                return this.reasonCount;
            }
            set
            {
                // Assigning the same instance does nothing, and assigning null only clears the
                // link without calling EditRegistry.
                if (this.reasonCount != value)
                {
                    this.reasonCount = value;
                    if (this.reasonCount != null)
                    {
                        this.reasonCount.GenerateTextFile = this;
                        this.EditRegistry();
                    }
                }
            }
        }

        /// <summary>
        /// True only if no tile in the current state slot has OrderAspect set; once one does, the
        /// result stays false. An empty slot yields true.
        /// </summary>
        internal bool ChangePage
        {
            get
            {
                bool toggleTemplate = true;
                // The returned index must exist in nodeCount, so overrides of ToggleAssistant and
                // GenerateBuilder have to agree.
                int valueIndex = this.ToggleAssistant();
                foreach (KeyValuePair<long, ConditionScope> kv in this.nodeCount[valueIndex])
                {
                    toggleTemplate = toggleTemplate ? !kv.Value.OrderAspect : false;
                }
                return toggleTemplate;
            }
        }

        internal virtual void UncheckAssembly()
        {
        }
        
        protected virtual void GenerateBuilder()
        {            
            this.nodeCount = new Dictionary<long, ConditionScope>[1];
            this.nodeCount[0] = new Dictionary<long, ConditionScope>();
        }

        internal virtual int ToggleAssistant()
        {
            return 0;
        }

        internal virtual void EditRegistry()
        {
        }

        internal virtual void TestReference(IEnumerable<ConditionScope> insertService)
        {
            this.TestReference(this, insertService, 0);
        }

        internal void TestReference(Canvas pdfAnnotationPanel, IEnumerable<ConditionScope> insertService, int childVersion)
        {
            // Tile grid step in panel units, from ExtractEmulator(512). With a step of 256, a tile
            // at LoadXmlFile 2 and SortMethod 1 is placed at left 512, top 256.
            int decimalDigits = this.reasonCount.DisconnectStream.ExtractEmulator(512d);
            foreach (ConditionScope childMap in insertService)
            {
                // For a known tile id only the image source is refreshed, keeping its position;
                // new tiles are created at their source's natural size.
                if (this.log.ContainsKey(childMap.ClearProject))
                {
                    this.log[childMap.ClearProject].Source = childMap.TestReference;
                }
                else
                {
                    FileLayout image = new FileLayout(childMap);
                    image.SnapsToDevicePixels = true;
                    image.Source = childMap.TestReference;

                    image.Width = childMap.TestReference.Width;
                    image.Height = childMap.TestReference.Height;

                    Canvas.SetLeft(image, childMap.LoadXmlFile * decimalDigits);
                    Canvas.SetTop(image, childMap.SortMethod * decimalDigits);

                    // New images go in at childVersion and each one after it, so a batch keeps its
                    // order and sits before children already at or after that index, which draws
                    // it beneath them.
                    pdfAnnotationPanel.Children.Insert(childVersion, image);
                    childVersion++;

                    this.log[childMap.ClearProject] = image;
                }
            }
        }

        internal virtual void IncreaseCommand(Dictionary<long, ConditionScope> removalService)
        {
            this.IncreaseCommand(this, removalService);
        }

        internal void IncreaseCommand(Canvas pdfAnnotationPanel, Dictionary<long, ConditionScope> removalService)
        {
            // The ToggleBuilder of the first incoming tile is the level being replaced; an empty
            // set leaves it at 0.
            int rank = 0;
            foreach (ConditionScope childMap in removalService.Values)
            {
                rank = childMap.ToggleBuilder;
                break;
            }
            // Iterates a copy because removing entries from log while enumerating it would throw.
            foreach (KeyValuePair<long, FileLayout> childImage in new Dictionary<long, FileLayout>(this.log))
            {
                KeyValuePair<long, FileLayout> image = childImage;
                // Drops only images whose id is absent from the incoming set and whose
                // ToggleBuilder equals that level; images at other levels stay.
                if (!removalService.ContainsKey(image.Key))
                {
                    if (image.Value.RegisterTemplate.ToggleBuilder == rank)
                    {
                        pdfAnnotationPanel.Children.Remove(childImage.Value);
                        this.log.Remove(childImage.Key);
                    }
                }
            }
        }

        internal virtual void NavigateReference(Dictionary<long, ConditionScope> removalService)
        {
            this.NavigateReference(this, removalService);
        }

        /// <summary>
        /// Removes from the caller's dictionary every tile already shown, leaving only those still
        /// to be added. Enumerating log while changing removalService is allowed because they are
        /// different collections.
        /// </summary>
        internal void NavigateReference(Canvas pdfAnnotationPanel, Dictionary<long, ConditionScope> removalService)
        {
            foreach (KeyValuePair<long, FileLayout> childImage in this.log)
            {
                if (removalService.ContainsKey(childImage.Key))
                {
                    removalService.Remove(childImage.Key);
                }
            }
        }

        internal virtual void SearchCondition()
        {
            this.SearchCondition(this);
        }

        internal void SearchCondition(Canvas pdfAnnotationPanel)
        {
            // Walks backwards so RemoveAt does not shift children not yet visited.
            for (int i = pdfAnnotationPanel.Children.Count - 1; i >= 0; i--)
            {
                if (pdfAnnotationPanel.Children[i] is FileLayout)
                {
                    pdfAnnotationPanel.Children.RemoveAt(i);
                }
            }
            this.log.Clear();
            this.UncheckClient(pdfAnnotationPanel);
        }

        internal virtual void DetachPlugin()
        {
            this.DetachPlugin(this);
        }

        internal void DetachPlugin(Canvas pdfAnnotationPanel)
        {
        }

        internal virtual void OpenEditor()
        {
            this.OpenEditor(this);
        }

        internal void OpenEditor(Canvas pdfAnnotationPanel)
        {
            int position = 0;
            while (position < pdfAnnotationPanel.Children.Count)
            {
                FileLayout image = pdfAnnotationPanel.Children[position] as FileLayout;
                if (image != null)
                {
                    // Images from another ToggleBuilder level are moved and scaled by the ratio of
                    // the current FindPlugin to that level. For FindPlugin 4 and a level of 2 the
                    // factor is 2, so PrintMenuItem 100 gives left 201 (truncated, plus 1), and
                    // the image is drawn twice as large from its top-left corner.
                    if (image.RegisterTemplate.ToggleBuilder != this.reasonCount.FindPlugin)
                    {
                        double scalingFactor = (double)reasonCount.FindPlugin / (double)image.RegisterTemplate.ToggleBuilder;
                        Canvas.SetLeft(image, (int)(image.RegisterTemplate.PrintMenuItem * scalingFactor) + 1);
                        Canvas.SetTop(image, (int)(image.RegisterTemplate.RegisterAction * scalingFactor) + 1);
                        image.RenderTransform = new ScaleTransform(scalingFactor, scalingFactor);
                    }
                }
                position++;
            }
        }

        internal virtual void AllocateStream()
        {
            this.AllocateStream(this);
        }

        internal void AllocateStream(Canvas pdfAnnotationPanel)
        {
            for (int i = pdfAnnotationPanel.Children.Count - 1; i >= 0; i--)
            {
                FileLayout image = pdfAnnotationPanel.Children[i] as FileLayout;
                if (image != null)
                {
                    // Each image whose level differs from FindPlugin leaves log, has its
                    // ConditionScope passed to the tile manager's QuoteEmulator, and is removed
                    // from the panel; the backward loop keeps indices valid.
                    if (image.RegisterTemplate.ToggleBuilder != this.reasonCount.FindPlugin)
                    {
                        bool allowToRemove = this.log.Remove(image.RegisterTemplate.ClearProject);
                        reasonCount.DisconnectStream.TileManager.PublishPartition.QuoteEmulator(image.RegisterTemplate);
                        pdfAnnotationPanel.Children.RemoveAt(i);
                    }
                }
            }
        }

        internal virtual void UncheckClient()
        {
            this.UncheckClient(this);
        }

        /// <summary>
        /// Passes every image's ConditionScope to QuoteEmulator but leaves the images on the panel
        /// and in log.
        /// </summary>
        internal void UncheckClient(Canvas pdfAnnotationPanel)
        {
            int position = 0;
            while (position < pdfAnnotationPanel.Children.Count)
            {
                FileLayout image = pdfAnnotationPanel.Children[position] as FileLayout;
                if (image != null)
                {
                    reasonCount.DisconnectStream.TileManager.PublishPartition.QuoteEmulator(image.RegisterTemplate);
                }
                position++;
            }
        }

        /// <summary>
        /// Clears every child, not only tile images, and clears log, without passing tiles to
        /// QuoteEmulator.
        /// </summary>
        internal virtual void DeleteFunction()
        {
            this.Children.Clear();
            this.log.Clear();
        }

        /// <summary>
        /// The base mapping returns the origin; WindowEditor overrides it with a proportional
        /// mapping.
        /// </summary>
        internal virtual Point ShowGroup(double x, double y)
        {
            return new Point(0, 0);
        }
    }
}
