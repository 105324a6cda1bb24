/*
 * Manages a multi-selection of annotation editors on one PDF page view and edits their rectangles.
 * Selection changes go through ListPackage, ToggleConnection and rectangle selection on mouse up.
 * Group moves, alignment, centering, distribution and equal-size resizing use two snapshot
 * dictionaries. QuoteContext fills the move snapshot and RegisterStream fills the resize snapshot,
 * each only with editors whose event handler allows the change; every operation clears its
 * snapshot when done. Dragging a single editor's resize handles runs from BuildDirectory, through
 * the per-edge methods, to EnableReference, which commits the result. Committed moves and handle
 * resizes are recorded as undo actions with each annotation's index and its earlier rectangle.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.View;
    using MivaFen.View.Annotations;

    /// <summary>
    /// Selection and move/resize controller built on DriveLoader; the constructor flag chooses
    /// whether rectangle selection picks form-field widgets or other annotations.
    /// </summary>
    internal class SymbolProvider : DriveLoader
    {
        /// <summary>
        /// Helper that draws the selection rectangle; the mouse events are forwarded to it, and its
        /// ResolveMemory rectangle is used on mouse up to choose which editors become selected.
        /// </summary>
        private ProjectAttribute activePath;
        /// <summary>
        /// When true, rectangle selection takes only Widget annotations, and only while
        /// ShowFormFields is on; when false, it takes only non-widget annotations, and only while
        /// ShowAnnotations is on.
        /// </summary>
        private bool rootHandler;
        /// <summary>
        /// Selected editors in the order they were added; previousData normally holds the most
        /// recently added one and is the target of the single-annotation resize methods.
        /// </summary>
        private List<EditorSet> urlMap;
        /// <summary>
        /// Horizontal drag offset summed by AllocateTemplate before clamping; ClearTextFile commits
        /// the move only if this or syncObjectID exceeds 0.1 in magnitude, then resets both to
        /// zero.
        /// </summary>
        private double firstVersion;
        /// <summary>
        /// Vertical counterpart of firstVersion, summed and reset the same way.
        /// </summary>
        private double syncObjectID;
        /// <summary>
        /// Rectangle of the annotation before a handle resize; BuildDirectory captures it once per
        /// drag, ProcessPath stores it in the undo entry, and EnableReference sets it back to null.
        /// </summary>
        private PdfVisualRectangle wrapperSet;
        /// <summary>
        /// Move snapshot from editor to its rectangle at the start of the operation, holding only
        /// editors allowed to move on some axis; it is null between operations and rebuilt by
        /// QuoteContext.
        /// </summary>
        private Dictionary<EditorSet, PdfVisualRectangle> variableInstance;
        /// <summary>
        /// Resize snapshot built by RegisterStream for the equal-width and equal-height methods; it
        /// is null between operations.
        /// </summary>
        private Dictionary<EditorSet, PdfVisualRectangle> queryInstance;

        internal SymbolProvider(PdfDocumentView userDataAvailable, bool userDataInitialized)
            : base(userDataAvailable)
        {
            this.urlMap = new List<EditorSet>();
            // The helper gets the view's selection-rectangle appearance; the third argument and
            // ShowContext are set to false on it.
            this.activePath = new ProjectAttribute(userDataAvailable, userDataAvailable.AnnotationSelectionRectangleAppearance, false);
            this.activePath.ShowContext = false;
            // The drag accumulators start at zero so that the first commit compares only the
            // offsets of that drag.
            this.firstVersion = 0d;
            this.syncObjectID = 0d;
            this.rootHandler = userDataInitialized;
        }

        /// <summary>
        /// Aligns left edges: every snapshot editor that may move horizontally gets Left set to the
        /// given x, and width and height stay the same. QuoteContext is called with the point (0,0)
        /// only to build the snapshot, and the snapshot is thrown away at the end so the next
        /// operation asks the handlers again.
        /// </summary>
        internal void FreeForm(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    // Index 0 of the flag array stored by QuoteContext is the horizontal-move
                    // permission; editors allowed only vertical moves keep their x.
                    if ((d.CloseRegistry as bool[])[0])
                    {
                        // A new rectangle is copied and then assigned back, so the editor's setter
                        // sees a changed value rather than an in-place edit.
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Left = userDataAvailable;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                // Clearing and nulling the snapshot makes the next QuoteContext call rebuild it
                // from the current selection.
                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Aligns horizontal centers on x: Left becomes x minus half the width, so for x = 300 and
        /// width 100 the new Left is 250.
        /// </summary>
        internal void NavigateForm(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[0])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Left = userDataAvailable - e.Width / 2d;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Aligns right edges on x: Left becomes x minus the width, so for x = 500 and width 120
        /// the new Left is 380.
        /// </summary>
        internal void TestConnection(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[0])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Left = userDataAvailable - e.Width;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Aligns top edges on y, using index 1 of the flags (the vertical-move permission) in
        /// place of index 0.
        /// </summary>
        internal void ListSymbol(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[1])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Top = userDataAvailable;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Aligns vertical centers on y: Top becomes y minus half the height, so y = 400 and height
        /// 60 gives Top 370.
        /// </summary>
        internal void UnregisterImage(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[1])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Top = userDataAvailable - e.Height / 2d;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Aligns bottom edges on y: Top becomes y minus the height, so y = 700 and height 50 gives
        /// Top 650.
        /// </summary>
        internal void FreeNode(double userDataAvailable)
        {
            if (this.QuoteContext(default(Point)))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[1])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Top = userDataAvailable - e.Height;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Centers the group of vertically movable editors on the page height, keeping their
        /// spacing. The first loop only reads rectangles to build their union, so the union
        /// reflects the positions before anything moves.
        /// </summary>
        internal void RemoveEmulator()
        {
            if (this.QuoteContext(default(Point)))
            {
                // Half the page height is the target center line of the union.
                double c = this.generatorMap.SelectToolbox.Page.Height / 2d;
                PdfVisualRectangle d = null;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[1])
                    {
                        if (d == null)
                        {
                            d = new PdfVisualRectangle(f.QuoteContext.VisualRectangle);
                        }
                        else
                        {
                            d.Union(f.QuoteContext.VisualRectangle);
                        }
                    }
                }

                // New top of the union; the 0 fallback is only reached when no editor passed the
                // filter, and then the second loop changes nothing because it uses the same
                // filter.
                double g = d != null ? c - d.Height / 2d : 0d;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[1])
                    {
                        PdfVisualRectangle h = new PdfVisualRectangle(f.QuoteContext.VisualRectangle);
                        // Each editor keeps its offset from the union's top: with page height 800,
                        // a union at top 100 with height 200 moves to top 300, and an editor at
                        // top 150 moves to 350.
                        h.Top = g + (h.Top - d.Top);
                        f.QuoteContext.VisualRectangle = h;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of RemoveEmulator: centers the union of horizontally movable
        /// editors on half the page width and keeps their relative left offsets.
        /// </summary>
        internal void ChangeToolbar()
        {
            if (this.QuoteContext(default(Point)))
            {
                double c = this.generatorMap.SelectToolbox.Page.Width / 2d;
                PdfVisualRectangle d = null;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[0])
                    {
                        if (d == null)
                        {
                            d = new PdfVisualRectangle(f.QuoteContext.VisualRectangle);
                        }
                        else
                        {
                            d.Union(f.QuoteContext.VisualRectangle);
                        }
                    }
                }

                // Target left of the union; for page width 600, union width 200 and union left 50,
                // this is 200, so an editor at left 80 moves to 230.
                double g = c - d.Width / 2d;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[0])
                    {
                        PdfVisualRectangle h = new PdfVisualRectangle(f.QuoteContext.VisualRectangle);
                        h.Left = g + (h.Left - d.Left);
                        f.QuoteContext.VisualRectangle = h;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Centers the union of the editors that may move both ways on the page, on both axes at
        /// once; editors allowed only one axis are left out of the union and are not moved.
        /// </summary>
        internal void ShowAssistant()
        {
            if (this.QuoteContext(default(Point)))
            {
                double c = this.generatorMap.SelectToolbox.Page.Height / 2d;
                double d = this.generatorMap.SelectToolbox.Page.Width / 2d;
                PdfVisualRectangle e = null;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> f in this.variableInstance)
                {
                    EditorSet g = f.Key;
                    bool[] h = g.CloseRegistry as bool[];
                    if (h[0] && h[1])
                    {
                        if (e == null)
                        {
                            e = new PdfVisualRectangle(g.QuoteContext.VisualRectangle);
                        }
                        else
                        {
                            e.Union(g.QuoteContext.VisualRectangle);
                        }
                    }
                }

                // With page 600 by 800 and a union at (50,100) of size 200 by 200, the union moves
                // to (200,300) and every member shifts by the same offset.
                double i = e != null ? d - e.Width / 2d : 0d;
                double j = e != null ? c - e.Height / 2d : 0d;
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> f in this.variableInstance)
                {
                    EditorSet g = f.Key;
                    bool[] h = g.CloseRegistry as bool[];
                    if (h[0] && h[1])
                    {
                        PdfVisualRectangle k = new PdfVisualRectangle(g.QuoteContext.VisualRectangle);
                        k.Left = i + (k.Left - e.Left);
                        k.Top = j + (k.Top - e.Top);
                        g.QuoteContext.VisualRectangle = k;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Distributes vertically movable editors so the gaps between them are equal, keeping the
        /// topmost and bottommost in place. Heights come from the snapshot values, and the sum c is
        /// their total height.
        /// </summary>
        internal void FindSolution()
        {
            if (this.QuoteContext(default(Point)))
            {
                double c = 0d;
                List<EditorSet> d = new List<EditorSet>();
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[1])
                    {
                        d.Add(f);
                        c += e.Value.Height;
                    }
                }

                // With two or fewer editors there is nothing to distribute; the snapshot is still
                // cleared below.
                if (d.Count > 2)
                {
                    // Sorting by Top (EmulatorToken) makes d[0] the topmost and the last element
                    // the one that starts lowest.
                    d.Sort(new EmulatorToken());
                    EditorSet g = d[0];
                    EditorSet h = d[d.Count - 1];
                    // Gap = (bottom of the last - top of the first - total height) / (count - 1).
                    // For tops 0, 50, 200 and height 20 each: (220 - 0 - 60) / 2 = 80.
                    double i = (h.QuoteContext.VisualRectangle.Top + h.QuoteContext.VisualRectangle.Height - g.QuoteContext.VisualRectangle.Top - c) / (d.Count - 1);
                    // Layout starts just below the first editor plus one gap: 0 + 20 + 80 = 100 in
                    // the example. The first editor is never moved.
                    double j = g.QuoteContext.VisualRectangle.Top + g.QuoteContext.VisualRectangle.Height + i;
                    for (int k = 1; k < d.Count; k++)
                    {
                        PdfVisualRectangle l = new PdfVisualRectangle(d[k].QuoteContext.VisualRectangle);
                        l.Top = j;
                        d[k].QuoteContext.VisualRectangle = l;
                        // The next top is this one's top, plus its height, plus the gap: 100 + 20
                        // + 80 = 200, so the last editor lands back on its own position when the
                        // heights match the snapshot.
                        j = j + l.Height + i;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Horizontal counterpart of FindSolution: equal gaps along x between horizontally movable
        /// editors, sorted by Left with DomainContext; the leftmost and rightmost stay in place.
        /// </summary>
        internal void DeleteMethod()
        {
            if (this.QuoteContext(default(Point)))
            {
                double c = 0d;
                List<EditorSet> d = new List<EditorSet>();
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> e in this.variableInstance)
                {
                    EditorSet f = e.Key;
                    if ((f.CloseRegistry as bool[])[0])
                    {
                        d.Add(f);
                        c += e.Value.Width;
                    }
                }

                if (d.Count > 2)
                {
                    d.Sort(new DomainContext());
                    EditorSet g = d[0];
                    EditorSet h = d[d.Count - 1];
                    // Gap from the span between the leftmost left edge and the right edge of the
                    // last editor, minus the summed snapshot widths, divided by count - 1.
                    double i = (h.QuoteContext.VisualRectangle.Left + h.QuoteContext.VisualRectangle.Width - g.QuoteContext.VisualRectangle.Left - c) / (d.Count - 1);
                    double j = g.QuoteContext.VisualRectangle.Left + g.QuoteContext.VisualRectangle.Width + i;
                    for (int k = 1; k < d.Count; k++)
                    {
                        PdfVisualRectangle l = new PdfVisualRectangle(d[k].QuoteContext.VisualRectangle);
                        l.Left = j;
                        d[k].QuoteContext.VisualRectangle = l;
                        j = j + l.Width + i;
                    }
                }

                this.variableInstance.Clear();
                this.variableInstance = null;
            }
        }

        /// <summary>
        /// Gives every editor that may resize horizontally the same width; only Width changes, so
        /// Left is kept and the right edge moves.
        /// </summary>
        internal void UncheckFile(double userDataAvailable)
        {
            // Asks only for horizontal permission, so editors that may resize only vertically are
            // not in the snapshot.
            if (this.RegisterStream(true, false))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.queryInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[0])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Width = userDataAvailable;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.queryInstance.Clear();
                this.queryInstance = null;
            }
        }

        /// <summary>
        /// Gives every editor that may resize vertically the same height; Top is kept.
        /// </summary>
        internal void CopyPartition(double userDataAvailable)
        {
            if (this.RegisterStream(false, true))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.queryInstance)
                {
                    EditorSet d = c.Key;
                    if ((d.CloseRegistry as bool[])[1])
                    {
                        PdfVisualRectangle e = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                        e.Height = userDataAvailable;
                        d.QuoteContext.VisualRectangle = e;
                    }
                }

                this.queryInstance.Clear();
                this.queryInstance = null;
            }
        }

        /// <summary>
        /// Sets width and height together; editors in the snapshot need only one of the two
        /// permissions, and each dimension is changed only where its own flag is set.
        /// </summary>
        internal void ReplaceEmulator(double userDataAvailable, double userDataInitialized)
        {
            if (this.RegisterStream(true, true))
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.queryInstance)
                {
                    EditorSet d = c.Key;
                    bool[] e = d.CloseRegistry as bool[];
                    PdfVisualRectangle f = new PdfVisualRectangle(d.QuoteContext.VisualRectangle);
                    if (e[0])
                    {
                        f.Width = userDataAvailable;
                    }

                    if (e[1])
                    {
                        f.Height = userDataInitialized;
                    }

                    d.QuoteContext.VisualRectangle = f;
                }

                this.queryInstance.Clear();
                this.queryInstance = null;
            }
        }

        /// <summary>
        /// Returns the live selection list itself, so callers see later changes to it.
        /// </summary>
        internal List<EditorSet> CleanXmlFile
        {
            get { return this.urlMap; }
        }

        /// <summary>
        /// True when at least one editor is selected.
        /// </summary>
        internal bool EnableClient
        {
            get { return this.urlMap.Count > 0; }
        }

        /// <summary>
        /// Membership test against the selection list.
        /// </summary>
        internal bool PublishStub(EditorSet userDataAvailable)
        {
            return this.urlMap.Contains(userDataAvailable);
        }

        /// <summary>
        /// Called for the Delete key; the selection is copied to an array first so the loop does
        /// not depend on the list staying unchanged during the calls.
        /// </summary>
        private void DeleteOutline()
        {
            EditorSet[] c = new EditorSet[this.urlMap.Count];
            this.urlMap.CopyTo(c, 0);
            foreach (EditorSet d in c)
            {
                this.colorPosition.CloseRegistry(d.QuoteContext);
            }
        }

        /// <summary>
        /// Adds the editor to the selection (flag true) or removes it (flag false), updating
        /// previousData and the designers of the editors involved. A selection lives on one page
        /// view: selecting on a different view first deselects everything from the old one.
        /// </summary>
        internal void ListPackage(EditorSet userDataAvailable, bool userDataInitialized)
        {
            if (this.generatorMap == null)
            {
                this.generatorMap = userDataAvailable.ToggleConnection;
            }
            else if (this.generatorMap != userDataAvailable.ToggleConnection)
            {
                this.ToggleConnection();
                this.generatorMap = userDataAvailable.ToggleConnection;
            }

            ComponentDesigner c = userDataAvailable.ShowAssistant as ComponentDesigner;

            if (userDataInitialized)
            {
                // Only an editor that becomes the sole selection gets its RemoveResource count;
                // when others are already selected it gets 0.
                int d = this.urlMap.Count > 0 ? 0 : userDataAvailable.RemoveResource();
                c.EnableTreeNode(d, true);
                if (this.previousData != null)
                {
                    // The earlier primary editor is reset with TestMemory and EnableTreeNode(0,
                    // false) only when its RemoveResource count is positive.
                    if (this.previousData.RemoveResource() > 0)
                    {
                        (this.previousData.ShowAssistant as ComponentDesigner).TestMemory();
                        (this.previousData.ShowAssistant as ComponentDesigner).EnableTreeNode(0, false);
                    }
                }

                // The new editor is appended and becomes previousData, and colorPosition is told
                // through OrderComponent.
                this.urlMap.Add(userDataAvailable);
                this.previousData = userDataAvailable;
                this.colorPosition.OrderComponent(userDataAvailable.QuoteContext);
            }
            else
            {
                c.TestMemory();
                // Remove returns false for an editor that was not selected, so AddDomain is raised
                // only for a real removal.
                if (this.urlMap.Remove(userDataAvailable))
                {
                    this.colorPosition.AddDomain(userDataAvailable.QuoteContext);
                }

                if (this.urlMap.Count == 0)
                {
                    // An empty selection has no primary editor.
                    this.previousData = null;
                }
                else
                {
                    if (this.previousData == userDataAvailable)
                    {
                        // When the primary editor was the one removed, the most recently added
                        // editor that is left takes its place.
                        this.previousData = this.urlMap[this.urlMap.Count - 1];
                    }

                    // When exactly one editor is left, its designer is reset and enabled again
                    // with its own RemoveResource count, matching the single-selection case when
                    // adding.
                    if (this.urlMap.Count == 1)
                    {
                        (this.previousData.ShowAssistant as ComponentDesigner).TestMemory();
                        (this.previousData.ShowAssistant as ComponentDesigner).EnableTreeNode(this.previousData.RemoveResource(), false);
                    }
                }
            }
        }

        /// <summary>
        /// Deselects all: each designer gets TestMemory and colorPosition gets AddDomain for each
        /// annotation; then the list and previousData are cleared.
        /// </summary>
        internal void ToggleConnection()
        {
            for (int c = 0; c < this.urlMap.Count; c++)
            {
                (this.urlMap[c].ShowAssistant as ComponentDesigner).TestMemory();
                this.colorPosition.AddDomain(this.urlMap[c].QuoteContext);
            }

            this.urlMap.Clear();
            this.previousData = null;
        }

        /// <summary>
        /// Builds the move snapshot on first call and returns whether any selected editor may move.
        /// Later calls reuse the snapshot until an operation sets it to null, so the handlers are
        /// asked once per operation.
        /// </summary>
        internal bool QuoteContext(Point userDataAvailable)
        {
            if (this.variableInstance == null)
            {
                this.variableInstance = new Dictionary<EditorSet, PdfVisualRectangle>();
                foreach (EditorSet c in this.urlMap)
                {
                    PdfPage d = this.generatorMap.SelectToolbox.Page;
                    // The screen point is turned into a page-view point and then into a standard
                    // page point, so the event carries all three forms.
                    PdfPoint e = this.generatorMap.FreeCondition(userDataAvailable.X, userDataAvailable.Y);
                    PdfPoint f = d.ConvertVisualPointToStandardPoint(e);
                    // Old and new rectangles are the same here; the event asks for permission and
                    // carries no change.
                    PdfVisualAnnotationMoveEventArgs g = new PdfVisualAnnotationMoveEventArgs(c.QuoteContext, userDataAvailable, e, f, c.QuoteContext.Annotation.VisualRectangle, c.QuoteContext.Annotation.VisualRectangle);
                    this.colorPosition.EnableDatabase(g);
                    // The permission flags are read back after colorPosition.EnableDatabase
                    // handles the event; an editor allowed neither axis is left out.
                    if (!g.AllowHorizontalMove && !g.AllowVerticalMove)
                    {
                        continue;
                    }

                    // The flags are stored on the editor as [horizontal, vertical], and every
                    // method that uses the snapshot reads them by index 0 and 1.
                    c.CloseRegistry = new bool[] { g.AllowHorizontalMove, g.AllowVerticalMove };
                    this.variableInstance.Add(c, c.QuoteContext.Annotation.VisualRectangle);
                }
            }

            return this.variableInstance.Count != 0;
        }

        /// <summary>
        /// Applies one drag step (dx, dy) to the canvas positions of all snapshot editors;
        /// QuoteContext must have built the snapshot first. The unclamped step is added to the
        /// accumulators before any clamping.
        /// </summary>
        internal void AllocateTemplate(double userDataAvailable, double userDataInitialized)
        {
            this.firstVersion += userDataAvailable;
            this.syncObjectID += userDataInitialized;
            // When movement is restricted to the visible page, each editor can shrink the step so
            // that none leaves the view. The clamped value is then used for all of them, so the
            // group keeps its shape.
            if (this.colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                {
                    double d = Canvas.GetLeft(c.Key.ShowAssistant);
                    if (d + userDataAvailable < 0d)
                    {
                        // Example: an editor at left 10 with dx = -25 gives dx = -10, so it stops
                        // at the left edge.
                        userDataAvailable = -d;
                    }
                    else if (d + c.Key.ShowAssistant.ActualWidth + userDataAvailable > this.generatorMap.ShowAssistant.ActualWidth)
                    {
                        // Past the right edge, dx is cut so that the editor's right side lands
                        // exactly on the view's ActualWidth.
                        userDataAvailable = this.generatorMap.ShowAssistant.ActualWidth - d - c.Key.ShowAssistant.ActualWidth;
                    }

                    double e = Canvas.GetTop(c.Key.ShowAssistant);
                    if (e + userDataInitialized < 0d)
                    {
                        userDataInitialized = -e;
                    }
                    else if (e + c.Key.ShowAssistant.ActualHeight + userDataInitialized > this.generatorMap.ShowAssistant.ActualHeight)
                    {
                        userDataInitialized = this.generatorMap.ShowAssistant.ActualHeight - e - c.Key.ShowAssistant.ActualHeight;
                    }
                }
            }

            // Each axis is applied only where that editor's flag allows it.
            foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
            {
                bool[] f = c.Key.CloseRegistry as bool[];
                if (f[0])
                {
                    Canvas.SetLeft(c.Key.ShowAssistant, Canvas.GetLeft(c.Key.ShowAssistant) + userDataAvailable);
                }

                if (f[1])
                {
                    Canvas.SetTop(c.Key.ShowAssistant, Canvas.GetTop(c.Key.ShowAssistant) + userDataInitialized);
                }
            }
        }

        /// <summary>
        /// Ends a drag move by writing the new canvas positions back to the annotations, notifying
        /// handlers and adding one undo action for the whole group. The snapshot and accumulators
        /// are reset afterwards in every case.
        /// </summary>
        internal void ClearTextFile(Point userDataAvailable)
        {
            if (this.variableInstance != null)
            {
                // A total movement of 0.1 or less on both axes is treated as no move: nothing is
                // written and no undo entry is made.
                if (Math.Abs(this.firstVersion) > 0.1 || Math.Abs(this.syncObjectID) > 0.1)
                {
                    foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                    {
                        PdfVisualRectangle d = c.Key.QuoteContext.Annotation.VisualRectangle;
                        double e = Canvas.GetLeft(c.Key.ShowAssistant);
                        double f = Canvas.GetTop(c.Key.ShowAssistant);
                        // The canvas position is converted back to page-view coordinates; the size
                        // is kept from the annotation's current rectangle.
                        Point g = this.generatorMap.ShowAssistant.SortPackage(e, f);
                        PdfVisualRectangle h = new PdfVisualRectangle(g.X, g.Y, d.Width, d.Height);
                        // The results of CheckSolution on the canvas x and y are stored on the
                        // editor.
                        c.Key.DeleteMethod = this.colorPosition.CheckSolution(e);
                        c.Key.UncheckFile = this.colorPosition.CheckSolution(f);
                        PdfStandardRectangle i = c.Key.QuoteContext.Annotation.Page.ConvertVisualRectangleToStandardRectangle(h);
                        // The annotation's /Rect entry is written as [LLX LLY URX URY] from the
                        // rectangle converted to standard page coordinates.
                        c.Key.QuoteContext.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { i.LLX, i.LLY, i.URX, i.URY });
                        c.Key.QuoteContext.TestContext(d, h);
                        PdfPage j = this.generatorMap.SelectToolbox.Page;
                        PdfPoint k = this.generatorMap.FreeCondition(userDataAvailable.X, userDataAvailable.Y);
                        PdfPoint l = j.ConvertVisualPointToStandardPoint(k);
                        // The moved event takes the snapshot rectangle as the old value and the
                        // updated annotation rectangle as the new one.
                        PdfVisualAnnotationMoveEventArgs m = new PdfVisualAnnotationMoveEventArgs(c.Key.QuoteContext, userDataAvailable, k, l, c.Value, c.Key.QuoteContext.Annotation.VisualRectangle);
                        this.colorPosition.ExtractMenu(m);
                        // The per-operation flags are cleared on each editor once it has been
                        // committed.
                        c.Key.CloseRegistry = null;
                    }

                    // For the undo action, each moved annotation's index on the page and its
                    // rectangle before the move are recorded.
                    Dictionary<PdfVisualAnnotation, int> cc = new Dictionary<PdfVisualAnnotation, int>();
                    Dictionary<PdfVisualAnnotation, PdfVisualRectangle> dc = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    foreach (KeyValuePair<EditorSet, PdfVisualRectangle> c in this.variableInstance)
                    {
                        int uu = this.generatorMap.SelectToolbox.VisualAnnotations.IndexOf(c.Key.QuoteContext);
                        cc.Add(c.Key.QuoteContext, uu);
                        dc.Add(c.Key.QuoteContext, c.Value);
                    }

                    // Add an undo action
                    PluginConverter a = new PluginConverter(VectorEventArgs.firstVersion, cc, this.generatorMap.SelectToolbox, this.generatorMap.SelectToolbox.TestAssembly.Pages.IndexOf(this.generatorMap.SelectToolbox));
                    a.LoadDomain = dc;
                    this.colorPosition.Document.TestContext(a, this.colorPosition);
                }
            }

            this.variableInstance.Clear();
            this.variableInstance = null;
            this.firstVersion = 0d;
            this.syncObjectID = 0d;
        }

        /// <summary>
        /// Records the undo action for a single-annotation handle resize: the editor's index in
        /// GenerateRegistry and its rectangle before the resize (wrapperSet). It must run before
        /// wrapperSet is set back to null.
        /// </summary>
        private void ProcessPath()
        {
            Dictionary<PdfVisualAnnotation, int> c = new Dictionary<PdfVisualAnnotation, int>()
            {
                { this.previousData.QuoteContext, this.generatorMap.GenerateRegistry.IndexOf(this.previousData) }
            };

            Dictionary<PdfVisualAnnotation, PdfVisualRectangle> d = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>()
            {
                { this.previousData.QuoteContext, this.wrapperSet }
            };

            // Add an undo action
            PluginConverter e = new PluginConverter(VectorEventArgs.syncObjectID, c, this.generatorMap.SelectToolbox, this.generatorMap.SelectToolbox.TestAssembly.Pages.IndexOf(this.generatorMap.SelectToolbox));
            e.LoadDomain = d;
            this.colorPosition.Document.TestContext(e, this.colorPosition);
        }

        /// <summary>
        /// Keeps the aspect ratio during a corner drag when the primary annotation has
        /// IncreaseFunction set; otherwise the deltas pass through unchanged. The flag chooses
        /// whether the two deltas must share a sign (true) or have opposite signs (false).
        /// </summary>
        private void CloseRegistry(ref double userDataAvailable, ref double userDataInitialized, bool valuesAvailable)
        {
            // If resize with proportion is enabled
            if (this.previousData.QuoteContext.IncreaseFunction)
            {
                // From the formulas below, this ratio works as width divided by height.
                double c = this.previousData.AllocateTemplate;
                int d = Math.Sign(userDataAvailable);
                int e = Math.Sign(userDataInitialized);
                double f = Math.Abs(userDataAvailable);
                double g = Math.Abs(userDataInitialized);
                // Both deltas start at zero, so a zero delta on either axis, or a sign pattern
                // that does not fit, leaves the handle still.
                userDataAvailable = userDataInitialized = 0;
                bool h = valuesAvailable ? d == e : d != e;
                if (f != 0 && g != 0 && h)
                {
                    // The larger magnitude drives the change: with ratio 2, dx = 10 and dy = 3, g
                    // becomes 5, giving dx = 10 and dy = 5 with the original signs.
                    if (f > g)
                    {
                        g = f / c;
                    }
                    else
                    {
                        f = g * c;
                    }

                    userDataAvailable = d * f;
                    userDataInitialized = e * g;
                }
            }
        }

        /// <summary>
        /// Builds the resize snapshot, keeping only editors that allow at least one of the
        /// requested axes. Each editor's handler is asked through ReduceStub with equal old and new
        /// rectangles.
        /// </summary>
        private bool RegisterStream(bool userDataAvailable, bool userDataInitialized)
        {
            if (this.queryInstance == null)
            {
                this.queryInstance = new Dictionary<EditorSet, PdfVisualRectangle>();
                foreach (EditorSet c in this.urlMap)
                {
                    // wrapperSet is set to each editor's rectangle in turn, so after the loop it
                    // holds the last editor's rectangle.
                    this.wrapperSet = c.QuoteContext.VisualRectangle;
                    PdfVisualAnnotationResizeEventArgs d = new PdfVisualAnnotationResizeEventArgs(c.QuoteContext, this.wrapperSet, this.wrapperSet);
                    this.colorPosition.ReduceStub(d);
                    // Example: a call with (true, false) skips an editor that allows only vertical
                    // resizing.
                    if (!(userDataAvailable && d.AllowHorizontalResize || userDataInitialized && d.AllowVerticalResize))
                    {
                        continue;
                    }

                    c.CloseRegistry = new bool[] { d.AllowHorizontalResize, d.AllowVerticalResize };
                    this.queryInstance.Add(c, c.QuoteContext.Annotation.VisualRectangle);
                }
            }

            return this.queryInstance.Count != 0;
        }

        /// <summary>
        /// Starts a handle resize of the primary editor. The first call of a drag captures the
        /// start rectangle, asks the handlers and stores the [horizontal, vertical] flags; later
        /// calls return true without asking again, until EnableReference sets wrapperSet back to
        /// null.
        /// </summary>
        private bool BuildDirectory()
        {
            bool c = true;
            if (this.wrapperSet == null)
            {
                this.wrapperSet = this.previousData.QuoteContext.VisualRectangle;
                PdfVisualAnnotationResizeEventArgs d = new PdfVisualAnnotationResizeEventArgs(this.previousData.QuoteContext, this.wrapperSet, this.wrapperSet);
                this.colorPosition.ReduceStub(d);
                this.previousData.CloseRegistry = new bool[] { d.AllowHorizontalResize, d.AllowVerticalResize };
                c = d.AllowHorizontalResize || d.AllowVerticalResize;
            }

            return c;
        }

        /// <summary>
        /// Commits a handle resize: the designer's canvas position is passed to LoadView and
        /// UncheckAddin is called, NavigateStub runs for each index below UncheckSymbol,
        /// ConnectGroup gets the before and after rectangles, and the undo entry is recorded before
        /// wrapperSet is cleared.
        /// </summary>
        private void EnableReference(Point userDataAvailable, FileSite userDataInitialized)
        {
            double c = Canvas.GetLeft(this.previousData.ShowAssistant);
            double d = Canvas.GetTop(this.previousData.ShowAssistant);
            this.previousData.LoadView(c, d);
            this.previousData.ShowAssistant.UncheckAddin();
            int e = 0;
            while (e < this.previousData.UncheckSymbol)
            {
                this.previousData.NavigateStub(e);
                e++;
            }

            PdfVisualAnnotationResizeEventArgs f = new PdfVisualAnnotationResizeEventArgs(this.previousData.QuoteContext, this.wrapperSet, this.previousData.QuoteContext.Annotation.VisualRectangle);
            this.colorPosition.ConnectGroup(f);
            this.ProcessPath();
            this.wrapperSet = null;
        }

        /// <summary>
        /// Moves the left edge by dx: Left shifts by dx and Width shrinks by dx, so the right edge
        /// stays put. Example: left 20, width 50 and dx -30 is clamped to -20, giving left 0 and
        /// width 70.
        /// </summary>
        private void NavigateStub(double userDataAvailable)
        {
            double c = Canvas.GetLeft(this.previousData.ShowAssistant);
            if (this.colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                if (c + userDataAvailable < 0)
                {
                    userDataAvailable = -c;
                }
                else if (userDataAvailable > this.previousData.ShowAssistant.ActualWidth - 1)
                {
                    userDataAvailable = this.previousData.ShowAssistant.ActualWidth - 1;
                }
            }

            Canvas.SetLeft(this.previousData.ShowAssistant, c + userDataAvailable);
            this.previousData.ShowAssistant.Width -= userDataAvailable;
        }

        /// <summary>
        /// Moves the right edge by dx by changing only Width. With restriction on, width cannot
        /// drop below 1 and the right edge cannot pass the view's ActualWidth; for example, width
        /// 50 and dx -60 gives dx -49 and width 1.
        /// </summary>
        private void DisposeConfig(double userDataAvailable)
        {
            double c = Canvas.GetLeft(this.previousData.ShowAssistant);
            if (this.colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                if (this.previousData.ShowAssistant.ActualWidth + userDataAvailable < 1)
                {
                    userDataAvailable = 1 - this.previousData.ShowAssistant.ActualWidth;
                }
                else if (c + this.previousData.ShowAssistant.ActualWidth + userDataAvailable > this.generatorMap.ShowAssistant.ActualWidth)
                {
                    userDataAvailable = this.generatorMap.ShowAssistant.ActualWidth - c - this.previousData.ShowAssistant.ActualWidth;
                }
            }

            this.previousData.ShowAssistant.Width += userDataAvailable;
        }

        /// <summary>
        /// Moves the top edge by dy: Top shifts and Height shrinks by the same amount so the bottom
        /// stays; the clamps match NavigateStub on the vertical axis.
        /// </summary>
        private void HideDevice(double userDataAvailable)
        {
            double c = Canvas.GetTop(this.previousData.ShowAssistant);
            if (this.colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                if (c + userDataAvailable < 0)
                {
                    userDataAvailable = -c;
                }
                else if (userDataAvailable > this.previousData.ShowAssistant.ActualHeight - 1)
                {
                    userDataAvailable = this.previousData.ShowAssistant.ActualHeight - 1;
                }
            }

            Canvas.SetTop(this.previousData.ShowAssistant, c + userDataAvailable);
            this.previousData.ShowAssistant.Height -= userDataAvailable;
        }

        /// <summary>
        /// Moves the bottom edge by dy by changing only Height, keeping height at least 1 and the
        /// bottom edge within the view's ActualHeight when restriction is on.
        /// </summary>
        private void OrderComponent(double userDataAvailable)
        {
            double c = Canvas.GetTop(this.previousData.ShowAssistant);
            if (this.colorPosition.RestrictAnnotationsToVisiblePageArea)
            {
                if (this.previousData.ShowAssistant.ActualHeight + userDataAvailable < 1)
                {
                    userDataAvailable = 1 - this.previousData.ShowAssistant.ActualHeight;
                }
                else if (c + this.previousData.ShowAssistant.ActualHeight + userDataAvailable > this.generatorMap.ShowAssistant.ActualHeight)
                {
                    userDataAvailable = this.generatorMap.ShowAssistant.ActualHeight - c - this.previousData.ShowAssistant.ActualHeight;
                }
            }

            this.previousData.ShowAssistant.Height += userDataAvailable;
        }

        /// <summary>
        /// Start of a handle drag: BuildDirectory captures the start rectangle and flags on the
        /// first call of the drag.
        /// </summary>
        internal void AddDomain(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Top-left corner drag: with proportional resize on, the deltas must share a sign, then
        /// the left edge and the top edge move according to the stored flags.
        /// </summary>
        internal void ClearCommand(double userDataAvailable, double userDataInitialized)
        {
            this.CloseRegistry(ref userDataAvailable, ref userDataInitialized, true);
            bool[] c = this.previousData.CloseRegistry as bool[];
            if (c[0])
            {
                this.NavigateStub(userDataAvailable);
            }

            if (c[1])
            {
                this.HideDevice(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag; EnableReference commits the resize and records undo.
        /// </summary>
        internal void ListView(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.urlMap);
        }

        /// <summary>
        /// Start of a handle drag, the same as AddDomain.
        /// </summary>
        internal void CheckConnection(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Top-edge drag: only the vertical delta is used, and only when vertical resizing is
        /// allowed.
        /// </summary>
        internal void PublishQueue(double userDataAvailable, double userDataInitialized)
        {
            if ((this.previousData.CloseRegistry as bool[])[1])
            {
                this.HideDevice(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void EnableDatabase(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.activePath);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void ExtractMenu(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Top-right corner drag: with proportional resize, dx and dy must have opposite signs; the
        /// right edge goes through DisposeConfig and the top edge through HideDevice.
        /// </summary>
        internal void ReduceStub(double userDataAvailable, double userDataInitialized)
        {
            this.CloseRegistry(ref userDataAvailable, ref userDataInitialized, false);
            bool[] c = this.previousData.CloseRegistry as bool[];
            if (c[0])
            {
                this.DisposeConfig(userDataAvailable);
            }

            if (c[1])
            {
                this.HideDevice(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void ConnectGroup(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.firstVersion);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void EnableDirectory(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Right-edge drag: width changes only when horizontal resizing is allowed.
        /// </summary>
        internal void DisposePackage(double userDataAvailable, double userDataInitialized)
        {
            if ((this.previousData.CloseRegistry as bool[])[0])
            {
                this.DisposeConfig(userDataAvailable);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void FreeActivator(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.timerDisposed);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void DeleteAddin(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Bottom-right corner drag: proportional deltas must share a sign; the right edge goes
        /// through DisposeConfig and the bottom edge through OrderComponent.
        /// </summary>
        internal void UnregisterToolbar(double userDataAvailable, double userDataInitialized)
        {
            this.CloseRegistry(ref userDataAvailable, ref userDataInitialized, true);
            bool[] c = this.previousData.CloseRegistry as bool[];
            if (c[0])
            {
                this.DisposeConfig(userDataAvailable);
            }

            if (c[1])
            {
                this.OrderComponent(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void UpdateSymbol(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.wrapperSet);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void ReplaceBookmark(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Bottom-edge drag: height changes only when vertical resizing is allowed.
        /// </summary>
        internal void UncheckConfig(double userDataAvailable, double userDataInitialized)
        {
            if ((this.previousData.CloseRegistry as bool[])[1])
            {
                this.OrderComponent(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void UncheckNetwork(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.rootHandler);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void DisconnectMethod(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Bottom-left corner drag: proportional deltas must have opposite signs; the left edge
        /// goes through NavigateStub and the bottom edge through OrderComponent.
        /// </summary>
        internal void FormatStream(double userDataAvailable, double userDataInitialized)
        {
            this.CloseRegistry(ref userDataAvailable, ref userDataInitialized, false);
            bool[] c = this.previousData.CloseRegistry as bool[];
            if (c[0])
            {
                this.NavigateStub(userDataAvailable);
            }

            if (c[1])
            {
                this.OrderComponent(userDataInitialized);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void GeneratePane(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.syncObjectID);
        }

        /// <summary>
        /// Start of a handle drag through BuildDirectory.
        /// </summary>
        internal void ShowClient(System.Windows.Point userDataAvailable)
        {
            bool c = this.BuildDirectory();
        }

        /// <summary>
        /// Left-edge drag: left edge only, when horizontal resizing is allowed.
        /// </summary>
        internal void PublishIcon(double userDataAvailable, double userDataInitialized)
        {
            if ((this.previousData.CloseRegistry as bool[])[0])
            {
                this.NavigateStub(userDataAvailable);
            }
        }

        /// <summary>
        /// End of a handle drag, committed through EnableReference.
        /// </summary>
        internal void ClearIcon(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.colorHandle);
        }

        /// <summary>
        /// Start of a drag that hides every child element of the primary editor's designer, but
        /// only if the annotation allows resizing on some axis.
        /// </summary>
        internal void EditConfig(Point userDataAvailable)
        {
            if (this.BuildDirectory())
            {
                ComponentDesigner c = this.previousData.ShowAssistant as ComponentDesigner;
                int d = 0;
                while (d < c.Children.Count)
                {
                    c.Children[d].Visibility = System.Windows.Visibility.Hidden;
                    d++;
                }
            }
        }

        /// <summary>
        /// Zeroes the delta on any axis the primary editor may not resize; it needs the flags that
        /// BuildDirectory stored.
        /// </summary>
        internal void ReplaceOptions(ref double userDataAvailable, ref double userDataInitialized)
        {
            bool[] c = this.previousData.CloseRegistry as bool[];
            if (!c[0])
            {
                userDataAvailable = 0;
            }

            if (!c[1])
            {
                userDataInitialized = 0;
            }
        }

        /// <summary>
        /// End of a drag, committed through EnableReference.
        /// </summary>
        internal void InsertDockingPane(System.Windows.Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.valuesAvailable);
        }

        /// <summary>
        /// Same as EditConfig: when resizing is allowed, hides all children of the primary
        /// designer.
        /// </summary>
        internal void BuildSolution(Point userDataAvailable)
        {
            if (this.BuildDirectory())
            {
                ComponentDesigner c = this.previousData.ShowAssistant as ComponentDesigner;
                for (int d = 0; d < c.Children.Count; d++)
                {
                    c.Children[d].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// End of a drag, committed through EnableReference with the same FileSite value as
        /// InsertDockingPane.
        /// </summary>
        internal void SplitMenu(Point userDataAvailable)
        {
            this.EnableReference(userDataAvailable, FileSite.valuesAvailable);
        }

        /// <summary>
        /// Returns true for PageUp, PageDown, Home and End, and false for all other keys; Delete
        /// also passes each selected annotation to colorPosition.CloseRegistry.
        /// </summary>
        internal override bool PublishForm(System.Windows.Input.KeyEventArgs userDataAvailable)
        {
            bool c = false;
            switch (userDataAvailable.Key)
            {
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                    c = true;
                    break;
                case Key.Delete:
                    this.DeleteOutline();
                    break;
            }

            return c;
        }

        /// <summary>
        /// Mouse-down handling is left wholly to the selection-rectangle helper.
        /// </summary>
        internal override bool EnableGroup(System.Windows.Point userDataAvailable, System.Windows.Input.MouseButton userDataInitialized)
        {
            return this.activePath.EnableGroup(userDataAvailable, userDataInitialized);
        }

        /// <summary>
        /// The base class handles the event before the selection-rectangle helper does.
        /// </summary>
        internal override void ClearQueue(NodeFactory userDataAvailable, System.Windows.Point userDataInitialized, System.Windows.Point valuesAvailable, System.Windows.Input.MouseButton colorHandle)
        {
            base.ClearQueue(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            this.activePath.ClearQueue(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
        }

        /// <summary>
        /// Same order as ClearQueue: base first, then the helper.
        /// </summary>
        internal override void DetachReference(NodeFactory userDataAvailable, System.Windows.Point userDataInitialized, System.Windows.Point valuesAvailable, System.Windows.Input.MouseButton colorHandle)
        {
            base.DetachReference(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            this.activePath.DetachReference(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
        }

        /// <summary>
        /// Mouse up ends rectangle selection: the old selection is cleared, then editors whose
        /// QuoteBitmap test passes for the helper's rectangle are selected.
        /// </summary>
        internal override void UncheckToolbar(NodeFactory userDataAvailable, System.Windows.Point userDataInitialized, System.Windows.Point valuesAvailable, System.Windows.Input.MouseButton colorHandle)
        {
            base.UncheckToolbar(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            this.ToggleConnection();
            // The helper's page view is read before the helper handles the event, and the method
            // stops there if it is null.
            NodeFactory c = this.activePath.AttachReference;
            this.activePath.UncheckToolbar(userDataAvailable, userDataInitialized, valuesAvailable, colorHandle);
            if (c != null)
            {
                Rect d = this.activePath.ResolveMemory;
                for (int e = 0; e < c.GenerateRegistry.Count; e++)
                {
                    if (c.GenerateRegistry[e].QuoteBitmap(d))
                    {
                        // Filter on annotation type: in form-field mode (rootHandler true) only
                        // Widget annotations are taken, and only while ShowFormFields is on;
                        // otherwise only non-widget annotations, while ShowAnnotations is on.
                        if (c.GenerateRegistry[e].QuoteContext.Annotation.Type == PdfAnnotationType.Widget && this.rootHandler && this.colorPosition.ShowFormFields ||
                            c.GenerateRegistry[e].QuoteContext.Annotation.Type != PdfAnnotationType.Widget && !this.rootHandler && this.colorPosition.ShowAnnotations)
                        {
                            this.ListPackage(c.GenerateRegistry[e], true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base handling, the whole selection is cleared.
        /// </summary>
        internal override void SelectToolbox()
        {
            base.SelectToolbox();
            this.ToggleConnection();
        }

        /// <summary>
        /// Orders editors by the Top of their rectangle, smallest first, with ties equal;
        /// FindSolution uses it, and List.Sort may place tied editors in any order.
        /// </summary>
        private class EmulatorToken : IComparer<EditorSet>
        {
            public int Compare(EditorSet x, EditorSet y)
            {
                if (x.QuoteContext.VisualRectangle.Top < y.QuoteContext.VisualRectangle.Top)
                {
                    return -1;
                }

                if (x.QuoteContext.VisualRectangle.Top > y.QuoteContext.VisualRectangle.Top)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Orders editors by the Left of their rectangle, smallest first, with ties equal;
        /// DeleteMethod uses it to find the leftmost and rightmost editors.
        /// </summary>
        private class DomainContext : IComparer<EditorSet>
        {
            public int Compare(EditorSet x, EditorSet y)
            {
                if (x.QuoteContext.VisualRectangle.Left < y.QuoteContext.VisualRectangle.Left)
                {
                    return -1;
                }

                if (x.QuoteContext.VisualRectangle.Left > y.QuoteContext.VisualRectangle.Left)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
