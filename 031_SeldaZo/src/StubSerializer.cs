/*
 * Turns a polyline or polygon into the outline of a stroke of a given width. UncheckDisk collects
 * vertices in sourceVertices, and PrintTemplate, or the first ViewAssistant call, finishes the
 * list. ViewAssistant then steps a state machine: for each vertex it has DisposeTreeNode build a
 * cap or AttachMenuItem build a join, buffers those points in outputVertices and hands them out
 * one per call. An open path yields one contour that goes out along one side and back along the
 * other, with caps at both ends; a closed path yields two contours, one for each side. The static
 * helpers do the geometry: perpendicular offsets, miters by line intersection, and arcs whose step
 * depends on halfWidth and approximationScale.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace SeldaZo
{
  internal class StubSerializer : DomainType
  {
    /// <summary>
    /// OutputVertices drains outputVertices and then continues at nextStatus.
    /// </summary>
    private enum StrokeStatus
    {
      Initial,
      Ready,
      StartCap,
      EndCap,
      ForwardOutline,
      CloseFirst,
      BackwardOutline,
      OutputVertices,
      EndPolygon1,
      EndPolygon2,
      Stop
    }

    private StreamConverter vertexBuilder;

    private TemplateTree outputBuilder;

    private BitmapService sourceVertices = new BitmapService();

    /// <summary>
    /// Points of the current cap or join; each helper call refills this list and OutputVertices
    /// reads it back.
    /// </summary>
    private List<ConditionList> outputVertices = new List<ConditionList>();

    /// <summary>
    /// Half the stroke width; the default 0.5 means a width of 1.
    /// </summary>
    private double halfWidth = 0.5;

    private double miterLimit = 4;

    /// <summary>
    /// Inner miter points farther than about 1.01 * halfWidth from the vertex fall back to two
    /// offset points.
    /// </summary>
    private double innerMiterLimit = 1.0099999904632568;

    /// <summary>
    /// Arc tolerance is 0.125 / approximationScale, so larger values produce more arc points.
    /// </summary>
    private double approximationScale = 1;

    private PdfLineCap lineCap;

    private PdfLineJoin lineJoin;

    private PdfLineJoin innerJoin;

    /// <summary>
    /// Nonzero for a closed path; PrintTemplate clears it when there are fewer than 3 vertices.
    /// </summary>
    private int closed;

    private StrokeStatus status = StrokeStatus.Initial;

    private StrokeStatus nextStatus;

    /// <summary>
    /// Vertex whose join is built next; it counts up on the forward side and down on the backward
    /// side.
    /// </summary>
    private int sourceIndex;

    private int outputIndex;

    /// <summary>
    /// Full stroke width; setting 3 stores a halfWidth of 1.5.
    /// </summary>
    internal double ReplaceTeltanex
    {
      get { return halfWidth * 2; }
      set { halfWidth = value / 2; }
    }

    internal double ChangeDatabase
    {
      get { return miterLimit; }
      set { miterLimit = value; }
    }

    internal double AddTextFile
    {
      get { return innerMiterLimit; }
      set { innerMiterLimit = value; }
    }

    internal double ChangeAction
    {
      get { return approximationScale; }
      set { approximationScale = value; }
    }

    internal PdfLineCap ExtractStream
    {
      get { return lineCap; }
      set { lineCap = value; }
    }

    internal PdfLineJoin RegisterImage
    {
      get { return lineJoin; }
      set { lineJoin = value; }
    }

    internal PdfLineJoin ExitConfig
    {
      get { return innerJoin; }
      set { innerJoin = value; }
    }

    internal StubSerializer(TemplateTree outputSource, StreamConverter inputSource)
    {
      outputBuilder = outputSource;
      vertexBuilder = inputSource;
    }

    /// <summary>
    /// Restores every setting to its default and empties both lists, whereas SplitNode only drops
    /// the path.
    /// </summary>
    internal void ReducePane()
    {
      sourceVertices.lastPropStore.Clear();
      outputVertices.Clear();
      halfWidth = 0.5;
      miterLimit = 4;
      innerMiterLimit = 1.0099999904632568;
      approximationScale = 1;
      lineCap = PdfLineCap.ButtCap;
      lineJoin = PdfLineJoin.MiterJoin;
      innerJoin = PdfLineJoin.MiterJoin;
      closed = 0;
      status = StrokeStatus.Initial;
      sourceIndex = 0;
      outputIndex = 0;
    }

    /// <summary>
    /// Keeps width, caps, joins and limits, and drops only the vertices and the closed flag.
    /// </summary>
    internal override void SplitNode()
    {
      sourceVertices.lastPropStore.Clear();
      closed = 0;
      status = StrokeStatus.Initial;
    }

    /// <summary>
    /// Resetting status to Initial makes the next read rerun PrintTemplate on the changed list.
    /// Commands that are not vertex commands only record the closed flag that
    /// ToolbarType.UncheckDisk derives.
    /// </summary>
    internal override void UncheckDisk(double x, double y, int command)
    {
      status = StrokeStatus.Initial;
      if (ToolbarType.ExitResource(command))
      {
        sourceVertices.FindCommand(vertexBuilder.FindCommand(x, y, command));
        return;
      }

      if (ToolbarType.ChangeTreeNode(command))
      {
        sourceVertices.ExtractEditor(vertexBuilder.FindCommand(x, y, command));
        return;
      }

      closed = ToolbarType.UncheckDisk(command);
    }

    /// <summary>
    /// Finishes the list only while status is Initial, so once per batch of input. A closed outline
    /// needs 3 vertices, so fewer clears the flag.
    /// </summary>
    internal override void PrintTemplate(int flags)
    {
      if (status == StrokeStatus.Initial)
      {
        sourceVertices.CleanFunction(closed != 0);
        if (sourceVertices.lastPropStore.Count < 3)
          closed = 0;
      }

      status = StrokeStatus.Ready;
      sourceIndex = 0;
      outputIndex = 0;
    }

    /// <summary>
    /// Returns the next outline point through x and y together with its command. Command 1 starts a
    /// contour, 2 continues it, 95 and 111 come from EndPolygon1 and EndPolygon2, and 0 ends the
    /// output. States are stepped within one call until a point or marker is returned or
    /// DisablePage accepts the command.
    /// </summary>
    internal override int ViewAssistant(ref double x, ref double y)
    {
      int count = 0;
      // Stays 2 unless a contour starts in this call (1) or the output ends (0).
      int command = 2;
      while (!ToolbarType.DisablePage(command))
      {
        PdfLineJoin join;
        switch (status)
        {
          case StrokeStatus.Initial:
          case StrokeStatus.Ready:
            if (status == StrokeStatus.Initial)
              PrintTemplate(0);
            // An open path needs 2 vertices and a closed one needs 3; with fewer, output ends at
            // once.
            if (sourceVertices.lastPropStore.Count < 2 + (closed != 0 ? 1 : 0))
            {
              command = 0;
              break;
            }

            // Closed paths have no caps and start joining at vertex 0.
            status = closed != 0 ? StrokeStatus.ForwardOutline : StrokeStatus.StartCap;
            command = 1;
            sourceIndex = 0;
            outputIndex = 0;
            break;
          case StrokeStatus.StartCap:
            // Cap at vertex 0, facing vertex 1. The helpers take the first vertex's generatorID as
            // the length of the segment between the two vertices passed.
            DisposeTreeNode(outputVertices, sourceVertices.lastPropStore[0], sourceVertices.lastPropStore[1], sourceVertices.lastPropStore[0].generatorID, lineCap, halfWidth, approximationScale, outputBuilder);
            // Vertex 0 already has the cap, so forward joins start at vertex 1.
            sourceIndex = 1;
            nextStatus = StrokeStatus.ForwardOutline;
            status = StrokeStatus.OutputVertices;
            outputIndex = 0;
            break;
          case StrokeStatus.EndCap:
            count = sourceVertices.lastPropStore.Count;
            // Cap at the last vertex, facing back toward the one before it, so its points lead
            // onto the other side.
            DisposeTreeNode(outputVertices, sourceVertices.lastPropStore[count - 1], sourceVertices.lastPropStore[count - 2], sourceVertices.lastPropStore[count - 2].generatorID, lineCap, halfWidth, approximationScale, outputBuilder);
            nextStatus = StrokeStatus.BackwardOutline;
            status = StrokeStatus.OutputVertices;
            outputIndex = 0;
            break;
          case StrokeStatus.ForwardOutline:
            if (closed != 0)
            {
              // Joins at every vertex 0..Count - 1 are done, so the first contour ends and the
              // second begins.
              if (sourceIndex >= sourceVertices.lastPropStore.Count)
              {
                nextStatus = StrokeStatus.CloseFirst;
                status = StrokeStatus.EndPolygon1;
                break;
              }
            }
            else if (sourceIndex >= sourceVertices.lastPropStore.Count - 1)
            {
              // The last vertex of an open path gets a cap instead of a join, so forward joins
              // stop at Count - 2.
              status = StrokeStatus.EndCap;
              break;
            }

            // Bit 128 of the vertex's variableLength forces a miter join at that vertex, whatever
            // lineJoin says.
            join = ((sourceVertices.lastPropStore[sourceIndex] as MenuItemLoader).variableLength & 128U) != 0 ? PdfLineJoin.MiterJoin : lineJoin;
            count = sourceVertices.lastPropStore.Count;
            // Neighbors wrap modulo count; on a closed path of 3 vertices, vertex 0 joins 2 -> 0
            // -> 1 and vertex 2 joins 1 -> 2 -> 0.
            AttachMenuItem(outputVertices, sourceVertices.lastPropStore[(sourceIndex + count - 1) % count], sourceVertices.lastPropStore[sourceIndex], sourceVertices.lastPropStore[(sourceIndex + 1) % count], sourceVertices.lastPropStore[(sourceIndex + count - 1) % count].generatorID, sourceVertices.lastPropStore[sourceIndex].generatorID, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, approximationScale, outputBuilder);
            ++sourceIndex;
            // After the join's points are drained, control comes back here for the next vertex.
            nextStatus = status;
            status = StrokeStatus.OutputVertices;
            outputIndex = 0;
            break;
          case StrokeStatus.CloseFirst:
          case StrokeStatus.BackwardOutline:
            if (status == StrokeStatus.CloseFirst)
            {
              status = StrokeStatus.BackwardOutline;
              // The second contour of a closed path starts with command 1.
              command = 1;
            }

            // Stops at 1 for open paths, since vertex 0 had the start cap, and at 0 for closed
            // ones.
            if (sourceIndex <= (closed == 0 ? 1 : 0))
            {
              status = StrokeStatus.EndPolygon2;
              nextStatus = StrokeStatus.Stop;
              break;
            }

            --sourceIndex;
            join = ((sourceVertices.lastPropStore[sourceIndex] as MenuItemLoader).variableLength & 128U) != 0 ? PdfLineJoin.MiterJoin : lineJoin;
            count = sourceVertices.lastPropStore.Count;
            // The same join built in reverse: previous and next swap, so the offsets fall on the
            // other side.
            AttachMenuItem(outputVertices, sourceVertices.lastPropStore[(sourceIndex + 1) % count], sourceVertices.lastPropStore[sourceIndex], sourceVertices.lastPropStore[(sourceIndex + count - 1) % count], sourceVertices.lastPropStore[sourceIndex].generatorID, sourceVertices.lastPropStore[(sourceIndex + count - 1) % count].generatorID, halfWidth, join, innerJoin, miterLimit, innerMiterLimit, approximationScale, outputBuilder);
            nextStatus = status;
            status = StrokeStatus.OutputVertices;
            outputIndex = 0;
            break;
          case StrokeStatus.OutputVertices:
            // Buffer exhausted, so control resumes at the state that filled it.
            if (outputIndex >= outputVertices.Count)
            {
              status = nextStatus;
              break;
            }

            ConditionList vertex = outputVertices[outputIndex++];
            x = vertex.lastPropStore;
            y = vertex.userDataSet;
            return command;
          case StrokeStatus.EndPolygon1:
            status = nextStatus;
            // Marks the end of a contour without changing x or y.
            return 95;
          case StrokeStatus.EndPolygon2:
            status = nextStatus;
            return 111;
          case StrokeStatus.Stop:
            command = 0;
            break;
        }
      }

      return command;
    }

    /// <summary>
    /// Writes the points halfWidth away on each side of first, perpendicular to the segment toward
    /// second, as (userDataSet, nextFilter) pairs. Example: first (0,0), second (10,0), length 10
    /// and halfWidth 1 give result 0,1 and 0,-1.
    /// </summary>
    internal static void AttachRegistry(double[] result, Solution first, Solution second, double length, double halfWidth)
    {
      double offsetX = (second.nextFilter - first.nextFilter) * halfWidth / length;
      double offsetY = (second.userDataSet - first.userDataSet) * halfWidth / length;
      result[0] = first.userDataSet - offsetX;
      result[1] = first.nextFilter + offsetY;
      result[2] = first.userDataSet + offsetX;
      result[3] = first.nextFilter - offsetY;
    }

    /// <summary>
    /// Replaces output with the cap at first. Butt caps give the two side points. Projecting square
    /// caps move both points back by halfWidth along the segment. Round caps add arc points over
    /// half a turn between the two side points.
    /// </summary>
    internal static void DisposeTreeNode(List<ConditionList> output, Solution first, Solution second, double length, PdfLineCap lineCap, double halfWidth, double approximationScale, TemplateTree builder)
    {
      output.Clear();
      double normalX = (second.nextFilter - first.nextFilter) / length;
      double normalY = (second.userDataSet - first.userDataSet) / length;
      double shiftX = 0.0;
      double shiftY = 0.0;
      double offsetX = normalX * halfWidth;
      double offsetY = normalY * halfWidth;
      if (lineCap != PdfLineCap.RoundCap)
      {
        if (lineCap == PdfLineCap.ProjectingSquareCap)
        {
          shiftX = offsetY;
          shiftY = offsetX;
        }

        output.Add(builder.FindCommand(first.userDataSet - offsetX - shiftX, first.nextFilter + offsetY - shiftY, 0));
        output.Add(builder.FindCommand(first.userDataSet + offsetX - shiftX, first.nextFilter - offsetY - shiftY, 0));
      }
      else
      {
        double angle = Math.Atan2(offsetY, -offsetX);
        double endAngle = angle + Math.PI;
        // The step shrinks as halfWidth or approximationScale grows. With halfWidth 1 and scale 1,
        // the step is 2 * acos(1 / 1.125), about 0.95 rad, which gives 3 inner points on the half
        // circle.
        double step = Math.Acos(halfWidth / (halfWidth + 0.125 / approximationScale)) * 2.0;
        output.Add(builder.FindCommand(first.userDataSet - offsetX, first.nextFilter + offsetY, 0));
        angle += step;
        // Stopping a quarter step early keeps the last arc point from landing almost on the
        // closing side point.
        endAngle -= step / 4.0;
        while (angle < endAngle)
        {
          output.Add(builder.FindCommand(first.userDataSet + halfWidth * Math.Cos(angle), first.nextFilter + halfWidth * Math.Sin(angle), 0));
          angle += step;
        }

        output.Add(builder.FindCommand(first.userDataSet + offsetX, first.nextFilter - offsetY, 0));
      }
    }

    /// <summary>
    /// Replaces output with the points joining segment previous-&gt;current to segment
    /// current-&gt;next on the offset side. dx1, dy1 and dx2, dy2 are the halfWidth offsets of the
    /// two segments. A positive PrintToolbox result means this side lies inside the bend, so
    /// innerJoin and innerMiterLimit apply; otherwise lineJoin and miterLimit do.
    /// </summary>
    internal static void AttachMenuItem(List<ConditionList> output, Solution previous, Solution current, Solution next, double previousLength, double currentLength, double halfWidth, PdfLineJoin lineJoin, PdfLineJoin innerJoin, double miterLimit, double innerMiterLimit, double approximationScale, TemplateTree builder)
    {
      double deltaY1 = current.nextFilter - previous.nextFilter;
      double deltaX1 = current.userDataSet - previous.userDataSet;
      double deltaY2 = next.nextFilter - current.nextFilter;
      double deltaX2 = next.userDataSet - current.userDataSet;
      double dx1 = halfWidth * deltaY1 / previousLength;
      double dy1 = halfWidth * deltaX1 / previousLength;
      double dx2 = halfWidth * deltaY2 / currentLength;
      double dy2 = halfWidth * deltaX2 / currentLength;
      output.Clear();
      if (PrintToolbox(previous.userDataSet, previous.nextFilter, current.userDataSet, current.nextFilter, next.userDataSet, next.nextFilter) > 0.0)
      {
        switch (innerJoin)
        {
          case PdfLineJoin.MiterJoin:
            LoadVector(output, previous, current, next, dx1, dy1, dx2, dy2, halfWidth, PdfLineJoin.MiterJoin, innerMiterLimit, 1.0, builder);
            break;
          case PdfLineJoin.RoundJoin:
            // Squared gap between the two offset points. If it is shorter than both squared
            // segment lengths, a miter point is used; otherwise the outline runs through the
            // vertex and around a reversed arc.
            double distance = (dx1 - dx2) * (dx1 - dx2) + (dy1 - dy2) * (dy1 - dy2);
            if (distance < previousLength * previousLength && distance < currentLength * currentLength)
            {
              LoadVector(output, previous, current, next, dx1, dy1, dx2, dy2, halfWidth, PdfLineJoin.MiterJoin, innerMiterLimit, 1.0, builder);
              break;
            }

            output.Add(builder.FindCommand(current.userDataSet + dx1, current.nextFilter - dy1, 0));
            output.Add(builder.FindCommand(current.userDataSet, current.nextFilter, 0));
            ClearQueue(output, current.userDataSet, current.nextFilter, dx2, -dy2, dx1, -dy1, halfWidth, approximationScale, builder);
            output.Add(builder.FindCommand(current.userDataSet, current.nextFilter, 0));
            output.Add(builder.FindCommand(current.userDataSet + dx2, current.nextFilter - dy2, 0));
            break;
          default:
            // Bevel: only the two offset points.
            output.Add(builder.FindCommand(current.userDataSet + dx1, current.nextFilter - dy1, 0));
            output.Add(builder.FindCommand(current.userDataSet + dx2, current.nextFilter - dy2, 0));
            break;
        }
      }
      else
      {
        switch (lineJoin)
        {
          case PdfLineJoin.MiterJoin:
            LoadVector(output, previous, current, next, dx1, dy1, dx2, dy2, halfWidth, lineJoin, miterLimit, approximationScale, builder);
            break;
          case PdfLineJoin.RoundJoin:
            ClearQueue(output, current.userDataSet, current.nextFilter, dx1, -dy1, dx2, -dy2, halfWidth, approximationScale, builder);
            break;
          default:
            output.Add(builder.FindCommand(current.userDataSet + dx1, current.nextFilter - dy1, 0));
            output.Add(builder.FindCommand(current.userDataSet + dx2, current.nextFilter - dy2, 0));
            break;
        }
      }
    }

    /// <summary>
    /// Intersects the incoming and outgoing offset lines and emits that single point if it lies
    /// within halfWidth * miterLimit of the vertex. If the lines do not intersect, it emits one
    /// offset point when previous and next lie on opposite sides of a line through it, as when the
    /// path runs straight on. Otherwise it takes the fallback chosen by lineJoin.
    /// </summary>
    internal static void LoadVector(List<ConditionList> output, Solution previous, Solution current, Solution next, double dx1, double dy1, double dx2, double dy2, double halfWidth, PdfLineJoin lineJoin, double miterLimit, double approximationScale, TemplateTree builder)
    {
      double crossX = current.userDataSet;
      double crossY = current.nextFilter;
      bool fallback = true;
      if (IncreaseNetwork(previous.userDataSet + dx1, previous.nextFilter - dy1, current.userDataSet + dx1, current.nextFilter - dy1, current.userDataSet + dx2, current.nextFilter - dy2, next.userDataSet + dx2, next.nextFilter - dy2, ref crossX, ref crossY))
      {
        double distance = Math.Sqrt((current.userDataSet - crossX) * (current.userDataSet - crossX) + (current.nextFilter - crossY) * (current.nextFilter - crossY));
        double limit = halfWidth * miterLimit;
        // Example: halfWidth 1 and miterLimit 4 accept a miter point up to 4 units from the
        // vertex.
        if (distance <= limit)
        {
          output.Add(builder.FindCommand(crossX, crossY, 0));
          fallback = false;
        }
      }
      else
      {
        double pointX = current.userDataSet + dx1;
        double pointY = current.nextFilter - dy1;
        if ((pointX - previous.userDataSet) * dy1 - (previous.nextFilter - pointY) * dx1 < 0.0 != (pointX - next.userDataSet) * dy1 - (next.nextFilter - pointY) * dx1 < 0.0)
        {
          output.Add(builder.FindCommand(current.userDataSet + dx1, current.nextFilter - dy1, 0));
          fallback = false;
        }
      }

      if (fallback)
      {
        // MiterJoin falls back to the two bevel points and RoundJoin draws an arc. Other joins
        // push each offset point out by miterLimit times its rotated offset.
        switch (lineJoin)
        {
          case PdfLineJoin.MiterJoin:
            output.Add(builder.FindCommand(current.userDataSet + dx1, current.nextFilter - dy1, 0));
            output.Add(builder.FindCommand(current.userDataSet + dx2, current.nextFilter - dy2, 0));
            break;
          case PdfLineJoin.RoundJoin:
            ClearQueue(output, current.userDataSet, current.nextFilter, dx1, -dy1, dx2, -dy2, halfWidth, approximationScale, builder);
            break;
          default:
            output.Add(builder.FindCommand(current.userDataSet + dx1 + dy1 * miterLimit, current.nextFilter - dy1 + dx1 * miterLimit, 0));
            output.Add(builder.FindCommand(current.userDataSet + dx2 - dy2 * miterLimit, current.nextFilter - dy2 - dx2 * miterLimit, 0));
            break;
        }
      }
    }

    /// <summary>
    /// Appends an arc of the given radius around (x, y), from offset (dx1, dy1) to offset (dx2,
    /// dy2), including both endpoints. If the start-minus-end angle is in (0, π), angles walk
    /// downward; otherwise they walk upward. 2π is added or subtracted so the walk does not cross
    /// the wrap-around point. Inner points use the round-cap step and stop a quarter step short of
    /// the end.
    /// </summary>
    internal static void ClearQueue(List<ConditionList> output, double x, double y, double dx1, double dy1, double dx2, double dy2, double radius, double approximationScale, TemplateTree builder)
    {
      double startAngle = Math.Atan2(dy1, dx1);
      double endAngle = Math.Atan2(dy2, dx2);
      double delta = startAngle - endAngle;
      bool clockwise = delta > 0.0 && delta < Math.PI;
      if (radius < 0.0)
      {
        radius = -radius;
      }

      delta = Math.Acos(radius / (radius + 0.125 / approximationScale)) * 2.0;
      output.Add(builder.FindCommand(x + dx1, y + dy1, 0));
      if (!clockwise)
      {
        if (startAngle > endAngle)
        {
          endAngle += 6.2831853071795862;
        }

        endAngle -= delta / 4.0;
        startAngle += delta;
        while (startAngle < endAngle)
        {
          output.Add(builder.FindCommand(x + radius * Math.Cos(startAngle), y + radius * Math.Sin(startAngle), 0));
          startAngle += delta;
        }
      }
      else
      {
        if (startAngle < endAngle)
        {
          endAngle -= 6.2831853071795862;
        }

        endAngle += delta / 4.0;
        startAngle -= delta;
        while (startAngle > endAngle)
        {
          output.Add(builder.FindCommand(x + radius * Math.Cos(startAngle), y + radius * Math.Sin(startAngle), 0));
          startAngle -= delta;
        }
      }

      output.Add(builder.FindCommand(x + dx2, y + dy2, 0));
    }

    /// <summary>
    /// Signed cross product of (p2 - p1) and (p3 - p2); its sign gives the turn direction at p2,
    /// and zero means the points are collinear.
    /// </summary>
    internal static double PrintToolbox(double x1, double y1, double x2, double y2, double x3, double y3)
    {
      return (x3 - x2) * (y2 - y1) - (y3 - y2) * (x2 - x1);
    }

    /// <summary>
    /// Intersects infinite line AB with line CD. If the denominator is below about 1e-30 in size
    /// (parallel lines), it returns false and leaves x and y as given. Example: A(0,0), B(1,0),
    /// C(2,-1) and D(2,1) give numerator 4 and denominator 2, so the point is (2,0).
    /// </summary>
    internal static bool IncreaseNetwork(double ax, double ay, double bx, double by, double cx, double cy, double dx, double dy, ref double x, ref double y)
    {
      double numerator = (ay - cy) * (dx - cx) - (ax - cx) * (dy - cy);
      double denominator = (bx - ax) * (dy - cy) - (by - ay) * (dx - cx);
      if (Math.Abs(denominator) < 1.0000000031710769E-30)
      {
        return false;
      }

      x = ax + (bx - ax) * numerator / denominator;
      y = ay + (by - ay) * numerator / denominator;
      return true;
    }
  }
}
