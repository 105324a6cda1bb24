/*
 * Holds a mutable pair of doubles: RemoveCondition reads and writes the first, UpdateDomain the
 * second, and the parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
  internal class VectorResolver
  {
    private double nodePosition;
    private double childLog;
    internal VectorResolver() { }
    internal VectorResolver(double nodePosition, double childLog)
    {
      this.nodePosition = nodePosition;
      this.childLog = childLog;
    }
    internal double RemoveCondition { get { return nodePosition; } set { nodePosition = value; } }
    internal double UpdateDomain { get { return childLog; } set { childLog = value; } }
  }
}
