namespace MivaFen.Inspector
{
  /// <summary>
  /// How much context a text search gives around each match (MemoryEventArgs.ToggleDatabase): the
  /// number of items before the match and after it; 0 gives none.
  /// </summary>
  public class StreamOptions
  {
    public int SaveLine { get; set; }

    public int RebuildAddin { get; set; }
  }
}
