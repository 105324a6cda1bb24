/*
 * Provides geometry helpers and stream emitters for drawing shapes. The pure helpers rotate points
 * about a center, build six-number matrices for the four quarter-turn rotations, test points
 * against a rectangle, clip a polygon to an axis-aligned box in four passes, and split elliptical
 * arcs into cubic Bézier segments of at most 90 degrees. The emitters hand number arrays to
 * PackageInvoker.GenerateIcon and strings from MemoryInfo.BatchBuildMethod to
 * PackageInvoker.BatchBuildMethod on the caller's stream. Shape builders rotate their computed
 * points about (x, y) with ConnectTemplate, then emit them through ListActivator, CopyEmulator,
 * ViewTeltanex, RebuildOptions and SortConnection. The class keeps no fields, so callers set the
 * output sequence purely by the order of their calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
  /// <summary>
  /// Has no fields, and every member except the empty constructor is static, so all state lives in
  /// the caller's stream and arguments.
  /// </summary>
  class PathManager
  {
    public PathManager()
    {

    }


    /// <summary>
    /// Rotates (pointX, pointY) about (centerX, centerY) by rotation degrees, treating Y as growing
    /// downward. It takes the point's distance and its angle with the Y difference negated, adds
    /// rotation, and converts back. Example: center (0,0), point (1,0), rotation 90 gives angle 90,
    /// so the result is (cos 90, -sin 90) ≈ (0, -1). A point equal to the center has distance 0 and
    /// returns the center.
    /// </summary>
    internal static void ConnectTemplate(double centerX, double centerY, double pointX, double pointY, double rotation, out double rotatedX, out double rotatedY)
    {
      rotatedX = pointX;
      rotatedY = pointY;
      double distance = Math.Sqrt((pointX - centerX) * (pointX - centerX) + (pointY - centerY) * (pointY - centerY));
      double angle = Math.Atan2(centerY - pointY, pointX - centerX) * 180 / Math.PI;
      angle = angle + rotation;
      rotatedX = centerX + distance * Math.Cos(angle * Math.PI / 180);
      rotatedY = centerY - distance * Math.Sin(angle * Math.PI / 180);
    }


    /// <summary>
    /// Wraps the six numbers in a PdfMatrix and returns whatever its SelectAssistant yields.
    /// </summary>
    internal static double BatchBuildMethod(double[] matrix)
    {
      PdfMatrix value = new PdfMatrix(matrix);
      return value.SelectAssistant();
    }


    /// <summary>
    /// Returns six numbers chosen by rotation, built from the four box values at indices 0 to 3.
    /// Example: box {10, 20, 110, 220} with rotation 90 yields {0, 1, -1, 0, 220, -10}. Any
    /// rotation other than 0, 90, 180 or 270, including -90 or 360, returns null, so callers must
    /// check the result.
    /// </summary>
    internal static double[] GenerateIcon(double[] box, int rotation)
    {
      double[] values = null;
      switch (rotation)
      {
        case 0:
          // Rotation 0 only translates, moving the box's first corner (box[0], box[1]) to the
          // origin.
          values = new double[] { 1, 0, 0, 1, -box[0], -box[1] };
          break;
        case 90:
          values = new double[] { 0, 1, -1, 0, box[3], -box[0] };
          break;
        case 180:
          values = new double[] { -1, 0, 0, -1, box[2], box[3] };
          break;
        case 270:
          values = new double[] { 0, -1, 1, 0, -box[1], box[2] };
          break;
      }
      return values;
    }


    /// <summary>
    /// Returns true only when every point passes IsPointInRectangle, and an empty array yields
    /// true. Once one point fails, the &amp;&amp; short-circuits, so IsPointInRectangle is not
    /// called for the remaining points even though the loop keeps running.
    /// </summary>
    internal static bool AttachEmulator(PdfStandardRectangle rectangle, PdfPoint[] points)
    {
      bool success = true;
      for (int i = 0; i < points.Length; i++)
      {
        success = success && rectangle.IsPointInRectangle(points[i]);
      }
      return success;
    }


    /// <summary>
    /// True when the rectangle's LoadDisk returns a non-empty array for these points.
    /// </summary>
    internal static bool LoadDisk(PdfStandardRectangle rectangle, PdfPoint[] points)
    {
      return rectangle.LoadDisk(points).Length > 0;
    }


    /// <summary>
    /// Clips the closed polygon to the box whose lower limits come from bounds[0] and upper limits
    /// from bounds[1], one edge per pass: Y at most bounds[1].Y, then X at most bounds[1].X, then Y
    /// at least bounds[0].Y, then X at least bounds[0].X. Each pass reads the previous pass's
    /// output, so a pass that drops every point makes the result empty. The input array is copied
    /// into a new list and left unchanged.
    /// </summary>
    internal static PdfPoint[] ConnectPath(PdfPoint[] bounds, PdfPoint[] polygon)
    {
      List<PdfPoint> points = SelectActivator(bounds[1].Y, new List<PdfPoint>(polygon));
      points = CheckBuilder(bounds[1].X, points);
      points = CloseConnection(bounds[0].Y, points);
      points = SelectAssistant(bounds[0].X, points);
      return points.ToArray();
    }


    /// <summary>
    /// Keeps vertices with Y at or below limit and inserts the crossing point of every edge whose
    /// ends lie strictly on opposite sides of limit. The last vertex pairs with the first, so the
    /// closing edge is tested too. A vertex exactly on the limit is kept but never produces a
    /// crossing, so it is not added twice.
    /// </summary>
    private static List<PdfPoint> SelectActivator(double limit, List<PdfPoint> polygon)
    {
      List<PdfPoint> points = new List<PdfPoint>();
      int i = 0;
      while (i < polygon.Count)
      {
        PdfPoint pointA = polygon[i];
        PdfPoint pointB;
        pointB = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
        if (pointA.Y <= limit)
        {
          points.Add(pointA);
        }
        if (pointA.Y < limit && pointB.Y > limit || pointA.Y > limit && pointB.Y < limit)
        {
          // A vertical edge has no finite slope, so its crossing is taken directly at pointA.X;
          // the line equation would divide by zero here.
          if (pointA.X == pointB.X)
          {
            points.Add(new PdfPoint(pointA.X, limit));
          }
          else
          {
            // Example: A(0,0), B(10,20) and limit 10 give slope 2 and intercept 0, so the crossing
            // is (5, 10).
            PdfPoint result = ShowDockingPane(limit, pointA, pointB);
            points.Add(result);
          }
        }

        i++;
      }
      return points;
    }


    /// <summary>
    /// Works like SelectActivator with X and Y swapped: keeps vertices with X at or below limit and
    /// adds crossings on the line X = limit.
    /// </summary>
    private static List<PdfPoint> CheckBuilder(double limit, List<PdfPoint> polygon)
    {
      List<PdfPoint> points = new List<PdfPoint>();
      for (int i = 0; i < polygon.Count; i++)
      {
        PdfPoint pointA = polygon[i];
        PdfPoint pointB;
        pointB = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
        if (pointA.X <= limit)
        {
          points.Add(pointA);
        }
        if (pointA.X < limit && pointB.X > limit
          || pointA.X > limit && pointB.X < limit)
        {
          // A horizontal edge crosses at its own Y. The crossing test already guarantees that the
          // X values differ, so ReplaceFile below never divides by zero.
          if (pointA.Y == pointB.Y)
          {
            points.Add(new PdfPoint(limit, pointA.Y));
          }
          else
          {
            PdfPoint result = ReplaceFile(limit, pointA, pointB);
            points.Add(result);
          }
        }
      }
      return points;
    }


    /// <summary>
    /// Mirrors SelectActivator for the opposite side: keeps vertices with Y at or above limit and
    /// adds crossings on Y = limit.
    /// </summary>
    private static List<PdfPoint> CloseConnection(double limit, List<PdfPoint> polygon)
    {
      List<PdfPoint> points = new List<PdfPoint>();
      int i = 0;
      while (i < polygon.Count)
      {
        PdfPoint pointA = polygon[i];
        PdfPoint pointB;
        pointB = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
        if (pointA.Y >= limit)
        {
          points.Add(pointA);
        }
        if (pointA.Y > limit && pointB.Y < limit ||
          pointA.Y < limit && pointB.Y > limit)
        {
          if (pointA.X == pointB.X)
          {
            points.Add(new PdfPoint(pointA.X, limit));
          }
          else
          {
            PdfPoint result = ShowDockingPane(limit, pointA, pointB);
            points.Add(result);
          }
        }

        i++;
      }
      return points;
    }


    /// <summary>
    /// Mirrors CheckBuilder for the opposite side: keeps vertices with X at or above limit and adds
    /// crossings on X = limit.
    /// </summary>
    private static List<PdfPoint> SelectAssistant(double limit, List<PdfPoint> polygon)
    {
      List<PdfPoint> points = new List<PdfPoint>();
      for (int i = 0; i < polygon.Count; i++)
      {
        PdfPoint pointA = polygon[i];
        PdfPoint pointB;
        pointB = (i == polygon.Count - 1 ? polygon[0] : polygon[i + 1]);
        if (pointA.X >= limit)
        {
          points.Add(pointA);
        }
        if (pointA.X < limit && pointB.X > limit
          || pointA.X > limit && pointB.X < limit)
        {
          if (pointA.Y == pointB.Y)
          {
            points.Add(new PdfPoint(limit, pointA.Y));
          }
          else
          {
            PdfPoint result = ReplaceFile(limit, pointA, pointB);
            points.Add(result);
          }
        }
      }
      return points;
    }


    /// <summary>
    /// Returns the point at the given x on the line through pointA and pointB. Callers reach it
    /// only when the two X values differ, so the slope is finite.
    /// </summary>
    private static PdfPoint ReplaceFile(double x, PdfPoint pointA, PdfPoint pointB)
    {
      double k;
      double l;
      GenerateMenuItem(pointA, pointB, out k, out l);
      PdfPoint result = new PdfPoint()
      {
        X = x,
        Y = k * x + l
      };
      return result;
    }


    /// <summary>
    /// Returns the point at the given y on the line through pointA and pointB, solving y = kx + l
    /// for x. Callers ensure the Y values differ, so k is non-zero, and the X values differ, so k
    /// is finite.
    /// </summary>
    private static PdfPoint ShowDockingPane(double y, PdfPoint pointA, PdfPoint pointB)
    {
      double k;
      double l;
      GenerateMenuItem(pointA, pointB, out k, out l);
      PdfPoint result = new PdfPoint()
      {
        X = (y - l) / k,
        Y = y
      };
      return result;
    }


    /// <summary>
    /// Computes slope k and intercept l of the line y = kx + l through both points, where l is Ay -
    /// k·Ax rewritten over the common denominator. Example: A(2,1) and B(4,5) give k = 2 and l =
    /// (1·4 - 5·2)/2 = -3. Equal X values divide by zero, which is why callers handle vertical
    /// edges first.
    /// </summary>
    private static void GenerateMenuItem(PdfPoint pointA, PdfPoint pointB, out double k, out double l)
    {
      k = (pointB.Y - pointA.Y) / (pointB.X - pointA.X);
      l = (pointA.Y * pointB.X - pointB.Y * pointA.X) / (pointB.X - pointA.X);
    }


    /// <summary>
    /// Approximates the elliptical arc inscribed in the box at (x, y) of the given size with cubic
    /// Bézier segments, returning eight numbers per segment: start point, two control points, end
    /// point. Angles are in degrees from the positive X axis, and Y is subtracted, so positive
    /// sweeps turn upward on a downward-growing Y axis. Example: arcExtent 200 gives segments =
    /// ceil(200/90) = 3 and segmentAngle ≈ 66.67, so the array holds 24 numbers.
    /// </summary>
    internal static double[] EditToolbar(double x, double y, double width, double height, double startAngle, double arcExtent)
    {
      double segmentAngle;
      int segments;
      if (Math.Abs(arcExtent) <= 90)
      {
        segmentAngle = arcExtent;
        segments = 1;
      }
      else
      {
        // Splitting the arc into equal pieces of at most 90 degrees keeps each Bézier piece close
        // to the true ellipse.
        segments = (int)Math.Ceiling(Math.Abs(arcExtent) / 90);
        segmentAngle = arcExtent / segments;
      }

      double[] points = new double[segments * 8];

      double rx = width / 2;
      double ry = height / 2;

      // k is half the segment angle in radians, and c = 4(1 - cos k)/(3 sin k), which equals
      // 4/3·tan(k/2), the control-arm length for a unit circle; a 90-degree segment gives c ≈
      // 0.5523. Abs keeps c positive, so the sign of segmentAngle alone decides the arm direction
      // below.
      double k = (double)(segmentAngle * Math.PI / 360);
      double c = (double)Math.Abs(4 * (1 - Math.Cos(k)) / 3 / Math.Sin(k));
      for (int i = 0; i < segments; i++)
      {
        double x0 = x + width / 2;
        double y0 = y + height / 2;
        double a0 = (double)((startAngle + i * segmentAngle) * Math.PI / 180);
        double a1 = (double)((startAngle + (i + 1) * segmentAngle) * Math.PI / 180);
        double x0cos = (double)Math.Cos(a0);
        double x1cos = (double)Math.Cos(a1);
        double y0sin = (double)Math.Sin(a0);
        double y1sin = (double)Math.Sin(a1);
        // Control points lie along the tangent at each end. For a positive sweep the arm at angle
        // a points along (-sin a, cos a) before Y is flipped, and the negative branch reverses
        // both arms.
        if (segmentAngle > 0)
        {
          points[8 * i + 0] = x0 + rx * x0cos;
          points[8 * i + 1] = y0 - ry * y0sin;
          points[8 * i + 2] = x0 + rx * (x0cos - c * y0sin);
          points[8 * i + 3] = y0 - ry * (y0sin + c * x0cos);
          points[8 * i + 4] = x0 + rx * (x1cos + c * y1sin);
          points[8 * i + 5] = y0 - ry * (y1sin - c * x1cos);
          points[8 * i + 6] = x0 + rx * x1cos;
          points[8 * i + 7] = y0 - ry * y1sin;
        }
        else
        {
          points[8 * i + 0] = x0 + rx * x0cos;
          points[8 * i + 1] = y0 - ry * y0sin;
          points[8 * i + 2] = x0 + rx * (x0cos + c * y0sin);
          points[8 * i + 3] = y0 - ry * (y0sin - c * x0cos);
          points[8 * i + 4] = x0 + rx * (x1cos - c * y1sin);
          points[8 * i + 5] = y0 - ry * (y1sin + c * x1cos);
          points[8 * i + 6] = x0 + rx * x1cos;
          points[8 * i + 7] = y0 - ry * y1sin;
        }
      }
      return points;
    }


    /// <summary>
    /// Emits a fixed sequence for the given rotation, passing one corner of the rectangle (x1,
    /// y1)–(x2, y2) as a two-number pair: (x1, y2) for 0, (x1, y1) for 90, (x2, y1) for 180, and
    /// (x2, y2) for 270 or -90. Every case writes the same leading string and, after the pair, the
    /// string CopyDevice writes after its six numbers. Any other rotation writes nothing.
    /// </summary>
    internal static void DeletePath(Stream stream, double x1, double y1, double x2, double y2, int rotation)
    {
      if (rotation == 0)
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24326));

        PackageInvoker.GenerateIcon(stream, new double[] { x1, y2 });
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24350));
      }
      else if (rotation == 90)
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24326));

        PackageInvoker.GenerateIcon(stream, new double[] { x1, y1 });
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));

        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24383));
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24350));
      }
      else if (rotation == 180)
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24326));

        PackageInvoker.GenerateIcon(stream, new double[] { x2, y1 });
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));

        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24416));
      }
      else if (rotation == 270 || rotation == -90)
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24326));

        PackageInvoker.GenerateIcon(stream, new double[] { x2, y2 });
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));

        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24449));
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24350));
      }
    }


    /// <summary>
    /// Passes a single number, then a string. OpenToolbar, SaveQueue, ToggleAspect, ShowProcess,
    /// ToggleStream and EditAssistant follow the same one-number pattern with different strings.
    /// </summary>
    internal static void OpenDevice(Stream stream, double miterLimit)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { miterLimit });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24482));
    }


    internal static void OpenToolbar(Stream stream, double lineWidth)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { lineWidth });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24487));
    }


    /// <summary>
    /// intent is widened to double for the array; LoadGroup instead passes its value as a long
    /// through AttachEmulator.
    /// </summary>
    internal static void SaveQueue(Stream stream, int intent)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { intent });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24492));
    }


    internal static void ToggleAspect(Stream stream, int intent)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { intent });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24497));
    }


    /// <summary>
    /// A null dashArray writes one string and returns. Otherwise the array and the offset are each
    /// followed by strings, so an empty but non-null array still takes the longer path.
    /// </summary>
    internal static void HideDialog(Stream stream, double[] dashArray, double dashOffset)
    {
      if (dashArray == null)
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24502));
        return;
      }
      else
      {
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24517));
        PackageInvoker.GenerateIcon(stream, dashArray);
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24520));
        PackageInvoker.GenerateIcon(stream, new double[] { dashOffset });
        PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24525));
      }
    }


    /// <summary>
    /// Passes the six numbers in the order given, then the same string that DeletePath and
    /// DeleteDialog write after their number groups.
    /// </summary>
    internal static void CopyDevice(Stream stream, double a, double b, double c, double d, double e, double f)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { a, b, c, d, e, f });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));
    }


    /// <summary>
    /// Writes the caller's name unchanged, then a fixed string; DetachDeployment does the same with
    /// a different string.
    /// </summary>
    internal static void ToggleQueue(Stream stream, string name)
    {
      PackageInvoker.BatchBuildMethod(stream, name);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24530));
    }


    /// <summary>
    /// Writes one fixed string; DeleteDialog writes the same string at its start.
    /// </summary>
    internal static void CloneDevice(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24539));
    }


    internal static void BuildPartition(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24321));
    }


    internal static void EnableContext(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24544));
    }


    internal static void BatchBuildXmlFile(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24553));
    }


    /// <summary>
    /// Writes the caller's color text first, then a fixed string; ToggleSelection differs only in
    /// the trailing string.
    /// </summary>
    internal static void ChangeEditor(Stream stream, string color)
    {
      PackageInvoker.BatchBuildMethod(stream, color);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24564));
    }


    internal static void ToggleSelection(Stream stream, string color)
    {
      PackageInvoker.BatchBuildMethod(stream, color);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24573));
    }


    /// <summary>
    /// Passes the components with classID and layers to the three-argument GenerateIcon overload,
    /// then writes one string made of the color space's EnableContext text plus a suffix.
    /// UnregisterTreeNode is the same except that it uses BatchBuildXmlFile.
    /// </summary>
    internal static void ReduceDisk(Stream stream, PdfColorSpace colorSpace, double[] components, int classID, int layers)
    {
      PackageInvoker.GenerateIcon(stream, components, classID, layers);
      PackageInvoker.BatchBuildMethod(stream, colorSpace.EnableContext + MemoryInfo.BatchBuildMethod(24582));
    }


    /// <summary>
    /// components and fillPattern are each optional: a null one is skipped, while the trailing
    /// string is always written. SelectFunction follows the same steps with a different trailing
    /// string.
    /// </summary>
    internal static void ResolveSolution(Stream stream, PdfColorSpace colorSpace, string fillPattern, double[] components, int classID, int layers)
    {
      if (components != null)
      {
        PackageInvoker.GenerateIcon(stream, components, classID, layers);
      }
      if (fillPattern != null)
      {
        // The pattern name and its suffix go out as one string; ViewCommand and FormatOptions
        // append the same suffix to their names.
        PackageInvoker.BatchBuildMethod(stream, fillPattern + MemoryInfo.BatchBuildMethod(18305));
      }
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24585));
    }


    internal static void UnregisterTreeNode(Stream stream, PdfColorSpace colorSpace, double[] components, int classID, int layers)
    {
      PackageInvoker.GenerateIcon(stream, components, classID, layers);
      PackageInvoker.BatchBuildMethod(stream, colorSpace.BatchBuildXmlFile + MemoryInfo.BatchBuildMethod(24582));
    }


    internal static void SelectFunction(Stream stream, PdfColorSpace colorSpace, string fillPattern, double[] components, int classID, int layers)
    {
      if (components != null)
      {
        PackageInvoker.GenerateIcon(stream, components, classID, layers);
      }
      if (fillPattern != null)
      {
        PackageInvoker.BatchBuildMethod(stream, fillPattern + MemoryInfo.BatchBuildMethod(18305));
      }
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24594));
    }


    /// <summary>
    /// SelectStore, UncheckDirectory, DisconnectNetwork, EditCommand, AddBookmark and SortCommand
    /// each write one fixed string and nothing else.
    /// </summary>
    internal static void SelectStore(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24603));
    }


    internal static void UncheckDirectory(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24608));
    }


    internal static void DisconnectNetwork(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24613));
    }


    internal static void EditCommand(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24620));
    }


    internal static void AddBookmark(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24625));
    }


    internal static void SortCommand(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24632));
    }


    internal static void DetachDeployment(Stream stream, string name)
    {
      PackageInvoker.BatchBuildMethod(stream, name);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24637));
    }


    /// <summary>
    /// Writes the string that AttachAssembly, UncheckPane, BuildRegistry and some BuildAssembly
    /// modes write after their last point.
    /// </summary>
    internal static void SortConnection(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24646));
    }


    /// <summary>
    /// Passes one point and a string. The shape builders start with this call, except BuildAssembly
    /// in mode 3 with firstTime and OrderTeltanex when connected.
    /// </summary>
    internal static void ListActivator(Stream stream, double x, double y)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { x, y });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24651));
    }


    /// <summary>
    /// Same form as ListActivator with a different string; the builders use it for each straight
    /// step after the first point.
    /// </summary>
    internal static void CopyEmulator(Stream stream, double x, double y)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { x, y });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24656));
    }


    /// <summary>
    /// Passes three points as six numbers, then a string. In the builders the last pair is where
    /// the curve ends and the first two pairs shape it.
    /// </summary>
    internal static void RebuildOptions(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { x1, y1, x2, y2, x3, y3 });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24661));
    }


    /// <summary>
    /// ConnectClient and ViewTeltanex both pass two points, differing only in the trailing string.
    /// FindNetwork calls ViewTeltanex with a corner as the first pair and the curve end as the
    /// second.
    /// </summary>
    internal static void ConnectClient(Stream stream, double x1, double y1, double x2, double y2)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { x1, y1, x2, y2 });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24666));
    }


    internal static void ViewTeltanex(Stream stream, double x1, double y1, double x2, double y2)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { x1, y1, x2, y2 });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24671));
    }


    /// <summary>
    /// Pairs a ListActivator at the first point with a CopyEmulator at the second.
    /// </summary>
    internal static void ChangeServer(Stream stream, double x1, double y1, double x2, double y2)
    {
      ListActivator(stream, x1, y1);
      CopyEmulator(stream, x2, y2);
    }


    /// <summary>
    /// Rotates three corners of the rectangle about its origin (x, y), which stays fixed, then
    /// emits the origin and the three corners and ends with SortConnection. Example: x = 0, y = 0,
    /// width 10, height 5 and rotation 90 move (10, 0) to about (0, -10).
    /// </summary>
    internal static void BuildRegistry(Stream stream, double x, double y, double width, double height, double rotation)
    {
      double x1;
      double y1;
      ConnectTemplate(x, y, x + width, y, rotation, out x1, out y1);
      double x2;
      double y2;
      ConnectTemplate(x, y, x + width, y + height, rotation, out x2, out y2);
      double x3;
      double y3;
      ConnectTemplate(x, y, x, y + height, rotation, out x3, out y3);
      ListActivator(stream, x, y);
      CopyEmulator(stream, x1, y1);
      CopyEmulator(stream, x2, y2);
      CopyEmulator(stream, x3, y3);
      SortConnection(stream);
    }


    /// <summary>
    /// Emits a rectangle whose corners are replaced by curves that run between points cornerWidth/2
    /// and cornerHeight/2 away from each corner, with the corner itself passed as the first pair to
    /// ViewTeltanex. The cut points are computed from the unrotated corners before x1 to y3 are
    /// overwritten with rotated values, so this order must stay. No closing SortConnection is
    /// written.
    /// </summary>
    internal static void FindNetwork(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotation)
    {
      double x0 = x;
      double y0 = y;
      double x1 = x + width;
      double y1 = y;
      double x2 = x + width;
      double y2 = y + height;
      double x3 = x;
      double y3 = y + height;

      double startX = x0 + cornerWidth / 2;
      double startY = y0;
      double line1X = x1 - cornerWidth / 2;
      double line1Y = y1;
      double curve1X = x1;
      double curve1Y = y1 + cornerHeight / 2;
      double line2X = x2;
      double line2Y = y2 - cornerHeight / 2;
      double curve2X = x2 - cornerWidth / 2;
      double curve2Y = y2;
      double line3X = x3 + cornerWidth / 2;
      double line3Y = y3;
      double curve3X = x3;
      double curve3Y = y3 - cornerHeight / 2;
      double line4X = x0;
      double line4Y = y0 + cornerHeight / 2;

      ConnectTemplate(x, y, x1, y1, rotation, out x1, out y1);
      ConnectTemplate(x, y, x2, y2, rotation, out x2, out y2);
      ConnectTemplate(x, y, x3, y3, rotation, out x3, out y3);
      ConnectTemplate(x, y, startX, startY, rotation, out startX, out startY);
      ConnectTemplate(x, y, line1X, line1Y, rotation, out line1X, out line1Y);
      ConnectTemplate(x, y, curve1X, curve1Y, rotation, out curve1X, out curve1Y);
      ConnectTemplate(x, y, line2X, line2Y, rotation, out line2X, out line2Y);
      ConnectTemplate(x, y, curve2X, curve2Y, rotation, out curve2X, out curve2Y);
      ConnectTemplate(x, y, line3X, line3Y, rotation, out line3X, out line3Y);
      ConnectTemplate(x, y, curve3X, curve3Y, rotation, out curve3X, out curve3Y);
      ConnectTemplate(x, y, line4X, line4Y, rotation, out line4X, out line4Y);

      ListActivator(stream, startX, startY);
      CopyEmulator(stream, line1X, line1Y);
      ViewTeltanex(stream, x1, y1, curve1X, curve1Y);
      CopyEmulator(stream, line2X, line2Y);
      ViewTeltanex(stream, x2, y2, curve2X, curve2Y);
      CopyEmulator(stream, line3X, line3Y);
      ViewTeltanex(stream, x3, y3, curve3X, curve3Y);
      CopyEmulator(stream, line4X, line4Y);
      // (x0, y0) is the rotation center, so it needs no rotation; this last curve returns to the
      // start point.
      ViewTeltanex(stream, x0, y0, startX, startY);

    }


    /// <summary>
    /// Emits a rounded rectangle as four lines and four cubic curves, starting rx to the right of
    /// the top-left corner and running clockwise on a downward Y axis. k = 0.55 scales the control
    /// arms, close to the quarter-ellipse constant 0.5523. In each RebuildOptions triple the third
    /// pair ends the curve. Example: origin 0,0, width 100, corner 20x20 give start (10,0), a line
    /// to (90,0), then controls (95.5,0) and (100,4.5) ending at (100,10).
    /// </summary>
    internal static void TestDisk(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotation)
    {
      double k = 0.55;
      double rx = cornerWidth / 2;
      double ry = cornerHeight / 2;

      double x1 = x + rx;
      double y1 = y;

      double x2 = x + width - rx;
      double y2 = y;
      double x2k = x2 + k * rx;
      double y2k = y;

      double x3 = x + width;
      double y3 = y + ry - k * ry;
      double x3k = x + width;
      double y3k = y + ry;

      double x4 = x + width;
      double y4 = y + height - ry;
      double x4k = x + width;
      double y4k = y + height - ry + k * ry;

      double x5 = x + width - rx + k * rx;
      double y5 = y + height;
      double x5k = x + width - rx;
      double y5k = y + height;

      double x6 = x + rx;
      double y6 = y + height;
      double x6k = x + rx - k * rx;
      double y6k = y + height;

      double x7 = x;
      double y7 = y + height - ry + k * ry;
      double x7k = x;
      double y7k = y + height - ry;

      double x8 = x;
      double y8 = y + ry;
      double x8k = x;
      double y8k = y + ry - k * ry;

      double x9 = x + rx - k * rx;
      double y9 = y;
      double x9k = x + rx;
      double y9k = y;

      ConnectTemplate(x, y, x1, y1, rotation, out x1, out y1);
      ConnectTemplate(x, y, x2, y2, rotation, out x2, out y2);
      ConnectTemplate(x, y, x2k, y2k, rotation, out x2k, out y2k);
      ConnectTemplate(x, y, x3, y3, rotation, out x3, out y3);
      ConnectTemplate(x, y, x3k, y3k, rotation, out x3k, out y3k);
      ConnectTemplate(x, y, x4, y4, rotation, out x4, out y4);
      ConnectTemplate(x, y, x4k, y4k, rotation, out x4k, out y4k);
      ConnectTemplate(x, y, x5, y5, rotation, out x5, out y5);
      ConnectTemplate(x, y, x5k, y5k, rotation, out x5k, out y5k);
      ConnectTemplate(x, y, x6, y6, rotation, out x6, out y6);
      ConnectTemplate(x, y, x6k, y6k, rotation, out x6k, out y6k);
      ConnectTemplate(x, y, x7, y7, rotation, out x7, out y7);
      ConnectTemplate(x, y, x7k, y7k, rotation, out x7k, out y7k);
      ConnectTemplate(x, y, x8, y8, rotation, out x8, out y8);
      ConnectTemplate(x, y, x8k, y8k, rotation, out x8k, out y8k);
      ConnectTemplate(x, y, x9, y9, rotation, out x9, out y9);
      ConnectTemplate(x, y, x9k, y9k, rotation, out x9k, out y9k);

      ListActivator(stream, x1, y1);
      CopyEmulator(stream, x2, y2);
      RebuildOptions(stream, x2k, y2k, x3, y3, x3k, y3k);
      CopyEmulator(stream, x4, y4);
      RebuildOptions(stream, x4k, y4k, x5, y5, x5k, y5k);
      CopyEmulator(stream, x6, y6);
      RebuildOptions(stream, x6k, y6k, x7, y7, x7k, y7k);
      CopyEmulator(stream, x8, y8);
      // The last curve ends at (x9k, y9k), the rotated start point, and no SortConnection follows.
      RebuildOptions(stream, x8k, y8k, x9, y9, x9k, y9k);


    }


    /// <summary>
    /// v holds x, y pairs: the first pair goes to ListActivator, each later pair to CopyEmulator,
    /// then SortConnection is written. An odd length throws at v[i + 1] for the last value, and an
    /// array shorter than two throws at v[1].
    /// </summary>
    internal static void AttachAssembly(Stream stream, double[] v)
    {
      ListActivator(stream, v[0], v[1]);
      for (int i = 2; i < v.Length; i += 2)
      {
        CopyEmulator(stream, v[i], v[i + 1]);
      }
      SortConnection(stream);
    }


    /// <summary>
    /// Emits each polygon as its own AttachAssembly sequence in array order; an empty array writes
    /// nothing.
    /// </summary>
    internal static void JoinStore(Stream stream, double[][] polygons)
    {
      for (int i = 0; i < polygons.Length; i++)
      {
        AttachAssembly(stream, polygons[i]);
      }
    }


    /// <summary>
    /// Emits the ellipse inscribed in the box as four cubic curves, starting at the middle of the
    /// right edge and passing the bottom, left and top midpoints. Example: x = 0, y = 0, width 100,
    /// height 50 give start (100, 25), controls (100, 38.75) and (77.5, 50), and end (50, 50). The
    /// last curve ends at the already-rotated (x1, y1), so the outline closes exactly.
    /// </summary>
    internal static void BatchBuildDomain(Stream stream, double x, double y, double width, double height, double rotation)
    {
      double k = 0.55;
      double rx = width;
      double ry = height;
      double halfRx = rx / 2;
      double halfRy = ry / 2;

      double x1 = x + rx;
      double y1 = y + halfRy;
      ConnectTemplate(x, y, x1, y1, rotation, out x1, out y1);

      double x2 = x + rx;
      double y2 = y + halfRy + k * halfRy;
      ConnectTemplate(x, y, x2, y2, rotation, out x2, out y2);

      double x3 = x + halfRx + k * halfRx;
      double y3 = y + ry;
      ConnectTemplate(x, y, x3, y3, rotation, out x3, out y3);

      double x4 = x + halfRx;
      double y4 = y + ry;
      ConnectTemplate(x, y, x4, y4, rotation, out x4, out y4);

      double x5 = x + halfRx - k * halfRx;
      double y5 = y + ry;
      ConnectTemplate(x, y, x5, y5, rotation, out x5, out y5);

      double x6 = x;
      double y6 = y + halfRy + k * halfRy;
      ConnectTemplate(x, y, x6, y6, rotation, out x6, out y6);

      double x7 = x;
      double y7 = y + halfRy;
      ConnectTemplate(x, y, x7, y7, rotation, out x7, out y7);

      double x8 = x;
      double y8 = y + halfRy - k * halfRy;
      ConnectTemplate(x, y, x8, y8, rotation, out x8, out y8);

      double x9 = x + halfRx - k * halfRx;
      double y9 = y;
      ConnectTemplate(x, y, x9, y9, rotation, out x9, out y9);

      double x10 = x + halfRx;
      double y10 = y;
      ConnectTemplate(x, y, x10, y10, rotation, out x10, out y10);

      double x11 = x + halfRx + k * halfRx;
      double y11 = y;
      ConnectTemplate(x, y, x11, y11, rotation, out x11, out y11);

      double x12 = x + rx;
      double y12 = y + halfRy - k * halfRy;
      ConnectTemplate(x, y, x12, y12, rotation, out x12, out y12);

      ListActivator(stream, x1, y1);
      RebuildOptions(stream, x2, y2, x3, y3, x4, y4);
      RebuildOptions(stream, x5, y5, x6, y6, x7, y7);
      RebuildOptions(stream, x8, y8, x9, y9, x10, y10);
      RebuildOptions(stream, x11, y11, x12, y12, x1, y1);


    }


    /// <summary>
    /// Emits an elliptical arc split into segments as in EditToolbar, with each point rotated about
    /// (x, y). mode picks the lead-in: 0, 2 and 3 start at the arc's first point, and mode 3 with
    /// firstTime passes it to CopyEmulator instead of ListActivator; mode 1 starts at the ellipse
    /// center and steps to the arc start. Modes 1, 2, and 3 with firstTime end with SortConnection.
    /// Any other mode writes only the curves.
    /// </summary>
    internal static void BuildAssembly(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation, int mode, bool firstTime)
    {
      double segmentAngle;
      int segments;
      if (Math.Abs(sweepAngle) <= 90)
      {
        segmentAngle = sweepAngle;
        segments = 1;
      }
      else
      {
        segments = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
        segmentAngle = sweepAngle / segments;
      }
      double rx = width / 2;
      double ry = height / 2;
      double k = (double)(segmentAngle * Math.PI / 360);
      double c = (double)Math.Abs(4 * (1 - Math.Cos(k)) / 3 / Math.Sin(k));
      bool firstSegment = true;
      double[] values = null;

      for (int i = 0; i < segments; i++)
      {
        double x0 = x + width / 2;
        double y0 = y + height / 2;
        double a0 = (double)((startAngle + i * segmentAngle) * Math.PI / 180);
        double a1 = (double)((startAngle + (i + 1) * segmentAngle) * Math.PI / 180);
        double x0cos = (double)Math.Cos(a0);
        double x1cos = (double)Math.Cos(a1);
        double y0sin = (double)Math.Sin(a0);
        double y1sin = (double)Math.Sin(a1);
        if (segmentAngle > 0)
        {
          values = new double[]{
            x0 + rx * x0cos, 
            y0 - ry * y0sin, 
            x0 + rx * (x0cos - c * y0sin), 
            y0 - ry * (y0sin + c * x0cos), 
            x0 + rx * (x1cos + c * y1sin), 
            y0 - ry * (y1sin - c * x1cos), 
            x0 + rx * x1cos, 
            y0 - ry * y1sin};
        }
        else
        {
          values = new double[]{
            x0 + rx * x0cos, 
            y0 - ry * y0sin, 
            x0 + rx * (x0cos + c * y0sin), 
            y0 - ry * (y0sin - c * x0cos), 
            x0 + rx * (x1cos - c * y1sin), 
            y0 - ry * (y1sin + c * x1cos), 
            x0 + rx * x1cos, 
            y0 - ry * y1sin};
        }

        // x0 and y0 are recomputed on every iteration, so rotating them here does not compound;
        // only mode 1 uses the rotated center.
        ConnectTemplate(x, y, x0, y0, rotation, out x0, out y0);
        ConnectTemplate(x, y, values[0], values[1], rotation, out values[0], out values[1]);
        ConnectTemplate(x, y, values[2], values[3], rotation, out values[2], out values[3]);
        ConnectTemplate(x, y, values[4], values[5], rotation, out values[4], out values[5]);
        ConnectTemplate(x, y, values[6], values[7], rotation, out values[6], out values[7]);

        if (firstSegment)
        {
          switch (mode)
          {
            case 0:
            case 2:
            case 3:
              if (mode == 3 && firstTime)
              {
                CopyEmulator(stream, values[0], values[1]);
              }
              else
              {
                ListActivator(stream, values[0], values[1]);
              }
              break;
            case 1:
              ListActivator(stream, x0, y0);
              CopyEmulator(stream, values[0], values[1]);
              break;
          }
          firstSegment = false;
        }

        RebuildOptions(stream, values[2], values[3], values[4], values[5], values[6], values[7]);
      }

      if (mode == 1 || mode == 2 || (mode == 3 && firstTime))
      {
        SortConnection(stream);
      }
    }


    /// <summary>
    /// Emits the same arc as BuildAssembly, traversed backwards. Each point is stored as y, then x;
    /// reversing the whole list afterwards restores x, y order and reverses the point order. Each
    /// group of six then holds a segment's two control points in swapped order plus the previous
    /// segment's end. Example: a sweep of 180 gives two segments and 14 numbers.
    /// </summary>
    internal static void OrderTeltanex(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation, bool connected)
    {
      double segmentAngle;
      int segments;
      if (Math.Abs(sweepAngle) <= 90)
      {
        segmentAngle = sweepAngle;
        segments = 1;
      }
      else
      {
        segments = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
        segmentAngle = sweepAngle / segments;
      }
      double rx = width / 2;
      double ry = height / 2;
      double k = (double)(segmentAngle * Math.PI / 360);
      double c = (double)Math.Abs(4 * (1 - Math.Cos(k)) / 3 / Math.Sin(k));
      List<double> values = new List<double>();
      bool firstSegment = true;
      double[] val = null;

      for (int i = 0; i < segments; i++)
      {
        double x0 = x + width / 2;
        double y0 = y + height / 2;
        double a0 = (double)((startAngle + i * segmentAngle) * Math.PI / 180);
        double a1 = (double)((startAngle + (i + 1) * segmentAngle) * Math.PI / 180);
        double x0cos = (double)Math.Cos(a0);
        double x1cos = (double)Math.Cos(a1);
        double y0sin = (double)Math.Sin(a0);
        double y1sin = (double)Math.Sin(a1);
        if (segmentAngle > 0)
        {
          val = new double[]{
            x0 + rx * x0cos, 
            y0 - ry * y0sin, 
            x0 + rx * (x0cos - c * y0sin), 
            y0 - ry * (y0sin + c * x0cos), 
            x0 + rx * (x1cos + c * y1sin), 
            y0 - ry * (y1sin - c * x1cos), 
            x0 + rx * x1cos, 
            y0 - ry * y1sin};
        }
        else
        {
          val = new double[]{
            x0 + rx * x0cos, 
            y0 - ry * y0sin, 
            x0 + rx * (x0cos + c * y0sin), 
            y0 - ry * (y0sin - c * x0cos), 
            x0 + rx * (x1cos - c * y1sin), 
            y0 - ry * (y1sin + c * x1cos), 
            x0 + rx * x1cos, 
            y0 - ry * y1sin};
        }

        ConnectTemplate(x, y, x0, y0, rotation, out x0, out y0);
        ConnectTemplate(x, y, val[0], val[1], rotation, out val[0], out val[1]);
        ConnectTemplate(x, y, val[2], val[3], rotation, out val[2], out val[3]);
        ConnectTemplate(x, y, val[4], val[5], rotation, out val[4], out val[5]);
        ConnectTemplate(x, y, val[6], val[7], rotation, out val[6], out val[7]);

        if (firstSegment)
        {
          values.Add(val[1]);
          values.Add(val[0]);
          firstSegment = false;
        }

        values.Add(val[3]);
        values.Add(val[2]);
        values.Add(val[5]);
        values.Add(val[4]);
        values.Add(val[7]);
        values.Add(val[6]);
      }

      if (connected)
      {
        // When connected, the arc's final end point is dropped. After reversal it would have been
        // the first point, so no ListActivator is written and the first curve follows directly.
        values.RemoveRange(values.Count - 2, 2);
      }
      values.Reverse();

      int index = 0;
      if (!connected)
      {
        // C# evaluates arguments left to right, so the first index++ reads the x value and the
        // second reads the y value.
        ListActivator(stream, values[index++], values[index++]);
      }

      while (index < values.Count)
      {
        RebuildOptions(stream, values[index], values[index + 1], values[index + 2], values[index + 3], values[index + 4], values[index + 5]);
        index += 6;
      }
    }


    /// <summary>
    /// Passes the start point to ListActivator and one curve to RebuildOptions.
    /// </summary>
    internal static void SavePackage(Stream stream, double x, double y, double x1, double y1, double x2, double y2, double x3, double y3)
    {
      ListActivator(stream, x, y);
      RebuildOptions(stream, x1, y1, x2, y2, x3, y3);
    }


    /// <summary>
    /// v is a start pair followed by groups of six numbers, one curve each. If (v.Length - 2) is
    /// not a multiple of six, the last partial group throws. Ends with SortConnection.
    /// </summary>
    private static void UncheckPane(Stream stream, double[] v)
    {
      ListActivator(stream, v[0], v[1]);
      for (int i = 2; i < v.Length; i += 6)
      {
        RebuildOptions(stream, v[i], v[i + 1], v[i + 2], v[i + 3], v[i + 4], v[i + 5]);
      }
      SortConnection(stream);
    }


    /// <summary>
    /// Writes a text sequence for a cell centered at (borderCenterX, borderCenterY). The angle is
    /// negated first, and the origin defaults to the center shifted by cellHeight along the rotated
    /// perpendicular; the sign arguments replace it with the center itself or with a rotated cell
    /// corner. Example: angle 0 with both signs equal to 1 gives origin (borderCenterX,
    /// borderCenterY + cellHeight).
    /// </summary>
    internal static void DeleteDialog(Stream stream, string text, double borderCenterX, double borderCenterY, double cellWidth, double cellHeight, double angle, double width, double height, int angleSign, int offsetSign, bool clip)
    {
      angle = -angle;
      double angleSin = Math.Sin(Math.PI * angle / 180);
      double angleCos = Math.Cos(Math.PI * angle / 180);
      double transformedCellX = borderCenterX - cellHeight * angleSin;
      double transformedCellY = borderCenterY + cellHeight * angleCos;
      if (angleSign == -1 && offsetSign == -1)
      {
        // ConnectTemplate receives -angle, which is the caller's original angle, because angle was
        // negated above.
        ConnectTemplate(borderCenterX, borderCenterY, borderCenterX + cellWidth, borderCenterY, -angle, out transformedCellX, out transformedCellY);
      }
      else if (angleSign == -1)
      {
        transformedCellX = borderCenterX;
        transformedCellY = borderCenterY;
      }
      else if (offsetSign == -1)
      {
        ConnectTemplate(borderCenterX, borderCenterY, borderCenterX + cellWidth, borderCenterY + cellHeight, -angle, out transformedCellX, out transformedCellY);
      }

      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24539));

      // When clip is set, two strings built from the same MemoryInfo value are written with gray
      // color calls whose only component is 0, since new double[1] holds a single zero.
      if (clip)
      {
        ToggleSelection(stream, MemoryInfo.BatchBuildMethod(14906));
        UnregisterTreeNode(stream, PdfGrayColorSpace.Instance, new double[1], 0, 1);
        ChangeEditor(stream, MemoryInfo.BatchBuildMethod(14906));
        ReduceDisk(stream, PdfGrayColorSpace.Instance, new double[1], 0, 1);
      }

      // The first six numbers rotate by the negated angle and move to the computed origin. The
      // next six scale by width and height, with offsetSign and angleSign setting the sign of each
      // axis.
      PackageInvoker.GenerateIcon(stream, new double[] { angleCos, angleSin, -angleSin, angleCos, transformedCellX, transformedCellY });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));

      PackageInvoker.GenerateIcon(stream, new double[] { width * offsetSign, 0, 0, -height * angleSign, 0, 0 });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24343));

      // The caller's text and a fixed suffix are written as one string.
      PackageInvoker.BatchBuildMethod(stream, text + MemoryInfo.BatchBuildMethod(24676));
    }


    /// <summary>
    /// Calls JoinForm, ViewCommand, QuoteSymbol and ToggleActivity in that order with the caller's
    /// values.
    /// </summary>
    internal static void CloneView(Stream stream, byte[] text, string colorSpace, double tint, int number, double firstValue, double secondValue, double x, double y, double angle)
    {
      JoinForm(stream, number, firstValue, secondValue, x, y, angle);
      ViewCommand(stream, colorSpace, tint);
      QuoteSymbol(stream, text);
      ToggleActivity(stream);
    }


    /// <summary>
    /// Writes a leading string, then six numbers cos, sin, sin, -cos and the origin (x, y). The
    /// second axis is therefore mirrored compared with DeleteDialog's first matrix. Then writes the
    /// number as text with a suffix, and the two values through ToggleStream and EditAssistant.
    /// </summary>
    internal static void JoinForm(Stream stream, int number, double firstValue, double secondValue, double x, double y, double angle)
    {
      angle = -angle;

      double angleSin = Math.Sin(Math.PI * angle / 180);
      double angleCos = Math.Cos(Math.PI * angle / 180);

      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24689));
      PackageInvoker.GenerateIcon(stream, new double[] { angleCos, angleSin, angleSin, -angleCos, x, y });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24696));
      PackageInvoker.BatchBuildMethod(stream, number.ToString() + MemoryInfo.BatchBuildMethod(24703));
      ToggleStream(stream, firstValue);
      EditAssistant(stream, secondValue);
    }


    /// <summary>
    /// Unlike the one-number emitters, this passes intent as a long through
    /// PackageInvoker.AttachEmulator.
    /// </summary>
    internal static void LoadGroup(Stream stream, int intent)
    {
      PackageInvoker.AttachEmulator(stream, new long[] { intent });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24712));
    }


    internal static void QuoteSymbol(Stream stream, byte[] dash)
    {
      QuoteSymbol(stream, dash, dash.Length);
    }


    /// <summary>
    /// Writes byte 91 directly, then the first length bytes of dash, then a fixed string.
    /// Stream.Write throws if length exceeds dash.Length.
    /// </summary>
    internal static void QuoteSymbol(Stream stream, byte[] dash, int length)
    {
      stream.WriteByte(91);
      stream.Write(dash, 0, length);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24719));
    }


    internal static void ShowProcess(Stream stream, double tint)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { tint });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24730));
    }


    internal static void CloseFunction(Stream stream, double tintIn, double tintOut)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { tintIn, tintOut });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24737));
    }


    /// <summary>
    /// The color space name and its suffix form one string; the tint number and a closing string
    /// follow.
    /// </summary>
    internal static void ViewCommand(Stream stream, string colorSpace, double tint)
    {
      PackageInvoker.BatchBuildMethod(stream, colorSpace + MemoryInfo.BatchBuildMethod(18305));
      PackageInvoker.GenerateIcon(stream, new double[] { tint });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24744));
    }


    internal static void ToggleActivity(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24751));
    }


    internal static void ToggleStream(Stream stream, double value)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { value });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24758));
    }


    internal static void EditAssistant(Stream stream, double value)
    {
      PackageInvoker.GenerateIcon(stream, new double[] { value });
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24765));
    }


    /// <summary>
    /// Passes the key through PathSite.ConnectPath with a flag saying whether it starts with a
    /// fixed MemoryInfo prefix, then writes the result with a suffix.
    /// </summary>
    internal static void FormatOptions(Stream stream, string key)
    {
      string realKey = PathSite.ConnectPath(key, key.StartsWith(MemoryInfo.BatchBuildMethod(202)));
      PackageInvoker.BatchBuildMethod(stream, realKey + MemoryInfo.BatchBuildMethod(24772));
    }


    /// <summary>
    /// Handles the key the same way, then the dictionary writes itself through its ConnectClient
    /// via a new ComponentTable on the same stream. That output lands between the two strings.
    /// </summary>
    internal static void FormatOptions(Stream stream, string key, Core.Cos.PdfCosDictionary dictionary)
    {
      string realKey = PathSite.ConnectPath(key, key.StartsWith(MemoryInfo.BatchBuildMethod(202)));

      PackageInvoker.BatchBuildMethod(stream, realKey + MemoryInfo.BatchBuildMethod(18305));
      ComponentTable writer = new ComponentTable(0, stream, new ImageInvoker(), false);
      dictionary.ConnectClient(writer, 0L);
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24783));
    }


    /// <summary>
    /// Builds the whole output as one string: a prefix, the name, and the suffix also used by the
    /// second FormatOptions overload.
    /// </summary>
    internal static void RemoveServer(Stream stream, string name)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24794) + name + MemoryInfo.BatchBuildMethod(24783));
    }


    internal static void OrderView(Stream stream)
    {
      PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24803));
    }
  }
}
