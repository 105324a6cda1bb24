/*
 * Lets the user drag out a rectangle on a page and turns it into a new form field of the kind set
 * by the view's interaction mode. JoinCommand records the press point and page. SelectNode redraws
 * a rubber-band outline through UpdateDrawing on each move. DisableStub erases the outline, builds
 * the field from the final rectangle and the view's default form field appearance, and passes it
 * to CopyRegistry. The move and release handlers do nothing until a left-button press on a
 * non-null page has set isDragging.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using MivaFen.Forms;

namespace MivaFen.View.Win
{
 internal class ActivityTable : OutlineSerializer
 {
  /// <summary>
  /// Copied once from the view at construction, so later changes to view.UserInteractionMode do not
  /// change which field this instance creates.
  /// </summary>
  private PdfUserInteractionMode interactionMode;
  private bool isDragging;
  private Point startPoint;
  private Point endPoint;
  /// <summary>
  /// View-pixel area of the previous drag frame. UpdateDrawing unions it with the new frame so that
  /// one repaint erases the old outline and draws the new one.
  /// </summary>
  private Rectangle drawnRectangle;
  private PathVisualAppearance appearance;

  internal ActivityTable(PdfDocumentView view)
   : base(view)
  {
   drawnRectangle = new Rectangle();

   appearance = view.DefaultFormFieldAppearance;

   interactionMode = view.UserInteractionMode;
  }

  /// <summary>
  /// True when the press and current points coincide (a click rather than a drag) or when the
  /// button is not the left one; false only for a left-button drag with some extent.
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

   PdfField field = null;
   // The timestamp runs to ten-thousandths of a second, so fields created in quick succession
   // normally get distinct names.
   string name = "field" + DateTime.Now.ToString("yyyyMMddHHmmssffff");

   switch (interactionMode)
   {
    case (PdfUserInteractionMode.AddTextBoxField):
     {
      field = new PdfTextBoxField(name);
      break;
     }
    case (PdfUserInteractionMode.AddCheckBoxField):
     {
      field = new PdfCheckBoxField(name);
      (field.Widgets[0] as PdfCheckBoxWidget).ExportValue = "Yes";
      (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Check;
      break;
     }
    case (PdfUserInteractionMode.AddRadioButtonField):
     {
      field = new PdfRadioButtonField(name);
      // Radio fields get a widget added here before the first widget is given its export value and
      // circle style.
      field.Widgets.Add(new PdfRadioButtonWidget());
      (field.Widgets[0] as PdfCheckWidget).ExportValue = "Yes";
      (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
      break;
     }
    case (PdfUserInteractionMode.AddListBoxField):
     {
      field = new PdfListBoxField(name);
      break;
     }
    case (PdfUserInteractionMode.AddComboBoxField):
     {
      field = new PdfComboBoxField(name);
      break;
     }
    case (PdfUserInteractionMode.AddPushButtonField):
     {
      field = new PdfPushButtonField(name);
      break;
     }
    case (PdfUserInteractionMode.AddSignatureField):
     {
      field = new PdfSignatureField(name);
      break;
     }
   }

   // After the final UpdateDrawing, drawnRectangle holds the normalized drag rectangle, which
   // RebuildCommand maps onto the page for the widget.
   field.Widgets[0].VisualRectangle = windowSet.RebuildCommand(drawnRectangle);

   SolidBrush brush = appearance.Fill;
   if (brush != null)
   {
    // Only the RGB channels are copied, so the brush's alpha is dropped.
    field.Widgets[0].BackgroundColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
   }

   Pen pen = appearance.Outline;
   if (pen != null)
   {
    field.Widgets[0].BorderColor = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
    field.Widgets[0].BorderWidth = pen.Width;
   }

   CopyRegistry(field);
  }

  /// <summary>
  /// Adds the field to the page and lets the view veto it first. When GenerateProcess is set,
  /// ConnectEmulator receives args whose AllowAdd decides whether the field is added; after adding,
  /// FreeAssembly gates a second notification through ExtractRegistry. DeployTeltanex stays false
  /// during this and is set true, followed by EndUpdate, only for an added field.
  /// </summary>
  protected void CopyRegistry(PdfField field)
  {
   PdfVisualField visualField = PdfVisualField.NavigateSelection(field);
   visualField.VisualWidgets[0].DeployTeltanex = false;
   visualField.SplitDockingPane = true;

   bool allowAdd = true;
   if (lineList.GenerateProcess)
   {
    visualField.VisualWidgets[0].VisualPage = windowSet.SortStub;
    PdfVisualFieldAddEventArgs pdfVisualFieldEventArgs = new PdfVisualFieldAddEventArgs(visualField);
    lineList.ConnectEmulator(pdfVisualFieldEventArgs);
    allowAdd = pdfVisualFieldEventArgs.AllowAdd;
   }

   if (allowAdd)
   {
    windowSet.SortStub.VisualFields.Add(visualField);

    if (lineList.FreeAssembly)
    {
     PdfVisualFieldAddEventArgs pdfVisualFieldEventArgs = new PdfVisualFieldAddEventArgs(visualField);
     lineList.ExtractRegistry(pdfVisualFieldEventArgs);
    }

    visualField.VisualWidgets[0].DeployTeltanex = true;
    visualField.VisualWidgets[0].EndUpdate();
   }
  }

  private void UpdateDrawing(ProcessService page, Point point, bool drawShape)
  {
   // Normalizes the drag so width and height are never negative: a start of (50,40) with an end of
   // (20,70) gives left 20, width 30, top 40 and height 30.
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

   // A growing drag enlarges drawnRectangle by union. A shrinking drag is already contained, so
   // the old, larger area is repainted and the stale outline outside the new rectangle is wiped.
   // While drawnRectangle is empty, it simply takes the current rectangle.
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
    // Pads the repaint so a thick outline is covered; a 1-pixel pen gives (int)6.5 = 6 pixels per
    // side.
    margin = (int)(appearance.Outline.Width + 5.5);
   }

   // Composes the frame off-screen at a size of at least 1×1, since System.Drawing rejects a
   // zero-sized bitmap, then copies it to the control in one draw.
   using (Bitmap bitmap = new Bitmap(Math.Max(1, drawnRectangle.Width + (2 * margin)), Math.Max(1, drawnRectangle.Height + (2 * margin)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
   {
    using (Graphics graphics = Graphics.FromImage(bitmap))
    {
     // Shifts view coordinates so the padded area's top-left corner lands at the bitmap origin,
     // which lets the painting calls use view coordinates.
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

   // Stores the current rectangle rather than the union, so the next call's union covers exactly
   // this frame and the next.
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
