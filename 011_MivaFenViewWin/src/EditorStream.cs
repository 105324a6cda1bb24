/*
 * Turns a left-button drag into scrolling of a thumbnails view. A left press starts the drag and
 * records the point. Each move made while dragging passes the pixel delta since the stored point
 * to the view's DeleteConfig and then advances that point. A release of any button ends the drag,
 * and ExtractCommand accepts every point and button.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.View.Annotations;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class EditorStream : AssistantEditor
    {
        private PdfThumbnailsView m_visual;
        private bool m_dragging;
        private Point m_lastPoint;

        internal EditorStream(PdfThumbnailsView visual)
            : base(null)
        {
            m_visual = visual;
            m_dragging = false;
        }

        internal override bool ExtractCommand(Point pt1, System.Windows.Forms.MouseButtons mouseButtons)
        {
            return true;
        }

        internal override void UnregisterDomain(DeviceDesigner surface, Point pt, System.Windows.Forms.MouseButtons mouseButtons)
        {
            if (mouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                this.m_dragging = true;

                this.m_lastPoint = pt;
            }
        }

        internal override void AllocateEmulator(DeviceDesigner surface, Point pt, System.Windows.Forms.MouseButtons mouseButtons)
        {
            if (m_dragging)
            {
                // For example, a stored point of (10,20) and a move to (13,15) give a delta of
                // (3,-5). Storing pt afterwards keeps each delta incremental, not measured from
                // the press.
                Int32 currentDeltaX = pt.X - this.m_lastPoint.X;
                Int32 currentDeltaY = pt.Y - this.m_lastPoint.Y;

                m_visual.DeleteConfig(currentDeltaX, currentDeltaY);

                this.m_lastPoint = pt;
            }
        }

        internal override void GenerateDialog(DeviceDesigner surface, Point pt, System.Windows.Forms.MouseButtons mouseButtons)
        {
            // Cleared whichever button is released, so later moves do nothing until the next left
            // press.
            this.m_dragging = false;
        }
    }
}
