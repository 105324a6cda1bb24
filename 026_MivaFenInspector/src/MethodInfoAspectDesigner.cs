/*
 * Settable image-region options with unchecked setters. Left and top start at zero, and the
 * horizontal and vertical subsampling defaults come from PaneScopeAspectDesigner.HideSolution.
 */
namespace MivaFen.Inspector
{
  public class MethodInfoAspectDesigner
  {
    public MethodInfoAspectDesigner()
    {
    }

    public int ImageLeft
    {
      get => imageLeft;
      set => imageLeft = value;
    }

    public int ImageTop
    {
      get => imageTop;
      set => imageTop = value;
    }

    public int SubsamplingDx
    {
      get => subsamplingDx;
      set => subsamplingDx = value;
    }

    public int SubsamplingDy
    {
      get => subsamplingDy;
      set => subsamplingDy = value;
    }

    private int imageLeft;
    private int imageTop;
    /// <summary>
    /// These defaults are looked up for each new instance, and AssistantSettingsAspectDesigner
    /// builds one whenever a Join caller omits settings.
    /// </summary>
    private int subsamplingDx = PaneScopeAspectDesigner.HideSolution(2962959);
    private int subsamplingDy = PaneScopeAspectDesigner.HideSolution(2962963);
  }
}
