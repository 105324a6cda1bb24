/*
 * Turns a path's linked list of drawing items into flat operator and coordinate arrays for a
 * TemplateList, and tests whether a path is an axis-aligned rectangle while computing its bounds.
 * Both methods walk the items from path.Start through Next, and both use the numeric command
 * constants below to tell the item kinds apart.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
  internal class ProjectList
  {
    private const int MoveToCommand = 1;
    private const int LineToCommand = 2;
    private const int CubicToCommand = 3;
    private const int CubicToInitialCommand = 4;
    private const int CubicToFinalCommand = 5;
    private const int CloseCommand = 6;

    /// <summary>
    /// Writes one operator byte per item and copies that item's coordinates in order. For example,
    /// move(0,0), line(10,0), close gives "mlh" and [0,0,10,0]. The arrays are sized from
    /// OperatorCount and PointCount, so those counts must cover everything written.
    /// </summary>
    internal static void JoinMethod(GraphicPath path, TemplateList target)
    {
      byte[] operators = new byte[path.OperatorCount];
      int operatorCount = 0;
      double[] points = new double[path.PointCount];
      int pointCount = 0;

      GraphicPathItem item = path.Start;

      while (item != null)
      {
        switch (item.ItemCommand)
        {
          case MoveToCommand:
            operators[operatorCount++] = (byte)'m';
            points[pointCount++] = item.Points[0];
            points[pointCount++] = item.Points[1];
            break;
          case LineToCommand:
            operators[operatorCount++] = (byte)'l';
            points[pointCount++] = item.Points[0];
            points[pointCount++] = item.Points[1];
            break;
          // A full cubic copies three x,y pairs; the 'v' and 'y' forms below copy two pairs.
          case CubicToCommand:
            operators[operatorCount++] = (byte)'c';
            points[pointCount++] = item.Points[0];
            points[pointCount++] = item.Points[1];
            points[pointCount++] = item.Points[2];
            points[pointCount++] = item.Points[3];
            points[pointCount++] = item.Points[4];
            points[pointCount++] = item.Points[5];
            break;
          case CubicToInitialCommand:
            operators[operatorCount++] = (byte)'v';
            points[pointCount++] = item.Points[0];
            points[pointCount++] = item.Points[1];
            points[pointCount++] = item.Points[2];
            points[pointCount++] = item.Points[3];
            break;
          case CubicToFinalCommand:
            operators[operatorCount++] = (byte)'y';
            points[pointCount++] = item.Points[0];
            points[pointCount++] = item.Points[1];
            points[pointCount++] = item.Points[2];
            points[pointCount++] = item.Points[3];
            break;
          case CloseCommand:
            operators[operatorCount++] = (byte)'h';
            break;
        }
        item = item.Next;
      }
      // Passes both arrays at their allocated length rather than at operatorCount and pointCount.
      target.RegisterImage(operators, points);
    }

    /// <summary>
    /// Returns true for a move followed by three lines and a close, where every side changes
    /// exactly one coordinate. For example, m(0,0) l(10,0) l(10,5) l(0,5) h gives true with bounds
    /// 0,0,10,5. The bounds are set even on false and cover the points read before rejection.
    /// </summary>
    internal static bool OpenBookmark(GraphicPath path, out double minX, out double minY, out double maxX, out double maxY)
    {
      minX = minY = 999999d;
      maxX = maxY = -999999d;

      GraphicPathItem item = path.Start;

      // path.Start must not be null, because it is dereferenced here.
      if (item.ItemCommand != MoveToCommand)
      {
        return false;
      }

      double currentX = item.Points[0];
      double currentY = item.Points[1];

      if (currentX < minX)
      {
        minX = currentX;
      }
      if (currentY < minY)
      {
        minY = currentY;
      }
      if (currentX > maxX)
      {
        maxX = currentX;
      }
      if (currentY > maxY)
      {
        maxY = currentY;
      }

      double startX = currentX;
      double startY = currentY;
      double nextX = 0;
      double nextY = 0;

      int sideCount = 0;

      item = item.Next;

      while (item != null)
      {
        if (item.ItemCommand != LineToCommand)
        {
          return false;
        }

        nextX = item.Points[0];
        nextY = item.Points[1];

        if (nextX < minX)
        {
          minX = nextX;
        }
        if (nextY < minY)
        {
          minY = nextY;
        }
        if (nextX > maxX)
        {
          maxX = nextX;
        }
        if (nextY > maxY)
        {
          maxY = nextY;
        }

        // Rejects a diagonal side and a zero-length side; (10,0) to (10,5) passes, but (10,0) to
        // (10,0) fails.
        if ((currentX == nextX && currentY != nextY) || (currentX != nextX && currentY == nextY))
        {
          currentX = nextX;
          currentY = nextY;
          sideCount++;
        }
        else
        {
          return false;
        }

        item = item.Next;
        // Stops after three sides so that the close supplies the fourth one.
        if (sideCount == 3)
        {
          break;
        }
      }

      if (sideCount != 3)
      {
        return false;
      }

      if (item == null)
      {
        return false;
      }

      if (item.ItemCommand == CloseCommand)
      {
        // The implied closing side back to the start must also be axis-aligned.
        if ((currentX == startX && currentY != startY) || (currentX != startX && currentY == startY))
        {
          bool endsPath = item.Next == null;
          bool closedTwice = false;
          bool endsWithMove = false;
          bool endsWithMoveClose = false;

          // Allows only these trailers after the close: a second close, a lone move, or a move
          // followed by a close.
          if (!endsPath)
          {
            closedTwice = item.Next.ItemCommand == CloseCommand && item.Next.Next == null;
            endsWithMove = item.Next.ItemCommand == MoveToCommand && item.Next.Next == null;
            if (item.Next.Next != null)
            {
              endsWithMoveClose = item.Next.ItemCommand == MoveToCommand && item.Next.Next.ItemCommand == CloseCommand && item.Next.Next.Next == null;
            }
          }

          return endsPath || closedTwice || endsWithMove || endsWithMoveClose;
        }
        else
        {
          return false;
        }
      }

      // Reached when the item after the third side is not a close, such as a fourth line.
      return false;
    }
  }
}
