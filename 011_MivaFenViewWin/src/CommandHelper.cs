/*
 * Lets the user drag a rectangle on a page and creates a link annotation over it, with a URI
 * action and a border taken from the view's default link annotation appearance. A left press on a
 * non-null page starts the drag in JoinCommand. SelectNode redraws the rubber band through
 * UpdateDrawing. DisableStub clears the rubber band, builds the annotation from the final
 * rectangle and passes it to ExtractActivity.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
 internal class CommandHelper : OutlineSerializer
 {
  private bool isDragging;
  private Point startPoint;
  private Point endPoint;
  private Rectangle drawnRectangle;
  private PathVisualAppearance appearance;

  internal CommandHelper(PdfDocumentView view)
   : base(view)
  {
   drawnRectangle = new Rectangle();

   appearance = view.DefaultLinkAnnotationAppearance;
  }

  /// <summary>
  /// With the left button, the result is true only when the press and current points are equal; any
  /// other button yields true.
  /// </summary>
  internal override bool SortSymbol(Point point, MouseButtons button)
  {
   if (button == MouseButtons.Left)
   {
    if (startPoint.X != endPoint.X)
    {
     return false;
    }
    else
    {
     return startPoint.Y == endPoint.Y;
    }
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

   // Passing false for drawShape repaints the area without the outline, erasing the rubber band
   // before the annotation is created.
   UpdateDrawing(windowSet, point, false);

   PdfLinkAnnotation linkAnnotation = new PdfLinkAnnotation();

   // drawnRectangle now holds the last normalized drag rectangle, which RebuildCommand maps to
   // page space.
   linkAnnotation.VisualRectangle = windowSet.RebuildCommand(drawnRectangle);

   PdfUriAction uriAction = new PdfUriAction("http://www.sample-site.example");
   linkAnnotation.Action = uriAction;

   Pen pen = appearance.Outline;

   if (pen != null)
   {
    linkAnnotation.Border = new PdfAnnotationBorder();
    // Alpha is not carried over; only the RGB channels and the pen width are.
    linkAnnotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
    linkAnnotation.Border.Width = pen.Width;

    // Any non-solid pen style maps to the dashed border style, while the dash array comes from
    // GenerateTreeNode whatever the style.
    if (pen.DashStyle != DashStyle.Solid)
    {
     linkAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
    }

    linkAnnotation.Border.DashPattern = PathVisualAppearance.GenerateTreeNode(pen);
   }

   ExtractActivity(linkAnnotation);
  }

  private void UpdateDrawing(ProcessService page, Point point, bool drawShape)
  {
   endPoint = point;

   // Normalizes so width and height are non-negative: dragging from (100,80) to (60,90) gives left
   // 60, width 40, top 80 and height 10.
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

   // Once a previous frame exists, the union with it makes the repaint cover both the old outline
   // and the new one.
   if (drawnRectangle.IsEmpty == false)
   {
    if (drawnRectangle.Contains(currentRectangle) == false)
    {
     drawnRectangle = Rectangle.Union(drawnRectangle, currentRectangle);
    }
   }

   int margin = 0;
   if (appearance.Outline != null)
   {
    // The margin per side is the outline width plus 5.5, truncated, so a 2-pixel pen gives 7.
    margin = (int)(appearance.Outline.Width + 5.5);
   }

   // The padded area is composed off-screen, translated so view coordinates map into the bitmap,
   // then drawn onto the control at its top-left corner in one call.
   using (Bitmap bitmap = new Bitmap(drawnRectangle.Width + (2 * margin), drawnRectangle.Height + (2 * margin), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
   {
    using (Graphics graphics = Graphics.FromImage(bitmap))
    {
     graphics.TranslateTransform(-drawnRectangle.X + margin, -drawnRectangle.Y + margin);
     lineList.ToggleActivity(graphics, new Rectangle(drawnRectangle.X - margin, drawnRectangle.Y - margin, drawnRectangle.Width + (2 * margin), drawnRectangle.Height + (2 * margin)), false, null);

     if (drawShape)
     {
      SaveBuilder(graphics);
     }
    }

    using (Graphics graphics = lineList.CreateGraphics())
    {
     graphics.DrawImageUnscaled(bitmap, drawnRectangle.X - margin, drawnRectangle.Y - margin);
    }
   }

   // Keeps only the current frame, so the next union spans just this frame and the next.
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

    lineList.GetAnnotationResizeAdorner(0).QuoteNode(graphics, new Rectangle(left, top, width, height), appearance);
   }
  }
 }
}
