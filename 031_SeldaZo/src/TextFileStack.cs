/*
 * Converts a linked list of graphic path items into a WPF Path whose PathGeometry holds one figure
 * per move item, passing every point through the given matrix. The items are walked once; codes 1
 * to 6 give move, line, three forms of cubic curve and close. At each move, the close lookahead
 * from SearchPage decides whether the figure is drawn closed. Three static arrays translate small
 * integer codes into WPF line join, line cap and fill rule values.
 */
using System.Windows.Media;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Windows.Shapes;

namespace SeldaZo
{
  internal class TextFileStack
  {
    internal static System.Windows.Media.PenLineJoin[] activeVersion = new System.Windows.Media.PenLineJoin[]{ System.Windows.Media.PenLineJoin.Miter , System.Windows.Media.PenLineJoin.Round , System.Windows.Media.PenLineJoin.Bevel} ;

    internal static System.Windows.Media.PenLineCap[] currentUri = new System.Windows.Media.PenLineCap[]{ System.Windows.Media.PenLineCap.Flat , System.Windows.Media.PenLineCap.Round , System.Windows.Media.PenLineCap.Square} ;

    internal static System.Windows.Media.FillRule[] valuesLength = new System.Windows.Media.FillRule[]{ System.Windows.Media.FillRule.EvenOdd , System.Windows.Media.FillRule.Nonzero} ;

