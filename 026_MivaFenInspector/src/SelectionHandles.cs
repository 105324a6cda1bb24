/*
 * Draws a selection frame, with optional handles, around a rectangle and finds which handle a
 * point lies on. HitTest and Draw both walk the eight flag properties in one fixed order. For each
 * flag set in currentName, they ask GetHandleRectangles where that handle goes, so a handle can be
 * hit only where it can be drawn. Draw lends a temporary brush to the overrides through
 * AddinList.EditConfig for one call; the frame's brush and pen come from the same AddinList.
 * Create maps a DriveToken to one of three subclasses and returns null for any other token.
 */
using System;
using System.Drawing;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Base class for selection handles around a shape: the constructor takes a handle mask and
    /// size, the base draws the frame and hit-tests the handles, and subclasses override
    /// DrawHandles to give each handle its shape.
    /// </summary>
    internal class SelectionHandles
    {
        internal const int lineAvailable = 12;

        /// <summary>
        /// The values from 128 down to 1 are eight distinct single bits, and rootUri is 255, their
        /// sum, so OR-ing all eight gives rootUri.
        /// </summary>
        internal const int managerInitialized = 128;

        internal const int activeMessage = 64;

        internal const int lastPropStore = 32;

        internal const int childVariable = 16;

        internal const int messageCollection = 8;

        internal const int activeManager = 4;

        internal const int addressAvailable = 2;

        internal const int lockMap = 1;

        internal const int rootUri = 255;

        /// <summary>
        /// Handle mask read by every flag property. Changing it through DetachStore changes which
        /// handles the next HitTest or Draw uses.
        /// </summary>
        protected int currentName;

        /// <summary>
        /// Margin taken from a lookup. Draw grows the frame by it on each side, and
        /// GetHandleRectangles subtracts it to place the edge handles.
        /// </summary>
        protected int categoryEnabled;

        protected int childAddress;

        internal SelectionHandles(int lineAvailable, int managerInitialized)
        {
            currentName       = lineAvailable;
            childAddress      = managerInitialized;
            categoryEnabled = PaneManagerContextEditor.SaveLine(15893);
        }

        internal int DetachStore
        {
            get { return currentName; }
            set { currentName = value; }
        }

        /// <summary>
        /// Each of the eight properties below masks currentName and compares the result with a
        /// looked-up value. They are tested in the same order in HitTest and Draw.
        /// </summary>
        internal bool PublishReference => (currentName & PaneManagerContextEditor.SaveLine(15568)) == PaneManagerContextEditor.SaveLine(15572);

        internal bool ProcessMenu => (currentName & PaneManagerContextEditor.SaveLine(15576)) == PaneManagerContextEditor.SaveLine(15580);

        internal bool SelectMenuItem => (currentName & PaneManagerContextEditor.SaveLine(15584)) == PaneManagerContextEditor.SaveLine(15588);

        internal bool DisableAssistant => (currentName & PaneManagerContextEditor.SaveLine(15592)) == PaneManagerContextEditor.SaveLine(15596);

        internal bool AddAssembly => (currentName & PaneManagerContextEditor.SaveLine(15600)) == PaneManagerContextEditor.SaveLine(15604);

        internal bool CopyMethod => (currentName & PaneManagerContextEditor.SaveLine(15608)) == PaneManagerContextEditor.SaveLine(15612);

        internal bool DisposeGroup => (currentName & PaneManagerContextEditor.SaveLine(15616)) == PaneManagerContextEditor.SaveLine(15620);

        internal bool SaveAspect => (currentName & PaneManagerContextEditor.SaveLine(15624)) == PaneManagerContextEditor.SaveLine(15628);

        /// <summary>
        /// Builds the brush used to fill the handles. The caller owns the returned brush and must
        /// dispose it; Draw does so with a using block.
        /// </summary>
        internal SolidBrush CreateHandleBrush(AddinList lineAvailable)
        {
            // Starts from the fill brush's colour with alpha dropped, because FromArgb with three
            // components gives an opaque colour. This is a new brush, so disposing it leaves the
            // AddinList's own brush intact.
            SolidBrush solidBrush = lineAvailable.ToggleDatabase;
            if (solidBrush != null)
            {
                solidBrush = new SolidBrush(Color.FromArgb(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B));
            }

            // A pen, when set, overrides the colour above. Each channel mixes a looked-up value,
            // weighted by a looked-up total minus dpiX, with the pen's channel weighted by dpiX;
            // the cast to byte drops any fraction.
            if (lineAvailable.AttachDrive != null)
            {
                Color colour  = lineAvailable.AttachDrive.Color;
                double dpiX   = PaneManagerContextEditor.AttachDrive(15632);
                double factor = PaneManagerContextEditor.AttachDrive(15640) - dpiX;
                byte red      = (byte)(PaneManagerContextEditor.AttachDrive(15648) * factor + colour.R * dpiX);
                byte green    = (byte)(PaneManagerContextEditor.AttachDrive(15656) * factor + colour.G * dpiX);
                byte blue     = (byte)(PaneManagerContextEditor.AttachDrive(15664) * factor + colour.B * dpiX);
                solidBrush    = new SolidBrush(Color.FromArgb(red, green, blue));
            }

            // With neither a fill brush nor a pen, the handles fall back to gray.
            if (solidBrush == null)
            {
                solidBrush = new SolidBrush(Color.Gray);
            }

            return solidBrush;
        }

        internal virtual ProcessInfo HitTest(int lineAvailable, int managerInitialized, Rectangle activeMessage)
        {
            // ToggleDatabase fills this table from a lookup. It maps each handle's index stored in
            // list2 to the ProcessInfo the method returns.
            ProcessInfo[] array              = new ProcessInfo[PaneManagerContextEditor.SaveLine(15676)];
            PaneManagerContextEditor.ToggleDatabase(array, 15680);
            // list and list2 grow in step: entry i holds one handle's rectangles and the table
            // index to report when the point falls inside them.
            System.Collections.Generic.List<Rectangle[]> list  = new System.Collections.Generic.List<Rectangle[]>();
            System.Collections.Generic.List<int>         list2 = new System.Collections.Generic.List<int>();
            Rectangle[] array3                                 = null;
            if (PublishReference)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15713));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15717));
            }

            if (ProcessMenu)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15721));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15725));
            }

            if (SelectMenuItem)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15729));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15733));
            }

            if (DisableAssistant)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15737));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15741));
            }

            if (AddAssembly)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15745));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15749));
            }

            if (CopyMethod)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15753));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15757));
            }

            if (DisposeGroup)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15761));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15765));
            }

            if (SaveAspect)
            {
                array3 = GetHandleRectangles(activeMessage, (ProcessInfo)PaneManagerContextEditor.SaveLine(15769));
                list.Add(array3);
                list2.Add(PaneManagerContextEditor.SaveLine(15773));
            }

            // array3 stays null only when no flag is set, and then the search is skipped.
            if (array3 != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(15777); i < list.Count; i += PaneManagerContextEditor.SaveLine(15789))
                {
                    array3 = list[i];
                    for (int j = PaneManagerContextEditor.SaveLine(15781); j < array3.Length; j += PaneManagerContextEditor.SaveLine(15785))
                    {
                        // Rectangle.Contains includes the left and top edges and excludes the
                        // right and bottom ones. Unfilled slots are empty rectangles, which
                        // contain no point. The first handle in flag order that contains the point
                        // wins, so overlapping handles resolve to the earlier flag.
                        if (array3[j].Contains(lineAvailable, managerInitialized))
                        {
                            return array[list2[i]];
                        }
                    }
                }
            }

            // No enabled handle contains the point, so a looked-up ProcessInfo is returned.
            return (ProcessInfo)PaneManagerContextEditor.SaveLine(15793);
        }

        internal virtual Rectangle[] GetHandleRectangles(Rectangle lineAvailable, ProcessInfo managerInitialized)
        {
            // num is the handle's side length, taken from a lookup. Only one slot of the returned
            // array is filled; the rest stay Rectangle.Empty.
            int        num   = PaneManagerContextEditor.SaveLine(15797);
            Rectangle[] array = new Rectangle[PaneManagerContextEditor.SaveLine(15801)];
            // After a looked-up base is subtracted, the value picks one of eight placements just
            // outside the rectangle; any other value leaves every slot empty. Take a rectangle at
            // (10, 20) of size 100 by 50 and side s: case 4 gives (10 - s, 20 - s), outside the
            // top-left corner. Case 7 gives (110, 70), outside the bottom-right corner.
            switch ((int)managerInitialized - PaneManagerContextEditor.SaveLine(15805))
            {
                case 4:
                    array[PaneManagerContextEditor.SaveLine(15809)] = new Rectangle(lineAvailable.X - num, lineAvailable.Y - num, num, num);
                    break;
                case 2:
                    // Edge handles sit at the width, or for side handles the height, divided by a
                    // looked-up divisor, shifted back by the margin.
                    array[PaneManagerContextEditor.SaveLine(15813)] = new Rectangle(lineAvailable.X + lineAvailable.Width / PaneManagerContextEditor.SaveLine(15817) - categoryEnabled, lineAvailable.Y - num, num, num);
                    break;
                case 5:
                    array[PaneManagerContextEditor.SaveLine(15821)] = new Rectangle(lineAvailable.X + lineAvailable.Width, lineAvailable.Y - num, num, num);
                    break;
                case 1:
                    array[PaneManagerContextEditor.SaveLine(15825)] = new Rectangle(lineAvailable.X + lineAvailable.Width, lineAvailable.Y + lineAvailable.Height / PaneManagerContextEditor.SaveLine(15829) - categoryEnabled, num, num);
                    break;
                case 7:
                    array[PaneManagerContextEditor.SaveLine(15833)] = new Rectangle(lineAvailable.X + lineAvailable.Width, lineAvailable.Y + lineAvailable.Height, num, num);
                    break;
                case 3:
                    array[PaneManagerContextEditor.SaveLine(15837)] = new Rectangle(lineAvailable.X + lineAvailable.Width / PaneManagerContextEditor.SaveLine(15841) - categoryEnabled, lineAvailable.Y + lineAvailable.Height, num, num);
                    break;
                case 6:
                    array[PaneManagerContextEditor.SaveLine(15845)] = new Rectangle(lineAvailable.X - num, lineAvailable.Y + lineAvailable.Height, num, num);
                    break;
                case 0:
                    array[PaneManagerContextEditor.SaveLine(15849)] = new Rectangle(lineAvailable.X - num, lineAvailable.Y + lineAvailable.Height / PaneManagerContextEditor.SaveLine(15853) - categoryEnabled, num, num);
                    break;
            }

            return array;
        }

        internal virtual void Draw(System.Drawing.Graphics lineAvailable, Rectangle managerInitialized, AddinList activeMessage)
        {
            // The mask is compared unsigned, so a negative currentName counts as larger than any
            // non-negative threshold and takes the handle branch.
            if ((uint)currentName > (uint)PaneManagerContextEditor.SaveLine(15857))
            {
                // Rectangle is a struct passed by value, so inflating it changes only this
                // method's copy. With margin m, (10, 20, 100, 50) becomes (10 - m, 20 - m, 100 +
                // 2m, 50 + 2m). The Inflate that follows restores it before the handles are
                // placed.
                managerInitialized.Inflate(categoryEnabled, categoryEnabled);
                if (activeMessage.ToggleDatabase != null)
                {
                    lineAvailable.FillRectangle(activeMessage.ToggleDatabase, managerInitialized);
                }

                if (activeMessage.AttachDrive != null)
                {
                    lineAvailable.DrawRectangle(activeMessage.AttachDrive, managerInitialized);
                }

                managerInitialized.Inflate(-categoryEnabled, -categoryEnabled);
                Rectangle[] array = null;
                // The using block disposes the brush returned by CreateHandleBrush, even when the
                // return inside it leaves the method.
                using (SolidBrush solidBrush = CreateHandleBrush(activeMessage))
                {
                    // EditConfig carries the temporary brush to the DrawHandles overrides. It is
                    // cleared before the using block disposes the brush, so no disposed brush
                    // stays reachable.
                    activeMessage.EditConfig = solidBrush;
                    if (PublishReference)
                    {
                        // Each set flag gets its own rectangle array and is drawn in the same
                        // order in which HitTest checks the flags.
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15861));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (ProcessMenu)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15865));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (SelectMenuItem)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15869));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (DisableAssistant)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15873));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (AddAssembly)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15877));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (CopyMethod)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15881));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (DisposeGroup)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15885));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    if (SaveAspect)
                    {
                        array = GetHandleRectangles(managerInitialized, (ProcessInfo)PaneManagerContextEditor.SaveLine(15889));
                        DrawHandles(lineAvailable, array, activeMessage);
                    }

                    activeMessage.EditConfig = null;
                    // Returning here skips the plain frame drawing below, which runs only for
                    // masks at or below the threshold.
                    return;
                }
            }

            // Without handles, the frame is drawn at the given size, not inflated.
            if (activeMessage.ToggleDatabase != null)
            {
                lineAvailable.FillRectangle(activeMessage.ToggleDatabase, managerInitialized);
            }

            if (activeMessage.AttachDrive != null)
            {
                lineAvailable.DrawRectangle(activeMessage.AttachDrive, managerInitialized);
            }
        }

        /// <summary>
        /// Both DrawHandles overloads do nothing in the base class, so a plain SelectionHandles draws
        /// the frame but no handles.
        /// </summary>
        internal virtual void DrawHandles(System.Drawing.Graphics lineAvailable, int managerInitialized, int activeMessage, AddinList lastPropStore)
        {
        }

        internal virtual void DrawHandles(System.Drawing.Graphics lineAvailable, Rectangle[] managerInitialized, AddinList activeMessage)
        {
        }

        /// <summary>
        /// Passes both integers to the chosen subclass's constructor in the same order. A
        /// DriveToken other than the three listed yields null, which callers must check.
        /// </summary>
        internal static SelectionHandles Create(DriveToken lineAvailable, int managerInitialized, int activeMessage)
        {
            SelectionHandles result = null;
            switch (lineAvailable)
            {
                case DriveToken.lineAvailable:
                    result = new EllipseHandles(managerInitialized, activeMessage);
                    break;
                case DriveToken.managerInitialized:
                    result = new SquareHandles(managerInitialized, activeMessage);
                    break;
                case DriveToken.activeMessage:
                    result = new DiamondHandles(managerInitialized, activeMessage);
                    break;
            }

            return result;
        }
    }
}
