/*
 * Places a NodeProvider over one ServerSettings visual, handles clicks on it, and shows or hides a
 * BitmapProvider adorner for it. SearchPlugin sizes and positions the canvas from the visual's
 * bounds scaled by the view's ProcessTeltanex; when asked, it adds the adorner through
 * JoinRegistry if the DriveCollection handler's SplitWindow accepts the visual. InsertStore
 * removes the adorner and releases it. Mouse presses record double clicks; releases raise
 * annotation click and menu events on the view. A left press under a DriveCollection handler calls
 * FreeAssembly, and the Ctrl key and whether an adorner is shown decide its flag. FormatTextFile
 * picks the versionSet slot for the check state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    internal class MemoryResolver : NodeProvider
    {
        private bool doubleClick;
        /// <summary>
        /// Non-null only while an adorner from JoinRegistry is in the layer; SearchPlugin adds one
        /// only when this is null, and a Ctrl-click passes false to FreeAssembly when it is set.
        /// </summary>
        protected BitmapProvider reasonHandle;

        internal MemoryResolver(ServerSettings visual)
            : base(visual)
        {
            this.doubleClick = false;
        }

        internal BitmapProvider DisableToolbar
        {
            get { return this.reasonHandle; }
            set { this.reasonHandle = value; }
        }

        /// <summary>
        /// Allocates one tile dictionary per state, counted by optionsLength.UnregisterBitmap. It
        /// runs from the base constructor, which sets optionsLength first.
        /// </summary>
        protected override void DisposeTextFile()
        {
            this.versionSet = new Dictionary<long, BookmarkHelper>[this.optionsLength.UnregisterBitmap];
            for (int i = 0; i < this.versionSet.Length; i++)
            {
                this.versionSet[i] = new Dictionary<long, BookmarkHelper>();
            }
        }

        /// <summary>
        /// State index into versionSet: 1 for a checked PdfVisualCheckWidget, 0 for an unchecked
        /// one or any other annotation; a checked widget therefore needs UnregisterBitmap of at
        /// least 2.
        /// </summary>
        internal override int FormatTextFile()
        {
            Forms.PdfVisualCheckWidget checkWidget = (this.optionsLength as ServerSettings).LoadMenuItem as Forms.PdfVisualCheckWidget;
            return checkWidget != null && checkWidget.Checked ? 1 : 0;
        }

        /// <summary>
        /// Repositions and resizes without touching the adorner.
        /// </summary>
        internal override void AttachAssistant()
        {
            this.SearchPlugin(false);
        }


        internal override void AttachFunction()
        {
            base.AttachFunction();
            // After the base clears children and the tile map, any shown adorner is removed too.
            this.InsertStore();
        }

        /// <summary>
        /// Scales a local pixel point to the annotation's VisualRectangle; with ActualWidth 200 and
        /// a rectangle width of 100, x = 50 becomes 25.
        /// </summary>
        internal override Point PrintMemory(double x, double y)
        {
            x = x / this.ActualWidth * (this.optionsLength as ServerSettings).LoadMenuItem.VisualRectangle.Width;
            y = y / this.ActualHeight * (this.optionsLength as ServerSettings).LoadMenuItem.VisualRectangle.Height;
            return new Point(x, y);
        }

        internal void SearchPlugin(bool updateSelection)
        {
            ServerSettings visual = this.optionsLength as ServerSettings;
            PdfDocumentView view = visual.DeleteXmlFile;
            double left = view.ProcessTeltanex(visual.BatchBuildEditor);
            double top = view.ProcessTeltanex(visual.GenerateTextFile);
            Canvas.SetLeft(this, left);
            Canvas.SetTop(this, top);
            this.Width = view.ProcessTeltanex(visual.AllocateContext);
            this.Height = view.ProcessTeltanex(visual.QuoteXmlFile);
            // Hook for subclasses after the new size is set; the base does nothing.
            this.OrderMenu();
            if (updateSelection)
            {
                DriveCollection handler = view.InteractionHandler as DriveCollection;
                if (handler != null)
                {
                    if (handler.SplitWindow(visual) && this.reasonHandle == null)
                    {
                        // Index 0 is used when the handler's SelectEmulator is set, otherwise
                        // visual.AttachOptions().
                        this.JoinRegistry(handler.SelectEmulator ? 0 : visual.AttachOptions(), false);
                    }
                }
            }
        }

        protected virtual void OrderMenu()
        {

        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Recomputed on every press, so a single press clears an earlier double-click flag.
            this.doubleClick = e.ClickCount > 1;
            // Only a PathCollection handler stops the press here; otherwise it bubbles on to the
            // page canvas.
            e.Handled = this.optionsLength.DeleteXmlFile.InteractionHandler is PathCollection;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            PdfDocumentView view = this.optionsLength.DeleteXmlFile;
            ServerSettings visual = this.optionsLength as ServerSettings;
            // Points are taken relative to the view's PagesView, then converted as on the page
            // canvas: ProcessTeltanex, IncreaseCondition, then standard page coordinates.
            Point screenPoint = e.GetPosition(visual.DeleteXmlFile.PagesView);
            PdfPage pdfPage = visual.SearchMenu.ExtractImage.Page;
            Graphics.PdfPoint visualPoint = visual.SearchMenu.IncreaseCondition(visual.DeleteXmlFile.ProcessTeltanex(screenPoint.X), visual.DeleteXmlFile.ProcessTeltanex(screenPoint.Y));
            Graphics.PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(visual.LoadMenuItem, screenPoint, visualPoint, standardPoint, e.ChangedButton);
            // While a form field is active no click events are raised, but FormatNetwork still
            // runs.
            if (!view.IsFormFieldActive)
            {
                if (this.doubleClick)
                {
                    this.doubleClick = false;
                    view.ShowCondition(args);
                    // Also clears PagesView's own double-click state after the double-click event
                    // has been raised here.
                    view.PagesView.UncheckActivity();
                }
                else
                {
                    this.optionsLength.DeleteXmlFile.PublishToolbar(args);
                }
            }
            view.FormatNetwork(visual, e.ChangedButton);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Marks the left-button release handled without calling the base, so later handlers of
            // this event skip it.
            e.Handled = true;
        }

        /// <summary>
        /// Raises UncheckLine when the default annotation menu is on, then always ExitMenu, and
        /// marks the release handled.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (this.optionsLength.DeleteXmlFile.ShowDefaultAnnotationContextMenu)
            {
                this.optionsLength.DeleteXmlFile.UncheckLine((this.optionsLength as ServerSettings).LoadMenuItem);
            }
            ServerSettings visual = this.optionsLength as ServerSettings;
            Point screenPoint = e.GetPosition(visual.DeleteXmlFile.PagesView);
            PdfPage pdfPage = visual.SearchMenu.ExtractImage.Page;
            Graphics.PdfPoint visualPoint = visual.SearchMenu.IncreaseCondition(visual.DeleteXmlFile.ProcessTeltanex(screenPoint.X), visual.DeleteXmlFile.ProcessTeltanex(screenPoint.Y));
            Graphics.PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
            PdfVisualAnnotationClickEventArgs args = new PdfVisualAnnotationClickEventArgs(visual.LoadMenuItem, screenPoint, visualPoint, standardPoint, e.ChangedButton);
            this.optionsLength.DeleteXmlFile.ExitMenu(args);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // No base call; the press is left unhandled and ignored when the handler is not a
            // DriveCollection.
            ServerSettings visual = this.optionsLength as ServerSettings;
            DriveCollection handler = visual.DeleteXmlFile.InteractionHandler as DriveCollection;
            if (handler == null)
            {
                return;
            }
            // && binds tighter than ||: EditAnnotations mode ignores widget annotations, and
            // EditFormFields mode ignores all other annotation types.
            if (visual.DeleteXmlFile.UserInteractionMode == PdfUserInteractionMode.EditAnnotations && visual.LoadMenuItem.Annotation.Type == Annotations.PdfAnnotationType.Widget || visual.DeleteXmlFile.UserInteractionMode == PdfUserInteractionMode.EditFormFields && visual.LoadMenuItem.Annotation.Type != Annotations.PdfAnnotationType.Widget)
            {
                return;
            }
            Point screenPoint = e.GetPosition(visual.DeleteXmlFile.PagesView);
            // The pointer, rounded to the nearest pixel, must pass optionsLength.ExitTextFile, or
            // the press is ignored.
            if (!this.optionsLength.ExitTextFile((int)(screenPoint.X + 0.5), (int)(screenPoint.Y + 0.5)))
            {
                return;
            }
            // With Ctrl, FreeAssembly gets false if an adorner is shown and true if not; without
            // Ctrl, CleanReference runs first and FreeAssembly gets true.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (this.reasonHandle != null)
                {
                    handler.FreeAssembly(this.optionsLength as ServerSettings, false);
                }
                else
                {
                    handler.FreeAssembly(this.optionsLength as ServerSettings, true);
                }
            }
            else
            {
                handler.CleanReference();
                handler.FreeAssembly(this.optionsLength as ServerSettings, true);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Does nothing when no adorner layer is found above this element; otherwise the visual's
        /// JoinRegistry builds the adorner, which is stored and added.
        /// </summary>
        internal void JoinRegistry(int index, bool flag)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                ServerSettings visual = this.optionsLength as ServerSettings;
                this.reasonHandle = visual.JoinRegistry(index, flag);
                layer.Add(this.reasonHandle);
            }
        }

        internal void InsertStore()
        {
            // With no layer found, reasonHandle is kept and AddProcess is not called.
            if (this.reasonHandle != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Remove(this.reasonHandle);
                    this.reasonHandle.AddProcess();
                    this.reasonHandle = null;
                }
            }
        }
    }
}
