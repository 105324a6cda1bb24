/*
 * Rubber-band rectangle selection over one page of a PDF view. A left press records the start
 * point, and each move redraws the rectangle. Redrawing repaints the page into an offscreen bitmap
 * that covers the old and new rectangles, draws the rectangle on top, and copies the bitmap to the
 * control. Release raises ProcessLine with the selected area, and a right click inside it raises
 * BatchBuildDevice. CopyLine must run first because it sets lastCancel, which every other method
 * reads. RegisterCommand rescales the stored geometry when the DPI changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;
using System.Drawing.Imaging;

namespace MivaFen.View.Win;

internal class OutlineLayout : RegistryTable
{
    private ImageManager bitmapStretch;

    private bool inProgress;

    /// <summary>
    /// Both points are stored relative to the page, as mouse position minus (ToggleStub,
    /// CheckPage). Adding those values back gives control coordinates.
    /// </summary>
    private Point startPosition;

    private Point endPosition;

    /// <summary>
    /// In control coordinates. After each redraw it holds only the rectangle that was just drawn.
    /// </summary>
    private Rectangle areaChanged;

    private PathVisualAppearance pictureAppearance;

    private bool includeSelection;

    internal OutlineLayout(PdfDocumentView server, PathVisualAppearance PictureAppearance, bool FillSelection)
        : base(server)
    {
        areaChanged = default(Rectangle);
        pictureAppearance = PictureAppearance;
        includeSelection = FillSelection;
        bitmapStretch = ImageManager.Enable(server.ResizeHandleStyle, 0, 12);
    }

    internal override bool BatchBuildServer(Point mouse, MouseButtons buttons)
    {
        if (buttons != MouseButtons.Left)
        {
            // A non-left button outside the rectangle returns true. Inside it, or with the left
            // button, the result is true only if start equals end, meaning no extent has been
            // dragged.
            if (!areaChanged.Contains(mouse))
            {
                return true;
            }
        }
        return startPosition.X == endPosition.X && startPosition.Y == endPosition.Y;
    }

    internal override void DisableVector(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        // Fires only for a right click inside a rectangle with positive width and height.
        if (areaChanged.Width > 0 && areaChanged.Height > 0 && areaChanged.Contains(mouse) && buttons == MouseButtons.Right)
        {
            PdfVisualRectangle pdfRectangle = lastCancel.AllocateVector(areaChanged);
            PdfRectangleSelectEventArgs eArgs = new PdfRectangleSelectEventArgs(lastCancel.DisableDevice, areaChanged, pdfRectangle);
            captionID.BatchBuildDevice(eArgs);
        }
    }

    internal override void CopyLine(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        if (buttons == MouseButtons.Left && sender != null)
        {
            inProgress = true;
            lastCancel = sender;
            startPosition = new Point(mouse.X - lastCancel.ToggleStub, mouse.Y - lastCancel.CheckPage);
            endPosition = new Point(mouse.X - lastCancel.ToggleStub, mouse.Y - lastCancel.CheckPage);
        }
    }

    internal override void LoadActivity(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        if (inProgress)
        {
            Point point = OpenTextFile(mouse);
            endPosition.X = point.X - lastCancel.ToggleStub;
            endPosition.Y = point.Y - lastCancel.CheckPage;
            // Passing true draws the rectangle over the repainted page while dragging.
            ClearTeltanex(sender, point, erase: true);
        }
    }

    internal override void SaveForm(PluginSerializer sender, Point mouse, MouseButtons buttons)
    {
        if (!inProgress)
        {
            return;
        }
        // Cleared before the final redraw, so ToggleStub keeps the rectangle only when
        // includeSelection is set.
        inProgress = false;
        Point point = OpenTextFile(mouse);
        endPosition.X = point.X - lastCancel.ToggleStub;
        endPosition.Y = point.Y - lastCancel.CheckPage;
        ClearTeltanex(lastCancel, point, includeSelection);
        // A release with no drag gives zero width or height and raises no event.
        if (areaChanged.Width > 0 && areaChanged.Height > 0)
        {
            PdfVisualRectangle pdfRectangle = lastCancel.AllocateVector(areaChanged);
            PdfRectangleSelectEventArgs eArgs = new PdfRectangleSelectEventArgs(lastCancel.DisableDevice, areaChanged, pdfRectangle);
            captionID.ProcessLine(eArgs);
        }
    }

    private void ClearTeltanex(PluginSerializer sender, Point mouse, bool erase)
    {
        // Normalizes a drag in any direction. For example, start (10,20), end (4,30) and offsets
        // (100,50) give the rectangle (104,70,6,10).
        int num = startPosition.X + lastCancel.ToggleStub;
        int num2 = endPosition.X - startPosition.X;
        if (num2 < 0)
        {
            num = endPosition.X + lastCancel.ToggleStub;
            num2 = -num2;
        }
        int num3 = startPosition.Y + lastCancel.CheckPage;
        int num4 = endPosition.Y - startPosition.Y;
        if (num4 < 0)
        {
            num3 = endPosition.Y + lastCancel.CheckPage;
            num4 = -num4;
        }
        Rectangle rectangle = new Rectangle(num, num3, num2, num4);
        if (areaChanged.IsEmpty)
        {
            areaChanged = rectangle;
        }
        else if (!areaChanged.Contains(rectangle))
        {
            // The union makes the repaint cover the previous rectangle too, so its old outline is
            // painted over.
            areaChanged = Rectangle.Union(areaChanged, rectangle);
        }
        int num5 = 0;
        if (pictureAppearance.Outline != null)
        {
            // Padding covers the outline's stroke. For example, a width of 2 gives (int)7.5 = 7
            // pixels on each side.
            num5 = (int)((double)pictureAppearance.Outline.Width + 5.5);
        }
        // Math.Max keeps the bitmap at least 1×1, because Bitmap rejects a zero width or height.
        using (Bitmap bitmap = new Bitmap(Math.Max(1, areaChanged.Width + 2 * num5), Math.Max(1, areaChanged.Height + 2 * num5), PixelFormat.Format32bppArgb))
        {
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                // Shifts drawing so the padded area's top-left corner lands at the bitmap origin.
                graphics.TranslateTransform(-areaChanged.X + num5, -areaChanged.Y + num5);
                lastCancel.PrintAspect(graphics, new Rectangle(areaChanged.X - num5, areaChanged.Y - num5, areaChanged.Width + 2 * num5, areaChanged.Height + 2 * num5), false, null);
                if (erase)
                {
                    ToggleStub(graphics);
                }
            }
            using (System.Drawing.Graphics graphics2 = captionID.CreateGraphics())
            {
                // The frame is composed offscreen and then drawn to the control in one call.
                graphics2.DrawImageUnscaled(bitmap, areaChanged.X - num5, areaChanged.Y - num5);
            }
        }
        // Only the current rectangle is kept, so the next move repaints this rectangle together
        // with the new one.
        areaChanged.X = num;
        areaChanged.Y = num3;
        areaChanged.Width = num2;
        areaChanged.Height = num4;
    }

    internal override void ToggleStub(System.Drawing.Graphics graphics)
    {
        // Draws while dragging. After release it draws only if includeSelection was set.
        if (inProgress || includeSelection)
        {
            int num = startPosition.X + lastCancel.ToggleStub;
            int num2 = endPosition.X - startPosition.X;
            if (num2 < 0)
            {
                num = endPosition.X + lastCancel.ToggleStub;
                num2 = -num2;
            }
            int y = startPosition.Y + lastCancel.CheckPage;
            int num3 = endPosition.Y - startPosition.Y;
            if (num3 < 0)
            {
                y = endPosition.Y + lastCancel.CheckPage;
                num3 = -num3;
            }
            bitmapStretch.EnableProject(graphics, new Rectangle(num, y, num2, num3), pictureAppearance);
        }
    }

    internal override void RegisterCommand(int destDpiX)
    {
        int previousDpi = rootUrl;
        base.RegisterCommand(destDpiX);
        // The value read before the base call counts as the previous DPI. For example, going from
        // 96 to 144 gives 1.5, and X = 11 becomes (int)(16.5 + 0.5) = 17.
        double num = (double)destDpiX * 1.0 / (double)previousDpi;
        startPosition.X = (int)(num * (double)startPosition.X + 0.5);
        startPosition.Y = (int)(num * (double)startPosition.Y + 0.5);
        endPosition.X = (int)(num * (double)endPosition.X + 0.5);
        endPosition.Y = (int)(num * (double)endPosition.Y + 0.5);
        areaChanged.X = (int)(num * (double)areaChanged.X + 0.5);
        areaChanged.Y = (int)(num * (double)areaChanged.Y + 0.5);
        areaChanged.Width = (int)(num * (double)areaChanged.Width + 0.5);
        areaChanged.Height = (int)(num * (double)areaChanged.Height + 0.5);
    }

    internal Rectangle DetachMemory()
    {
        // Once a drag has ended, this is the final selection rectangle in control coordinates.
        return areaChanged;
    }
}
