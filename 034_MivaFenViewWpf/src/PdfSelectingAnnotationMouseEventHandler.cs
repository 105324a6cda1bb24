/*
 * Keeps a list of selected annotation or form-field elements for one page view and moves, aligns,
 * distributes and resizes them. Group operations first call InitializeMove or CreateResizeBounds.
 * These ask versionSet, through an event args object, which axes each selected element may change,
 * store the answer as a two-element bool array in that element's SaveClient, and snapshot bounds
 * into dElementBounds or dResizingElementBounds. Each group operation then rewrites
 * VisualRectangle on the permitted axes and drops the snapshot. Dragging shifts canvas positions
 * through EnsureElementMove, and RegisterElementsMove writes the new Rect into the annotation and
 * notifies the document. Single-element resizes act on propStoreID through paired Started, Delta
 * and Completed calls, and mouse events are forwarded to dRubberBand, whose rectangle selects
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.View;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The inherited dataDisposed field holds the page view whose elements are currently selected;
    /// it is replaced, after clearing the selection, when an element from a different view is
    /// added. The inherited propStoreID field is the active element that single-element resizes and
    /// moves act on.
    /// </summary>
    internal class PdfSelectingAnnotationMouseEventHandler : PageEventArgs
    {
        /// <summary>
        /// Orders elements by the Top of their current VisualRectangle, smallest first. Equal tops
        /// compare as 0, and List.Sort is not stable, so elements sharing a top may come out in
        /// either order.
        /// </summary>
        private class PdfElementVerticalAligner : IComparer<Deployment>
        {
            public int Compare(Deployment x, Deployment y)
            {
                if (x.OpenBitmap.VisualRectangle.Top < y.OpenBitmap.VisualRectangle.Top)
                {
                    return -1;
                }
                else if (x.OpenBitmap.VisualRectangle.Top > y.OpenBitmap.VisualRectangle.Top)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Orders elements by the Left of their current VisualRectangle, smallest first. As with
        /// the vertical comparer, ties return 0 and their final order after List.Sort is not fixed.
        /// </summary>
        private class PdfElementHorizontalAligner : IComparer<Deployment>
        {
            public int Compare(Deployment x, Deployment y)
            {
                if (x.OpenBitmap.VisualRectangle.Left < y.OpenBitmap.VisualRectangle.Left)
                {
                    return -1;
                }
                else if (x.OpenBitmap.VisualRectangle.Left > y.OpenBitmap.VisualRectangle.Left)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Receives the forwarded mouse events; after the SelectNetwork override its
        /// EnableReference rectangle decides which elements become selected.
        /// </summary>
        private readonly MenuQueue dRubberBand;
        /// <summary>
        /// When true, only Widget annotations (form fields) can be picked with the rectangle; when
        /// false, only non-widget annotations can.
        /// </summary>
        private readonly bool formSelection;
        /// <summary>
        /// Elements in the order they were added. When the active element is removed, the last
        /// remaining entry becomes propStoreID.
        /// </summary>
        private List<Deployment> dSelectedElements;
        /// <summary>
        /// Running sum of the dx passed to EnsureElementMove, taken before clamping;
        /// RegisterElementsMove uses it only to decide whether a drag moved far enough to commit.
        /// </summary>
        private double dDeltaX;
        /// <summary>
        /// Running sum of the dy passed to EnsureElementMove, taken before clamping, and reset to 0
        /// by RegisterElementsMove.
        /// </summary>
        private double dDeltaY;
        /// <summary>
        /// Bounds of propStoreID at the start of a single-element resize, move or drag. While it is
        /// non-null, CreateParentVisualBounds does not query permissions again. EndResize sends it
        /// as the old bounds and then sets it back to null.
        /// </summary>
        private PdfVisualRectangle dActiveElementVisualBounds;
        /// <summary>
        /// Snapshot used by moves and alignments: key is a selected element with at least one
        /// movable axis, value is its annotation VisualRectangle when the snapshot was taken.
        /// InitializeMove rebuilds it only when it is null or empty.
        /// </summary>
        private Dictionary<Deployment, PdfVisualRectangle> dElementBounds;
        /// <summary>
        /// Snapshot used by the same-size operations: key is a selected element allowed to resize
        /// on at least one requested axis, value is its annotation VisualRectangle at that moment.
        /// </summary>
        private Dictionary<Deployment, PdfVisualRectangle> dResizingElementBounds;

        internal PdfSelectingAnnotationMouseEventHandler(PdfDocumentView application, bool selectingForms)
            : base(application)
        {
            this.dSelectedElements = new List<Deployment>();
            this.dRubberBand = new MenuQueue(application, application.AnnotationSelectionRectangleAppearance, false);
            this.dRubberBand.IncreaseAspect = false;
            this.dDeltaX = 0;
            this.dDeltaY = 0;
            // Fixed for the lifetime of the handler; SelectNetwork compares it with each
            // candidate's annotation type.
            this.formSelection = selectingForms;
        }

        /// <summary>
        /// Sets Left to the given value for every element allowed to move horizontally; vertical
        /// position and size are kept. InitializeMove gets default(Point), so the screen and page
        /// positions in its event args are those of (0,0); the call is only made to build
        /// dElementBounds and the per-element permissions.
        /// </summary>
        internal void AlignLeft(double left)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    // SaveClient index 0 is the horizontal permission that InitializeMove stored.
                    if (((bool[])element.SaveClient)[0])
                    {
                        // Builds a new rectangle from the current one and assigns it back through
                        // the VisualRectangle setter instead of changing the instance the getter
                        // returned.
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Left = left;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                // Dropping the snapshot makes the next operation rebuild it and query permissions
                // again. A dictionary left populated would be reused as-is by InitializeMove.
                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Centers each horizontally movable element on the given x. Example: center 300 and width
        /// 100 give Left = 300 - 50 = 250.
        /// </summary>
        internal void AlignCenter(double center)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Left = center - bounds.Width / 2;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Places each horizontally movable element so that Left + Width equals the given x.
        /// Example: right 500 and width 120 give Left 380.
        /// </summary>
        internal void AlignRight(double right)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Left = right - bounds.Width;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Sets Top for every element allowed to move vertically, which is SaveClient index 1; left
        /// edge and size are kept.
        /// </summary>
        internal void AlignTop(double top)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Top = top;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Centers each vertically movable element on the given y. Example: middle 400 and height
        /// 50 give Top = 400 - 25 = 375.
        /// </summary>
        internal void AlignMiddle(double middle)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Top = middle - bounds.Height / 2;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Places each vertically movable element so that Top + Height equals the given y. Example:
        /// bottom 700 and height 40 give Top 660.
        /// </summary>
        internal void AlignBottom(double bottom)
        {
            if (this.InitializeMove(default(Point)))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Top = bottom - bounds.Height;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Moves the vertically movable elements as one block so that their union rectangle is
        /// centered on the page height; offsets between them are preserved. Example: page height
        /// 800 and union Top 100, Height 200 give a new union Top 300, so an element at Top 150
        /// moves to 350.
        /// </summary>
        internal void CenterVertically()
        {
            if (this.InitializeMove(default(Point)))
            {
                // Height of the page shown by dataDisposed, the view the whole selection belongs
                // to.
                double pageCenter = this.dataDisposed.HideVector.Page.Height / 2;
                PdfVisualRectangle groupBounds = null;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        if (groupBounds == null)
                        {
                            groupBounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        }
                        else
                        {
                            groupBounds.Union(element.OpenBitmap.VisualRectangle);
                        }
                    }
                }

                // groupBounds stays null only when no element passes the SaveClient[1] test. In
                // that case the next loop skips every element too, so groupBounds.Top is never
                // read while null.
                double top = groupBounds != null ? pageCenter - groupBounds.Height / 2 : 0;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        // Keeps each element's distance from the union's top edge, so the block
                        // moves rigidly.
                        bounds.Top = top + (bounds.Top - groupBounds.Top);
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of CenterVertically, using the page width and SaveClient index 0.
        /// Example: page width 600 and union Left 50, Width 200 give a new union Left 200, so an
        /// element at Left 120 moves to 270.
        /// </summary>
        internal void CenterHorizontally()
        {
            if (this.InitializeMove(default(Point)))
            {
                double pageCenter = this.dataDisposed.HideVector.Page.Width / 2;
                PdfVisualRectangle groupBounds = null;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        if (groupBounds == null)
                        {
                            groupBounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        }
                        else
                        {
                            groupBounds.Union(element.OpenBitmap.VisualRectangle);
                        }
                    }
                }

                // A null groupBounds means no element is horizontally movable, and the loop below
                // then moves nothing, so the 0 is never used.
                double left = groupBounds != null ? pageCenter - groupBounds.Width / 2 : 0;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Left = left + (bounds.Left - groupBounds.Left);
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Centers the block on both axes. Only elements allowed to move both horizontally and
        /// vertically join the union and get moved; an element allowed on one axis only stays where
        /// it is.
        /// </summary>
        internal void CenterOnPage()
        {
            if (this.InitializeMove(default(Point)))
            {
                double pageMiddle = this.dataDisposed.HideVector.Page.Height / 2;
                double pageCenter = this.dataDisposed.HideVector.Page.Width / 2;
                PdfVisualRectangle groupBounds = null;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    bool[] allows = (bool[])element.SaveClient;
                    if (allows[0] && allows[1])
                    {
                        if (groupBounds == null)
                        {
                            groupBounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        }
                        else
                        {
                            groupBounds.Union(element.OpenBitmap.VisualRectangle);
                        }
                    }
                }

                // Left and top of the centered union box; both are computed from the same union,
                // so the block keeps its shape.
                double left = groupBounds != null ? pageCenter - groupBounds.Width / 2 : 0;
                double top = groupBounds != null ? pageMiddle - groupBounds.Height / 2 : 0;

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    bool[] allows = (bool[])element.SaveClient;
                    if (allows[0] && allows[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Left = left + (bounds.Left - groupBounds.Left);
                        bounds.Top = top + (bounds.Top - groupBounds.Top);
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Spaces the vertically movable elements so the gaps between them are equal. The element
        /// with the smallest Top stays put, and each later one is placed below its predecessor.
        /// </summary>
        internal void DistributeVertically()
        {
            if (this.InitializeMove(default(Point)))
            {
                double totalHeight = 0;
                List<Deployment> elements = new List<Deployment>();

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        elements.Add(element);
                        // Heights are summed from the snapshot values in dElementBounds, while the
                        // span below is measured on the current VisualRectangle.
                        totalHeight += item.Value.Height;
                    }
                }

                // With two or fewer elements there is nothing to distribute. Nothing moves, but
                // the snapshot is still dropped below.
                if (elements.Count > 2)
                {
                    elements.Sort(new PdfElementVerticalAligner());
                    Deployment first = elements[0];
                    Deployment last = elements[elements.Count - 1];
                    // Gap = (bottom of last - top of first - sum of heights) / (count - 1).
                    // Example: tops 0, 100, 300, each height 50: span 350, total 150, spacing 200
                    // / 2 = 100.
                    double spacing = (last.OpenBitmap.VisualRectangle.Top + last.OpenBitmap.VisualRectangle.Height - first.OpenBitmap.VisualRectangle.Top - totalHeight) / (elements.Count - 1);
                    // Continuing the example: the second element goes to 0 + 50 + 100 = 150, and
                    // the third to 150 + 50 + 100 = 300, its old place.
                    double top = first.OpenBitmap.VisualRectangle.Top + first.OpenBitmap.VisualRectangle.Height + spacing;

                    for (int i = 1; i < elements.Count; i++)
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(elements[i].OpenBitmap.VisualRectangle);
                        bounds.Top = top;
                        elements[i].OpenBitmap.VisualRectangle = bounds;
                        top = top + bounds.Height + spacing;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of DistributeVertically: elements allowed to move horizontally
        /// are sorted by Left, and the leftmost one stays fixed.
        /// </summary>
        internal void DistributeHorizontally()
        {
            if (this.InitializeMove(default(Point)))
            {
                double totalWidth = 0;
                List<Deployment> elements = new List<Deployment>();

                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        elements.Add(element);
                        totalWidth += item.Value.Width;
                    }
                }

                if (elements.Count > 2)
                {
                    elements.Sort(new PdfElementHorizontalAligner());
                    Deployment first = elements[0];
                    Deployment last = elements[elements.Count - 1];
                    // Example: lefts 0, 50, 400, each width 100: span 500 - 300 of widths = 200,
                    // spacing 100. The second element goes to Left 200 and the third stays at 400.
                    double spacing = (last.OpenBitmap.VisualRectangle.Left + last.OpenBitmap.VisualRectangle.Width - first.OpenBitmap.VisualRectangle.Left - totalWidth) / (elements.Count - 1);
                    double left = first.OpenBitmap.VisualRectangle.Left + first.OpenBitmap.VisualRectangle.Width + spacing;

                    for (int i = 1; i < elements.Count; i++)
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(elements[i].OpenBitmap.VisualRectangle);
                        bounds.Left = left;
                        elements[i].OpenBitmap.VisualRectangle = bounds;
                        left = left + bounds.Width + spacing;
                    }
                }

                this.dElementBounds.Clear();
                this.dElementBounds = null;
            }
        }

        /// <summary>
        /// Gives every horizontally resizable selected element the given width; Left, Top and
        /// Height are not touched.
        /// </summary>
        internal void SetSameWidth(double width)
        {
            // The arguments (true, false) make CreateResizeBounds keep only elements whose
            // horizontal resize is allowed.
            if (this.CreateResizeBounds(true, false))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dResizingElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[0])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Width = width;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                // Dropped so that the next same-size call queries resize permissions again.
                this.dResizingElementBounds.Clear();
                this.dResizingElementBounds = null;
            }
        }

        /// <summary>
        /// Gives every vertically resizable selected element the given height; the arguments
        /// (false, true) restrict the snapshot to those elements.
        /// </summary>
        internal void SetSameHeight(double height)
        {
            if (this.CreateResizeBounds(false, true))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dResizingElementBounds)
                {
                    Deployment element = item.Key;
                    if (((bool[])element.SaveClient)[1])
                    {
                        PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                        bounds.Height = height;
                        element.OpenBitmap.VisualRectangle = bounds;
                    }
                }

                this.dResizingElementBounds.Clear();
                this.dResizingElementBounds = null;
            }
        }

        /// <summary>
        /// An element is in the snapshot if it may resize on at least one axis. Each axis is then
        /// applied only where its own permission holds, so an element allowed only vertically keeps
        /// its width.
        /// </summary>
        internal void SetSameSize(double width, double height)
        {
            if (this.CreateResizeBounds(true, true))
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dResizingElementBounds)
                {
                    Deployment element = item.Key;
                    bool[] allows = (bool[])element.SaveClient;
                    PdfVisualRectangle bounds = new PdfVisualRectangle(element.OpenBitmap.VisualRectangle);
                    if (allows[0])
                    {
                        bounds.Width = width;
                    }
                    if (allows[1])
                    {
                        bounds.Height = height;
                    }
                    element.OpenBitmap.VisualRectangle = bounds;
                }

                this.dResizingElementBounds.Clear();
                this.dResizingElementBounds = null;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; callers that change it change the selection directly.
        /// </summary>
        internal List<Deployment> SelectedElements
        {
            get
            {
                return this.dSelectedElements;
            }
        }

        internal bool HasSelection
        {
            get
            {
                return this.dSelectedElements.Count > 0;
            }
        }

        internal bool IsElementSelected(Deployment element)
        {
            return this.dSelectedElements.Contains(element);
        }

        /// <summary>
        /// Iterates over a copy so that the loop is unaffected if unregistering an element changes
        /// dSelectedElements.
        /// </summary>
        private void DeleteSelectedElements()
        {
            Deployment[] selectedElenents = new Deployment[dSelectedElements.Count];
            dSelectedElements.CopyTo(selectedElenents, 0);

            foreach (Deployment selectedElement in selectedElenents)
            {
                this.versionSet.UnregisterStream(selectedElement.OpenBitmap);
            }
        }

        /// <summary>
        /// Adds the element when controlKeyDown is true and removes it when false. Adding an
        /// element from a different view than the current one clears the selection and switches
        /// dataDisposed to that view first.
        /// </summary>
        internal void AddElementToSelection(Deployment element, bool controlKeyDown)
        {
            if (this.dataDisposed == null)
            {
                this.dataDisposed = element.HideContext;
            }
            else if (this.dataDisposed != element.HideContext)
            {
                this.ClearSelection();
                this.dataDisposed = element.HideContext;
            }

            FileAttribute vistit = element.ReplaceGroup as FileAttribute;

            // The value passed to SelectNetwork is the element's PublishDomain() only when it is
            // the first selected element; later additions pass 0.
            if (controlKeyDown)
            {
                int selectionControlpoints = 0;

                if (dSelectedElements.Count > 0)
                {
                    selectionControlpoints = 0;
                }
                else
                {
                    selectionControlpoints = element.PublishDomain();
                }

                vistit.SelectNetwork(selectionControlpoints, true);

                // When a second or later element is added, the previously active element is
                // unchecked and given SelectNetwork(0, false), provided its PublishDomain() is
                // positive.
                if (this.propStoreID != null)
                {
                    if (this.propStoreID.PublishDomain() > 0)
                    {
                        FileAttribute lastvisit = this.propStoreID.ReplaceGroup as FileAttribute;
                        lastvisit.UncheckControl();
                        lastvisit.SelectNetwork(0, false);
                    }
                }

                this.dSelectedElements.Add(element);
                // The newest addition always becomes the active element that resize and move
                // handles act on.
                this.propStoreID = element;

                this.versionSet.RemoveControl(element.OpenBitmap);
            }
            else
            {
                vistit.UncheckControl();
                // ListDrive runs only when the element was actually in the list, so removing an
                // element that was not selected does not call it.
                if (this.dSelectedElements.Remove(element))
                {
                    this.versionSet.ListDrive(element.OpenBitmap);
                }
                if (this.dSelectedElements.Count == 0)
                {
                    this.propStoreID = null;
                }
                else
                {
                    // Removing the active element hands that role to the most recently added
                    // remaining element.
                    if (this.propStoreID == element)
                    {
                        this.propStoreID = this.dSelectedElements[this.dSelectedElements.Count - 1];
                    }

                    // When exactly one element remains, it is reset and given its own
                    // PublishDomain() value, matching what it would have received as the first
                    // selection.
                    if (this.dSelectedElements.Count == 1)
                    {
                        FileAttribute selectedelement = this.propStoreID.ReplaceGroup as FileAttribute;

                        selectedelement.UncheckControl();
                        selectedelement.SelectNetwork(this.propStoreID.PublishDomain(), false);
                    }
                }
            }
        }

        /// <summary>
        /// Unchecks every selected element and calls ListDrive for it, then empties the list and
        /// clears the active element. dataDisposed is kept; AddElementToSelection replaces it after
        /// calling this when the view changes.
        /// </summary>
        internal void ClearSelection()
        {
            for (int i = 0; i < this.dSelectedElements.Count; i++)
            {
                (this.dSelectedElements[i].ReplaceGroup as FileAttribute).UncheckControl();
                this.versionSet.ListDrive(this.dSelectedElements[i].OpenBitmap);
            }

            this.dSelectedElements.Clear();
            this.propStoreID = null;
        }

        /// <summary>
        /// Builds dElementBounds only when it is null or empty, so repeated calls during one drag
        /// reuse the first snapshot and permissions. Returns true when at least one selected
        /// element may move on some axis.
        /// </summary>
        internal bool InitializeMove(Point screenPoint)
        {
            if (this.dElementBounds == null || this.dElementBounds.Count == 0)
            {
                this.dElementBounds = new Dictionary<Deployment, PdfVisualRectangle>();

                foreach (Deployment selectedElement in this.dSelectedElements)
                {
                    PdfPage page = this.dataDisposed.HideVector.Page;
                    PdfPoint visualPosition = this.dataDisposed.GenerateForm(screenPoint.X, screenPoint.Y);
                    PdfPoint standardPosition = page.ConvertVisualPointToStandardPoint(visualPosition);

                    // Old and new bounds are both the current annotation rectangle, so handlers
                    // see a zero-length move and only set the Allow flags.
                    PdfVisualAnnotationMoveEventArgs ev = new PdfVisualAnnotationMoveEventArgs(selectedElement.OpenBitmap, screenPoint, visualPosition, standardPosition, selectedElement.OpenBitmap.Annotation.VisualRectangle, selectedElement.OpenBitmap.Annotation.VisualRectangle);

                    this.versionSet.RegisterTreeNode(ev);

                    // An element locked on both axes is left out of the snapshot, and its
                    // SaveClient keeps whatever it held before.
                    if (!ev.AllowHorizontalMove && !ev.AllowVerticalMove)
                    {
                        continue;
                    }

                    // Index 0 is horizontal and index 1 is vertical; every other method reads the
                    // array with this layout.
                    selectedElement.SaveClient = new bool[] { ev.AllowHorizontalMove, ev.AllowVerticalMove };

                    this.dElementBounds.Add(selectedElement, selectedElement.OpenBitmap.Annotation.VisualRectangle);
                }
            }

            return this.dElementBounds.Count != 0;
        }

        /// <summary>
        /// Requires dElementBounds to have been built by InitializeMove; foreach over a null
        /// dictionary throws. Every snapshot element is shifted by the same dx and dy, so the group
        /// keeps its layout.
        /// </summary>
        internal void EnsureElementMove(double dx, double dy)
        {
            // The raw, unclamped deltas are accumulated before the page-area clamping below.
            this.dDeltaX += dx;
            this.dDeltaY += dy;

            // Each element's test sees dx and dy as already clamped by the elements before it.
            // Example: Left 10 and dx -25 reduce dx to -10, so that element lands at 0.
            if (this.versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                foreach (KeyValuePair<Deployment, PdfVisualRectangle> selectedElement in this.dElementBounds)
                {
                    double left = Canvas.GetLeft((UIElement)selectedElement.Key.ReplaceGroup);

                    if ((left + dx) < 0)
                    {
                        dx = -left;
                    }
                    else if ((left + selectedElement.Key.ReplaceGroup.ActualWidth + dx) > this.dataDisposed.ReplaceGroup.ActualWidth)
                    {
                        dx = this.dataDisposed.ReplaceGroup.ActualWidth - left - selectedElement.Key.ReplaceGroup.ActualWidth;
                    }

                    double top = Canvas.GetTop((UIElement)selectedElement.Key.ReplaceGroup);

                    if ((top + dy) < 0)
                    {
                        dy = -top;
                    }
                    else if ((top + selectedElement.Key.ReplaceGroup.ActualHeight + dy) > this.dataDisposed.ReplaceGroup.ActualHeight)
                    {
                        dy = this.dataDisposed.ReplaceGroup.ActualHeight - top - selectedElement.Key.ReplaceGroup.ActualHeight;
                    }
                }
            }

            foreach (KeyValuePair<Deployment, PdfVisualRectangle> selectedElement in this.dElementBounds)
            {
                bool[] allows = (bool[])selectedElement.Key.SaveClient;

                // Only the permitted axes move, although the clamping above ran on both axes for
                // every element.
                if (allows[0])
                {
                    Canvas.SetLeft((UIElement)selectedElement.Key.ReplaceGroup, Canvas.GetLeft((UIElement)selectedElement.Key.ReplaceGroup) + dx);
                }

                if (allows[1])
                {
                    Canvas.SetTop((UIElement)selectedElement.Key.ReplaceGroup, Canvas.GetTop((UIElement)selectedElement.Key.ReplaceGroup) + dy);
                }
            }
        }

        /// <summary>
        /// Register selected elements move.
        /// </summary>
        /// <param name="screenPosition">Screen point.</param>
        internal void RegisterElementsMove(Point screenPosition)
        {
            if (this.dElementBounds != null)
            {
                // A drag whose accumulated delta is within 0.1 on both axes is treated as no move:
                // nothing is written, and only the reset below runs.
                if (Math.Abs(this.dDeltaX) > 0.1 || Math.Abs(this.dDeltaY) > 0.1)
                {
                    foreach (KeyValuePair<Deployment, PdfVisualRectangle> selectedElement in this.dElementBounds)
                    {
                        // Read before the Rect entry is rewritten, so HideWindow receives the
                        // pre-commit rectangle as the old one.
                        PdfVisualRectangle initialElementBounds = selectedElement.Key.OpenBitmap.Annotation.VisualRectangle;
                        double left = Canvas.GetLeft((UIElement)selectedElement.Key.ReplaceGroup);
                        double top = Canvas.GetTop((UIElement)selectedElement.Key.ReplaceGroup);
                        // The element's canvas position is converted through the page view's
                        // canvas element into visual coordinates. The moved rectangle keeps the
                        // original width and height.
                        Point position = this.dataDisposed.ReplaceGroup.ReduceDirectory(left, top);
                        PdfVisualRectangle movedElementBounds = new PdfVisualRectangle(position.X, position.Y, initialElementBounds.Width, initialElementBounds.Height);
                        selectedElement.Key.NavigateSymbol = this.versionSet.AdjustSizeWithScreenDpi(left);
                        selectedElement.Key.BuildAspect = this.versionSet.AdjustSizeWithScreenDpi(top);

                        PdfStandardRectangle stdbounds = selectedElement.Key.OpenBitmap.Annotation.Page.ConvertVisualRectangleToStandardRectangle(movedElementBounds);
                        // Writes the new position into the annotation's Rect entry in [LLX, LLY,
                        // URX, URY] order, after converting it to standard coordinates.
                        selectedElement.Key.OpenBitmap.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { stdbounds.LLX, stdbounds.LLY, stdbounds.URX, stdbounds.URY });

                        selectedElement.Key.OpenBitmap.HideWindow(initialElementBounds, movedElementBounds);

                        PdfPage eventPage = this.dataDisposed.HideVector.Page;
                        PdfPoint eventUnitPosition = this.dataDisposed.GenerateForm(screenPosition.X, screenPosition.Y);
                        PdfPoint eventPoint = eventPage.ConvertVisualPointToStandardPoint(eventUnitPosition);

                        // The old bounds come from the snapshot, and the new bounds are read from
                        // the annotation after the Rect rewrite.
                        PdfVisualAnnotationMoveEventArgs ev = new PdfVisualAnnotationMoveEventArgs(selectedElement.Key.OpenBitmap, screenPosition, eventUnitPosition, eventPoint, selectedElement.Value, selectedElement.Key.OpenBitmap.Annotation.VisualRectangle);
                        this.versionSet.IncreaseServer(ev);
                        // Clears the stored permissions so that a later operation cannot reuse
                        // them without querying again.
                        selectedElement.Key.SaveClient = null;
                    }

                    // One map holds each moved annotation's index in the page's VisualAnnotations;
                    // the other holds its bounds from the snapshot before the move. Both go into
                    // one ImageStack for the whole group.
                    Dictionary<PdfVisualAnnotation, int> forms = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> multimedia = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();

                    foreach (KeyValuePair<Deployment, PdfVisualRectangle> item in this.dElementBounds)
                    {
                        int controlIndex = this.dataDisposed.HideVector.VisualAnnotations.IndexOf(item.Key.OpenBitmap);

                        forms.Add(item.Key.OpenBitmap, controlIndex);
                        multimedia.Add(item.Key.OpenBitmap, item.Value);
                    }

                    // The last argument is the page's index within its document's Pages
                    // collection.
                    ImageStack args = new ImageStack(RegistryInfo.wrapperCount, forms, this.dataDisposed.HideVector, this.dataDisposed.HideVector.RegisterSymbol.Pages.IndexOf(this.dataDisposed.HideVector));

                    args.RemoveStream = multimedia;
                    this.versionSet.Document.HideWindow(args, versionSet);
                }
            }

            // dElementBounds is null when no move was prepared.
            if (this.dElementBounds != null)
            {
                this.dElementBounds.Clear();
            }
            this.dElementBounds = null;
            // Deltas restart at zero so that the next drag's 0.1 threshold is measured on that
            // drag alone.
            this.dDeltaX = 0;
            this.dDeltaY = 0;
        }

        /// <summary>
        /// Reports a single-element resize or move to the document. The index is looked up in
        /// dataDisposed.ToggleDockingPane, not in VisualAnnotations as in RegisterElementsMove. The
        /// starting bounds from dActiveElementVisualBounds travel in RemoveStream.
        /// </summary>
        private void NotifyElementResized()
        {
            Dictionary<PdfVisualAnnotation, int> forms = new Dictionary<PdfVisualAnnotation, int>() { { this.propStoreID.OpenBitmap, this.dataDisposed.ToggleDockingPane.IndexOf(this.propStoreID) } };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> multimedia = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>() { { this.propStoreID.OpenBitmap, this.dActiveElementVisualBounds } };

            ImageStack args = new ImageStack(RegistryInfo.reasonAvailable, forms, this.dataDisposed.HideVector, this.dataDisposed.HideVector.RegisterSymbol.Pages.IndexOf(this.dataDisposed.HideVector));

            args.RemoveStream = multimedia;
            this.versionSet.Document.HideWindow(args, versionSet);
        }

        /// <summary>
        /// Applies only when the active annotation's SelectImage is true; otherwise dx and dy pass
        /// through unchanged. Both deltas are zeroed and restored only if both are non-zero with
        /// the required sign relation. The larger magnitude then wins, and the other follows from
        /// SelectNode.
        /// </summary>
        private void AdjustToAspectRatio(ref double dx, ref double dy, bool maintainAspect)
        {
            if (this.propStoreID.OpenBitmap.SelectImage)
            {
                double aspectRatio = this.propStoreID.SelectNode;

                int signx = Math.Sign(dx);
                int signy = Math.Sign(dy);

                double absdX = Math.Abs(dx);
                double absdY = Math.Abs(dy);

                dx = dy = 0;

                // maintainAspect true requires equal signs, as for the left-top and right-bottom
                // corners; false requires opposite signs, as for right-top and left-bottom. A
                // delta on one axis only, or one with the wrong sign relation, becomes no change
                // at all.
                bool signEqual = maintainAspect ? (signx == signy) : (signx != signy);

                if ((absdX != 0) && (absdY != 0) && signEqual)
                {
                    // With a ratio of 2, dx 10 and dy 3 become dx 10 and dy 5. With dx 4 and dy 6,
                    // dx becomes 12 and dy stays 6.
                    if (absdX > absdY)
                    {
                        absdY = absdX / aspectRatio;
                    }
                    else
                    {
                        absdX = absdY * aspectRatio;
                    }

                    dx = signx * absdX;
                    dy = signy * absdY;
                }
            }
        }

        /// <summary>
        /// Like InitializeMove, this rebuilds only when the snapshot is null or empty. The
        /// arguments say which axes the caller wants to change.
        /// </summary>
        private bool CreateResizeBounds(bool allowHorizontalResize, bool allowVerticalResize)
        {
            if (this.dResizingElementBounds == null || this.dResizingElementBounds.Count == 0)
            {
                this.dResizingElementBounds = new Dictionary<Deployment, PdfVisualRectangle>();

                foreach (Deployment selectedElement in this.dSelectedElements)
                {
                    PdfVisualRectangle elementBounds = selectedElement.OpenBitmap.VisualRectangle;

                    PdfVisualAnnotationResizeEventArgs ev = new PdfVisualAnnotationResizeEventArgs(this.propStoreID.OpenBitmap, elementBounds, elementBounds);

                    this.versionSet.EnablePlugin(ev);

                    // An element is skipped only when none of the requested axes is allowed. The
                    // stored array keeps both raw permissions, and callers check the axis they
                    // change.
                    if ((!allowHorizontalResize || !ev.AllowHorizontalResize) && (!allowVerticalResize || !ev.AllowVerticalResize))
                    {
                        continue;
                    }

                    selectedElement.SaveClient = new bool[] { ev.AllowHorizontalResize, ev.AllowVerticalResize };

                    this.dResizingElementBounds.Add(selectedElement, selectedElement.OpenBitmap.Annotation.VisualRectangle);
                }
            }

            return this.dResizingElementBounds.Count != 0;
        }

        /// <summary>
        /// Queries permissions for the active element only at the start of an operation, while
        /// dActiveElementVisualBounds is null. If bounds are already cached it returns true without
        /// checking the cached flags.
        /// </summary>
        private bool CreateParentVisualBounds()
        {
            bool allowResize = true;
            if (this.dActiveElementVisualBounds == null)
            {
                this.dActiveElementVisualBounds = this.propStoreID.OpenBitmap.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs ev = new PdfVisualAnnotationResizeEventArgs(this.propStoreID.OpenBitmap, this.dActiveElementVisualBounds, this.dActiveElementVisualBounds);

                this.versionSet.EnablePlugin(ev);

                // Overwrites the active element's SaveClient, so any permissions stored by a group
                // operation are replaced here.
                this.propStoreID.SaveClient = new bool[] { ev.AllowHorizontalResize, ev.AllowVerticalResize };
                allowResize = ev.AllowHorizontalResize || ev.AllowVerticalResize;
            }

            return allowResize;
        }

        /// <summary>
        /// Commits the active element's new canvas position through ViewBookmark, then calls
        /// CloneXmlFile and DeleteMenu for each index below SelectServer. It raises the resize
        /// event and notifies the document.
        /// </summary>
        private void EndResize(Point point, ControlConverter handle)
        {
            double activeX = Canvas.GetLeft((UIElement)this.propStoreID.ReplaceGroup);
            double activeY = Canvas.GetTop((UIElement)this.propStoreID.ReplaceGroup);

            this.propStoreID.ViewBookmark(activeX, activeY);
            this.propStoreID.ReplaceGroup.CloneXmlFile();

            for (int i = 0; i < this.propStoreID.SelectServer; i++)
            {
                this.propStoreID.DeleteMenu(i);
            }

            // The new bounds are read from the annotation after those calls, and the old bounds
            // are the ones cached when the operation started.
            PdfVisualAnnotationResizeEventArgs ev = new PdfVisualAnnotationResizeEventArgs(this.propStoreID.OpenBitmap, this.dActiveElementVisualBounds, this.propStoreID.OpenBitmap.Annotation.VisualRectangle);
            this.versionSet.SearchBitmap(ev);

            // This is cleared only after NotifyElementResized, which reads
            // dActiveElementVisualBounds as the original bounds.
            this.NotifyElementResized();

            this.dActiveElementVisualBounds = null;
        }

        /// <summary>
        /// Moves the left edge and keeps the right edge fixed, because Left grows by the same
        /// amount that Width shrinks. With page-area restriction, Left cannot go below 0 and the
        /// width cannot drop below 1. Example: Left 20 and d -30 clamp to -20, giving Left 0 and
        /// width +20. Width 100 and d 150 clamp to 99, giving width 1.
        /// </summary>
        private void HandleCornerResize(double dHorizontalResize)
        {
            double activeX = Canvas.GetLeft((UIElement)this.propStoreID.ReplaceGroup);

            if (this.versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                if ((activeX + dHorizontalResize) < 0)
                {
                    dHorizontalResize = -activeX;
                }
                else if (dHorizontalResize > this.propStoreID.ReplaceGroup.ActualWidth - 1)
                {
                    dHorizontalResize = this.propStoreID.ReplaceGroup.ActualWidth - 1;
                }
            }

            Canvas.SetLeft((UIElement)this.propStoreID.ReplaceGroup, activeX + dHorizontalResize);
            // Width rather than ActualWidth is adjusted, so the element's explicitly set width is
            // what changes.
            this.propStoreID.ReplaceGroup.Width = this.propStoreID.ReplaceGroup.Width - dHorizontalResize;
        }

        /// <summary>
        /// Moves only the right edge by changing Width. With restriction, the width stays at least
        /// 1 and the right edge stays within the page view's canvas. Example: canvas 600, Left 500,
        /// width 80 and d 50 clamp to 20, giving width 100.
        /// </summary>
        private void ResizeRight(double dHorizontalResize)
        {
            double activeLeft = Canvas.GetLeft((UIElement)this.propStoreID.ReplaceGroup);

            if (this.versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                if (this.propStoreID.ReplaceGroup.ActualWidth + dHorizontalResize < 1)
                {
                    dHorizontalResize = 1 - this.propStoreID.ReplaceGroup.ActualWidth;
                }
                else if (activeLeft + this.propStoreID.ReplaceGroup.ActualWidth + dHorizontalResize > this.dataDisposed.ReplaceGroup.ActualWidth)
                {
                    dHorizontalResize = this.dataDisposed.ReplaceGroup.ActualWidth - activeLeft - this.propStoreID.ReplaceGroup.ActualWidth;
                }
            }

            this.propStoreID.ReplaceGroup.Width = this.propStoreID.ReplaceGroup.Width + dHorizontalResize;
        }

        /// <summary>
        /// Vertical counterpart of HandleCornerResize: moves the top edge and keeps the bottom
        /// fixed. With restriction, Top stays at or above 0 and the height stays at least 1.
        /// </summary>
        private void ResizeTop(double dVerticalResize)
        {
            double activeTop = Canvas.GetTop((UIElement)this.propStoreID.ReplaceGroup);

            if (this.versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                if ((activeTop + dVerticalResize) < 0)
                {
                    dVerticalResize = -activeTop;
                }
                else if (dVerticalResize > this.propStoreID.ReplaceGroup.ActualHeight - 1)
                {
                    dVerticalResize = this.propStoreID.ReplaceGroup.ActualHeight - 1;
                }
            }

            Canvas.SetTop((UIElement)this.propStoreID.ReplaceGroup, activeTop + dVerticalResize);
            this.propStoreID.ReplaceGroup.Height = this.propStoreID.ReplaceGroup.Height - dVerticalResize;
        }

        /// <summary>
        /// Moves only the bottom edge by changing Height. With restriction, the height stays at
        /// least 1 and the bottom stays within the page view's canvas height.
        /// </summary>
        private void ResizeBottom(double dVerticalResize)
        {
            double activeTop = Canvas.GetTop((UIElement)this.propStoreID.ReplaceGroup);

            if (this.versionSet.RestrictAnnotationsToVisiblePageArea)
            {
                if (this.propStoreID.ReplaceGroup.ActualHeight + dVerticalResize < 1)
                {
                    dVerticalResize = 1 - this.propStoreID.ReplaceGroup.ActualHeight;
                }
                else if (activeTop + this.propStoreID.ReplaceGroup.ActualHeight + dVerticalResize > this.dataDisposed.ReplaceGroup.ActualHeight)
                {
                    dVerticalResize = this.dataDisposed.ReplaceGroup.ActualHeight - activeTop - this.propStoreID.ReplaceGroup.ActualHeight;
                }
            }

            this.propStoreID.ReplaceGroup.Height = this.propStoreID.ReplaceGroup.Height + dVerticalResize;
        }

        /// <summary>
        /// Each Started handler caches the start bounds and permissions for the active element; the
        /// boolean result is not used by resize handles.
        /// </summary>
        internal void LeftTopResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// Uses the equal-sign aspect rule, then moves the left edge with HandleCornerResize and
        /// the top edge with ResizeTop, each only if permitted.
        /// </summary>
        internal void LeftTopResizeDelta(double dx, double dy)
        {
            this.AdjustToAspectRatio(ref dx, ref dy, true);
            // SaveClient must have been set by the matching Started call; without it this cast
            // yields null and indexing throws.
            bool[] allows = (bool[])this.propStoreID.SaveClient;

            if (allows[0])
            {
                this.HandleCornerResize(dx);
            }

            if (allows[1])
            {
                this.ResizeTop(dy);
            }
        }

        internal void LeftTopResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.nodeInstance);
        }

        internal void TopResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// Edge handles skip the aspect adjustment and change only their own axis.
        /// </summary>
        internal void TopResizeDelta(double dx, double dy)
        {
            if (((bool[])this.propStoreID.SaveClient)[1])
            {
                this.ResizeTop(dy);
            }
        }

        internal void TopResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.keywordsHandle);
        }

        internal void RightTopResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// Uses the opposite-sign aspect rule, because dragging this corner outward gives positive
        /// dx and negative dy.
        /// </summary>
        internal void RightTopResizeDelta(double dx, double dy)
        {
            this.AdjustToAspectRatio(ref dx, ref dy, false);
            bool[] allows = (bool[])this.propStoreID.SaveClient;

            if (allows[0])
            {
                this.ResizeRight(dx);
            }

            if (allows[1])
            {
                this.ResizeTop(dy);
            }
        }

        internal void RightTopResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.syncObjectList);
        }

        internal void RightResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        internal void RightResizeDelta(double dx, double dy)
        {
            if (((bool[])this.propStoreID.SaveClient)[0])
            {
                this.ResizeRight(dx);
            }
        }

        internal void RightResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.childName);
        }

        internal void RightBottomResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// Uses the equal-sign aspect rule, because dragging outward gives positive dx and dy.
        /// </summary>
        internal void RightBottomResizeDelta(double dx, double dy)
        {
            this.AdjustToAspectRatio(ref dx, ref dy, true);
            bool[] allows = (bool[])this.propStoreID.SaveClient;

            if (allows[0])
            {
                this.ResizeRight(dx);
            }

            if (allows[1])
            {
                this.ResizeBottom(dy);
            }
        }

        internal void RightBottomResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.reasonAvailable);
        }

        internal void BottomResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        internal void BottomResizeDelta(double dx, double dy)
        {
            if (((bool[])this.propStoreID.SaveClient)[1])
            {
                this.ResizeBottom(dy);
            }
        }

        internal void BottomResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.rootGenerator);
        }

        internal void LeftBottomResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// Uses the opposite-sign aspect rule and moves the left and bottom edges.
        /// </summary>
        internal void LeftBottomResizeDelta(double dx, double dy)
        {
            this.AdjustToAspectRatio(ref dx, ref dy, false);
            bool[] allows = (bool[])this.propStoreID.SaveClient;

            if (allows[0])
            {
                this.HandleCornerResize(dx);
            }

            if (allows[1])
            {
                this.ResizeBottom(dy);
            }
        }

        internal void LeftBottomResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.wrapperCount);
        }

        internal void LeftResizeStarted(Point point)
        {
            this.CreateParentVisualBounds();
        }

        /// <summary>
        /// The left edge uses the same routine as the left corners, moving Left and shrinking Width
        /// by the same amount.
        /// </summary>
        internal void LeftResizeDelta(double dx, double dy)
        {
            if (((bool[])this.propStoreID.SaveClient)[0])
            {
                this.HandleCornerResize(dx);
            }
        }

        internal void LeftResizeCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.syncObjectLength);
        }

        /// <summary>
        /// When at least one axis may change, hides every child of the active element's
        /// FileAttribute while the move runs.
        /// </summary>
        internal void MoveStarted(Point point)
        {
            if (this.CreateParentVisualBounds())
            {
                FileAttribute borderrect = this.propStoreID.ReplaceGroup as FileAttribute;
                for (int i = 0; i < borderrect.Children.Count; i++)
                {
                    borderrect.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Zeroes the delta on any axis the active element may not move along, using the
        /// permissions cached by MoveStarted or DragStarted.
        /// </summary>
        internal void AdjustMoveDelta(ref double hdx, ref double hdy)
        {
            bool[] allows = (bool[])this.propStoreID.SaveClient;
            if (!allows[0])
            {
                hdx = 0;
            }
            if (!allows[1])
            {
                hdy = 0;
            }
        }

        /// <summary>
        /// Moves and drags both end through EndResize with the same ControlConverter value.
        /// </summary>
        internal void MoveCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.parentAddress);
        }

        /// <summary>
        /// Same preparation as MoveStarted: permissions are queried and children are hidden only
        /// when the element may change on some axis.
        /// </summary>
        internal void DragStarted(Point point)
        {
            if (this.CreateParentVisualBounds())
            {
                FileAttribute borderrect = this.propStoreID.ReplaceGroup as FileAttribute;
                for (int i = 0; i < borderrect.Children.Count; i++)
                {
                    borderrect.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }

        internal void DragCompleted(Point point)
        {
            this.EndResize(point, ControlConverter.parentAddress);
        }

        /// <summary>
        /// The paging and Home/End keys are reported as handled without doing anything, so they are
        /// consumed here. Delete removes the selection but still returns false, as do all other
        /// keys.
        /// </summary>
        internal override bool CheckRegistry(KeyEventArgs e)
        {
            bool handled = false;

            switch (e.Key)
            {
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                    handled = true;
                    break;
                case Key.Delete:
                    this.DeleteSelectedElements();
                    break;
            }

            return handled;
        }

        /// <summary>
        /// Returns whatever the rubber band reports for this position and button.
        /// </summary>
        internal override bool HideVector(Point position, MouseButton button)
        {
            return this.dRubberBand.HideVector(position, button);
        }

        /// <summary>
        /// The base handler runs first, then the same event goes to the rubber band.
        /// </summary>
        internal override void ReplaceComponent(FormManager form, Point position, Point previousPosition, MouseButton button)
        {
            base.ReplaceComponent(form, position, previousPosition, button);
            this.dRubberBand.ReplaceComponent(form, position, previousPosition, button);
        }

        internal override void NavigateTeltanex(FormManager form, Point position, Point previousPosition, MouseButton button)
        {
            base.NavigateTeltanex(form, position, previousPosition, button);
            this.dRubberBand.NavigateTeltanex(form, position, previousPosition, button);
        }

        /// <summary>
        /// Any existing selection is cleared first, so each rectangle gesture replaces the
        /// selection instead of adding to it.
        /// </summary>
        internal override void SelectNetwork(FormManager form, Point position, Point previousPosition, MouseButton button)
        {
            base.SelectNetwork(form, position, previousPosition, button);
            this.ClearSelection();

            // ConnectForm is read before the event is forwarded, so the form that was in use
            // during the drag is the one scanned.
            FormManager rubberBandForm = this.dRubberBand.ConnectForm;
            this.dRubberBand.SelectNetwork(form, position, previousPosition, button);

            if (rubberBandForm != null)
            {
                Rect selectionBounds = this.dRubberBand.EnableReference;

                for (int i = 0; i < rubberBandForm.ToggleDockingPane.Count; i++)
                {
                    Deployment element = rubberBandForm.ToggleDockingPane[i];

                    // Only elements for which ReduceComponent accepts the rectangle are
                    // considered.
                    if (element.ReduceComponent(selectionBounds))
                    {
                        bool isFormField = element.OpenBitmap.Annotation.Type == PdfAnnotationType.Widget;

                        // A form field is taken only in form-selection mode with form fields
                        // shown, and any other annotation only outside that mode with annotations
                        // shown.
                        if ((isFormField && this.formSelection && this.versionSet.ShowFormFields) ||
                            (!isFormField && !this.formSelection && this.versionSet.ShowAnnotations))
                        {
                            // Passing true adds each hit; the first hit goes through the
                            // empty-selection branch and later ones the multi-selection branch.
                            this.AddElementToSelection(element, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The selection is dropped after the base handler has run.
        /// </summary>
        internal override void UncheckControl()
        {
            base.UncheckControl();
            this.ClearSelection();
        }
    }
}
