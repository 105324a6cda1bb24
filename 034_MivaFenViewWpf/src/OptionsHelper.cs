/*
 * Manages a selection of annotation items on one page view and edits them as a group: rubber-band
 * selection through a separate selection tool, dragging, aligning, distributing, sizing, and
 * handle resizing of one focused item. Moves and group edits share one cache, moveRectangles,
 * which ProcessResource builds on demand by asking the host whether each item may move; the answer
 * is stored in each item's ReplaceClient flags. Resizes use resizeRectangles, built by
 * OrderProcess, or resizeStartRectangle for the focused item. Each batch edit builds its cache,
 * rewrites rectangles, then clears and nulls the cache so the next edit asks again. A drag runs
 * ProcessResource, then TestOutline for each step, then DeleteIcon, which writes /Rect into the
 * annotation dictionary and records an undo action.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.View.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Keeps the selected items in selectedHelpers and treats colorToken as the focused item for
    /// handle resizes. SplitAssistant clears the selection whenever an item from another page view
    /// is added, so the items it adds share the page view held in timerID.
    /// </summary>
    internal class OptionsHelper : IconSite
    {
        // Fields
        private StubScope selectionTool;
        /// <summary>
        /// When true, rubber-band selection in DeployDrive picks only widget annotations; when
        /// false, only non-widget ones.
        /// </summary>
        private bool editWidgets;
        /// <summary>
        /// Keeps selection order: new items are appended, and when the focused item is removed the
        /// last remaining entry becomes the new focus.
        /// </summary>
        private List<SymbolHelper> selectedHelpers;
        /// <summary>
        /// Running totals of the drag deltas requested since the drag began, summed before any
        /// clamping. DeleteIcon compares them with 0.1 to tell a real move from a click, then
        /// resets them to zero.
        /// </summary>
        private double moveOffsetX;
        private double moveOffsetY;
        /// <summary>
        /// The focused item's rectangle, captured when a handle resize starts; a non-null value
        /// marks a resize in progress. It serves as the old bounds in the resize event and the undo
        /// action, and is reset to null when the resize ends.
        /// </summary>
        private PdfVisualRectangle resizeStartRectangle;
        /// <summary>
        /// Items that may move, each mapped to its annotation's visual rectangle at the moment the
        /// cache was built. It is null when no move or batch edit is in progress.
        /// </summary>
        private Dictionary<SymbolHelper, PdfVisualRectangle> moveRectangles;
        /// <summary>
        /// Same shape as moveRectangles, but built by OrderProcess for width and height edits and
        /// cleared after each one.
        /// </summary>
        private Dictionary<SymbolHelper, PdfVisualRectangle> resizeRectangles;

        // Methods

        internal OptionsHelper(PdfDocumentView view, bool editWidgets) : base(view)
        {
            this.selectedHelpers = new List<SymbolHelper>();
            // A separate StubScope does the rubber-band rectangle; the overrides at the end of the
            // class forward mouse events to it.
            this.selectionTool = new StubScope(view, view.AnnotationSelectionRectangleAppearance, false);
            this.selectionTool.SearchImage = false;
            this.moveOffsetX = 0.0;
            this.moveOffsetY = 0.0;
            this.editWidgets = editWidgets;
        }

        /// <summary>
        /// Aligns left edges: every item the host allows to move horizontally (flag index 0) gets
        /// Left = number, keeping its width. Items allowed only vertical moves are cached but
        /// skipped. Passing default(Point) raises the move events with the point (0, 0). If no item
        /// may move, nothing happens.
        /// </summary>
        internal void CopySelection(double number)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Left = number;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                // Clearing and nulling the cache makes the next edit rebuild it and ask the host
                // again; every batch edit below ends this way.
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Centres items on x with Left = x - Width / 2, so an item 40 wide with x = 100 gets Left
        /// 80.
        /// </summary>
        internal void CloneDeployment(double x)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Left = x - (rectangle.Width / 2.0);
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Aligns right edges on x with Left = x - Width, so a 30-wide item with x = 200 lands at
        /// Left 170.
        /// </summary>
        internal void DeleteTreeNode(double x)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Left = x - rectangle.Width;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Vertical counterpart of CopySelection: items allowed to move vertically (flag index 1)
        /// get Top = x.
        /// </summary>
        internal void TestFile(double x)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Top = x;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Middle alignment with Top = y - Height / 2, so a 20-high item with y = 50 gets Top 40.
        /// </summary>
        internal void FreeStore(double y)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Top = y - (rectangle.Height / 2.0);
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Bottom alignment with Top = y - Height, which puts each item's bottom edge on y.
        /// </summary>
        internal void IncreaseMemory(double y)
        {
            if (this.ProcessResource(default(Point)))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Top = y - rectangle.Height;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Centres the vertically movable items as one block on half the page height, keeping their
        /// spacing. The first loop builds the union of their rectangles, and the second shifts each
        /// item by the same amount. Example: page height 800, union Top 100 and Height 200 give num
        /// = 400 and num2 = 300, so an item at Top 150 moves to 300 + (150 - 100) = 350.
        /// </summary>
        internal void ProcessContext()
        {
            if (this.ProcessResource(default(Point)))
            {
                double num = this.timerID.DisconnectProject.Page.Height / 2.0;
                PdfVisualRectangle rectangle = null;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        if (rectangle == null)
                        {
                            rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        }
                        else
                        {
                            rectangle.Union(helper.DeleteIcon.VisualRectangle);
                        }
                    }
                }
                // rectangle stays null only when no item passed the filter. The second loop uses
                // the same filter, so in that case it never reads rectangle.
                double num2 = rectangle != null ? num - (rectangle.Height / 2.0) : 0.0;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair2 in this.moveRectangles)
                {
                    SymbolHelper helper2 = pair2.Key;
                    if (((bool[])helper2.ReplaceClient)[1])
                    {
                        PdfVisualRectangle rectangle2 = new PdfVisualRectangle(helper2.DeleteIcon.VisualRectangle);
                        // Each item keeps its offset from the union's top, so the whole block
                        // moves rigidly.
                        rectangle2.Top = num2 + (rectangle2.Top - rectangle.Top);
                        helper2.DeleteIcon.VisualRectangle = rectangle2;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of ProcessContext: horizontally movable items are centred as a
        /// block on half the page width.
        /// </summary>
        internal void JoinTextFile()
        {
            if (this.ProcessResource(default(Point)))
            {
                double num = this.timerID.DisconnectProject.Page.Width / 2.0;
                PdfVisualRectangle rectangle = null;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        if (rectangle == null)
                        {
                            rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        }
                        else
                        {
                            rectangle.Union(helper.DeleteIcon.VisualRectangle);
                        }
                    }
                }
                double num2 = rectangle != null ? num - (rectangle.Width / 2.0) : 0.0;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair2 in this.moveRectangles)
                {
                    SymbolHelper helper2 = pair2.Key;
                    if (((bool[])helper2.ReplaceClient)[0])
                    {
                        PdfVisualRectangle rectangle2 = new PdfVisualRectangle(helper2.DeleteIcon.VisualRectangle);
                        rectangle2.Left = num2 + (rectangle2.Left - rectangle.Left);
                        helper2.DeleteIcon.VisualRectangle = rectangle2;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Centres the block on both axes. Only items allowed to move both ways join the union and
        /// are moved; items movable on one axis only stay where they are.
        /// </summary>
        internal void RemoveComponent()
        {
            if (this.ProcessResource(default(Point)))
            {
                double num = this.timerID.DisconnectProject.Page.Height / 2.0;
                double num2 = this.timerID.DisconnectProject.Page.Width / 2.0;
                PdfVisualRectangle rectangle = null;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    bool[] flagArray = (bool[])helper.ReplaceClient;
                    if (flagArray[0] && flagArray[1])
                    {
                        if (rectangle == null)
                        {
                            rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        }
                        else
                        {
                            rectangle.Union(helper.DeleteIcon.VisualRectangle);
                        }
                    }
                }
                double num3 = rectangle != null ? num2 - (rectangle.Width / 2.0) : 0.0;
                double num4 = rectangle != null ? num - (rectangle.Height / 2.0) : 0.0;
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair2 in this.moveRectangles)
                {
                    SymbolHelper helper2 = pair2.Key;
                    bool[] flagArray2 = (bool[])helper2.ReplaceClient;
                    if (flagArray2[0] && flagArray2[1])
                    {
                        PdfVisualRectangle rectangle2 = new PdfVisualRectangle(helper2.DeleteIcon.VisualRectangle);
                        // Both offsets are kept, so the block keeps its internal layout while its
                        // union is centred on the page.
                        rectangle2.Left = num3 + (rectangle2.Left - rectangle.Left);
                        rectangle2.Top = num4 + (rectangle2.Top - rectangle.Top);
                        helper2.DeleteIcon.VisualRectangle = rectangle2;
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Spaces the vertically movable items so the gaps between them are equal, leaving the
        /// topmost item in place. It needs at least three such items; with two or fewer, nothing
        /// moves.
        /// </summary>
        internal void ReplaceSelection()
        {
            if (this.ProcessResource(default(Point)))
            {
                double num = 0.0;
                List<SymbolHelper> list = new List<SymbolHelper>();
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        list.Add(helper);
                        // Heights are summed from the rectangles captured in the cache, while the
                        // positions below are read from the live rectangles.
                        num += pair.Value.Height;
                    }
                }
                if (list.Count > 2)
                {
                    // After sorting by Top, the first item stays where it is, and the span is
                    // measured from its top to the last item's bottom.
                    list.Sort(new TopComparer());
                    SymbolHelper helper2 = list[0];
                    SymbolHelper helper3 = list[list.Count - 1];
                    // The gap is (span - total height) / (count - 1). Example: heights 10, 20 and
                    // 10, first Top 0, last bottom 100 give gap (100 - 0 - 40) / 2 = 30, so the
                    // second item goes to Top 40 and the third to 40 + 20 + 30 = 90. If the
                    // heights exceed the span, the gap is negative and items overlap.
                    double num2 = ((helper3.DeleteIcon.VisualRectangle.Top + helper3.DeleteIcon.VisualRectangle.Height) - helper2.DeleteIcon.VisualRectangle.Top - num) / ((double)(list.Count - 1));
                    double sY = (helper2.DeleteIcon.VisualRectangle.Top + helper2.DeleteIcon.VisualRectangle.Height) + num2;
                    for (int i = 1; i < list.Count; i++)
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(list[i].DeleteIcon.VisualRectangle);
                        rectangle.Top = sY;
                        list[i].DeleteIcon.VisualRectangle = rectangle;
                        // The next item starts one height plus one gap below this one.
                        sY = ((sY + rectangle.Height) + num2);
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of ReplaceSelection: equal gaps between horizontally movable
        /// items sorted by Left, with the first item kept in place. It needs at least three such
        /// items.
        /// </summary>
        internal void EnableForm()
        {
            if (this.ProcessResource(default(Point)))
            {
                double num = 0.0;
                List<SymbolHelper> list = new List<SymbolHelper>();
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        list.Add(helper);
                        num += pair.Value.Width;
                    }
                }
                if (list.Count > 2)
                {
                    list.Sort(new LeftComparer());
                    SymbolHelper helper2 = list[0];
                    SymbolHelper helper3 = list[list.Count - 1];
                    double num2 = ((helper3.DeleteIcon.VisualRectangle.Left + helper3.DeleteIcon.VisualRectangle.Width) - helper2.DeleteIcon.VisualRectangle.Left - num) / ((double)(list.Count - 1));
                    double sX = (helper2.DeleteIcon.VisualRectangle.Left + helper2.DeleteIcon.VisualRectangle.Width) + num2;
                    for (int i = 1; i < list.Count; i++)
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(list[i].DeleteIcon.VisualRectangle);
                        rectangle.Left = sX;
                        list[i].DeleteIcon.VisualRectangle = rectangle;
                        sX = ((sX + rectangle.Width) + num2);
                    }
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
            }
        }

        /// <summary>
        /// Sets the width of every horizontally resizable item to number. OrderProcess(true, false)
        /// caches only items the host allows to resize horizontally, and the host is asked once per
        /// cache build.
        /// </summary>
        internal void RemoveOutline(double number)
        {
            if (this.OrderProcess(true, false))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.resizeRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[0])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Width = number;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.resizeRectangles.Clear();
                this.resizeRectangles = null;
            }
        }

        /// <summary>
        /// Height counterpart: OrderProcess(false, true) keeps items that may resize vertically,
        /// and each gets Height = number.
        /// </summary>
        internal void BuildEditor(double number)
        {
            if (this.OrderProcess(false, true))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.resizeRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    if (((bool[])helper.ReplaceClient)[1])
                    {
                        PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                        rectangle.Height = number;
                        helper.DeleteIcon.VisualRectangle = rectangle;
                    }
                }
                this.resizeRectangles.Clear();
                this.resizeRectangles = null;
            }
        }

        /// <summary>
        /// Items that may resize on either axis are cached. Each gets only the dimensions its flags
        /// allow, and its rectangle is reassigned even when only one dimension changed.
        /// </summary>
        internal void RebuildConfig(double width, double height)
        {
            if (this.OrderProcess(true, true))
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.resizeRectangles)
                {
                    SymbolHelper helper = pair.Key;
                    bool[] flagArray = (bool[])helper.ReplaceClient;
                    PdfVisualRectangle rectangle = new PdfVisualRectangle(helper.DeleteIcon.VisualRectangle);
                    if (flagArray[0])
                    {
                        rectangle.Width = width;
                    }
                    if (flagArray[1])
                    {
                        rectangle.Height = height;
                    }
                    helper.DeleteIcon.VisualRectangle = rectangle;
                }
                this.resizeRectangles.Clear();
                this.resizeRectangles = null;
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so callers see later selection changes, and any
        /// change they make reaches this object.
        /// </summary>
        internal List<SymbolHelper> RebuildGroup
        {
            get
            {
                return this.selectedHelpers;
            }
        }

        /// <summary>
        /// True when at least one item is selected.
        /// </summary>
        internal bool CleanQueue
        {
            get
            {
                return (this.selectedHelpers.Count > 0);
            }
        }

        /// <summary>
        /// Membership test on the selection list; its cost grows with the number of selected items.
        /// </summary>
        internal bool AddWindow(SymbolHelper activator)
        {
            return this.selectedHelpers.Contains(activator);
        }

        /// <summary>
        /// Removes each selected item's annotation through the host. The list is copied first
        /// because the host calls may change selectedHelpers, and changing a List while a foreach
        /// walks it throws.
        /// </summary>
        private void UnregisterDrive()
        {
            SymbolHelper[] array = new SymbolHelper[this.selectedHelpers.Count];
            this.selectedHelpers.CopyTo(array, 0);
            foreach (SymbolHelper helper in array)
            {
                this.parentPath.TestOutline(helper.DeleteIcon);
            }
        }

        /// <summary>
        /// Adds the item when select is true and removes it when false. An item from a page view
        /// other than timerID first clears the whole selection, so this method never builds a
        /// selection across two page views.
        /// </summary>
        internal void SplitAssistant(SymbolHelper activator, bool select)
        {
            if (this.timerID == null)
            {
                this.timerID = activator.TestOutline;
            }
            else if (this.timerID != activator.TestOutline)
            {
                this.FreeServer();
                this.timerID = activator.TestOutline;
            }
            OutlineType enableForm = activator.EnableForm as OutlineType;
            if (select)
            {
                // The first selected item is drawn with its own SearchConfig() index; once others
                // are selected, new items use index 0.
                int insertIndex = (this.selectedHelpers.Count > 0) ? 0 : activator.SearchConfig();
                enableForm.AddStream(insertIndex, true);
                // If the previously focused item's SearchConfig() is above zero, it is redrawn
                // with index 0 and false before the new item takes the focus.
                if (this.colorToken != null)
                {
                    if (this.colorToken.SearchConfig() > 0)
                    {
                        (this.colorToken.EnableForm as OutlineType).InsertComponent();
                        (this.colorToken.EnableForm as OutlineType).AddStream(0, false);
                    }
                }
                this.selectedHelpers.Add(activator);
                this.colorToken = activator;
                // The host is told of the addition only after the list and the focus are updated.
                this.parentPath.ReplaceClient(activator.DeleteIcon);
            }
            else
            {
                // The item's control is reset even if the item was not in the list; the host is
                // told of a removal only when Remove found it.
                enableForm.InsertComponent();
                if (this.selectedHelpers.Remove(activator))
                {
                    this.parentPath.BatchBuildPartition(activator.DeleteIcon);
                }
                if (this.selectedHelpers.Count == 0)
                {
                    this.colorToken = null;
                }
                else
                {
                    // When the focused item is lost, the focus moves to the most recently added
                    // item that remains.
                    if (this.colorToken == activator)
                    {
                        this.colorToken = this.selectedHelpers[this.selectedHelpers.Count - 1];
                    }
                    // A single remaining item is redrawn with its own SearchConfig() index, as a
                    // first selection is drawn.
                    if (this.selectedHelpers.Count == 1)
                    {
                        (this.colorToken.EnableForm as OutlineType).InsertComponent();
                        (this.colorToken.EnableForm as OutlineType).AddStream(this.colorToken.SearchConfig(), false);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the selection: resets each item's control, reports each removal to the host, then
        /// empties the list and drops the focus. It runs before rubber-band selection, on a
        /// page-view change and from ReplaceAssistant.
        /// </summary>
        internal void FreeServer()
        {
            for (int i = 0; i < this.selectedHelpers.Count; i++)
            {
                (this.selectedHelpers[i].EnableForm as OutlineType).InsertComponent();
                this.parentPath.BatchBuildPartition(this.selectedHelpers[i].DeleteIcon);
            }
            this.selectedHelpers.Clear();
            this.colorToken = null;
        }

        /// <summary>
        /// Builds the move cache on the first call and returns whether any item may move. For each
        /// selected item it raises a move event through JoinGroup; the handler's
        /// AllowHorizontalMove and AllowVerticalMove are stored in ReplaceClient as [horizontal,
        /// vertical]. Only items with at least one flag set are cached. If the cache already
        /// exists, nothing is raised and its count is returned, so later calls during a drag reuse
        /// the first answers.
        /// </summary>
        internal bool ProcessResource(Point initpt)
        {
            if (this.moveRectangles == null)
            {
                this.moveRectangles = new Dictionary<SymbolHelper, PdfVisualRectangle>();
                foreach (SymbolHelper helper in this.selectedHelpers)
                {
                    PdfPage page = this.timerID.DisconnectProject.Page;
                    // The WPF point is mapped into page visual coordinates, then into standard
                    // page coordinates; the event carries all three forms.
                    PdfPoint point = this.timerID.ExtractDevice(initpt.X, initpt.Y);
                    PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(point);
                    // The old and new rectangles are the same because nothing has moved yet.
                    PdfVisualAnnotationMoveEventArgs e = new PdfVisualAnnotationMoveEventArgs(helper.DeleteIcon, initpt, point, standardPoint, helper.DeleteIcon.Annotation.VisualRectangle, helper.DeleteIcon.Annotation.VisualRectangle);
                    this.parentPath.JoinGroup(e);
                    if (e.AllowHorizontalMove || e.AllowVerticalMove)
                    {
                        helper.ReplaceClient = new bool[] { e.AllowHorizontalMove, e.AllowVerticalMove };
                        this.moveRectangles.Add(helper, helper.DeleteIcon.Annotation.VisualRectangle);
                    }
                }
            }
            return (this.moveRectangles.Count != 0);
        }

        /// <summary>
        /// Applies one drag step to the canvas positions of the cached items; ProcessResource must
        /// have built the cache before the first step. The requested deltas are added to the
        /// running totals before clamping.
        /// </summary>
        internal void TestOutline(double x, double y)
        {
            this.moveOffsetX += x;
            this.moveOffsetY += y;
            // Each cached item in turn narrows the shared x and y to keep that item inside the
            // page control: Left not below 0, right edge not past its width, and the same rule
            // vertically. Example: an item at Left 5 and a step of x = -10 gives x = -5. Every
            // cached item takes part whatever its flags.
            if (this.parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                {
                    double left = Canvas.GetLeft(pair.Key.EnableForm);
                    if ((left + x) < 0.0)
                    {
                        x = -left;
                    }
                    else if (((left + pair.Key.EnableForm.ActualWidth) + x) > this.timerID.EnableForm.ActualWidth)
                    {
                        x = (this.timerID.EnableForm.ActualWidth - left) - pair.Key.EnableForm.ActualWidth;
                    }
                    double top = Canvas.GetTop(pair.Key.EnableForm);
                    if ((top + y) < 0.0)
                    {
                        y = -top;
                    }
                    else if (((top + pair.Key.EnableForm.ActualHeight) + y) > this.timerID.EnableForm.ActualHeight)
                    {
                        y = (this.timerID.EnableForm.ActualHeight - top) - pair.Key.EnableForm.ActualHeight;
                    }
                }
            }
            foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair2 in this.moveRectangles)
            {
                bool[] flagArray = (bool[])pair2.Key.ReplaceClient;
                // Only the axes the host allowed are applied, so an item allowed only vertical
                // moves keeps its Left.
                if (flagArray[0])
                {
                    Canvas.SetLeft(pair2.Key.EnableForm, Canvas.GetLeft(pair2.Key.EnableForm) + x);
                }
                if (flagArray[1])
                {
                    Canvas.SetTop(pair2.Key.EnableForm, Canvas.GetTop(pair2.Key.EnableForm) + y);
                }
            }
        }

        /// <summary>
        /// Ends a drag. If a total exceeds 0.1 on either axis, each cached item's canvas position
        /// becomes its new annotation rectangle; totals of 0.05 and -0.08, for example, count as a
        /// click and write nothing. In both cases the cache and the totals are reset.
        /// </summary>
        internal void DeleteIcon(Point endpt)
        {
            if (this.moveRectangles != null)
            {
                if ((Math.Abs(this.moveOffsetX) > 0.1) || (Math.Abs(this.moveOffsetY) > 0.1))
                {
                    Dictionary<PdfVisualAnnotation, int> visualAnnotationOldTabIndex = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldVisualAnnotationBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair in this.moveRectangles)
                    {
                        PdfVisualRectangle visualRectangle = pair.Key.DeleteIcon.Annotation.VisualRectangle;
                        double left = Canvas.GetLeft(pair.Key.EnableForm);
                        double top = Canvas.GetTop(pair.Key.EnableForm);
                        // The page control maps canvas left and top to visual page coordinates.
                        // Width and height come from the annotation's current rectangle, so a move
                        // never resizes.
                        Point point = this.timerID.EnableForm.ResolveTemplate(left, top);
                        PdfVisualRectangle rectangle2 = new PdfVisualRectangle(point.X, point.Y, visualRectangle.Width, visualRectangle.Height);
                        // BuildEditor and RebuildConfig receive the host's HideMenu result for the
                        // raw canvas left and top.
                        pair.Key.BuildEditor = this.parentPath.HideMenu(left);
                        pair.Key.RebuildConfig = this.parentPath.HideMenu(top);
                        PdfStandardRectangle standardRectangle = pair.Key.DeleteIcon.Annotation.Page.ConvertVisualRectangleToStandardRectangle(rectangle2);
                        // The new rectangle is written into the dictionary's /Rect entry in
                        // standard coordinates, as lower-left x and y followed by upper-right x
                        // and y.
                        pair.Key.DeleteIcon.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY });
                        // SaveSolution receives the rectangle from before the write and the new
                        // one.
                        pair.Key.DeleteIcon.SaveSolution(visualRectangle, rectangle2);

                        PdfPage page = this.timerID.DisconnectProject.Page;
                        PdfPoint point2 = this.timerID.ExtractDevice(endpt.X, endpt.Y);
                        PdfPoint standardPoint = page.ConvertVisualPointToStandardPoint(point2);
                        // The event's old rectangle is the one captured when the cache was built;
                        // its new rectangle is read after the /Rect write.
                        PdfVisualAnnotationMoveEventArgs e = new PdfVisualAnnotationMoveEventArgs(pair.Key.DeleteIcon, endpt, point2, standardPoint, pair.Value, pair.Key.DeleteIcon.Annotation.VisualRectangle);
                        this.parentPath.ProcessPath(e);
                        // Movement flags are dropped once the item is committed.
                        pair.Key.ReplaceClient = null;
                    }

                    // A second pass collects each item's index in the page's annotation list and
                    // its pre-drag rectangle for the undo action.
                    foreach (KeyValuePair<SymbolHelper, PdfVisualRectangle> pair2 in this.moveRectangles)
                    {
                        int index = this.timerID.DisconnectProject.VisualAnnotations.IndexOf(pair2.Key.DeleteIcon);
                        visualAnnotationOldTabIndex.Add(pair2.Key.DeleteIcon, index);
                        oldVisualAnnotationBounds.Add(pair2.Key.DeleteIcon, pair2.Value);
                    }
                    // One undo action covers the whole moved group; it is handed to the document
                    // together with the host.
                    ServerLayout action = new ServerLayout(LineCollection.outputDisposed, visualAnnotationOldTabIndex, this.timerID.DisconnectProject, this.timerID.DisconnectProject.FindStub.Pages.IndexOf(this.timerID.DisconnectProject));
                    action.PublishConnection = oldVisualAnnotationBounds;
                    this.parentPath.Document.LoadXmlFile(action, this.parentPath);
                }
                this.moveRectangles.Clear();
                this.moveRectangles = null;
                // The totals restart at zero so the next drag measures its own movement.
                this.moveOffsetX = 0.0;
                this.moveOffsetY = 0.0;
            }
        }

        /// <summary>
        /// Records one undo action for a finished handle resize of the focused item, holding its
        /// index in the page view's item list and its rectangle from when the resize started.
        /// </summary>
        private void CheckComponent()
        {
            Dictionary<PdfVisualAnnotation, int> visualAnnotationOldTabIndex = new Dictionary<PdfVisualAnnotation, int> { { this.colorToken.DeleteIcon, this.timerID.FormatTextFile.IndexOf(this.colorToken) } };
            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> oldVisualAnnotationBounds = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle> { { this.colorToken.DeleteIcon, this.resizeStartRectangle } };
            ServerLayout action = new ServerLayout(LineCollection.fontCollection, visualAnnotationOldTabIndex, this.timerID.DisconnectProject, this.timerID.DisconnectProject.FindStub.Pages.IndexOf(this.timerID.DisconnectProject));
            action.PublishConnection = oldVisualAnnotationBounds;
            this.parentPath.Document.LoadXmlFile(action, this.parentPath);
        }

        /// <summary>
        /// Keeps the focused item's aspect ratio when its annotation's EditStore is set; otherwise
        /// x and y pass through unchanged. regress is the factor that relates the x change to the y
        /// change. The larger delta is kept and the other is derived from it: with regress 2, x =
        /// 10 and y = 3, y becomes 10 / 2 = 5.
        /// </summary>
        private void BatchBuildSymbol(ref double x, ref double y, bool isShiftKeyDown)
        {
            if (this.colorToken.DeleteIcon.EditStore)
            {
                double regress = this.colorToken.CheckComponent;
                int xSign = Math.Sign(x);
                int ySign = Math.Sign(y);
                double xStoreAbs = Math.Abs(x);
                double yStoreAbs = Math.Abs(y);
                // Both deltas are zeroed first, so a zero delta or a sign pair the test rejects
                // cancels this step entirely.
                x = y = 0.0;
                // With isShiftKeyDown true, both deltas must share a sign; with false, their signs
                // must differ. Top-left and bottom-right corners pass true, the others false.
                bool eq = isShiftKeyDown ? (xSign == ySign) : (xSign != ySign);
                if ((xStoreAbs != 0.0) && (yStoreAbs != 0.0) && eq)
                {
                    if (xStoreAbs > yStoreAbs)
                    {
                        yStoreAbs = xStoreAbs / regress;
                    }
                    else
                    {
                        xStoreAbs = yStoreAbs * regress;
                    }
                    x = xSign * xStoreAbs;
                    y = ySign * yStoreAbs;
                }
            }
        }

        /// <summary>
        /// Builds the resize cache on the first call and returns whether it holds anything. An item
        /// qualifies when the host allows resizing on a requested axis: availX pairs with
        /// horizontal, availY with vertical. Flags go into ReplaceClient as [horizontal, vertical],
        /// the same slot the move cache uses.
        /// </summary>
        private bool OrderProcess(bool availX, bool availY)
        {
            if (this.resizeRectangles == null)
            {
                this.resizeRectangles = new Dictionary<SymbolHelper, PdfVisualRectangle>();
                foreach (SymbolHelper helper in this.selectedHelpers)
                {
                    // Each item's own rectangle is taken as its start, and the event is raised
                    // for the item being checked.
                    PdfVisualRectangle startRectangle = helper.DeleteIcon.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs e = new PdfVisualAnnotationResizeEventArgs(helper.DeleteIcon, startRectangle, startRectangle);
                    this.parentPath.UncheckGroup(e);
                    if ((availX && e.AllowHorizontalResize) || (availY && e.AllowVerticalResize))
                    {
                        helper.ReplaceClient = new bool[] { e.AllowHorizontalResize, e.AllowVerticalResize };
                        this.resizeRectangles.Add(helper, helper.DeleteIcon.Annotation.VisualRectangle);
                    }
                }
            }
            return (this.resizeRectangles.Count != 0);
        }

        /// <summary>
        /// Starts a handle resize of the focused item once. The first call captures its rectangle,
        /// raises the resize event, stores the allowed axes in its ReplaceClient flags, and returns
        /// whether either axis is allowed. While resizeStartRectangle is set, further calls raise
        /// nothing and return true.
        /// </summary>
        private bool ProcessSymbol()
        {
            bool allowHorizontalResizeOrAllowVerticalResize = true;
            if (this.resizeStartRectangle == null)
            {
                this.resizeStartRectangle = this.colorToken.DeleteIcon.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs e = new PdfVisualAnnotationResizeEventArgs(this.colorToken.DeleteIcon, this.resizeStartRectangle, this.resizeStartRectangle);
                this.parentPath.UncheckGroup(e);
                this.colorToken.ReplaceClient = new bool[] { e.AllowHorizontalResize, e.AllowVerticalResize };
                allowHorizontalResizeOrAllowVerticalResize = e.AllowHorizontalResize || e.AllowVerticalResize;
            }
            return allowHorizontalResizeOrAllowVerticalResize;
        }

        /// <summary>
        /// Ends a handle resize. The item's canvas position is passed to ClearAssembly and its
        /// control is updated. ViewDeployment then runs for each index below ListPackage, and the
        /// host gets a resize event from the start rectangle to the annotation's current one.
        /// </summary>
        private void BatchBuildActivator(Point initpt, NodeScope kind)
        {
            this.colorToken.ClearAssembly(Canvas.GetLeft(this.colorToken.EnableForm), Canvas.GetTop(this.colorToken.EnableForm));
            this.colorToken.EnableForm.UncheckTeltanex();
            for (int i = 0; i < this.colorToken.ListPackage; i++)
            {
                this.colorToken.ViewDeployment(i);
            }
            PdfVisualAnnotationResizeEventArgs e = new PdfVisualAnnotationResizeEventArgs(this.colorToken.DeleteIcon, this.resizeStartRectangle, this.colorToken.DeleteIcon.Annotation.VisualRectangle);
            this.parentPath.ReplaceAddin(e);
            // Reset after recording the undo step, so the next resize raises its start event
            // again. CheckComponent reads this field, so it is called first.
            this.CheckComponent();
            this.resizeStartRectangle = null;
        }

        /// <summary>
        /// Drags the left edge: Left moves by x and Width shrinks by x, so the right edge stays
        /// put. With restriction on, x is held between -left, which puts the edge at 0, and
        /// ActualWidth - 1, which keeps the width at least 1. Example: Left 10, width 50 and x =
        /// -20 give x = -10, so Left becomes 0 and width 60.
        /// </summary>
        private void ReplaceClient(double x)
        {
            double left = Canvas.GetLeft(this.colorToken.EnableForm);
            if (this.parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                if ((left + x) < 0.0)
                {
                    x = -left;
                }
                else if (x > (this.colorToken.EnableForm.ActualWidth - 1.0))
                {
                    x = this.colorToken.EnableForm.ActualWidth - 1.0;
                }
            }
            Canvas.SetLeft(this.colorToken.EnableForm, left + x);
            this.colorToken.EnableForm.Width -= x;
        }

        /// <summary>
        /// Drags the right edge, changing only Width. With restriction on, the width stays at least
        /// 1 and the right edge stays inside the page control. Example: width 30 and x = -40 give x
        /// = -29, leaving width 1.
        /// </summary>
        private void BatchBuildPartition(double x)
        {
            double left = Canvas.GetLeft(this.colorToken.EnableForm);
            if (this.parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                if ((this.colorToken.EnableForm.ActualWidth + x) < 1.0)
                {
                    x = 1.0 - this.colorToken.EnableForm.ActualWidth;
                }
                else if (((left + this.colorToken.EnableForm.ActualWidth) + x) > this.timerID.EnableForm.ActualWidth)
                {
                    x = (this.timerID.EnableForm.ActualWidth - left) - this.colorToken.EnableForm.ActualWidth;
                }
            }
            this.colorToken.EnableForm.Width += x;
        }

        /// <summary>
        /// Top-edge counterpart of ReplaceClient: Top moves by y and Height shrinks by y, keeping
        /// the bottom edge fixed, within the same 0 and height-minus-1 limits.
        /// </summary>
        private void NavigateReference(double y)
        {
            double top = Canvas.GetTop(this.colorToken.EnableForm);
            if (this.parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                if ((top + y) < 0.0)
                {
                    y = -top;
                }
                else if (y > (this.colorToken.EnableForm.ActualHeight - 1.0))
                {
                    y = this.colorToken.EnableForm.ActualHeight - 1.0;
                }
            }
            Canvas.SetTop(this.colorToken.EnableForm, top + y);
            this.colorToken.EnableForm.Height -= y;
        }

        /// <summary>
        /// Bottom-edge counterpart of BatchBuildPartition: only Height grows by y, kept at least 1
        /// and inside the page control's height.
        /// </summary>
        private void FreeTeltanex(double y)
        {
            double top = Canvas.GetTop(this.colorToken.EnableForm);
            if (this.parentPath.RestrictAnnotationsToVisiblePageArea)
            {
                if ((this.colorToken.EnableForm.ActualHeight + y) < 1.0)
                {
                    y = 1.0 - this.colorToken.EnableForm.ActualHeight;
                }
                else if (((top + this.colorToken.EnableForm.ActualHeight) + y) > this.timerID.EnableForm.ActualHeight)
                {
                    y = (this.timerID.EnableForm.ActualHeight - top) - this.colorToken.EnableForm.ActualHeight;
                }
            }
            this.colorToken.EnableForm.Height += y;
        }

        /// <summary>
        /// Most handle methods below come in groups of three: a start method that calls
        /// ProcessSymbol, a drag method that applies deltas through the edge methods above, and an
        /// end method that calls BatchBuildActivator. Drag methods read the focused item's
        /// ReplaceClient flags, so the start method must run first.
        /// </summary>
        internal void ViewDeployment(Point initpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Top-left handle: the ratio is kept with same-sign deltas, then the left and top edges
        /// move as the flags allow.
        /// </summary>
        internal void UnregisterGroup(double endx, double endy)
        {
            this.BatchBuildSymbol(ref endx, ref endy, true);
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (reSizeStatus[0])
            {
                this.ReplaceClient(endx);
            }
            if (reSizeStatus[1])
            {
                this.NavigateReference(endy);
            }
        }

        internal void JoinGroup(Point initpt)
        {
            this.BatchBuildActivator(initpt, NodeScope.wrapperMap);
        }

        internal void ProcessPath(Point endpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Moves the top edge when vertical resizing is allowed; no ratio is applied.
        /// </summary>
        internal void UncheckGroup(double endx, double endy)
        {
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (reSizeStatus[1])
            {
                this.NavigateReference(endy);
            }
        }

        internal void ReplaceAddin(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.rootValues);
        }

        internal void CloseDisk(Point initpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Top-right handle: opposite-sign deltas, with the right edge set through
        /// BatchBuildPartition and the top edge through NavigateReference.
        /// </summary>
        internal void SearchWindow(double endx, double endy)
        {
            this.BatchBuildSymbol(ref endx, ref endy, false);
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (reSizeStatus[0])
            {
                this.BatchBuildPartition(endx);
            }
            if (reSizeStatus[1])
            {
                this.NavigateReference(endy);
            }
        }

        internal void InsertSymbol(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.outputDisposed);
        }

        internal void ToggleQueue(Point initpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Moves the right edge only, when horizontal resizing is allowed.
        /// </summary>
        internal void ClearRegistry(double endx, double endy)
        {
            if (((bool[])this.colorToken.ReplaceClient)[0])
            {
                this.BatchBuildPartition(endx);
            }
        }

        internal void CopyProject(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.lockInstance);
        }

        internal void ViewTemplate(Point initpt)
        {
            this.ProcessSymbol();
        }

        /// <summary>
        /// Bottom-right handle: same-sign deltas, moving the right and bottom edges.
        /// </summary>
        internal void ProcessRegistry(double endx, double endy)
        {
            this.BatchBuildSymbol(ref endx, ref endy, true);
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (reSizeStatus[0])
            {
                this.BatchBuildPartition(endx);
            }
            if (reSizeStatus[1])
            {
                this.FreeTeltanex(endy);
            }
        }

        internal void OrderStream(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.queryInitialized);
        }

        internal void SearchNetwork(Point initpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Moves the bottom edge only, when vertical resizing is allowed.
        /// </summary>
        internal void RebuildDevice(double endx, double endy)
        {
            if (((bool[])this.colorToken.ReplaceClient)[1])
            {
                this.FreeTeltanex(endy);
            }
        }

        internal void SaveTemplate(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.outputLength);
        }

        internal void OrderAction(Point initpt)
        {
            bool flag = this.ProcessSymbol();
        }

        /// <summary>
        /// Bottom-left handle: opposite-sign deltas, moving the left and bottom edges.
        /// </summary>
        internal void SplitAspect(double endx, double endy)
        {
            this.BatchBuildSymbol(ref endx, ref endy, false);
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (reSizeStatus[0])
            {
                this.ReplaceClient(endx);
            }
            if (reSizeStatus[1])
            {
                this.FreeTeltanex(endy);
            }
        }

        internal void ResolveTeltanex(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.fontCollection);
        }

        internal void UnregisterDockingPane(Point initpt)
        {
            this.ProcessSymbol();
        }

        /// <summary>
        /// Moves the left edge only, when horizontal resizing is allowed.
        /// </summary>
        internal void ReplaceSolution(double endx, double endy)
        {
            if (((bool[])this.colorToken.ReplaceClient)[0])
            {
                this.ReplaceClient(endx);
            }
        }

        internal void ResolvePath(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.lockAvailable);
        }

        /// <summary>
        /// Starts the resize and, if any axis is allowed, hides every child element of the focused
        /// item's control.
        /// </summary>
        internal void ExtractNode(Point initpt)
        {
            if (this.ProcessSymbol())
            {
                OutlineType userCtrl = this.colorToken.EnableForm as OutlineType;
                for (int i = 0; i < userCtrl.Children.Count; i++)
                {
                    userCtrl.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Works through ref parameters: on return, a delta is zero on any axis the host did not
        /// allow and unchanged otherwise.
        /// </summary>
        internal void SelectEditor(ref double endx, ref double endy)
        {
            bool[] reSizeStatus = (bool[])this.colorToken.ReplaceClient;
            if (!reSizeStatus[0])
            {
                endx = 0.0;
            }
            if (!reSizeStatus[1])
            {
                endy = 0.0;
            }
        }

        internal void BatchBuildPath(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.versionList);
        }

        /// <summary>
        /// Same as ExtractNode: once a resize is allowed, hides the children of the focused item's
        /// control.
        /// </summary>
        internal void ClearTreeNode(Point initpt)
        {
            if (this.ProcessSymbol())
            {
                OutlineType userCtrl = this.colorToken.EnableForm as OutlineType;
                for (int i = 0; i < userCtrl.Children.Count; i++)
                {
                    userCtrl.Children[i].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Ends with the same BatchBuildActivator call as BatchBuildPath.
        /// </summary>
        internal void EnableCondition(Point endpt)
        {
            this.BatchBuildActivator(endpt, NodeScope.versionList);
        }

        /// <summary>
        /// Delete removes the selected items yet still returns false. PageUp, PageDown, End and
        /// Home return true, and any other key returns false.
        /// </summary>
        internal override bool ConnectOutline(KeyEventArgs e)
        {
            bool flag = false;
            switch (e.Key)
            {
                case Key.Delete:
                    this.UnregisterDrive();
                    return flag;

                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                    return true;
            }
            return flag;
        }

        internal override bool ExtractConnection(Point pt, MouseButton pb)
        {
            // Delegates entirely to the selection tool and returns its answer.
            return this.selectionTool.ExtractConnection(pt, pb);
        }

        internal override void FormatTextFile(ToolbarQueue pdfView, Point pos, Point zeroPos, MouseButton lang)
        {
            // The base handler runs first, then the selection tool gets the same arguments;
            // DisconnectProject below uses the same order.
            base.FormatTextFile(pdfView, pos, zeroPos, lang);
            this.selectionTool.FormatTextFile(pdfView, pos, zeroPos, lang);
        }

        internal override void DisconnectProject(ToolbarQueue pdfView, Point pos, Point zeroPos, MouseButton lang)
        {
            base.DisconnectProject(pdfView, pos, zeroPos, lang);
            this.selectionTool.DisconnectProject(pdfView, pos, zeroPos, lang);
        }

        /// <summary>
        /// Completes a rubber-band selection. The old selection is cleared, then each item in the
        /// tool's page view is selected if its SortTextFile test passes for the tool's rectangle
        /// and its type fits editWidgets.
        /// </summary>
        internal override void DeployDrive(ToolbarQueue pdfView, Point pos, Point zeroPos, MouseButton lang)
        {
            base.DeployDrive(pdfView, pos, zeroPos, lang);
            this.FreeServer();
            // The tool's page view is read before its DeployDrive call, and its rectangle after
            // that call.
            ToolbarQueue selectionView = this.selectionTool.UpdateWindow;
            this.selectionTool.DeployDrive(pdfView, pos, zeroPos, lang);
            if (selectionView != null)
            {
                Rect rect = this.selectionTool.InsertOutline;
                for (int i = 0; i < selectionView.FormatTextFile.Count; i++)
                {
                    // The type test is an exclusive match: widgets when editWidgets is true, every
                    // other annotation type when it is false.
                    if (selectionView.FormatTextFile[i].SortTextFile(rect) && (((selectionView.FormatTextFile[i].DeleteIcon.Annotation.Type == PdfAnnotationType.Widget) && this.editWidgets) || ((selectionView.FormatTextFile[i].DeleteIcon.Annotation.Type != PdfAnnotationType.Widget) && !this.editWidgets)))
                    {
                        this.SplitAssistant(selectionView.FormatTextFile[i], true);
                    }
                }
            }
        }

        internal override void ReplaceAssistant()
        {
            // Runs the base handler, then clears the selection.
            base.ReplaceAssistant();
            this.FreeServer();
        }

        // Nested Types
        private class TopComparer : IComparer<SymbolHelper>
        {
            // Methods
            public int Compare(SymbolHelper x, SymbolHelper y)
            {
                // Orders items by ascending Top of their live rectangles. Equal tops compare as 0,
                // and List.Sort does not keep their earlier order.
                if (x.DeleteIcon.VisualRectangle.Top < y.DeleteIcon.VisualRectangle.Top)
                {
                    return -1;
                }
                if (x.DeleteIcon.VisualRectangle.Top > y.DeleteIcon.VisualRectangle.Top)
                {
                    return 1;
                }
                return 0;
            }
        }
        /// <summary>
        /// Same as TopComparer but ordered by Left, for horizontal distribution.
        /// </summary>
        private class LeftComparer : IComparer<SymbolHelper>
        {
            // Methods
            public int Compare(SymbolHelper x, SymbolHelper y)
            {
                if (x.DeleteIcon.VisualRectangle.Left < y.DeleteIcon.VisualRectangle.Left)
                {
                    return -1;
                }
                if (x.DeleteIcon.VisualRectangle.Left > y.DeleteIcon.VisualRectangle.Left)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}
