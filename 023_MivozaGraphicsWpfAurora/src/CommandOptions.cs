/*
 * Copies a slice of a GraphicPath's operator codes and coordinates into new compact arrays and
 * hands both to settings.DisconnectPage. Each operator code from 0 to 5 is mapped to a different
 * byte value, and each code consumes a fixed number of doubles from Points in order: two for codes
 * 0 and 1, six for code 2, four for codes 3 and 4, and none for code 5.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
  internal class CommandOptions
  {
    public CommandOptions()
    {
      
    }

    internal static void EditEmulator(GraphicPath path, WindowSettings settings)
    {
      // At most one entry is written per source operator; a code outside 0 to 5 writes nothing and
      // consumes no points, so unused slots keep their zero value.
      byte[] operators = new byte[path.OperatorsCount];
      int operatorIndex = 0;
      // PointsCount must cover what the operators consume; for example, codes 0, 2, 5 read 2 + 6 +
      // 0 = 8 doubles.
      double[] points = new double[path.PointsCount];
      int pointIndex = 0;

      // The point cursor advances separately from the operator index, so points must be stored in
      // the same order as their operators.
      int sourcePoint = path.PointsStart;
      for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
      {
        switch (path.Operators[i])
        { 
          case 0:
            operators[operatorIndex++] = 109;
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            break;
          case 1:
            operators[operatorIndex++] = 108;
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            break;
          case 2:
            operators[operatorIndex++] = 99;
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            break;
          case 3:
            operators[operatorIndex++] = 118;
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            break;
          case 4:
            operators[operatorIndex++] = 121;
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            points[pointIndex++] = path.Points[sourcePoint++];
            break;
          case 5:
            operators[operatorIndex++] = 104;
            break;
        }
      }
      settings.DisconnectPage(operators, points);
    }
  }
}
