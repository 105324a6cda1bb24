/*
 * Gives each selection handle a square shape. Both overrides fill with the brush that Draw lends
 * through EditConfig and add an outline only when the AddinList has a pen.
 */
using System.Drawing;

namespace MivaFen.Inspector
{
    internal class SquareHandles : SelectionHandles
    {
        /// <summary>
        /// Passes the mask and the second value to the base unchanged.
        /// </summary>
        internal SquareHandles(int lineAvailable, int managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        internal override void DrawHandles(System.Drawing.Graphics lineAvailable, int managerInitialized, int activeMessage, AddinList lastPropStore)
        {
            // Draws a square centred on a point. The fill uses EditConfig, which is set only while
            // Draw is drawing.
            lineAvailable.FillRectangle(lastPropStore.EditConfig, managerInitialized - PaneManagerContextEditor.SaveLine(15937), activeMessage - PaneManagerContextEditor.SaveLine(15941), PaneManagerContextEditor.SaveLine(15945), PaneManagerContextEditor.SaveLine(15949));
            // Without a pen only the fill is drawn. The outline takes its own looked-up offsets
            // and size, separate from the fill's.
            if (lastPropStore.AttachDrive != null)
            {
                lineAvailable.DrawRectangle(lastPropStore.AttachDrive, managerInitialized - PaneManagerContextEditor.SaveLine(15953), activeMessage - PaneManagerContextEditor.SaveLine(15957), PaneManagerContextEditor.SaveLine(15961), PaneManagerContextEditor.SaveLine(15965));
            }
        }

        internal override void DrawHandles(System.Drawing.Graphics lineAvailable, Rectangle[] managerInitialized, AddinList activeMessage)
        {
            // Draws the square in the rectangle slot that GetHandleRectangles filled for this handle.
            lineAvailable.FillRectangle(activeMessage.EditConfig, managerInitialized[PaneManagerContextEditor.SaveLine(15969)]);
            // With no pen set, the handle is drawn as fill only.
            if (activeMessage.AttachDrive != null)
            {
                lineAvailable.DrawRectangle(activeMessage.AttachDrive, managerInitialized[PaneManagerContextEditor.SaveLine(15973)]);
            }
        }
    }
}
