namespace MivaFen.Inspector
{
  internal partial class NodeSet
  {
    /// <summary>
    /// Index of the last item written: trailing space items are left out, so a line that ends
    /// in spaces is measured and justified without them (-1 for a line of spaces only); as 033's
    /// DialogTree.FindXmlFile.
    /// </summary>
    internal virtual int ExitAssistant
    {
      get
      {
        int last = this.lineAvailable.Count - 1;
        while (last >= 0 && this.lineAvailable[last].CopyLine)
        {
          last--;
        }
        return last;
      }
    }
  }
}
