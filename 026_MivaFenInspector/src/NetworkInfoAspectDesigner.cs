/*
 * View over an ActionSettingsAspectDesigner that reads the source's members on each access.
 * ReduceAspect is the only writable property and writes straight into the source's aql.
 * ReplaceConnection hands back the AddinSettingsAspectDesigner produced by the source's
 * firstContainer method.
 */
namespace MivaFen.Inspector
{
  public class NetworkInfoAspectDesigner
  {
    internal NetworkInfoAspectDesigner(ActionSettingsAspectDesigner firstContainer) => source = firstContainer;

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
      // LineListAspectDesigner also reads aql live, so a value set here is seen by any such view
      // over the same source.
      set => source.aql = value;
    }

    /// <summary>
    /// Exposing the aqm flag shifts Join and ToggleResource onto aqn and aqo.
    /// </summary>
    public bool SplitBookmark
    {
      get => source.aqm;
    }

    public int Join
    {
      get => source.aqn;
    }

    public int ToggleResource
    {
      get => source.aqo;
    }

    public AddinSettingsAspectDesigner ReplaceConnection() => source.firstContainer();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ActionSettingsAspectDesigner source;
  }
}
