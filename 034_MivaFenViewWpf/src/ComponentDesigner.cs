/*
 * A ClientLayout subclass that stands on the page for one EditorSet. It sizes itself from the
 * EditorSet, hides itself when the view turns the matching display option off, and forwards mouse
 * input to the view as PdfVisualAnnotationClickEventArgs. It also manages one IconFactory adorner
 * in its adorner layer and builds a tooltip on demand. The tooltip's text passes through the
 * view's AnnotationToolTips and two events that can rewrite or cancel it. Every member casts
 * categoryLength to EditorSet, so the owner must be one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
    internal class ComponentDesigner : ClientLayout
    {
        /// <summary>
        /// Holds the tooltip last built by GenerateRegistry, or null when there was no text or the
        /// popup event cancelled it.
        /// </summary>
        private ToolTip firstVersion;
        /// <summary>
        /// Set by OnMouseDown when the press is a multi-click, and consumed by OnMouseUp.
        /// </summary>
        private bool syncObjectID;
        /// <summary>
        /// The adorner currently added for this control, or null when none is attached.
        /// </summary>
        protected IconFactory wrapperSet;

        internal ComponentDesigner(EditorSet annotationItem)
            : base(annotationItem)
        {
            syncObjectID = false;
            // A zero initial delay makes the tooltip appear as soon as the pointer rests on the
            // control.
            ToolTipService.SetInitialShowDelay(this, 0);
        }

        internal IconFactory EditSolution
        {
            get { return wrapperSet; }
            set { wrapperSet = value; }
        }

        /// <summary>
        /// Allocates UncheckSymbol slots instead of the base single slot. This relies on
        /// categoryLength being assigned before the base constructor calls this method.
        /// </summary>
        protected override void PrintToolbar()
        {
            activeName = new Dictionary<long, ConfigEventArgs>[categoryLength.UncheckSymbol];
            for (var i = 0; i < activeName.Length; i++)
            {
                activeName[i] = new Dictionary<long, ConfigEventArgs>();
            }
        }

        /// <summary>
        /// Selects slot 1 only for a checked PdfVisualCheckWidget and slot 0 otherwise, so
        /// BatchBuildStore checks the items of the current check state.
        /// </summary>
        internal override int SortAction()
        {
            var v = ((EditorSet)categoryLength).QuoteContext as PdfVisualCheckWidget;
            return v == null ? 0 : (v.Checked ? 1 : 0);
        }

        /// <summary>
        /// Repositions without an adorner first. Form-field owners (PartitionFactory) are hidden
        /// when ShowFormFields is off, and all others when ShowAnnotations is off. Visibility is
        /// never set back to Visible here.
        /// </summary>
        internal override void ReplaceBuilder()
        {
            UncheckMenu(false);
            var vm = categoryLength as EditorSet;
            if (vm is PartitionFactory)
            {
                if (!vm.ChangeToolbar.ShowFormFields)
                {
                    Visibility = Visibility.Hidden;
                    return;
                }
            }
            else
            {
                if (!vm.ChangeToolbar.ShowAnnotations)
                {
                    Visibility = Visibility.Hidden;
                }
            }
        }

        internal override void FormatQueue()
        {
            base.FormatQueue();
            TestMemory();
        }

        internal override Point SortPackage(double x, double y)
        {
            // Proportional mapping into VisualRectangle. For example, x 50 on a 200-wide control
            // with a 600-wide rectangle gives 150. An ActualWidth of 0 yields infinity or NaN.
            x = x / ActualWidth * ((EditorSet)categoryLength).QuoteContext.VisualRectangle.Width;
            y = y / ActualHeight * ((EditorSet)categoryLength).QuoteContext.VisualRectangle.Height;
            return new Point(x, y);
        }

        internal void UncheckMenu(bool addAdorner)
        {
            var parameter = (EditorSet)categoryLength;
            var pdfDocumentView = parameter.ChangeToolbar;
            // Each bound of the EditorSet passes through the view's CheckSolution before being
            // applied as canvas position and size.
            SetLeft(this, pdfDocumentView.CheckSolution(parameter.DeleteMethod));
            SetTop(this, pdfDocumentView.CheckSolution(parameter.UncheckFile));
            Width = pdfDocumentView.CheckSolution(parameter.CopyPartition);
            Height = pdfDocumentView.CheckSolution(parameter.ReplaceEmulator);
            TestContext();
            if (addAdorner)
            {
                var pinnedToolFactory = pdfDocumentView.InteractionHandler as SymbolProvider;
                if (pinnedToolFactory != null)
                {
                    // An adorner is added only when the handler is a SymbolProvider that accepts
                    // this item through PublishStub and none is attached yet. Its index is 0 when
                    // EnableClient is set and the item's RemoveResource otherwise.
                    if (pinnedToolFactory.PublishStub(parameter))
                    {
                        if (EditSolution == null)
                        {
                            EnableTreeNode(pinnedToolFactory.EnableClient ? 0 : parameter.RemoveResource(), false);
                        }
                    }
                }
            }
        }

        protected virtual void TestContext()
        {
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The tooltip is rebuilt on every enter, so text changes show on the next hover.
            // OnMouseLeave drops it.
            ToolTip = GenerateRegistry((EditorSet)categoryLength);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ToolTip = null;
        }

        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            base.OnToolTipOpening(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            syncObjectID = e.ClickCount > 1;
            // The press is marked handled only while the interaction handler is a DirectoryEditor.
            e.Handled = categoryLength.ChangeToolbar.InteractionHandler is DirectoryEditor;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            var pdfDocumentView = categoryLength.ChangeToolbar;
            var vm = (EditorSet)categoryLength;
            Point position = e.GetPosition(vm.ChangeToolbar.PagesView);
            var page = vm.ToggleConnection.SelectToolbox.Page;
            // The pointer position, taken relative to PagesView and converted by CheckSolution, is
            // mapped by FreeCondition to a visual point and then to a page point. All three go
            // into the event args.
            Graphics.PdfPoint visualPoint = vm.ToggleConnection.FreeCondition(vm.ChangeToolbar.CheckSolution(position.X), vm.ChangeToolbar.CheckSolution(position.Y));
            Graphics.PdfPoint pagePoint = page.ConvertVisualPointToStandardPoint(visualPoint);
            var e2 = new PdfVisualAnnotationClickEventArgs(vm.QuoteContext, position, visualPoint, pagePoint, e.ChangedButton);
            // While a form field is active, neither DisposeConfig nor NavigateStub runs, and
            // syncObjectID stays set until the next press overwrites it.
            if (!pdfDocumentView.IsFormFieldActive)
            {
                if (syncObjectID)
                {
                    syncObjectID = false;
                    pdfDocumentView.DisposeConfig(e2);
                    pdfDocumentView.PagesView.BatchBuild();
                }
                else
                {
                    categoryLength.ChangeToolbar.NavigateStub(e2);
                }
            }
            // BuildSolution runs on every mouse-up, whatever branch came before.
            pdfDocumentView.BuildSolution(vm, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marks the event handled without calling the base implementation.
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // The default context-menu request is made before HideDevice receives the click args.
            if (categoryLength.ChangeToolbar.ShowDefaultAnnotationContextMenu)
            {
                categoryLength.ChangeToolbar.RegisterStream(((EditorSet)categoryLength).QuoteContext);
            }
            var vm = (EditorSet)categoryLength;
            Point position = e.GetPosition(vm.ChangeToolbar.PagesView);
            var page = vm.ToggleConnection.SelectToolbox.Page;
            Graphics.PdfPoint visualPoint = vm.ToggleConnection.FreeCondition(vm.ChangeToolbar.CheckSolution(position.X), vm.ChangeToolbar.CheckSolution(position.Y));
            Graphics.PdfPoint pagePoint = page.ConvertVisualPointToStandardPoint(visualPoint);
            var e2 = new PdfVisualAnnotationClickEventArgs(vm.QuoteContext, position, visualPoint, pagePoint, e.ChangedButton);
            categoryLength.ChangeToolbar.HideDevice(e2);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var vm = (EditorSet)categoryLength;
            var pinnedToolFactory = vm.ChangeToolbar.InteractionHandler as SymbolProvider;
            if (pinnedToolFactory == null)
            {
                return;
            }
            // Selection through a SymbolProvider is skipped for widgets in annotation-edit mode
            // and for non-widgets in form-field-edit mode. Such clicks stay unhandled.
            if (vm.ChangeToolbar.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && vm.QuoteContext.Annotation.Type == Pdf.Annotations.PdfAnnotationType.Widget)
            {
                return;
            }
            if (vm.ChangeToolbar.UserInteractionMode == PdfUserInteractionMode.EditFormFields && vm.QuoteContext.Annotation.Type != Pdf.Annotations.PdfAnnotationType.Widget)
            {
                return;
            }
            Point position = e.GetPosition(vm.ChangeToolbar.PagesView);
            // Coordinates are rounded by adding 0.5 before truncation, so 10.6 becomes 11. A false
            // result from OrderEmulator leaves the click unhandled.
            if (!categoryLength.OrderEmulator((int)(position.X + 0.5), (int)(position.Y + 0.5)))
            {
                return;
            }
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            // With Ctrl held, an existing adorner means ListPackage gets false and otherwise true.
            // Without Ctrl, ToggleConnection runs first and ListPackage then always gets true.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (EditSolution != null)
                {
                    pinnedToolFactory.ListPackage((EditorSet)categoryLength, false);
                }
                else
                {
                    pinnedToolFactory.ListPackage((EditorSet)categoryLength, true);
                }
            }
            else
            {
                pinnedToolFactory.ToggleConnection();
                pinnedToolFactory.ListPackage((EditorSet)categoryLength, true);
            }
            e.Handled = true;
        }

        internal void EnableTreeNode(int adornerIndex, bool adornerOption)
        {
            // Without an adorner layer nothing is created, and EditSolution keeps its previous
            // value.
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (adornerLayer != null)
            {
                var vm = (EditorSet)categoryLength;
                EditSolution = vm.EditSolution(adornerIndex, adornerOption);
                adornerLayer.Add(EditSolution);
            }
        }

        /// <summary>
        /// Detaches in this order: clear the tooltip, remove from the layer, call BuildBuilder,
        /// forget the reference. Without a layer the adorner stays referenced.
        /// </summary>
        internal void TestMemory()
        {
            if (EditSolution != null)
            {
                EditSolution.ToolTip = null;
                var adornerLayer = AdornerLayer.GetAdornerLayer(this);
                if (adornerLayer != null)
                {
                    adornerLayer.Remove(EditSolution);
                    EditSolution.BuildBuilder();
                    EditSolution = null;
                }
            }
        }

        internal ToolTip GenerateRegistry(EditorSet annotationItem)
        {
            // Reset on each call, so a previous tooltip is never reused.
            firstVersion = null;
            if (annotationItem.ChangeToolbar.AnnotationToolTips != null)
            {
                if (firstVersion != null)
                {
                    firstVersion.Content = null;
                    firstVersion = null;
                }
                var tipPanel = new StackPanel { Orientation = Orientation.Vertical };
                var titleBlock = new TextBox
                {
                    FontWeight = FontWeights.Bold,
                    TextWrapping = TextWrapping.Wrap,
                    Background = new SolidColorBrush(Colors.Transparent),
                    BorderThickness = new Thickness(0)
                };
                var contentsBlock = new TextBox
                {
                    TextWrapping = TextWrapping.Wrap,
                    Background = new SolidColorBrush(Colors.Transparent),
                    BorderThickness = new Thickness(0)
                };
                // Title and contents come from AnnotationToolTips. A PdfVisualFieldWidget
                // overrides both with an empty title and the field's AlternateName.
                string pdfString = annotationItem.ChangeToolbar.AnnotationToolTips.EnableNetwork(annotationItem.QuoteContext);
                if (!string.IsNullOrEmpty(pdfString))
                {
                    titleBlock.Text = pdfString;
                }
                pdfString = annotationItem.ChangeToolbar.AnnotationToolTips.TestAssembly(annotationItem.QuoteContext);
                if (!string.IsNullOrEmpty(pdfString))
                {
                    contentsBlock.Text = pdfString;
                }
                var opview = annotationItem.QuoteContext as PdfVisualFieldWidget;
                if (opview != null)
                {
                    titleBlock.Text = "";
                    contentsBlock.Text = opview.VisualField.Field.AlternateName;
                }
                // The request event may rewrite Title and Contents, so the boxes are refilled from
                // the args afterwards.
                var tipArgs = new PdfVisualAnnotationToolTipContentRequestedEventArgs(annotationItem.QuoteContext, titleBlock.Text, contentsBlock.Text);
                annotationItem.ChangeToolbar.EnableDirectory(tipArgs);
                titleBlock.Text = tipArgs.Title;
                contentsBlock.Text = tipArgs.Contents;
                // Only non-empty boxes are shown. When both are empty, no tooltip is created and
                // null is returned.
                bool empty = true;
                if (!string.IsNullOrEmpty(titleBlock.Text))
                {
                    tipPanel.Children.Add(titleBlock);
                    empty = false;
                }
                if (!string.IsNullOrEmpty(contentsBlock.Text))
                {
                    tipPanel.Children.Add(contentsBlock);
                    empty = false;
                }
                if (!empty)
                {
                    firstVersion = new ToolTip();
                    firstVersion.Content = tipPanel;
                }
            }
            if (firstVersion != null)
            {
                // A ToolTip that has not been laid out reports 0 for ActualWidth and ActualHeight,
                // so the size offered to handlers here is 0 by 0.
                var popupArgs = new PdfVisualAnnotationToolTipPopupEventArgs(annotationItem.QuoteContext, false, new Size(firstVersion.ActualWidth, firstVersion.ActualHeight));
                annotationItem.ChangeToolbar.DisposePackage(popupArgs);
                if (popupArgs.Cancel)
                {
                    firstVersion = null;
                }
                else
                {
                    // A handler's size is applied only when both dimensions are positive.
                    // Otherwise the tooltip sizes to its content.
                    if (popupArgs.ToolTipSize.Width > 0)
                    {
                        if (popupArgs.ToolTipSize.Height > 0)
                        {
                            firstVersion.Width = popupArgs.ToolTipSize.Width;
                            firstVersion.Height = popupArgs.ToolTipSize.Height;
                        }
                    }
                }
            }
            return firstVersion;
        }
    }
}
