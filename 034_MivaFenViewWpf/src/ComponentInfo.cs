/*
 * Renders one page as a canvas panel. A one-unit black border wraps an inner canvas that holds
 * page views and tile images, with overlay shapes for text markup and search-result highlights on
 * top. Sizes come from the container's values scaled through the DPI adjustment of `CloseSymbol`.
 * Each tile operation runs the base-class helper on the inner canvas and then forwards the call to
 * every `FileAttribute` child. Preview mouse and key handlers run a drag: press, move past the
 * system threshold, track the drop target through the parent `GroupSettings`, then drop on release
 * or cancel on Escape.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MivaFen.Annotations;
using MivaFen.Content;
using System.Linq;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents panel which serves surface for 
    /// rendering pages in pages view.
    /// </summary>
    class ComponentInfo : DeploymentSettings
    {
        /// <summary>
        /// Container under the cursor during a drag. It is null when nothing valid is under the
        /// cursor, when it is this panel's own container, or when `SelectionManager.SplitAddin`
        /// accepts it.
        /// </summary>
        private FormManager dropTarget;

        /// <summary>
        /// Position string reported by the parent's hit test; a drop is only performed when it is
        /// non-empty.
        /// </summary>
        private string dropPosition;

        /// <summary>
        /// Fixed at construction; when false, presses are not recorded, so a drag can never start.
        /// </summary>
        private bool isDragEnabled;

        private Border border;

        private ConfigAttribute markupShape;

        private MemoryEditor searchResultsShape;

        private ActivatorCollection pageCanvas;

        private bool isMouseDown;

        /// <summary>
        /// Set by `PrintAddin` once the movement threshold is crossed, and cleared on release or in
        /// `Change`.
        /// </summary>
        private bool isDragInitialized;

        private double previousLeft;

        private double previousTop;

        /// <summary>
        /// Exists only between `PrintAddin` and `Change`, which removes it from the adorner layer
        /// and nulls it.
        /// </summary>
        private DeploymentService dragAdorner;

        /// <summary>
        /// Press point relative to this panel; both the drag threshold and the adorner offset are
        /// measured from it.
        /// </summary>
        private System.Windows.Point mouseDownPosition;

        /// <summary>
        /// Initializes new instance of the <see cref="ComponentInfo"/> class.
        /// </summary>
        /// <param name="container"> <see cref="FormManager"/> object. </param>
        /// <param name="isDragEnabled"><see cref="Boolean"/> value indicating 
        /// if the page can be dragged.</param>
        internal ComponentInfo(FormManager container, bool isDragEnabled)
            : base(container)
        {
            // create border
            border = new Border();
            // Canvas children draw in insertion order, so the border and page content are added
            // before the overlay shapes that must appear above them.
            int borderIndex = Children.Add(border);

            // The inner canvas is the border's child, not a direct child of this panel; all tile
            // and view operations target it.
            pageCanvas = new ActivatorCollection(container);
            border.Child = pageCanvas;

            this.isDragEnabled = isDragEnabled;

            // show pictures of rendered pages
            for (int i = 0; i < container.ToggleDockingPane.Count; i++)
            {
                // One view per entry of `ToggleDockingPane`, in order; tiles inserted later at
                // index 0 stay beneath these views.
                FileAttribute view = container.ToggleDockingPane[i].RebuildForm();
                pageCanvas.Children.Add(view);
            }

            markupShape = new ConfigAttribute(this);
            int markupIndex = Children.Add(markupShape);

            searchResultsShape = new MemoryEditor(this);
            int resultsIndex = Children.Add(searchResultsShape);
        }

        #region internal properties

        /// <summary>
        /// Gets inner <see cref="ActivatorCollection"/> of which
        /// children are <see cref="FileAttribute"/> objects.
        /// </summary>
        internal ActivatorCollection QuoteSymbol
        {
            get { return pageCanvas; }
        }

        /// <summary>
        /// Gets index of the first free element in 
        /// children collection of inner <see cref="ActivatorCollection"/> object.
        /// </summary>
        internal int FreeStub
        {
            // Counts the leading `DeploymentAttribute` tiles, which is where views start. Children
            // [tile, tile, view] give 2; an empty canvas or one holding only tiles gives its
            // `Count`.
            get
            {
                int i = 0;

                for (i = 0; i < pageCanvas.Children.Count; i++)
                {
                    if (pageCanvas.Children[i] is DeploymentAttribute == false)
                        break;
                }

                return i;
            }
        }

        #endregion


        #region internal methods

        /// <summary>
        /// See base class.
        /// </summary>
        internal override void UnregisterStore()
        {
            // Full layout pass; the container must be a `FormManager`.
            FormManager manager = valuesDisposed as FormManager;
            ContextStack tempSystemZoom = manager.CloseSymbol;

            // Inner size is the container's size values adjusted for screen DPI.
            pageCanvas.Width = tempSystemZoom.AdjustSizeWithScreenDpi(manager.QuoteBitmap);
            pageCanvas.Height = tempSystemZoom.AdjustSizeWithScreenDpi(manager.ToggleGroup);

            // The panel is placed one unit up and left of the page origin so the one-unit border
            // lies outside the page area.
            Canvas.SetLeft(this, tempSystemZoom.AdjustSizeWithScreenDpi(manager.NavigateSymbol) - 1);
            Canvas.SetTop(this, tempSystemZoom.AdjustSizeWithScreenDpi(manager.BuildAspect) - 1);

            // For example, an inner canvas of 600x800 gives a 602x802 panel and border, with the
            // inner canvas placed at (1,1).
            Width = 2 + pageCanvas.Width;
            Height = 2 + pageCanvas.Height;

            Background = Brushes.White;

            border.Width = Width;
            border.Height = Height;
            border.BorderBrush = Brushes.Black;
            border.BorderThickness = new Thickness(1);

            Canvas.SetLeft(pageCanvas, 1);
            Canvas.SetTop(pageCanvas, 1);

            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                {
                    view.UnregisterStore();
                }
            }

            // Rebuilds search highlights from the container's result list so they match the new
            // size.
            TestCondition((valuesDisposed as FormManager).DisconnectPlugin);
        }


        /// <summary>
        /// Lighter resize than `UnregisterStore`. It updates sizes only, leaving position,
        /// background and border style untouched, and calls `NavigateTeltanex(true)` on each view.
        /// </summary>
        internal void FormatFunction()
        {
            FormManager manager = valuesDisposed as FormManager;

            pageCanvas.Width = manager.CloseSymbol.AdjustSizeWithScreenDpi(manager.QuoteBitmap);
            pageCanvas.Height = manager.CloseSymbol.AdjustSizeWithScreenDpi(manager.ToggleGroup);

            Width = 2 + pageCanvas.Width;
            Height = 2 + pageCanvas.Height;

            border.Width = Width;
            border.Height = Height;

            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                {
                    view.NavigateTeltanex(true);
                }
            }

            TestCondition((valuesDisposed as FormManager).DisconnectPlugin);            
        }

       
        /// <summary>
        /// Maps panel coordinates to page units using the outer panel size. With Width 602 and page
        /// width 612, x = 301 becomes 306.
        /// </summary>
        internal override System.Windows.Point ReduceDirectory(double x, double y)
        {
            x = x / Width * (valuesDisposed as FormManager).HideVector.Page.Width;
            y = y / Height * (valuesDisposed as FormManager).HideVector.Page.Height;

            return new System.Windows.Point(x, y);
        }

        /// <summary>
        /// Inverse of `ReduceDirectory`; page x = 306 with page width 612 and Width 602 maps back
        /// to 301.
        /// </summary>
        internal System.Windows.Point ExtractView(double x, double y)
        {
            x = x / (valuesDisposed as FormManager).HideVector.Page.Width * Width;
            y = y / (valuesDisposed as FormManager).HideVector.Page.Height * Height;

            return new System.Windows.Point(x, y);
        }


        /// <summary>
        /// Rebuilds the views for the current container; the base `SaveView` setter calls this when
        /// the container changes.
        /// </summary>
        internal override void DisableGroup()
        {
            FormManager manager = valuesDisposed as FormManager;
            CopyAssembly();

            // Views go back in directly after the tile block, keeping their container order and
            // staying above the tiles.
            int position = FreeStub;

            for (int i = 0; i < manager.ToggleDockingPane.Count; i++)
            {
                FileAttribute view = manager.ToggleDockingPane[i].RebuildForm();
                pageCanvas.Children.Insert(position, view);

                position++;

            }
        }

        internal void GenerateForm(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            markupShape.FindVector(markupType, fragments, startFragment, startGlyph, endFragment, endGlyph);
        }


        internal void CloseSelection()
        {
            markupShape.OpenAssistant();
        }

        /// <summary>
        /// Geometry is rebuilt and then the visual is invalidated, because changing the geometry
        /// alone is not redrawn.
        /// </summary>
        internal void TestCondition(List<global::MivaFen.View.Content.PdfVisualTextSearchResult> results)
        {
            searchResultsShape.ConnectPath(results);
            searchResultsShape.InvalidateVisual();
        }

        internal void EnableReference()
        {
            searchResultsShape.SortImage();
        }


        /// <summary>
        /// Forwards to the container with a fixed leading 0 argument.
        /// </summary>
        internal void IncreaseAspect(int firstValue, int secondValue, int thirdValue)
        {
            valuesDisposed.SearchToolbox(0, firstValue, secondValue, thirdValue);
        }


        internal override void SaveConfig(IEnumerable<SolutionStack> tiles)
        {
            // Tiles are inserted from index 0 of the inner canvas, so they stay beneath the page
            // views.
            SaveConfig(pageCanvas, tiles, 0);
        }


        internal override void JoinDisk(Dictionary<long, SolutionStack> tiles)
        {
            JoinDisk(pageCanvas, tiles);
        }


        /// <summary>
        /// Rescales the tiles on the inner canvas first, then lets each view resize itself.
        /// </summary>
        internal override void SearchToolbox()
        {
            SearchToolbox(pageCanvas);

            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                    view.SearchToolbox();
            }
        }


        internal override void ToggleAssistant()
        {
            ToggleAssistant(pageCanvas);
        }

        internal override void AttachBuilder()
        {
            AttachBuilder(pageCanvas);

            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                    view.AttachBuilder();
            }
        }


        internal override void SelectServer(Dictionary<long, SolutionStack> tiles)
        {
            SelectServer(pageCanvas, tiles);
        }


        internal override void SaveBuilder()
        {
            SaveBuilder(pageCanvas);

            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                    view.SaveBuilder();
            }
        }


        /// <summary>
        /// Removes the tiles and clears the tile cache through the base helper, then forwards the
        /// call to each view.
        /// </summary>
        internal override void CloneXmlFile()
        {
            CloneXmlFile(pageCanvas);
            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                    view.CloneXmlFile();
            }
        }

        
        /// <summary>
        /// Views unload before the inner canvas is emptied of both views and tiles; the border and
        /// overlays stay on this panel.
        /// </summary>
        internal override void DetachDrive()
        {
            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                FileAttribute view = pageCanvas.Children[i] as FileAttribute;
                if (view != null)
                    view.DetachDrive();
            }

            pageCanvas.Children.Clear();
            parentCancel.Clear();
        }


        internal void CopyAssembly()
        {
            // Iterates backwards so each `RemoveAt` does not shift children that are still to be
            // visited; tiles are kept.
            for (int i = pageCanvas.Children.Count - 1; i >= 0; i--)
            {
                if (pageCanvas.Children[i] is FileAttribute)
                {
                    pageCanvas.Children.RemoveAt(i);
                }
            }
        }

        #endregion


        #region protected methods

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // Presses are recorded only when dragging is enabled; a plain click still reaches the
            // base handler.
            if (isDragEnabled == true)
            {
                isMouseDown = true;
                mouseDownPosition = e.GetPosition(this);
            }
        }


        /// <summary>
        /// See base class.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // A drag also requires the parent `GroupSettings` to allow it through `SortImage`;
            // without such a parent a drag never starts.
            bool isDragAllowed = false;
            GroupSettings parent = Parent as GroupSettings;

            if (parent != null)
            {
                isDragAllowed = parent.SortImage;
            }

            // if it is real drag operation (there can be also click action, so drag operation
            // starts at mouse down, but is truly dragging when mouse is moved)
            if ((isMouseDown == true) && (isDragEnabled == true) && (isDragAllowed == true))
            {
                // if drag is not already initialized
                if (isDragInitialized == false)
                {
                    // get mouse current position and calculate horizontal and vertical distance from
                    // position where down button has been pressed
                    if ((Math.Abs(e.GetPosition(this).X - mouseDownPosition.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                            (Math.Abs(e.GetPosition(this).Y - mouseDownPosition.Y) > SystemParameters.MinimumVerticalDragDistance))
                    {
                        // initialize new drag
                        PrintAddin();

                        // capture the mouse
                        bool captured = CaptureMouse();

                        // The drag starts when either axis exceeds the system minimum. With a
                        // threshold of 4, a 5-unit horizontal move starts it, and that move is
                        // then marked handled.
                        e.Handled = true;
                    }
                }

                // Also runs on the move that started the drag, so the adorner and drop marker
                // appear at once.
                if (isDragInitialized == true)
                {
                    QuoteGroup();
                }
            }
        }


        /// <summary>
        /// See base class.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // `Change` runs only if a drag actually started; a plain click leaves the release
            // unhandled.
            if (isMouseDown == true)
            {
                if (isDragInitialized == true)
                {
                    Change();
                    e.Handled = true;
                }
            }

            // Both flags reset on every release, whether or not a drag happened.
            isMouseDown = false;
            isDragInitialized = false;
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Escape cancels an active drag: the adorner and marks are removed and no move is
            // made.
            if (e.Key == Key.Escape)
            {
                if (isDragInitialized == true)
                    Change(true);
            }
        }



        /// <summary>
        /// Initializes thumbnail drag.
        /// </summary>
        private void PrintAddin()
        {
            // set flag that thumbnail drag has been initialized
            isDragInitialized = true;

            // save previous thumbnail information
            previousLeft = Canvas.GetLeft(this);
            // Records the panel's canvas position at drag start.
            previousTop = Canvas.GetTop(this);


            // create drag adorner
            PdfThumbnailsView tempView = (PdfThumbnailsView)valuesDisposed.CloseSymbol;

            // The adorner is told whether `SelectionManager.FindVector` exceeds 1.
            dragAdorner = new DeploymentService(this, tempView.SelectionManager.FindVector > 1);

            // add adorner to adorner layer (so that it can be rendered)
            AdornerLayer.GetAdornerLayer(this).Add(dragAdorner);
        }


        /// <summary>
        /// Gets view under mouse cursor, loads information about it and
        /// draws yellow mark below it.
        /// </summary>
        private void QuoteGroup()
        {
            // The cursor position relative to this panel drives the adorner offset; the position
            // relative to the parent drives the hit test.
            System.Windows.Point mousePosition = Mouse.GetPosition(this);

            GroupSettings parent = Parent as GroupSettings;
            if (parent != null)
            {
                PdfThumbnailsView tempView = (PdfThumbnailsView)valuesDisposed.CloseSymbol;

                System.Windows.Point parentPosition = Mouse.GetPosition(parent);
                // The parent returns the container under the cursor and fills `dropPosition`.
                dropTarget = parent.RemoveStream(parentPosition.X, parentPosition.Y, out dropPosition);
                if (dropTarget == valuesDisposed || tempView.SelectionManager.SplitAddin(dropTarget))
                {
                    dropTarget = null;
                }

                // The adorner moves by the offset from the press point. A press at (10,10) with
                // the cursor now at (40,25) gives (30,15).
                dragAdorner.RegisterSymbol((mousePosition.X - mouseDownPosition.X), (mousePosition.Y - mouseDownPosition.Y), dropTarget, dropPosition);
                // A valid target shows the parent's drop marker; otherwise any marker is cleared.
                if (dropTarget != null)
                {
                    parent.SearchGroup(dropTarget, dropPosition);
                }
                else
                    parent.HideCommand();
            }
        }



        /// <summary>
        /// ends drag.
        /// </summary>
        /// <param name="cancel"><see cref="Boolean"/> value indicating if 
        /// drag was cancelled.</param>
        private void Change(bool cancel = false)
        {
            // release the mouse
            Mouse.Capture(null);

            // if drag is initialized
            if (isDragInitialized == true)
            {
                // remove adorner from adorner layer
                AdornerLayer.GetAdornerLayer(dragAdorner.AdornedElement).Remove(dragAdorner);
                // Dropping the reference lets the next drag create a fresh adorner.
                dragAdorner = null;

                // if pages view is working normally
                GroupSettings parent = Parent as GroupSettings;

                // If the panel is no longer inside a `GroupSettings`, only the adorner is cleaned
                // up.
                if (parent != null)
                {
                    // clear marks below views (yellow marks which show underneath which view will be
                    // dragged thumbnail dropped)
                    parent.HideCommand();

                    // if drag wasn't cancelled
                    if (dropTarget != null && cancel == false)
                    {
                        // A move happens only with a target, no cancel, and a non-empty position.
                        if (string.IsNullOrEmpty(dropPosition) == false)
                        {
                            // The parent moves this panel's container relative to the target.
                            parent.SplitAddin(valuesDisposed as FormManager, dropTarget, dropPosition);
                        }
                    }
                }
            }


            // The flags reset even when no drag was started.
            isDragInitialized = false;
            isMouseDown = false;
        }
        #endregion
    }
}
