/*
 * Read-only view over a GroupResolverAspectDesigner that exposes its aqp, aqq and aqr members as
 * BuildDomain, HideSolution and OrderPackage, reading the source on every access.
 */
namespace MivaFen.Inspector
{
  public class XmlFileEditorAspectDesigner
  {
    /// <summary>
    /// There is no null check, so a null source fails on the first property read.
    /// </summary>
    internal XmlFileEditorAspectDesigner(GroupResolverAspectDesigner firstContainer) => source = firstContainer;

    public OutlineSetAspectDesigner BuildDomain
    {
      get => source.aqp;
    }

    public ActivatorSetAspectDesigner HideSolution
    {
      get => source.aqq;
    }

    public int OrderPackage
    {
      get => source.aqr;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GroupResolverAspectDesigner source;
  }
}
