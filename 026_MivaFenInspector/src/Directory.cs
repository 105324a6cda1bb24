/*
 * Adapts a ConfigContext to the PaneQueue line interface: the text, the width measured after
 * trimming the end, and the drawing all come from the wrapped content, and drawing passes the
 * stream, buffers and targetWidth through unchanged.
 */
namespace MivaFen.Inspector
{
  internal class Directory : PaneQueue
  {
    private ConfigContext content;

    internal Directory(string text, ResourceSite font, NetworkScope bounds) : base(bounds)
    {
      this.content = new ConfigContext(text, font);
    }

    public override string AttachDrive
    {
      get
      {
        return this.content.HidePartition;
      }
    }

    internal override double EditSymbol
    {
      get
      {
        return (double) this.content.DetachStore.DetachVector(this.content.HidePartition.TrimEnd(new char[PaneManagerContextEditor.SaveLine(1401326)]));
      }
    }

    internal override void JoinEmulator(System.IO.Stream stream, byte[] buffer, byte[] numberBuffer, double targetWidth)
    {
      bool written = this.content.AttachNetwork(stream, buffer, numberBuffer, targetWidth);
    }
  }
}
