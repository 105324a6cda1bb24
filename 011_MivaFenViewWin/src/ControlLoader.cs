/*
 * Lets the user drag out the bounding box of an ellipse on a page and creates a circle annotation
 * from it. JoinCommand anchors the drag. SelectNode redraws a preview through UpdateDrawing, where
 * SaveBuilder paints the antialiased ellipse plus a selection adorner. DisableStub erases the
 * preview, builds the annotation from the view's default circle annotation appearance and hands it
 * to ExtractActivity.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
 internal class ControlLoader : OutlineSerializer
 {
  private bool isDragging;
  private Point startPoint;
  private Point endPoint;
  private Rectangle drawnRectangle;
  private PathVisualAppearance appearance;

  internal ControlLoader(PdfDocumentView view)
   : base(view)
  {
   drawnRectangle = new Rectangle();

   appearance = view.DefaultCircleAnnotationAppearance;
  }

  /// <summary>
  /// Returns false only for a left-button drag whose points differ; a click or any other button
  /// gives true.
  /// </summary>
  internal override bool SortSymbol(Point point, MouseButtons button)
  {
   if (startPoint.X != endPoint.X || startPoint.Y != endPoint.Y)
   {
    return (button != MouseButtons.Left);
   }
   else
   {
    return true;
   }
  }

  internal override void JoinCommand(ProcessService page, Point point, MouseButtons button)
  {
   if (button == MouseButtons.Left)
   {
    if (page != null)
    {
     isDragging = true;

     startPoint = point;
     endPoint = point;

     windowSet = page;
    }
   }
  }

  internal override void SelectNode(ProcessService page, Point point, MouseButtons button)
  {
   if (isDragging)
   {
    if (lineList.RestrictAnnotationsToVisiblePageArea)
    {
     point = SearchBitmap(point);
    }

    UpdateDrawing(page, point, true);
   }
  }

  internal override void DisableStub(ProcessService page, Point point, MouseButtons button)
  {
   if (!isDragging)
   {
    return;
   }

   isDragging = false;

   if (lineList.RestrictAnnotationsToVisiblePageArea)
   {
    point = SearchBitmap(point);
   }

   UpdateDrawing(windowSet, point, false);

   PdfCircleAnnotation circleAnnotation = new PdfCircleAnnotation();

   // Uses the final normalized rectangle that UpdateDrawing leaves in drawnRectangle.
   circleAnnotation.VisualRectangle = windowSet.RebuildCommand(drawnRectangle);

   SolidBrush brush = appearance.Fill;
   if (brush != null)
   {
    // The fill becomes the interior colour, and an alpha below 255 becomes the opacity; for
    // example, alpha 128 gives about 0.502.
    circleAnnotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

    if (brush.Color.A < 255)
    {
     circleAnnotation.Opacity = brush.Color.A / 255d;
    }
   }

   Pen pen = appearance.Outline;
   if (pen != null)
   {
    circleAnnotation.Border = new PdfAnnotationBorder();
    circleAnnotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
    circleAnnotation.Border.Width = pen.Width;

    if (pen.DashStyle != DashStyle.Solid)
    {
     circleAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
    }

    // The dash array is set from the pen even when the style is solid.
    circleAnnotation.Border.DashPattern = PathVisualAppearance.GenerateTreeNode(pen);

    // Runs after the fill step, so when both a fill and an outline exist the pen's alpha wins: a
    // fill alpha of 128 with an opaque pen ends at opacity 1.0.
    circleAnnotation.Opacity = pen.Color.A / 255d;
   }

   ExtractActivity(circleAnnotation);
  }

  private void UpdateDrawing(ProcessService page, Point point, bool drawShape)
  {
   endPoint = point;

   int left = startPoint.X;
   int width = endPoint.X - startPoint.X;
   if (width < 0)
   {
    left = endPoint.X;
    width = -width;
   }

   int top = startPoint.Y;
   int height = endPoint.Y - startPoint.Y;
   if (height < 0)
   {
    top = endPoint.Y;
    height = -height;
   }

   Rectangle currentRectangle = new Rectangle(left, top, width, height);

   // Unions the previous frame's rectangle with the current one so the repaint also clears an
   // outline left outside a shrunken box. While drawnRectangle is empty, it just takes the current
   // rectangle.
   if (drawnRectangle.IsEmpty == false)
   {
    if (drawnRectangle.Contains(currentRectangle) == false)
    {
     drawnRectangle = Rectangle.Union(drawnRectangle, currentRectangle);
    }
   }
   else
   {
    drawnRectangle = currentRectangle;
   }

   int margin = 0;
   if (appearance.Outline != null)
   {
    // Padding for the stroke is the outline width plus 5.5, truncated, so a 3-pixel pen gives 8
    // pixels per side.
    margin = (int)(appearance.Outline.Width + 5.5);
   }

   // At least 1×1, because a bitmap with zero width or height cannot be created.
   using (Bitmap bitmap = new Bitmap(Math.Max(1, drawnRectangle.Width + (2 * margin)), Math.Max(1, drawnRectangle.Height + (2 * margin)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
   {
    using (Graphics graphics = Graphics.FromImage(bitmap))
    {
     graphics.TranslateTransform(-drawnRectangle.X + margin, -drawnRectangle.Y + margin);
     lineList.ToggleActivity(graphics, new Rectangle(drawnRectangle.X - margin, drawnRectangle.Y - margin, drawnRectangle.Width + (2 * margin), drawnRectangle.Height + (2 * margin)), false, null);

     if (drawShape)
     {
      // Antialiasing is turned on only for the preview shape, after the background has been
      // painted into the bitmap.
      graphics.SmoothingMode = SmoothingMode.AntiAlias;
      SaveBuilder(graphics);
     }
    }
    using (Graphics graphics = lineList.CreateGraphics())
    {
     graphics.DrawImageUnscaled(bitmap, drawnRectangle.X - margin, drawnRectangle.Y - margin);
    }
   }

   // Leaves the current, unpadded rectangle for the next union.
   drawnRectangle.X = left;
   drawnRectangle.Y = top;
   drawnRectangle.Width = width;
   drawnRectangle.Height = height;
  }

  internal override void SaveBuilder(Graphics graphics)
  {
   if (isDragging)
   {
    int left = startPoint.X;
    int width = endPoint.X - startPoint.X;
    if (width < 0)
    {
     left = endPoint.X;
     width = -width;
    }
    int top = startPoint.Y;
    int height = endPoint.Y - startPoint.Y;
    if (height < 0)
    {
     top = endPoint.Y;
     height = -height;
    }

    // The ellipse fills the normalized box, so dragging in any direction gives the same shape. The
    // adorner uses the selection appearance rather than the circle's appearance.
    if (appearance.Fill != null)
    {
     graphics.FillEllipse(appearance.Fill, left, top, width, height);
    }

    if (appearance.Outline != null)
    {
     graphics.DrawEllipse(appearance.Outline, left, top, width, height);
    }

    lineList.GetAnnotationResizeAdorner(0).QuoteNode(graphics, new Rectangle(left, top, width, height), lineList.SelectionRectangleAppearance);
   }
  }
 }
}
