/*
 * Read-only view over an ActionSettingsAspectDesigner that exposes seven of its integer members as
 * properties. Each getter reads the source on every access, so later changes in the source show
 * through.
 */
namespace MivaFen.Inspector
{
  public class LineListAspectDesigner
  {
    internal LineListAspectDesigner(ActionSettingsAspectDesigner firstContainer) => source = firstContainer;

    public int BuildDomain
    {
      get => source.aqh;
    }

    public int HideSolution
    {
      get => source.aqi;
    }

    public int OrderPackage
    {
      get => source.aqj;
    }

    public int Publish
    {
      get => source.aqk;
    }

    public int ReduceAspect
    {
      get => source.aql;
    }

    /// <summary>
    /// Unlike NetworkInfoAspectDesigner, this view skips the aqm flag, so SplitBookmark maps to aqn
    /// and Join to aqo.
    /// </summary>
    public int SplitBookmark
    {
      get => source.aqn;
    }

    public int Join
    {
      get => source.aqo;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ActionSettingsAspectDesigner source;
  }
}
