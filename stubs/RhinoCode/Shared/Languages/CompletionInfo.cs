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

    /// <summary>The text the item is filtered by, when it differs from Text.</summary>
    public string FilterText { get; }

    /// <summary>The lines the item replaces when it is picked.</summary>
    public Text.TextRange Range { get; }

    public CompletionInfo(string text, string detail, string description, string sortText, string filterText, string commit, CompletionKind kind, Text.TextRange range)
      : this(text, detail, description, sortText, commit, kind)
    {
      FilterText = filterText;
      Range = range;
    }

    public override string ToString() => $"{Kind} {Text}";
  }
}
