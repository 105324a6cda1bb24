/*
 * Converts the library's path, transform and dash-pattern data into their System.Drawing (GDI+)
 * equivalents. FreeTreeNode walks the path's operator codes in order, pulling coordinates from a
 * separate point array and tracking the current point so each segment starts where the last one
 * ended. CloseCondition builds a GDI+ Matrix, and JoinToolbox narrows a dash pattern from double
 * to float. The three methods share no state.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Runtime.CompilerServices;

namespace Mivoza.Graphics.Win.Gdi
{
 internal class ConditionSettings
 {
    
  internal static System.Drawing.Drawing2D.GraphicsPath FreeTreeNode(GraphicPath path)
  {
   System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
   float cp_x = 0;
   float cp_y = 0;

   float x1, y1, x2, y2, x3, y3;

   // Operators and points are read in lockstep: each operator consumes a fixed number of
   // coordinates, so pic must advance by exactly as many values as its case reads; a code outside
   // 0–5 reads no points and adds nothing.
   int pic = path.PointsStart;
   for (int opc = path.OperatorsStart; opc < path.OperatorsStart + path.OperatorsCount; opc++)
   {
    switch (path.Operators[opc])
    {
     case 0: // move operator
      cp_x = (float)path.Points[pic++];
      cp_y = (float)path.Points[pic++];
      // A move adds no segment to gp; it only sets the current point and opens a new figure for
      // the segments that follow.
      gp.StartFigure();
      break;

     case 1: // line operator
      x1 = (float)path.Points[pic++];
      y1 = (float)path.Points[pic++];
      gp.AddLine(cp_x, cp_y, x1, y1);
      cp_x = x1;
      cp_y = y1;
      break;

     case 2: // bezier operator with 2 control points
      x1 = (float)path.Points[pic++];
      y1 = (float)path.Points[pic++];
      x2 = (float)path.Points[pic++];
      y2 = (float)path.Points[pic++];
      x3 = (float)path.Points[pic++];
      y3 = (float)path.Points[pic++];
      gp.AddBezier(cp_x, cp_y, x1, y1, x2, y2, x3, y3);
      cp_x = x3;
      cp_y = y3;
      break;

     case 3: // bezier operator with 1 control points
      x1 = (float)path.Points[pic++];
      y1 = (float)path.Points[pic++];
      x3 = (float)path.Points[pic++];
      y3 = (float)path.Points[pic++];
      // The first control point is the current point itself; e.g. from (0,0) with points
      // (10,20),(30,40) the curve gets control points (0,0),(10,20) and ends at (30,40).
      gp.AddBezier(cp_x, cp_y, cp_x, cp_y, x1, y1, x3, y3);
      cp_x = x3;
      cp_y = y3;
      break;
      
     case 4: // bezier operator with 1 control points
      x1 = (float)path.Points[pic++];
      y1 = (float)path.Points[pic++];
      x3 = (float)path.Points[pic++];
      y3 = (float)path.Points[pic++];
      // Here the second control point repeats the end point, so (10,20),(30,40) from (0,0) yields
      // control points (10,20),(30,40) ending at (30,40).
      gp.AddBezier(cp_x, cp_y, x1, y1, x3, y3, x3, y3);
      cp_x = x3;
      cp_y = y3;
      break;

     case 5: // close subpath operator
      gp.CloseFigure();
      break;
    }
   }
   return gp;
  }
  
  internal static System.Drawing.Drawing2D.Matrix CloseCondition(PdfMatrix matrix)
  {
   // Only when all four linear entries are zero are M11 and M22 set to 1, so the result becomes a
   // pure translation by TX,TY instead of collapsing every point to one spot.
   if(matrix.M11 == 0)
   {
    if(matrix.M12 == 0)
    {
     if(matrix.M21 == 0)
     {
      if(matrix.M22 == 0)
      {
       matrix.M11 = 1;
       matrix.M22 = 1;
      }
     }
    }
   }
   return new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.TX, (float)matrix.TY);
  }

  internal static float[] JoinToolbox(double[] dashPattern)
  {
   // An empty pattern yields an empty array; a null pattern throws when Length is read.
   float[] fltDashPattern = new float[dashPattern.Length];
   for(int i = 0; i < dashPattern.Length; i++)
   {
    fltDashPattern[i] = (float)dashPattern[i];
   }
   return fltDashPattern;
  }
 }
}
