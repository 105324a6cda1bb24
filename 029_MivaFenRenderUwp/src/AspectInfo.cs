namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Holds two doubles, reachable through BuildStub and CleanActivator in that order.
  /// </summary>
  internal class AspectInfo
  {
    private double firstValue;
    private double secondValue;
    internal AspectInfo() { }
    internal AspectInfo(double firstValue, double secondValue)
    {
      this.firstValue = firstValue;
      this.secondValue = secondValue;
    }

    internal double BuildStub
    {
      get { return firstValue; }
      set { firstValue = value; }
    }

    internal double CleanActivator
    {
      get { return secondValue; }
      set { secondValue = value; }
    }


  }
}
