/*
 * Pairs an integer array from a ReferenceResolverAspectDesigner with a fixed offset, so entries
 * can be read and written raw through the indexer or shifted through the offset helpers. The
 * offset is chosen once in the constructor from the source's managerInstance and addressMap.
 */
namespace MivaFen.Inspector
{
  public class AddinSettingsAspectDesigner
  {
    internal AddinSettingsAspectDesigner(ReferenceResolverAspectDesigner firstContainer)
    {
      values = firstContainer.userDataID;
      int value;
      // At or below the threshold the offset is a single constant; above it, a constant is shifted
      // left by an amount derived from addressMap and then masked.
      if (firstContainer.managerInstance <= (uint) PaneScopeAspectDesigner.HideSolution(2962971))
      {
        value = PaneScopeAspectDesigner.HideSolution(2962975);
      }
      else
        value = PaneScopeAspectDesigner.HideSolution(2962979) << ((int) firstContainer.addressMap - PaneScopeAspectDesigner.HideSolution(2962983) & PaneScopeAspectDesigner.HideSolution(2962987));
      offset = value;
    }

    public int HideSolution
    {
      get => values.Length;
    }

    [System.Runtime.CompilerServices.IndexerName("OrderPackage")]
    public int this[int firstContainer]
    {
      get => values[firstContainer];
      internal set => values[firstContainer] = value;
    }

    /// <summary>
    /// Adds the offset on read, while activeAddress subtracts it on write, so a value stored with
    /// activeAddress comes back unchanged here.
    /// </summary>
    internal int firstContainer(int firstContainer) => values[firstContainer] + offset;

    internal void activeAddress(int firstContainer, int activeAddress) => values[firstContainer] = activeAddress - offset;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int[] values;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int offset;
  }
}
