/*
 * Positions a line annotation on a Canvas and lets either endpoint be dragged. Each endpoint is
 * held in two frames: local, relative to this element, and canvas, offset by Canvas.Left and
 * Canvas.Top. IncreaseVector, which the SaveSolution override also runs, scales the annotation's
 * start and end into local points. It also records the gaps between the line and the element's
 * edges and derives the canvas points. CleanDeployment and AttachIcon move one canvas endpoint,
 * recompute the local points, and resize and reposition the element so those gaps stay the same.
 */
using System;

namespace MivaFen.View.Wpf {
  internal class RegistryAttribute : OutlineType {
    private System.Windows.Point startPoint;
    private System.Windows.Point endPoint;
    private System.Windows.Point canvasStartPoint;
    private System.Windows.Point canvasEndPoint;
    private double leftPadding;
    private double rightPadding;
    private double topPadding;
    private double bottomPadding;

    internal RegistryAttribute(TeltanexSerializer owner)
      : base(owner) {
    }

    internal System.Windows.Point CloneNetwork {
      get {
        return startPoint;
      }
    }

    internal System.Windows.Point PrintDeployment {
      get {
        return endPoint;
      }
    }

    internal System.Windows.Point ExitReference {
      get {
        return canvasStartPoint;
      }
    }

    internal System.Windows.Point CheckFile {
      get {
        return canvasEndPoint;
      }
    }

    /// <summary>
    /// Scales a point from the annotation rectangle into the element's size. With Left 100, Width
    /// 50, bounds width 200 and X 125, x is 200 * 25 / 50 = 100.
    /// </summary>
    private System.Windows.Point ToLocalPoint(global::MivaFen.View.Annotations.PdfVisualLineAnnotation annotation, global::MivaFen.Graphics.PdfPoint point, System.Windows.Rect bounds) {
      global::MivaFen.Graphics.PdfVisualRectangle rectangle = annotation.VisualRectangle;
      double x = bounds.Width * (point.X - rectangle.Left) / rectangle.Width;
      double y = bounds.Height * (point.Y - rectangle.Top) / rectangle.Height;
      return new System.Windows.Point(x, y);
    }

    internal void IncreaseVector() {
      // The owner must be a TeltanexSerializer whose DeleteIcon is a line annotation. Otherwise
      // line is null and the calls below fail.
      global::MivaFen.View.Annotations.PdfVisualLineAnnotation line = (object)((object)userDataDisposed as TeltanexSerializer).DeleteIcon as global::MivaFen.View.Annotations.PdfVisualLineAnnotation;
      System.Windows.Rect bounds = new System.Windows.Rect(0d, 0d, this.Width, this.Height);
      startPoint = ToLocalPoint(line, line.StartPoint, bounds);
      endPoint = ToLocalPoint(line, line.EndPoint, bounds);
      // Padding is the gap between the line's bounding box and each edge. With Width 100, start
      // (10,80) and end (90,20), left is 10, top 20, right 10 and bottom 20.
      leftPadding = System.Math.Min(startPoint.X, endPoint.X);
      topPadding = System.Math.Min(startPoint.Y, endPoint.Y);
      rightPadding = this.Width - System.Math.Max(startPoint.X, endPoint.X);
      bottomPadding = this.Height - System.Math.Max(startPoint.Y, endPoint.Y);
      // Canvas.Left and Canvas.Top default to NaN, which would make both canvas points NaN, so
      // they are expected to be set.
      double left = System.Windows.Controls.Canvas.GetLeft(this);
      double top = System.Windows.Controls.Canvas.GetTop(this);
      canvasStartPoint = new System.Windows.Point(startPoint.X + left, startPoint.Y + top);
      canvasEndPoint = new System.Windows.Point(endPoint.X + left, endPoint.Y + top);
    }

    protected override void SaveSolution() {
      IncreaseVector();
    }

    internal void ListPackage() {
    }

    /// <summary>
    /// Re-derives the canvas points from the unchanged local points after the element itself has
    /// moved.
    /// </summary>
    internal void RemoveStore() {
      double left = System.Windows.Controls.Canvas.GetLeft(this);
      double top = System.Windows.Controls.Canvas.GetTop(this);
      canvasStartPoint = new System.Windows.Point(startPoint.X + left, startPoint.Y + top);
      canvasEndPoint = new System.Windows.Point(endPoint.X + left, endPoint.Y + top);
    }

    internal void CleanDeployment(double dx, double dy) {
      canvasStartPoint.X = canvasStartPoint.X + dx;
      canvasStartPoint.Y = canvasStartPoint.Y + dy;
      UpdateLocalPoints();
      UpdateBounds();
    }

    internal void AttachIcon(double dx, double dy) {
      canvasEndPoint.X = canvasEndPoint.X + dx;
      canvasEndPoint.Y = canvasEndPoint.Y + dy;
      UpdateLocalPoints();
      UpdateBounds();
    }

    /// <summary>
    /// Local points are the canvas points measured from their bounding box, shifted by the left and
    /// top padding. With canvas start (50,60), end (150,30), left padding 10 and top padding 20,
    /// start becomes (10,50) and end (110,20).
    /// </summary>
    private void UpdateLocalPoints() {
      double minX = System.Math.Min(canvasStartPoint.X, canvasEndPoint.X);
      double minY = System.Math.Min(canvasStartPoint.Y, canvasEndPoint.Y);
      startPoint.X = leftPadding + canvasStartPoint.X - minX;
      startPoint.Y = topPadding + canvasStartPoint.Y - minY;
      endPoint.X = leftPadding + canvasEndPoint.X - minX;
      endPoint.Y = topPadding + canvasEndPoint.Y - minY;
    }

    /// <summary>
    /// The element is placed so the line's bounding box sits inside the stored padding. In the
    /// example above, Left is 40 and Top is 10, and Width is 10 + 100 + rightPadding.
    /// </summary>
    private void UpdateBounds() {
      System.Windows.Controls.Canvas.SetLeft(this, System.Math.Min(canvasStartPoint.X, canvasEndPoint.X) - leftPadding);
      System.Windows.Controls.Canvas.SetTop(this, System.Math.Min(canvasStartPoint.Y, canvasEndPoint.Y) - topPadding);
      this.Width = leftPadding + System.Math.Abs(canvasEndPoint.X - canvasStartPoint.X) + rightPadding;
      this.Height = topPadding + System.Math.Abs(canvasEndPoint.Y - canvasStartPoint.Y) + bottomPadding;
    }
  }
}
