// Stand-in for the host's script runtime (Rhino.Runtime.Code): one completion item.
namespace Rhino.Runtime.Code.Languages
{
  public partial class CompletionInfo
  {
    public string Text { get; }
    public string Detail { get; }
    public string Description { get; }
    public string SortText { get; }
    /// <summary>The text inserted when the item is picked.</summary>
    public string Commit { get; }
    public CompletionKind Kind { get; }

    public CompletionInfo(string text, string detail, string description, string sortText, string commit, CompletionKind kind)
    {
      Text = text;
      Detail = detail;
      Description = description;
      SortText = sortText;
      Commit = commit;
      Kind = kind;
    }

    public override string ToString() => $"{Kind} {Text}";
  }
}