    /// <summary>
    /// valuesLength sets IsStroked on each segment, rootLine sets IsFilled on each figure, and
    /// addressDisposed becomes the geometry's fill rule.
    /// </summary>
    internal static System.Windows.Shapes.Path LoadDeployment(MivaFen.Rendering.Core.GraphicPath activeVersion, MivaFen.Graphics.PdfMatrix currentUri, bool valuesLength, bool rootLine, System.Windows.Media.FillRule addressDisposed) {
      // Current point after transformation, needed by item 4, whose first control point is the
      // current point.
      double nextVersion = (double) 0, outputHeader = (double) 0;
      double namesInstance, firstVariable, currentLock, visualInstance, loggerDevice, textWriterInstance;
      System.Windows.Shapes.Path networkName = new System.Windows.Shapes.Path();
      System.Windows.Media.PathGeometry httpClientSet = new System.Windows.Media.PathGeometry();
      httpClientSet.FillRule = addressDisposed;
      System.Windows.Media.PathFigure versionLength = null;
      MivaFen.Rendering.Core.GraphicPathItem listLoop = activeVersion.Start;
      // Close lookahead for the first figure. It is refreshed only when a close item is met,
      // starting from the item after it.
      MivaFen.Rendering.Core.GraphicPathItem textFileInfo = SearchPage(listLoop);
      for (; listLoop != null; listLoop = listLoop.Next) {
        switch (listLoop.ItemCommand) {
          // Opens a new figure; the later segment items add to versionLength, so they assume a
          // figure already exists.
          case 1:{
            namesInstance = listLoop.Points[0];
            firstVariable = listLoop.Points[1];
            currentUri.TransformPoint(ref namesInstance, ref firstVariable);
            versionLength = new System.Windows.Media.PathFigure();
            httpClientSet.Figures.Add(versionLength);
            versionLength.StartPoint = new System.Windows.Point(namesInstance, firstVariable);
            versionLength.IsClosed = (textFileInfo != null);
            versionLength.IsFilled = rootLine;
            nextVersion = namesInstance;
            outputHeader = firstVariable;
            break;
          }
          case 2:{
            namesInstance = listLoop.Points[0];
            firstVariable = listLoop.Points[1];
            currentUri.TransformPoint(ref namesInstance, ref firstVariable);
            System.Windows.Media.PathSegment xmlDataReader = new System.Windows.Media.LineSegment(new System.Windows.Point(namesInstance, firstVariable), valuesLength);
            xmlDataReader.IsSmoothJoin = true;
            versionLength.Segments.Add(xmlDataReader);
            nextVersion = namesInstance;
            outputHeader = firstVariable;
            break;
          }
          // Three transformed points in order: two control points, then the end point.
          case 3:{
            namesInstance = listLoop.Points[0];
            firstVariable = listLoop.Points[1];
            currentUri.TransformPoint(ref namesInstance, ref firstVariable);
            currentLock = listLoop.Points[2];
            visualInstance = listLoop.Points[3];
            currentUri.TransformPoint(ref currentLock, ref visualInstance);
            loggerDevice = listLoop.Points[4];
            textWriterInstance = listLoop.Points[5];
            currentUri.TransformPoint(ref loggerDevice, ref textWriterInstance);
            System.Windows.Media.BezierSegment iodirectory = new System.Windows.Media.BezierSegment(new System.Windows.Point(namesInstance, firstVariable), new System.Windows.Point(currentLock, visualInstance), new System.Windows.Point(loggerDevice, textWriterInstance), valuesLength);
            iodirectory.IsSmoothJoin = true;
            versionLength.Segments.Add(iodirectory);
            nextVersion = loggerDevice;
            outputHeader = textWriterInstance;
            break;
          }
          // Only two points are given; the current point serves as the first control point.
          case 4:{
            namesInstance = listLoop.Points[0];
            firstVariable = listLoop.Points[1];
            currentUri.TransformPoint(ref namesInstance, ref firstVariable);
            currentLock = listLoop.Points[2];
            visualInstance = listLoop.Points[3];
            currentUri.TransformPoint(ref currentLock, ref visualInstance);
            System.Windows.Media.BezierSegment subsystemCategory = new System.Windows.Media.BezierSegment(new System.Windows.Point(nextVersion, outputHeader), new System.Windows.Point(namesInstance, firstVariable), new System.Windows.Point(currentLock, visualInstance), valuesLength);
            subsystemCategory.IsSmoothJoin = true;
            versionLength.Segments.Add(subsystemCategory);
            nextVersion = currentLock;
            outputHeader = visualInstance;
            break;
          }
          // Only two points are given; the end point is repeated as the second control point.
          case 5:{
            namesInstance = listLoop.Points[0];
            firstVariable = listLoop.Points[1];
            currentUri.TransformPoint(ref namesInstance, ref firstVariable);
            currentLock = listLoop.Points[2];
            visualInstance = listLoop.Points[3];
            currentUri.TransformPoint(ref currentLock, ref visualInstance);
            System.Windows.Media.BezierSegment taskTable = new System.Windows.Media.BezierSegment(new System.Windows.Point(namesInstance, firstVariable), new System.Windows.Point(currentLock, visualInstance), new System.Windows.Point(currentLock, visualInstance), valuesLength);
            taskTable.IsSmoothJoin = true;
            versionLength.Segments.Add(taskTable);
            nextVersion = currentLock;
            outputHeader = visualInstance;
            break;
          }
          // A close item ends the current figure, so the lookahead moves on to the figure that
          // follows it.
          case 6:{
            textFileInfo = SearchPage(listLoop.Next);
            } break;
        }
      }
      // Freezing makes the geometry read-only, which lets WPF share it across threads.
      httpClientSet.Freeze();
      networkName.Data = httpClientSet;
      return networkName;
    }

    /// <summary>
    /// Returns the first close command at or after the given item and before the next move, or
    /// null. The exact sequence
    /// move, line, close, end is reported as open, so a two-point segment is never drawn as a
    /// closed figure.
    /// </summary>
    private static MivaFen.Rendering.Core.GraphicPathItem SearchPage(MivaFen.Rendering.Core.GraphicPathItem activeVersion) {
      MivaFen.Rendering.Core.GraphicPathItem currentUri = null;
      if (activeVersion != null && activeVersion.ItemCommand == 1 && activeVersion.Next != null && activeVersion.Next.ItemCommand == 2 && activeVersion.Next.Next != null && activeVersion.Next.Next.ItemCommand == 6 && activeVersion.Next.Next.Next == null) {
        return null;
      }
      // The starting item is exempt from the move test, so a scan begun at a move covers that
      // move's own figure and stops at the next move.
      for (MivaFen.Rendering.Core.GraphicPathItem figureStart = activeVersion; activeVersion != null; activeVersion = activeVersion.Next) {
        if (activeVersion.ItemCommand == 1 && activeVersion != figureStart) {
          break;
        }
        if (activeVersion.ItemCommand == 6) {
          currentUri = activeVersion;
          break;
        }
      }
      return currentUri;
    }
  }
}
