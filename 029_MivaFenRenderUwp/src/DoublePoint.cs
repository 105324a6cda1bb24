namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Holds two doubles, reachable through X and Y in that order.
  /// </summary>
  internal class DoublePoint
  {
    private double x;
    private double y;
    internal DoublePoint() { }
    internal DoublePoint(double x, double y)
    {
      this.x = x;
      this.y = y;
    }

    internal double X
    {
      get { return x; }
      set { x = value; }
    }

    internal double Y
    {
      get { return y; }
      set { y = value; }
    }


  }
}
