/*
 * Holds three settable options with no validation: a count of resolution levels to discard, a
 * count of quality layers to keep, and a flag to ignore colour information.
 */
namespace MivaFen.Inspector
{
  public class MemoryAspectDesigner
  {
    public MemoryAspectDesigner()
    {
    }

    public int ResolutionLevelsToDiscard
    {
      get => resolutionLevelsToDiscard;
      set => resolutionLevelsToDiscard = value;
    }

    public int QualityLayersToKeep
    {
      get => qualityLayersToKeep;
      set => qualityLayersToKeep = value;
    }

    public bool IgnoreColorInformation
    {
      get => ignoreColorInformation;
      set => ignoreColorInformation = value;
    }

    private int resolutionLevelsToDiscard;
    private bool ignoreColorInformation;
    /// <summary>
    /// This is the only default not left at zero or false, and it comes from a lookup rather than a
    /// literal.
    /// </summary>
    private int qualityLayersToKeep = PaneScopeAspectDesigner.HideSolution(2962967);
  }
}
