using System.Drawing;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Handle style that draws each handle as an ellipse.
    /// </summary>
    internal class EllipseHandles : SelectionHandles
    {
        internal EllipseHandles(int lineAvailable, int managerInitialized) : base(lineAvailable, managerInitialized)
        {
        }

        internal override void DrawHandles(System.Drawing.Graphics lineAvailable, int managerInitialized, int activeMessage, AddinList lastPropStore)
        {
            // Draws an ellipse centred on a point. The fill uses EditConfig, which is set only
            // while Draw is drawing.
            lineAvailable.FillEllipse(lastPropStore.EditConfig, managerInitialized - PaneManagerContextEditor.SaveLine(15897), activeMessage - PaneManagerContextEditor.SaveLine(15901), PaneManagerContextEditor.SaveLine(15905), PaneManagerContextEditor.SaveLine(15909));
            if (lastPropStore.AttachDrive != null)
            {
                lineAvailable.DrawEllipse(lastPropStore.AttachDrive, managerInitialized - PaneManagerContextEditor.SaveLine(15913), activeMessage - PaneManagerContextEditor.SaveLine(15917), PaneManagerContextEditor.SaveLine(15921), PaneManagerContextEditor.SaveLine(15925));
            }
        }

        internal override void DrawHandles(System.Drawing.Graphics lineAvailable, Rectangle[] managerInitialized, AddinList activeMessage)
        {
            // Draws the ellipse in the single rectangle slot that GetHandleRectangles filled for this handle.
            lineAvailable.FillEllipse(activeMessage.EditConfig, managerInitialized[PaneManagerContextEditor.SaveLine(15929)]);
            if (activeMessage.AttachDrive != null)
            {
                lineAvailable.DrawEllipse(activeMessage.AttachDrive, managerInitialized[PaneManagerContextEditor.SaveLine(15933)]);
            }
        }
    }
}
