/*
 * Wraps the LineTable's LoadSolution, ExtractActivity and FormatTeltanex arrays, each in a new
 * OptionsDesigner, for the inherited ProcessSettings matching code. ExtractDisk calls
 * AttachAspect, and QuoteSolution calls SplitTeltanex after a DisconnectMemory check. In both
 * OutlineEditor constructions, ExtractActivity fills the first slot, LoadSolution the third and
 * FormatTeltanex the fifth. These match the arrays returned by NavigateRegistry, EnableMenu and
 * RebuildToolbar.
 */
using MivaFen;
using MivaFen.Actions;

namespace MivaFen.Xamarin.Android
{
  internal class TemplateResolver : ProcessSettings
  {
    private LineTable containerCache;
    internal TemplateResolver(LineTable versionCache)
      : base()
    {
      containerCache = versionCache;
    }
    public override bool ExtractDisk(OutlineSite versionCache)
    {
      ProcessSettings.OptionsDesigner WindowOption = new ProcessSettings.OptionsDesigner(containerCache.LoadSolution);
      OutlineEditor ShellController = new OutlineEditor(new ProcessSettings.OptionsDesigner(containerCache.ExtractActivity), null, WindowOption, null, new ProcessSettings.OptionsDesigner(containerCache.FormatTeltanex), null);
      // Only LoadSolution passes its OrderMenuItem here, with Length - 1 and 1. The other two
      // arrays are passed as lengths alone, unlike in QuoteSolution.
      return AttachAspect(versionCache, containerCache.LoadSolution.Length - 1, WindowOption.OrderMenuItem, 1, containerCache.ExtractActivity.Length, containerCache.FormatTeltanex.Length, containerCache.ExtractQueue, ShellController);
    }
    public override bool QuoteSolution(Bookmark versionCache)
    {
      // An item that DisconnectMemory does not accept returns false before any OptionsDesigner is
      // built.
      if (!containerCache.DisconnectMemory(versionCache.SortCommand.DeleteLine().OpenReference)) { return false; }
      ProcessSettings.OptionsDesigner WindowOption = new ProcessSettings.OptionsDesigner(containerCache.LoadSolution);
      ProcessSettings.OptionsDesigner RegisterOption = new ProcessSettings.OptionsDesigner(containerCache.ExtractActivity);
      ProcessSettings.OptionsDesigner NavigateOption = new ProcessSettings.OptionsDesigner(containerCache.FormatTeltanex);
      OutlineEditor ShellController = new OutlineEditor(RegisterOption, null, WindowOption, null, NavigateOption, null);
      return SplitTeltanex(versionCache, containerCache.LoadSolution.Length - 1, WindowOption.OrderMenuItem, 1, RegisterOption.OrderMenuItem, containerCache.ExtractActivity.Length, NavigateOption.OrderMenuItem, containerCache.FormatTeltanex.Length, containerCache.ExtractQueue, ShellController);
    }
    /// <summary>
    /// Each call builds a new OptionsDesigner, so callers never share one.
    /// </summary>
    protected override WindowInfo.SelectionLayout EnableMenu()
    {
      return new ProcessSettings.OptionsDesigner(containerCache.LoadSolution);
    }
    protected override WindowInfo.SelectionLayout RebuildToolbar()
    {
      return new ProcessSettings.OptionsDesigner(containerCache.FormatTeltanex);
    }
    protected override WindowInfo.SelectionLayout NavigateRegistry()
    {
      return new ProcessSettings.OptionsDesigner(containerCache.ExtractActivity);
    }
  }
}
