/*
 * A WPF element that sits over one annotation visual of a PDF viewer and handles its placement,
 * visibility, selection, mouse input and tooltip. NavigateTeltanex places and sizes it on its
 * parent canvas from the viewer's coordinates, scaled by screen DPI, and UnregisterStore calls it
 * before deciding whether the element is shown. Mouse events become click event args that carry
 * three points: the point on the pages view, the visual page point and the standard page point.
 * These args go to the owning PdfDocumentView. Selection is an adorner held in reasonAvailable:
 * SelectNetwork adds it to the adorner layer, and UncheckControl removes it (DetachDrive calls
 * UncheckControl). On hover, CheckRegistry builds a tooltip that the view can rewrite, resize or
 * cancel.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Graphics;
    using MivaFen.View.Forms;

    internal class FileAttribute : DeploymentSettings
    {
        /// <summary>
        /// Rebuilt on every CheckRegistry call. It stays null when there is no text to show or when
        /// the view cancels the popup.
        /// </summary>
        private ToolTip annotationToolTip;

        /// <summary>
        /// OnMouseDown sets this from ClickCount, and OnMouseUp reads it and resets it.
        /// </summary>
        private bool isDoubleClick;

        /// <summary>
        /// The selection adorner now in the adorner layer, or null when nothing is selected.
        /// </summary>
        protected MenuItemList reasonAvailable;

        internal FileAttribute(Deployment visual) : base(visual)
        {
            this.isDoubleClick = false;

            // A zero delay makes the tooltip open as soon as the pointer enters.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        internal MenuItemList ReplaceComponent
        {
            get
            {
                return this.reasonAvailable;
            }

            set
            {
                this.reasonAvailable = value;
            }
        }

        protected override void CleanPath()
        {
            // Creates one dictionary for each unit of SelectServer; a value of 3 gives three
            // slots. The loop is needed because array elements start out null.
            this.childFilter = new Dictionary<long, SolutionStack>[this.valuesDisposed.SelectServer];

            for (int i = 0; i < this.childFilter.Length; i++)
            {
                this.childFilter[i] = new Dictionary<long, SolutionStack>();
            }
        }

        internal override int ListBitmap()
        {
            // Returns 1 only for a checked check widget. Any other visual, including a non-check
            // widget, gives 0.
            PdfVisualCheckWidget checkWidget = (this.valuesDisposed as Deployment).OpenBitmap as PdfVisualCheckWidget;

            if (checkWidget == null)
            {
                return 0;
            }

            return checkWidget.Checked ? 1 : 0;
        }

        internal override void UnregisterStore()
        {
            // The element is repositioned without selection and reset to Visible on each call, so
            // a Hidden state from an earlier call does not carry over.
            this.NavigateTeltanex(false);

            this.Visibility = Visibility.Visible;

            Deployment viewer = this.valuesDisposed as Deployment;

            // StubEditor viewers follow ShowFormFields, and every other viewer follows
            // ShowAnnotations.
            if (viewer is StubEditor)
            {
                if (!viewer.CloseSymbol.ShowFormFields)
                {
                    this.Visibility = Visibility.Hidden;
                    return;
                }
            }

            if (!(viewer is StubEditor))
            {
                if (!viewer.CloseSymbol.ShowAnnotations)
                {
                    this.Visibility = Visibility.Hidden;
                }
            }
        }

        internal override void DetachDrive()
        {
            base.DetachDrive();

            // The selection adorner is removed after the base detach has run.
            this.UncheckControl();
        }

        internal override Point ReduceDirectory(double x, double y)
        {
            // Scales a point in this element's space to the visual rectangle by proportion. For
            // example, x = 50 with ActualWidth 100 and a rectangle width of 300 gives 150.
            x = (x / this.ActualWidth) * (this.valuesDisposed as Deployment).OpenBitmap.VisualRectangle.Width;
            y = (y / this.ActualHeight) * (this.valuesDisposed as Deployment).OpenBitmap.VisualRectangle.Height;
            return new Point(x, y);
        }

        internal void NavigateTeltanex(bool showSelection)
        {
            Deployment viewer = (this.valuesDisposed as Deployment);
            ContextStack context = viewer.CloseSymbol;

            // Position and size pass through AdjustSizeWithScreenDpi so the element lines up with
            // the rendered page.
            Canvas.SetLeft(this, context.AdjustSizeWithScreenDpi(viewer.NavigateSymbol));
            Canvas.SetTop(this, context.AdjustSizeWithScreenDpi(viewer.BuildAspect));

            this.Width = context.AdjustSizeWithScreenDpi(viewer.QuoteBitmap);
            this.Height = context.AdjustSizeWithScreenDpi(viewer.ToggleGroup);

            // A subclass hook that runs after layout is set and before any selection is restored.
            this.EditSolution();

            if (showSelection)
            {
                WindowLayout manager = context.ActiveInteractionHandler as WindowLayout;

                if (manager != null)
                {
                    if (manager.ExtractTeltanex(viewer))
                    {
                        // An adorner is recreated only when none is held, which avoids a second
                        // one. The index is 0 when EnableToolbox is set; otherwise it comes from
                        // the viewer's PublishDomain.
                        if (this.reasonAvailable == null)
                        {
                            this.SelectNetwork(manager.EnableToolbox ? 0 : viewer.PublishDomain(), false);
                        }
                    }
                }
            }
        }

        protected virtual void EditSolution()
        {
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // Rebuilt on each enter so the content is current. A null result leaves the element
            // with no tooltip.
            ToolTip toolTip = this.CheckRegistry((this.valuesDisposed as Deployment));

            this.ToolTip = toolTip;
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

            // ClickCount is 2 on the second press of a double-click, and that is what OnMouseUp
            // acts on.
            this.isDoubleClick = e.ClickCount > 1;

            // The press is marked handled only while a DomainSettings handler is active; otherwise
            // it keeps routing.
            e.Handled = this.valuesDisposed.CloseSymbol.ActiveInteractionHandler is DomainSettings;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            Deployment viewer = this.valuesDisposed as Deployment;
            PdfDocumentView documentView = viewer.CloseSymbol as PdfDocumentView;

            if (documentView != null)
            {
                Point position = e.GetPosition(documentView.PagesView);
                PdfPage activePage = viewer.HideContext.HideVector.Page;

                // The position is taken relative to PagesView, adjusted for DPI, mapped by
                // GenerateForm to a visual page point and then converted to a standard page point.
                PdfPoint visualPosition = viewer.HideContext.GenerateForm(viewer.CloseSymbol.AdjustSizeWithScreenDpi(position.X), viewer.CloseSymbol.AdjustSizeWithScreenDpi(position.Y));
                PdfPoint standardPosition = activePage.ConvertVisualPointToStandardPoint(visualPosition);

                PdfVisualAnnotationClickEventArgs clickArgs = new PdfVisualAnnotationClickEventArgs(viewer.OpenBitmap, position, visualPosition, standardPosition, e.ChangedButton);

                // While a form field is active, clicks are not dispatched, but UncheckDialog still
                // runs below.
                if (!documentView.IsFormFieldActive)
                {
                    if (this.isDoubleClick)
                    {
                        // The flag is cleared here so the next single click is not taken for a
                        // double-click.
                        this.isDoubleClick = false;

                        documentView.FreePane(clickArgs);

                        documentView.PagesView.ConnectPath();
                    }
                    else
                    {
                        documentView.DisconnectBuilder(clickArgs);
                    }
                }

                documentView.UncheckDialog(viewer, e.ChangedButton);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marks the left-button release handled so it stops routing to ancestor handlers.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            Deployment viewer = this.valuesDisposed as Deployment;
            PdfDocumentView documentView = viewer.CloseSymbol as PdfDocumentView;

            if (documentView != null)
            {
                // The default context menu opens only when the view allows it. The click args
                // reach ProcessSolution either way.
                if (documentView.ShowDefaultAnnotationContextMenu)
                {
                    documentView.NavigateTreeNode((this.valuesDisposed as Deployment).OpenBitmap);
                }

                Point position = e.GetPosition(documentView.PagesView);
                PdfPage activePage = viewer.HideContext.HideVector.Page;

                PdfPoint visualPosition = viewer.HideContext.GenerateForm(viewer.CloseSymbol.AdjustSizeWithScreenDpi(position.X), viewer.CloseSymbol.AdjustSizeWithScreenDpi(position.Y));
                PdfPoint standardPosition = activePage.ConvertVisualPointToStandardPoint(visualPosition);

                PdfVisualAnnotationClickEventArgs clickArgs = new PdfVisualAnnotationClickEventArgs(viewer.OpenBitmap, position, visualPosition, standardPosition, e.ChangedButton);

                documentView.ProcessSolution(clickArgs);

                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Deployment viewer = this.valuesDisposed as Deployment;
            PdfDocumentView documentView = viewer.CloseSymbol as PdfDocumentView;

            if (documentView != null)
            {
                // Selection is handled only under a WindowLayout handler. In the checks below,
                // EditAnnotations ignores widgets, EditFormFields ignores anything that is not a
                // widget, and other modes accept both.
                WindowLayout manager = documentView.ActiveInteractionHandler as WindowLayout;

                if (manager == null)
                {
                    return;
                }

                if (documentView.UserInteractionMode == PdfUserInteractionMode.EditAnnotations)
                {
                    if (viewer.OpenBitmap.Annotation.Type == PdfAnnotationType.Widget)
                    {
                        return;
                    }
                }

                if (documentView.UserInteractionMode == PdfUserInteractionMode.EditFormFields)
                {
                    if (viewer.OpenBitmap.Annotation.Type != PdfAnnotationType.Widget)
                    {
                        return;
                    }
                }

                Point position = e.GetPosition(documentView.PagesView);

                // Adding 0.5 before the int cast rounds positive values to the nearest pixel; 12.6
                // becomes 13. A false result from ExitDevice leaves the event unhandled.
                if (!this.valuesDisposed.ExitDevice((int)(position.X + 0.5), (int)(position.Y + 0.5)))
                {
                    return;
                }

                AdornerLayer.GetAdornerLayer(this);

                // With Ctrl held, HideContext gets false when an adorner is already held and true
                // otherwise. Without Ctrl, manager.OpenBitmap runs first and then HideContext gets
                // true.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (this.reasonAvailable != null)
                    {
                        manager.HideContext((this.valuesDisposed as Deployment), false);
                    }
                    else
                    {
                        manager.HideContext((this.valuesDisposed as Deployment), true);
                    }
                }
                else
                {
                    manager.OpenBitmap();

                    manager.HideContext((this.valuesDisposed as Deployment), true);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Asks the viewer for an adorner built from index and flag and puts it in the adorner
        /// layer. When no layer is found, nothing changes.
        /// </summary>
        internal void SelectNetwork(int index, bool flag)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

            if (adornerLayer != null)
            {
                Deployment viewer = (this.valuesDisposed as Deployment);

                this.reasonAvailable = viewer.ShowForm(index, flag);

                adornerLayer.Add(this.reasonAvailable);
            }
        }

        /// <summary>
        /// Removal needs an adorner layer. If none is found, the reference is kept so a later call
        /// can try again.
        /// </summary>
        internal void UncheckControl()
        {
            if (this.reasonAvailable != null)
            {
                // The adorner's tooltip is cleared before it leaves the layer.
                this.reasonAvailable.ToolTip = null;

                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

                if (adornerLayer != null)
                {
                    adornerLayer.Remove(this.reasonAvailable);
                    // SelectVector runs on the removed adorner before the reference is dropped.
                    this.reasonAvailable.SelectVector();
                    this.reasonAvailable = null;
                }
            }
        }

        /// <summary>
        /// Returns null unless the viewer's view is a PdfDocumentView with a tooltip provider and
        /// the final title or contents is non-empty.
        /// </summary>
        internal ToolTip CheckRegistry(Deployment viewer)
        {
            this.annotationToolTip = null;

            PdfDocumentView documentView = viewer.CloseSymbol as PdfDocumentView;

            if (documentView != null)
            {
                if (documentView.AnnotationToolTips != null)
                {
                    if (this.annotationToolTip != null)
                    {
                        this.annotationToolTip.Content = null;
                        this.annotationToolTip = null;
                    }

                    StackPanel stackPanel = new StackPanel() { Orientation = Orientation.Vertical };

                    TextBox tbTitle = new TextBox() { FontWeight = System.Windows.FontWeights.Bold, TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new System.Windows.Thickness(0) };
                    TextBox tbContent = new TextBox() { TextWrapping = TextWrapping.Wrap, Background = new SolidColorBrush(Colors.Transparent), BorderThickness = new System.Windows.Thickness(0) };

                    // The title and contents come from the provider. An empty result leaves that
                    // text box blank.
                    string toolTipTitle = documentView.AnnotationToolTips.OpenAssistant(viewer.OpenBitmap);

                    if (!string.IsNullOrEmpty(toolTipTitle))
                    {
                        tbTitle.Text = toolTipTitle;
                    }

                    string toolTipContent = documentView.AnnotationToolTips.RegisterSymbol(viewer.OpenBitmap);

                    if (!string.IsNullOrEmpty(toolTipContent))
                    {
                        tbContent.Text = toolTipContent;
                    }

                    PdfVisualFieldWidget fieldWidget = viewer.OpenBitmap as PdfVisualFieldWidget;

                    // For a field widget, the title is cleared and the contents become the field's
                    // AlternateName, replacing the provider's text.
                    if (fieldWidget != null)
                    {
                        tbTitle.Text = "";
                        tbContent.Text = fieldWidget.VisualField.Field.AlternateName;
                    }

                    PdfVisualAnnotationToolTipContentRequestedEventArgs toolTipRequestContentEventArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(viewer.OpenBitmap, tbTitle.Text, tbContent.Text);

                    // QuoteFile lets the view rewrite both texts through the args, which are read
                    // back afterwards.
                    documentView.QuoteFile(toolTipRequestContentEventArgs);

                    tbTitle.Text = toolTipRequestContentEventArgs.Title;
                    tbContent.Text = toolTipRequestContentEventArgs.Contents;

                    // Only non-empty boxes are added, with the title above the contents. An empty
                    // title with contents "x" gives a panel holding only the contents box, and two
                    // empty texts give no tooltip.
                    bool isEmpty = true;

                    if (!string.IsNullOrEmpty(tbTitle.Text))
                    {
                        stackPanel.Children.Add(tbTitle);

                        isEmpty = false;
                    }

                    if (!string.IsNullOrEmpty(tbContent.Text))
                    {
                        int index = stackPanel.Children.Add(tbContent);
                        isEmpty = false;
                    }

                    if (!isEmpty)
                    {
                        this.annotationToolTip = new ToolTip();
                        this.annotationToolTip.Content = stackPanel;
                    }
                }
            }

            if (this.annotationToolTip != null)
            {
                // The size passed is the tooltip's ActualWidth and ActualHeight, taken before it
                // is shown.
                PdfVisualAnnotationToolTipPopupEventArgs popupArgs = new PdfVisualAnnotationToolTipPopupEventArgs(viewer.OpenBitmap, false, new Size(this.annotationToolTip.ActualWidth, this.annotationToolTip.ActualHeight));

                documentView.BuildBuilder(popupArgs);

                // Cancel drops the tooltip, so null is returned. A size is applied only when both
                // dimensions are above 0, so 200 by 0 keeps the default sizing.
                if (popupArgs.Cancel)
                {
                    this.annotationToolTip = null;
                }
                else
                {
                    if (popupArgs.ToolTipSize.Width > 0)
                    {
                        if (popupArgs.ToolTipSize.Height > 0)
                        {
                            this.annotationToolTip.Width = popupArgs.ToolTipSize.Width;
                            this.annotationToolTip.Height = popupArgs.ToolTipSize.Height;
                        }
                    }
                }
            }

            return this.annotationToolTip;
        }
    }
}
