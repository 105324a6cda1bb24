/*
 * Replaces the current glyph with a sequence of zero, one or more glyph ids taken from
 * PluginSerializer data. TestCondition accepts an input only when LoadEditor is 1 and its first
 * FindStub id is in BatchBuildImage coverage. ViewIcon maps the current glyph's coverage index to
 * a JoinMenu sequence, and RemoveRegistry applies it.
 */
namespace MivaFen.Wpf
{
  internal class IconEditor : QueueResolver
  {
    private PluginSerializer versionList;

    internal IconEditor(PluginSerializer previousName)
    {
      this.versionList = previousName;
    }

    public override bool TestCondition(BitmapFactory previousName)
    {
      return (int)previousName.LoadEditor == 1 && this.versionList.BatchBuildImage.BatchBuildStub(previousName.FindStub[0]);
    }

    public override bool ViewIcon(SolutionEventArgs previousName)
    {
      int coverageIndex = this.versionList.BatchBuildImage.ProcessWindow(previousName.AllocateBitmap.ExtractConnection().ShowOptions);
      return coverageIndex != -1 && this.RemoveRegistry(previousName, this.versionList.JoinMenu[coverageIndex]);
    }

    private bool RemoveRegistry(SolutionEventArgs previousName, int[] nextLog)
    {
      // One id replaces the glyph in place and zero ids delete it through FreeServer; both cases
      // return true.
      int count = nextLog.Length;
      if (count == 1)
      {
        previousName.ToggleDialog(nextLog[0]);
        return true;
      }
      if (count == 0)
      {
        previousName.AllocateBitmap.FreeServer();
        return true;
      }
      // Flag 2 goes with each output glyph when the source glyph's ConnectOutline is true.
      int flags = previousName.AllocateBitmap.ExtractConnection().ConnectOutline() ? 2 : 0;
      int ligatureId = (int)previousName.AllocateBitmap.ExtractConnection().EditPage();
      for (int i = 0; i < count; i++)
      {
        // When the source's ligature id is 0, each output gets its position i through SplitProcess
        // before it is emitted.
        if (ligatureId == 0)
        {
          previousName.AllocateBitmap.ExtractConnection().SplitProcess(i);
        }
        previousName.ReplaceAssistant(nextLog[i], flags);
      }
      // DisconnectProject runs once, after every glyph of a multi-glyph sequence has been emitted.
      previousName.AllocateBitmap.DisconnectProject();
      return true;
    }
  }
}
