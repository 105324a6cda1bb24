/*
 * Builds one shared SymbolEditor, exposed through SavePartition, whose colorMap maps each index to
 * itself as a byte.
 */
namespace MivaFen.Wpf
{
  internal class SymbolEditor : ConfigFactory
  {
    internal SymbolEditor()
    {
      childId = StubEventArgs.RebuildConfig(608817);

      for (int i = 0; i < colorMap.Length; i++)
        colorMap[i] = (byte)i;

      name = StubEventArgs.RebuildConfig(72495);
    }

    private static SymbolEditor currentGenerator = new SymbolEditor();

    internal static SymbolEditor SavePartition
    {
      get { return currentGenerator; }
    }
  }
}
