/*
 * A mutable pair of doubles, both zero by default; SplitDockingPane reads and writes x, and
 * IncreaseXmlFile reads and writes y.
 */
namespace MivaFen.Render.Win
{
  internal class SolutionEventArgs
  {
    double x = 0;
    double y = 0;

    internal SolutionEventArgs()
    {
    }

    internal SolutionEventArgs(double x, double y)
    {
      this.x = x;
      this.y = y;
    }

    internal double SplitDockingPane
    {
      get { return x; }
      set { x = value; }
    }

    internal double IncreaseXmlFile
    {
      get { return y; }
      set { y = value; }
    }
  }
}
