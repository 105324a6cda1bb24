/*
 * Base for integer lookup tables of size entries scaled to maxValue, built from a ConditionContext
 * curve. PrintServer picks which builder fills the table.
 */
namespace MivaFen.Xamarin.Mac
{
  internal abstract class DialogScope : SymbolToken
  {
    internal int urlHandle;
    internal int[] lockHeader;

    /// <summary>
    /// Builds a table with no source curve, so the base receives null.
    /// </summary>
    protected internal DialogScope(int size, int maxValue) : base(null, size)
    {
      this.lockHeader = new int[size];
      this.urlHandle = maxValue;
    }

    protected internal DialogScope(ConditionContext curve, int size, int maxValue) : base(curve, size)
    {
      this.urlHandle = maxValue;
      this.lockHeader = new int[size];
    }

    internal static DialogScope PrintServer(ConditionContext curve, int size, int maxValue)
    {
      // If the curve's userDataPosition is 1, the table is built as a power curve by
      // RegistryTable. Any other value builds it by interpolation in NodeSite.
      if (curve.userDataPosition == 1)
      {
        return new RegistryTable(curve, size, maxValue);
      }
      return new NodeSite(curve, size, maxValue);
    }

    internal int ConnectActivity(int index)
    {
      return this.lockHeader[index];
    }
  }
}
