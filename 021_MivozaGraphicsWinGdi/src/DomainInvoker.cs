/*
 * Converts rendering-library geometry into System.Drawing objects: a PdfMatrix into a Matrix, a
 * GraphicPath's operator and point arrays into a GraphicsPath, and a double array into a float
 * array. Each method builds a new output object and converts coordinates by casting doubles to
 * float.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
  internal class DomainInvoker
  {
    internal static System.Drawing.Drawing2D.Matrix ConnectStream(PdfMatrix activeManager)
    {
      // A matrix whose four linear coefficients are all zero would map every point onto (TX, TY),
      // so it is replaced by a unit scale that keeps the translation.
      if (activeManager.M11 == 0 && activeManager.M12 == 0 && activeManager.M21 == 0 && activeManager.M22 == 0)
      {
        activeManager.M11 = 1;
        activeManager.M22 = 1;
      }

      return new System.Drawing.Drawing2D.Matrix((float)activeManager.M11, (float)activeManager.M12, (float)activeManager.M21, (float)activeManager.M22, (float)activeManager.TX, (float)activeManager.TY);
    }

    /// <summary>
    /// Walks OperatorsCount operator codes from OperatorsStart, takes coordinates in pairs from
    /// Points starting at PointsStart, and tracks the current point in constraint and x2. Example:
    /// operators 0, 1, 5 with points 0, 0, 10, 0 start a figure, add a line from (0,0) to (10,0)
    /// and close it. Codes outside 0 to 5 are skipped and consume no points.
    /// </summary>
    internal static System.Drawing.Drawing2D.GraphicsPath SearchAction(GraphicPath activeManager)
    {
      var path = new System.Drawing.Drawing2D.GraphicsPath();
      float constraint = 0;  
      float x2 = 0;
      int pointIndex = activeManager.PointsStart;

      for (int i = activeManager.OperatorsStart; i < activeManager.OperatorsStart + activeManager.OperatorsCount; i++)
      {
        switch (activeManager.Operators[i])
        {
          case 0: // move to
            constraint = (float)activeManager.Points[pointIndex++];
            x2 = (float)activeManager.Points[pointIndex++];
            // Move-to adds no geometry; it only starts a new figure and sets the current point.
            path.StartFigure();
            
            break;

          case 1: // line to
            var x = (float)activeManager.Points[pointIndex++];
            var places = (float)activeManager.Points[pointIndex++];
            path.AddLine(constraint, x2, x, places);

            constraint = x; // update the location
            x2 = places;

            break;

          case 2: // curve to
            x = (float)activeManager.Points[pointIndex++];
            places = (float)activeManager.Points[pointIndex++];
            var y = (float)activeManager.Points[pointIndex++];
            var controlY = (float)activeManager.Points[pointIndex++];
            var endX = (float)activeManager.Points[pointIndex++];
            var endY = (float)activeManager.Points[pointIndex++];
            path.AddBezier(constraint, x2, x, places, y, controlY, endX, endY);

            constraint = endX; // update the location
            x2 = endY;

            break;

          case 3: // curve to, first control point at the current location
            y = (float)activeManager.Points[pointIndex++];
            controlY = (float)activeManager.Points[pointIndex++];
            endX = (float)activeManager.Points[pointIndex++];
            endY = (float)activeManager.Points[pointIndex++];
            path.AddBezier(constraint, x2, constraint, x2, y, controlY, endX, endY);

            constraint = endX; // update the location
            x2 = endY;

            break;

          case 4: // curve to, second control point at the end point
            x = (float)activeManager.Points[pointIndex++];
            places = (float)activeManager.Points[pointIndex++];
            endX = (float)activeManager.Points[pointIndex++];
            endY = (float)activeManager.Points[pointIndex++];
            path.AddBezier(constraint, x2, x, places, endX, endY, endX, endY);

            constraint = endX; // update the location
            x2 = endY;

            break;

          case 5: // close subpath
            path.CloseFigure();
            
            break;
        }
      }

      return path;
    }

    /// <summary>
    /// Narrows each element to float; values beyond float range become infinity, and an empty input
    /// gives an empty result.
    /// </summary>
    internal static float[] BuildMenu(double[] activeManager)
    {
      var result = new float[activeManager.Length];

      for (int i = 0; i < activeManager.Length; i++)
      {
        result[i] = (float)activeManager[i];
      }

      return result;
    }
  }
}
