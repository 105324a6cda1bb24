/*
 * Records a freehand stroke. Mouse down opens a Graphics on the owner control and stores the first
 * point. Each move draws a segment straight to the screen from the last stored point and appends
 * the new point. Mouse up disposes that Graphics, converts every stored point to page coordinates
 * and passes a ConfigProvider holding them and the pen's style to AddElement. The lineAvailable
 * flag links these handlers: the move, up and Paint paths act only after a starting down has set
 * it, and the point list is cleared after each stroke.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class InkTool : DrawingTool
    {
        /// <summary>
        /// Set by a starting OnMouseDown and reset in OnMouseUp; while it is set, moves extend the
        /// stroke and Paint redraws it.
        /// </summary>
        private bool lineAvailable;
        /// <summary>
        /// Stroke points in control pixels, kept in the order they arrived; they are converted to
        /// page coordinates only at mouse up.
        /// </summary>
        private List<Point> rootUri;
        private RectangleF lastPropStore;
        private AddinList currentName;
        /// <summary>
        /// Screen surface from owner.CreateGraphics, live from mouse down to mouse up; OnMouseMove
        /// draws on it only while the flag is set, which is the same span.
        /// </summary>
        private System.Drawing.Graphics categoryEnabled;
        internal InkTool(DiskScope lineAvailable) : base(lineAvailable)
        {
            lastPropStore = Rectangle.Empty;
            // Style source: its AttachDrive pen draws the live stroke and supplies the color,
            // width and dash saved with the element.
            currentName = lineAvailable.ChangeNetwork;
            rootUri = new List<Point>();
        }
        /// <summary>
        /// Returns true only when the button matches a looked-up value and the stored points at the
        /// looked-up count and indices share both X and Y; every other path returns a fixed
        /// looked-up result.
        /// </summary>
        internal override bool FreeActivator(Point lineAvailable, MouseButtons managerInitialized)
        {
            bool result;
            if (managerInitialized == (MouseButtons)PaneManagerContextEditor.SaveLine(10124) && rootUri.Count != PaneManagerContextEditor.SaveLine(10128))
            {
                if (rootUri.Count == PaneManagerContextEditor.SaveLine(10132) && rootUri[PaneManagerContextEditor.SaveLine(10136)].X == rootUri[PaneManagerContextEditor.SaveLine(10140)].X)
                {
                    result = rootUri[PaneManagerContextEditor.SaveLine(10144)].Y == rootUri[PaneManagerContextEditor.SaveLine(10148)].Y;
                }
                else
                {
                    result = PaneManagerContextEditor.SaveLine(10152) != 0;
                }
            }
            else
            {
                result = PaneManagerContextEditor.SaveLine(10156) != 0;
            }
            return result;
        }
        internal override void OnMouseDown(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            // For the matching button a stroke starts only if a page was given; other buttons fall
            // to a fixed looked-up outcome.
            if (activeMessage != (MouseButtons)PaneManagerContextEditor.SaveLine(10160) ? PaneManagerContextEditor.SaveLine(10164) != 0 : lineAvailable != null)
            {
                categoryEnabled = owner.CreateGraphics();
                this.lineAvailable = PaneManagerContextEditor.SaveLine(10168) != 0;
                page = lineAvailable;
                rootUri.Add(managerInitialized);
            }
        }
        internal override void OnMouseMove(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if (this.lineAvailable)
            {
                if (owner.EditProcess)
                {
                    managerInitialized = ClampToView(managerInitialized);
                }
                if (currentName.AttachDrive != null)
                {
                    // Drawing straight onto the screen Graphics shows the new segment at once
                    // without an invalidate; it starts at the stored point the looked-up offset
                    // back from the end of the list.
                    categoryEnabled.DrawLine(currentName.AttachDrive, rootUri[rootUri.Count - PaneManagerContextEditor.SaveLine(10172)].X, rootUri[rootUri.Count - PaneManagerContextEditor.SaveLine(10176)].Y, managerInitialized.X, managerInitialized.Y);
                }
                rootUri.Add(managerInitialized);
            }
        }
        internal override void OnMouseUp(ViewerPage lineAvailable, Point managerInitialized, MouseButtons activeMessage)
        {
            if ((this.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(10180))
            {
                return;
            }
            this.lineAvailable = PaneManagerContextEditor.SaveLine(10184) != 0;
            // Released here to pair with CreateGraphics in OnMouseDown; the early return above
            // stops an up without a matching down from disposing it.
            categoryEnabled.Dispose();
            if (owner.EditProcess)
            {
                managerInitialized = ClampToView(managerInitialized);
            }
            ConfigProvider configProvider = new ConfigProvider();
            // The outer array length and the slot filled come from lookups; each stored point
            // becomes one ActionList through page.PixelsToPage, in stroke order.
            ActionList[][] list = new ActionList[PaneManagerContextEditor.SaveLine(10188)][];
            list[PaneManagerContextEditor.SaveLine(10192)] = new ActionList[rootUri.Count];
            for (int i = PaneManagerContextEditor.SaveLine(10196); i < rootUri.Count; i += PaneManagerContextEditor.SaveLine(10204))
            {
                list[PaneManagerContextEditor.SaveLine(10200)][i] = page.PixelsToPage(rootUri[i].X, rootUri[i].Y);
            }
            configProvider.PrintView = list;
            Pen pen = currentName.AttachDrive;
            if (pen != null)
            {
                configProvider.ToggleEditor = new ResourceDictionary();
                configProvider.ToggleEditor.RemoveProcess = new PackageSerializer(pen.Color.R, pen.Color.G, pen.Color.B);
                configProvider.ToggleEditor.EditConfig = pen.Width;
                // Every dash style above a looked-up threshold is recorded as the same single
                // BookmarkEditor value.
                if ((uint)pen.DashStyle > (uint)PaneManagerContextEditor.SaveLine(10208))
                {
                    configProvider.ToggleEditor.AttachDrive = (BookmarkEditor)PaneManagerContextEditor.SaveLine(10212);
                }
                configProvider.ToggleEditor.ToggleDatabase = AddinList.RemoveProcess(pen);
                // The pen's alpha is scaled by a looked-up divisor before it is stored.
                configProvider.CleanSolution = pen.Color.A / PaneManagerContextEditor.AttachDrive(10216);
            }
            AddElement(configProvider);
            // Cleared only after AddElement has the converted array, so the next stroke starts
            // from an empty list.
            rootUri.Clear();
        }
        /// <summary>
        /// Redraws the stroke in progress as segments between consecutive stored points, so it is
        /// restored after an owner repaint; nothing is drawn when no stroke is active or the pen is
        /// null.
        /// </summary>
        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            if (this.lineAvailable)
            {
                if (currentName.AttachDrive != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(10224); i < rootUri.Count - PaneManagerContextEditor.SaveLine(10240); i += PaneManagerContextEditor.SaveLine(10236))
                    {
                        lineAvailable.DrawLine(currentName.AttachDrive, rootUri[i].X, rootUri[i].Y, rootUri[i + PaneManagerContextEditor.SaveLine(10228)].X, rootUri[i + PaneManagerContextEditor.SaveLine(10232)].Y);
                    }
                }
            }
        }
    }
}
