/*
 * A per-annotation control that places itself over its layout, shows tooltips, and turns mouse
 * clicks into document-view events and handler selection calls. IncreaseDatabase sizes and
 * positions it from the layout's DPI-adjusted bounds and may attach an adorner when the active
 * StubProvider reports the layout; AttachTemplate and IncreaseMenu add and remove that adorner,
 * held in firstData. Mouse down records a double click, mouse up raises click events, right-button
 * up raises context-menu events, and left-button down selects through the handler. EditStream
 * builds the tooltip from the view's AnnotationToolTips provider and lets view events change or
 * cancel it.
 */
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
    internal class FunctionEditor : AssemblyAttribute
    {
        /// <summary>
        /// Tooltip produced by the latest EditStream call; reset to null at the start of each call.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Rewritten on every press from ClickCount, and cleared when OnMouseUp handles a double
        /// click while no form field is active.
        /// </summary>
        private bool isDoubleClick;
        /// <summary>
        /// The adorner attached to the adorner layer, or null when none is; IncreaseDatabase and
        /// OnMouseLeftButtonDown read it to tell whether one is attached.
        /// </summary>
        protected NodeHelper firstData;

        internal FunctionEditor(TreeNodeLayout layout) : base(layout)
        {
            isDoubleClick = false;

            // A zero initial delay makes the tooltip appear as soon as the pointer enters.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        internal NodeHelper FindTreeNode
        {
            get
            {
                return firstData;
            }

            set
            {
                this.firstData = value;
            }
        }

        protected override void ExtractPlugin()
        {
            // One empty dictionary per slot up to firstUrl.ChangeBuilder; a count of 3 gives three
            // separate dictionaries, none shared.
            propStoreCache = new System.Collections.Generic.Dictionary<long, DockingPaneSettings>[firstUrl.ChangeBuilder];

            for (int i = 0; i < this.propStoreCache.Length; i++)
            {
                propStoreCache[i] = new System.Collections.Generic.Dictionary<long, DockingPaneSettings>();
            }
        }

        /// <summary>
        /// Returns 1 only for a PdfVisualCheckWidget whose Checked is true; unchecked boxes and
        /// every other kind of annotation give 0.
        /// </summary>
        internal override int FreeAssistant()
        {
            var checkbox = (this.firstUrl as TreeNodeLayout).HideCommand as PdfVisualCheckWidget;

            if (checkbox == null)
                return 0;

            return checkbox.Checked ? 1 : 0;
        }

        /// <summary>
        /// Places the control without an adorner, then hides it when the view hides form fields
        /// (TextFileAttribute layouts) or annotations (all others). Visibility is only set to
        /// Hidden here, never restored.
        /// </summary>
        internal override void FormatStub()
        {
            this.IncreaseDatabase(false);

            var layout = this.firstUrl as TreeNodeLayout;

            if (layout is TextFileAttribute)
            {
                // Don't show widgets when FormFields are hidden.
                if (!layout.DisposeXmlFile.ShowFormFields)
                {
                    this.Visibility = Visibility.Hidden;
                    return;
                }
            }

            if (!(layout is TextFileAttribute))
            {
                // Don't show annotations when Annotations are hidden.
                if (!layout.DisposeXmlFile.ShowAnnotations)
                {
                    this.Visibility = Visibility.Hidden;
                    return;
                }
            }
        }

        internal override void UncheckTextFile()
        {
            base.UncheckTextFile();

            // The adorner is removed after the base handling.
            IncreaseMenu();
        }

        /// <summary>
        /// Scales a control-relative point onto the annotation's visual rectangle: with ActualWidth
        /// 50 and a rectangle width of 100, x = 10 becomes 20.
        /// </summary>
        internal override System.Windows.Point IncreasePlugin(double x, double y)
        {
            // transform actual visual on screen to visual coordinates.
            x = x / this.ActualWidth * ((TreeNodeLayout)this.firstUrl).HideCommand.VisualRectangle.Width;
            y = y / this.ActualHeight * ((TreeNodeLayout)this.firstUrl).HideCommand.VisualRectangle.Height;

            return new System.Windows.Point(x, y);
        }

        internal void IncreaseDatabase(bool enableAdorner)
        {
            var layout = this.firstUrl as TreeNodeLayout;
            var view = layout.DisposeXmlFile;

            // update control size and location.
            Canvas.SetLeft(this,  (double)view.AdjustSizeWithScreenDpi(layout.DetachWindow));
            Canvas.SetTop(this, (double)view.AdjustSizeWithScreenDpi(layout.SearchAction));
            Width = (double)view.AdjustSizeWithScreenDpi(layout.EditTeltanex);
            Height = (double)view.AdjustSizeWithScreenDpi(layout.UncheckBuilder);

            // Empty virtual hook run after each placement, for derived classes.
            DetachDevice();

            // enable adorner if control is active.
            if (enableAdorner)
            {
                var handler = view.ActiveInteractionHandler as StubProvider;

                if (handler != null)
                {
                    // Attaches only when the handler's FreeControl accepts the layout and no
                    // adorner is attached yet, so one is never added twice; the mode is 0 when
                    // NavigateAction is set, else the layout's ToggleCondition.
                    if (handler.FreeControl(layout) && this.firstData == null)
                    {
                        this.AttachTemplate((handler.NavigateAction ? 0 : layout.ToggleCondition()), false);
                    }
                }
            }
        }

        protected virtual void DetachDevice()
        {
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The tooltip is rebuilt on every enter and removed on leave, so provider changes show
            // on the next hover.
            this.ToolTip = this.EditStream(this.firstUrl as TreeNodeLayout);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            this.ToolTip = null;
        }

        protected override void OnToolTipOpening(System.Windows.Controls.ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Recorded for a press of any button.
            isDoubleClick = e.ClickCount > 1;

            // Marked handled only when the handler is a StubContext, which stops the event from
            // bubbling further.
            e.Handled = firstUrl.DisposeXmlFile.ActiveInteractionHandler is StubContext;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            var layout = this.firstUrl as TreeNodeLayout;
            var view = layout.DisposeXmlFile as PdfDocumentView;
            if (view != null)
            {
                // Coordinates are taken relative to PagesView, DPI-adjusted and mapped to visual
                // and standard page points as for a page click.
                var position = e.GetPosition(view.PagesView);

                var pdfPage = layout.HideDatabase.RegisterOptions.Page;

                var visualPoint = layout.HideDatabase.ReplaceBookmark(layout.DisposeXmlFile.AdjustSizeWithScreenDpi(position.X), layout.DisposeXmlFile.AdjustSizeWithScreenDpi(position.Y));

                var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

                var clickArgs = new PdfVisualAnnotationClickEventArgs(layout.HideCommand, position, visualPoint, standardPoint, e.ChangedButton);

                // While a form field is active no click event is raised, though ProcessActivity
                // below still runs.
                if (!view.IsFormFieldActive)
                {
                    if (isDoubleClick)
                    {
                        isDoubleClick = false;
                        view.ShowTemplate(clickArgs);
                        // After a double-click, PagesView.NavigateForm is called as well.
                        view.PagesView.NavigateForm();
                    }
                    else
                    {
                        view.SaveCommand(clickArgs);
                    }
                }

                view.ProcessActivity(layout, e.ChangedButton);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marked handled without calling the base, so the left-button up goes no further up
            // the tree.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            var layout = this.firstUrl as TreeNodeLayout;
            var view = layout.DisposeXmlFile as PdfDocumentView;
            if (view != null)
            {
                // The default menu is optional, but ListCondition is raised for every right-button
                // up and the event is marked handled.
                if (view.ShowDefaultAnnotationContextMenu)
                {
                    view.ReplaceClient((this.firstUrl as TreeNodeLayout).HideCommand);
                }

                var position = e.GetPosition(view.PagesView);

                var pdfPage = layout.HideDatabase.RegisterOptions.Page;

                var visualPoint = layout.HideDatabase.ReplaceBookmark(layout.DisposeXmlFile.AdjustSizeWithScreenDpi(position.X), layout.DisposeXmlFile.AdjustSizeWithScreenDpi(position.Y));

                var standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);

                var clickArgs = new PdfVisualAnnotationClickEventArgs(layout.HideCommand, position, visualPoint, standardPoint, e.ChangedButton);
                view.ListCondition(clickArgs);
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var layout = this.firstUrl as TreeNodeLayout;
            var view = layout.DisposeXmlFile as PdfDocumentView;
            if (view != null)
            {
                // Selection needs a StubProvider handler and is skipped for widgets in
                // EditAnnotations mode, for non-widgets in EditFormFields mode, and when the
                // rounded point lies outside the layout's NavigateDomain.
                var handler = view.ActiveInteractionHandler as StubProvider;

                if (handler == null)
                {
                    return;
                }

                if (view.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && layout.HideCommand.Annotation.Type == PdfAnnotationType.Widget)
                {
                    return;
                }

                if (view.UserInteractionMode == PdfUserInteractionMode.EditFormFields && layout.HideCommand.Annotation.Type != PdfAnnotationType.Widget)
                {
                    return;
                }
                var point = e.GetPosition(view.PagesView);

                if (!this.firstUrl.NavigateDomain((int)(point.X + 0.5), (int)(point.Y + 0.5)))
                {
                    return;
                }

                // With Ctrl, HideDatabase gets false when an adorner is attached and true
                // otherwise; without Ctrl, HideCommand runs first, then HideDatabase with true.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (this.firstData != null)
                    {
                        handler.HideDatabase(this.firstUrl as TreeNodeLayout, false);
                    }
                    else
                    {
                        handler.HideDatabase(this.firstUrl as TreeNodeLayout, true);
                    }
                }
                else
                {
                    handler.HideCommand();
                    handler.HideDatabase(this.firstUrl as TreeNodeLayout, true);
                }

                // Only reached when every check above passed.
                e.Handled = true;
            }
        }

        internal void AttachTemplate(int mode, bool option)
        {
            // Without an adorner layer among the ancestors nothing happens and firstData keeps its
            // value.
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);

            if (adornerLayer != null)
            {
                var layout = this.firstUrl as TreeNodeLayout;

                firstData = layout.HideNetwork(mode, option);

                adornerLayer.Add(this.firstData);
            }
        }

        /// <summary>
        /// Clears the tooltip, removes the adorner from its layer, calls ReplaceDirectory and nulls
        /// firstData; if no adorner layer is found, firstData is kept.
        /// </summary>
        internal void IncreaseMenu()
        {
            if (this.firstData != null)
            {
                this.firstData.ToolTip = null;

                var adornerLayer = AdornerLayer.GetAdornerLayer(this);

                if (adornerLayer != null)
                {
                    adornerLayer.Remove(this.firstData);

                    this.firstData.ReplaceDirectory();

                    this.firstData = null;
                }
            }
        }

        /// <summary>
        /// Builds a vertical panel with a bold title box and a contents box, filled by the view's
        /// AnnotationToolTips provider; field widgets get an empty title and their field's
        /// AlternateName instead. Returns null when the view has no provider, when both texts end
        /// up empty, or when the popup event cancels.
        /// </summary>
        internal ToolTip EditStream(TreeNodeLayout annotationLayout)
        {
            toolTip = null;

            var layout = annotationLayout;
            var view = layout.DisposeXmlFile as PdfDocumentView;

            if (view != null)
            {
                if (view.AnnotationToolTips != null)
                {
                    var panel = new StackPanel { Orientation = Orientation.Vertical };

                    var titleBox = new TextBox
                    {
                        FontWeight = FontWeights.Bold,
                        TextWrapping = TextWrapping.Wrap,
                        Background = new SolidColorBrush(Colors.Transparent),
                        BorderThickness = new Thickness(0)
                    };

                    var contentsBox = new TextBox
                    {
                        TextWrapping = TextWrapping.Wrap,
                        Background = new SolidColorBrush(Colors.Transparent),
                        BorderThickness = new Thickness(0)
                    };

                    var title = view.AnnotationToolTips.ListBitmap(layout.HideCommand);

                    if (!string.IsNullOrEmpty(title))
                    {
                        titleBox.Text = title;
                    }

                    var contents = view.AnnotationToolTips.SearchAspect(layout.HideCommand);

                    if (!string.IsNullOrEmpty(contents))
                    {
                        contentsBox.Text = contents;
                    }

                    var visualWidget = layout.HideCommand as PdfVisualFieldWidget;
                    if (visualWidget != null)
                    {
                        titleBox.Text = string.Empty;
                        contentsBox.Text = visualWidget.VisualField.Field.AlternateName;
                    }

                    // Listeners of InsertOutline may replace Title and Contents; the texts are
                    // read back from the arguments afterwards.
                    var contentArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(layout.HideCommand, titleBox.Text, contentsBox.Text);

                    view.InsertOutline(contentArgs);

                    titleBox.Text = contentArgs.Title;
                    contentsBox.Text = contentArgs.Contents;

                    var isEmpty = true;
                    if (!string.IsNullOrEmpty(titleBox.Text))
                    {
                        panel.Children.Add(titleBox);
                        isEmpty = false;
                    }

                    if (!string.IsNullOrEmpty(contentsBox.Text))
                    {
                        panel.Children.Add(contentsBox);
                        isEmpty = false;
                    }

                    // Only non-empty boxes were added, so a panel with neither yields no tooltip.
                    if (!isEmpty)
                    {
                        toolTip = new ToolTip { Content = panel };
                    }
                }
            }

            if (this.toolTip != null)
            {
                // Listeners of OpenActivity may cancel the tooltip or set a size.
                var popupArgs = new PdfVisualAnnotationToolTipPopupEventArgs(layout.HideCommand, false, new Size(toolTip.ActualWidth, toolTip.ActualHeight));
                view.OpenActivity(popupArgs);

                if (popupArgs.Cancel)
                {
                    this.toolTip = null;
                }
                else
                {
                    // A size is applied only when both width and height are above zero.
                    if (popupArgs.ToolTipSize.Width > 0)
                    {
                        if (popupArgs.ToolTipSize.Height > 0)
                        {
                            this.toolTip.Width = popupArgs.ToolTipSize.Width;
                            this.toolTip.Height = popupArgs.ToolTipSize.Height;
                        }
                    }
                }
            }

            return this.toolTip;
        }
    }
}
