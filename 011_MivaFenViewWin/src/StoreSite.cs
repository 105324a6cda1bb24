/*
 * Draws a straight line annotation by dragging, or moves one end of an existing line when an
 * annotation editor is given. In create mode, JoinCommand anchors both points at the press. In
 * edit mode, SplitStore must run first to load the endpoints, and the editor's SaveBuilder flag
 * stays false until the release sets it true. UpdateDrawing moves endPoint, snapping it to 45°
 * steps while Shift is held. DisableStub either builds a new PdfLineAnnotation or writes both
 * points back to the editor's line annotation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
 internal class StoreSite : OutlineSerializer
 {
  private bool isDragging;
  private PointF startPoint;
  private PointF endPoint;
  private RectangleF drawnRectangle;
  private PathVisualAppearance appearance;
  /// <summary>
  /// Records which order SplitStore used, so DisableStub can write the points back in their
  /// original order.
  /// </summary>
  private bool isStartPointMoving;

  internal StoreSite(PdfDocumentView view, ActionList annotationEditor)
   : base(view)
  {
   drawnRectangle = new RectangleF();

   appearance = view.DefaultLineAnnotationAppearance;

   generatorHeader = annotationEditor;

   if (annotationEditor != null)
   {
    annotationEditor.SaveBuilder = false;
   }
  }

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

  /// <summary>
  /// Expects an object array whose element 0 is an int flag and whose element 1 is a two-element
  /// PointF array. A flag of 1 keeps the order and any other value swaps it, so the point the mouse
  /// will drive is always in endPoint.
  /// </summary>
  internal override void SplitStore(Object state)
  {
   object[] values = (object[])state;
   isStartPointMoving = (((int)values[0]) == 1);
   PointF[] points = (PointF[])values[1];
   if (isStartPointMoving)
   {
    startPoint = points[0];
    endPoint = points[1];
   }
   else
   {
    startPoint = points[1];
    endPoint = points[0];
   }
  }

  internal override void JoinCommand(ProcessService page, Point point, MouseButtons button)
  {
   if (button == MouseButtons.Left)
   {
    if (page != null)
    {
     isDragging = true;

     windowSet = page;

     // In edit mode the points loaded by SplitStore are kept; only create mode anchors both points
     // at the press.
     if (generatorHeader == null)
     {
      startPoint = new PointF(point.X, point.Y);
      endPoint = new PointF(point.X, point.Y);
     }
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

   if (generatorHeader == null)
   {
   PdfLineAnnotation lineAnnotation = new PdfLineAnnotation();

   // Start and end go through windowSet.RegisterReference in drag order.
   lineAnnotation.SetPoints(windowSet.RegisterReference(startPoint.X, startPoint.Y), windowSet.RegisterReference(endPoint.X, endPoint.Y));

   SolidBrush brush = appearance.Fill;
   if (brush != null)
   {
    lineAnnotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

    if (brush.Color.A < 255)
    {
     lineAnnotation.Opacity = brush.Color.A / 255d;
    }
   }

   Pen pen = appearance.Outline;
   if (pen != null)
   {
    lineAnnotation.Line = new PdfAnnotationBorder();
    lineAnnotation.Line.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
    lineAnnotation.Line.Width = pen.Width;

    if (pen.DashStyle != DashStyle.Solid)
    {
     lineAnnotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
    }

    lineAnnotation.Line.DashPattern = PathVisualAppearance.GenerateTreeNode(pen);

    // Set after the fill step, so with both a fill and an outline the pen's alpha decides the
    // opacity.
    lineAnnotation.Opacity = pen.Color.A / 255d;
   }

   ExtractActivity(lineAnnotation);
   }
   else
   {
    generatorHeader.SaveBuilder = true;

    PdfPoint firstPdfPoint, secondPdfPoint;

    // Undoes the SplitStore swap, so the editor gets the points back in the order they arrived,
    // whichever end was dragged.
    if (isStartPointMoving)
    {
     firstPdfPoint = windowSet.RegisterReference(startPoint.X, startPoint.Y);
     secondPdfPoint = windowSet.RegisterReference(endPoint.X, endPoint.Y);
    }
    else
    {
     firstPdfPoint = windowSet.RegisterReference(endPoint.X, endPoint.Y);
     secondPdfPoint = windowSet.RegisterReference(startPoint.X, startPoint.Y);
    }

    (generatorHeader.CheckMemory.Annotation as PdfLineAnnotation).SetPoints(firstPdfPoint, secondPdfPoint);

    generatorHeader.CheckMemory.TogglePartition = true;
    generatorHeader.SelectBuilder(lineList.Zoom, lineList.ActiveDpi);
   }

   // Clears the anchor after every gesture, in both modes.
   startPoint = PointF.Empty;
  }

  private void UpdateDrawing(ProcessService page, Point point, bool drawShape)
  {
   endPoint = new PointF(point.X, point.Y);

   // Shift snaps the line to the nearest 45° direction by comparing deltaX/deltaY with tan 22.5° ≈
   // 0.414 and tan 67.5° ≈ 2.414. From a start of (0,0), an end of (30,100) has ratio 0.3 and
   // becomes vertical at (0,100); an end of (60,50) has ratio 1.2 and becomes diagonal at (60,60).
   if (Control.ModifierKeys.HasFlag(Keys.Shift))
   {
    int dirX = Math.Sign(endPoint.X - startPoint.X);
    int dirY = Math.Sign(endPoint.Y - startPoint.Y);
    float deltaX = Math.Abs(endPoint.X - startPoint.X);
    float deltaY = Math.Abs(endPoint.Y - startPoint.Y);

    // When either delta is zero the line is already horizontal or vertical and the ratio would
    // divide by zero, so no snapping is done.
    if (deltaX != 0 & deltaY != 0)
    {
     if (deltaX / deltaY < Math.Tan(22.5 * Math.PI / 180))
     {
      endPoint.X = startPoint.X;
     }
     else if (deltaX / deltaY > Math.Tan(67.5 * Math.PI / 180))
     {
      endPoint.Y = startPoint.Y;
     }
     else
     {
      float distance = Math.Max(deltaX, deltaY);
      endPoint.X = startPoint.X + dirX * distance;
      endPoint.Y = startPoint.Y + dirY * distance;
     }

     // Snapping can move the point, so it goes through SearchBitmap again, as SelectNode did for
     // the raw mouse point.
     if (lineList.RestrictAnnotationsToVisiblePageArea)
     {
      endPoint = SearchBitmap(endPoint);
     }
    }
   }

   float left = startPoint.X;
   float width = endPoint.X - startPoint.X;
   if (width < 0)
   {
    left = endPoint.X;
    width = -width;
   }

   float top = startPoint.Y;
   float height = endPoint.Y - startPoint.Y;
   if (height < 0)
   {
    top = endPoint.Y;
    height = -height;
   }

   RectangleF currentRectangle = new RectangleF(left, top, width, height);

   // As in the rectangle tools, the previous frame's box is unioned in so the repaint also erases
   // the old line.
   if (drawnRectangle.IsEmpty == false)
   {
    if (drawnRectangle.Contains(currentRectangle) == false)
    {
     drawnRectangle = RectangleF.Union(drawnRectangle, currentRectangle);
    }
   }

   int margin = 0;
   if (appearance.Outline != null)
   {
    margin = (int)(appearance.Outline.Width + 5.5);
   }

   // Adding 0.5 before the int cast rounds the float sizes and origin. The translation, the
   // background area and the final blit all use the same rounded origin, so the bitmap lines up
   // with the view.
   int bitmapWidth = (int)(drawnRectangle.Width + (2 * margin) + 0.5);
   int bitmapHeight = (int)(drawnRectangle.Height + (2 * margin) + 0.5);
   using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
   {
    using (Graphics graphics = Graphics.FromImage(bitmap))
    {
     graphics.SmoothingMode = SmoothingMode.AntiAlias;

     graphics.TranslateTransform(-(int)(drawnRectangle.X - margin + 0.5), -(int)(drawnRectangle.Y - margin + 0.5));
     lineList.ToggleActivity(graphics, new Rectangle((int)(drawnRectangle.X - margin + 0.5), (int)(drawnRectangle.Y - margin + 0.5), bitmapWidth, bitmapHeight), false, null);

     if (drawShape)
     {
      SaveBuilder(graphics);
     }
    }
    using (Graphics graphics = lineList.CreateGraphics())
    {
     graphics.DrawImageUnscaled(bitmap, (int)(drawnRectangle.X - margin + 0.5), (int)(drawnRectangle.Y - margin + 0.5));
    }
   }

   drawnRectangle.X = left;
   drawnRectangle.Y = top;
   drawnRectangle.Width = width;
   drawnRectangle.Height = height;
  }

  internal override void SaveBuilder(Graphics graphics)
  {
   if (isDragging)
   {
    if (appearance.Outline != null)
    {
     graphics.DrawLine(appearance.Outline, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
    }

    if (generatorHeader != null)
    {
     ContextOptions adorner = lineList.GetAnnotationResizeAdorner(0);
     // The handle brush is attached to the shared appearance only for the two handle draws and is
     // detached before the using block disposes it.
     using (var brush = adorner.InsertControl(lineList.AnnotationSelectionRectangleAppearance))
     {
      lineList.AnnotationSelectionRectangleAppearance.NavigateSelection = brush;

      adorner.BuildTextFile(graphics, (int)(startPoint.X + 0.5), (int)(startPoint.Y + 0.5), lineList.AnnotationSelectionRectangleAppearance);
      adorner.BuildTextFile(graphics, (int)(endPoint.X + 0.5), (int)(endPoint.Y + 0.5), lineList.AnnotationSelectionRectangleAppearance);

      lineList.AnnotationSelectionRectangleAppearance.NavigateSelection = null;
     }
    }
   }
  }
 }
}
