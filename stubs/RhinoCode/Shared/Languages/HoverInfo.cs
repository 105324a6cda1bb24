// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the editor shows over a name.
namespace Rhino.Runtime.Code.Languages
{
  public partial class HoverInfo
  {
    public string Content { get; }

    public HoverInfo(string content) => Content = content;
  }
}
