// Stand-in for the host's script runtime (Rhino.Runtime.Code): the editor's library browser (a tree of
// packages, modules and entries a language fills on Expand), as the IronPython part (009) fills it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Runtime.Code.Editing
{
  [Flags]
  public enum EditorLibraryKind
  {
    None = 0,
    // The root of a library is a node like any module node: IronPythonHelp tells it by kind Root,
    // IronPythonModuleHelp by kind None and IsRoot.
    Root = None,
    Package = 2,
    Module = 4,
    Function = 8,
    Entry = 16,
    All = Package | Module | Function | Entry,
  }

  /// <summary>Which entries an expand lists: the kinds, and names containing Text (all when empty).</summary>
  public sealed partial record EditorLibraryFilter(string Text, EditorLibraryKind Kind)
  {
    public static EditorLibraryFilter AnyEntry { get; } = new EditorLibraryFilter(string.Empty, EditorLibraryKind.All);

    public bool Matches(string name) => string.IsNullOrEmpty(Text) || name.Contains(Text, StringComparison.OrdinalIgnoreCase);

    public bool MatchesKind(EditorLibraryKind kind) => (Kind & kind) != 0;

    public static EditorLibraryFilter operator |(EditorLibraryFilter filter, EditorLibraryKind kind) => filter with { Kind = filter.Kind | kind };
  }

  public partial class EditorLibraryCard
  {
    public string Title { get; }
    public string Description { get; }

    public EditorLibraryCard(string title, string description)
    {
      Title = title;
      Description = description;
    }
  }

  public partial class EditorLibraryEntry
  {
    public EditorLibraryKind Kind { get; }
    public Uri Uri { get; }
    public string Title { get; }
    public EditorLibraryCard Card { get; }

    public EditorLibraryEntry(EditorLibraryKind kind, Uri uri, string title, EditorLibraryCard card)
    {
      Kind = kind;
      Uri = uri;
      Title = title;
      Card = card;
    }
  }

  public partial class EditorLibraryPath : EditorLibrary.IEditorLibraryPath
  {
    readonly List<EditorLibraryPath> m_paths = new List<EditorLibraryPath>();
    readonly List<EditorLibraryEntry> m_entries = new List<EditorLibraryEntry>();

    public EditorLibraryKind Kind { get; }
    public Uri Uri { get; }
    public string Title { get; }
    public bool IsRoot { get; }
    public IEnumerable<EditorLibraryPath> Paths => m_paths;
    public IEnumerable<EditorLibraryEntry> Entries => m_entries;

    public EditorLibraryPath(EditorLibraryKind kind, Uri uri, string title)
    {
      Kind = kind;
      Uri = uri;
      Title = title;
    }

    internal EditorLibraryPath(EditorLibraryKind kind, Uri uri, string title, bool isRoot) : this(kind, uri, title) => IsRoot = isRoot;

    void EditorLibrary.IEditorLibraryPath.Reset()
    {
      m_paths.Clear();
      m_entries.Clear();
    }

    void EditorLibrary.IEditorLibraryPath.Add(EditorLibraryPath path) => m_paths.Add(path);
    void EditorLibrary.IEditorLibraryPath.Add(EditorLibraryEntry entry) => m_entries.Add(entry);
    void EditorLibrary.IEditorLibraryPath.Remove(EditorLibraryPath path) => m_paths.Remove(path);
  }

  /// <summary>A library the editor browses; the language fills its tree from the root on Expand.</summary>
  public abstract partial class EditorLibrary
  {
    public interface IEditorLibraryPath
    {
      void Reset();
      void Add(EditorLibraryPath path);
      void Add(EditorLibraryEntry entry);
      void Remove(EditorLibraryPath path);
    }

    protected readonly EditorLibraryPath m_root;

    public string Name { get; set; }
    public Version Version { get; set; }
    public Uri Base { get; }
    public EditorLibraryPath Root => m_root;

    public event EventHandler LibraryChanged;

    protected EditorLibrary(Uri baseUri)
    {
      Base = baseUri;
      // Paths under the root have uris relative to Base.
      m_root = new EditorLibraryPath(EditorLibraryKind.Root, new Uri(string.Empty, UriKind.Relative), null, true);
    }

    public abstract void Expand(EditorLibraryPath path);
    public abstract void Expand(EditorLibraryPath path, EditorLibraryFilter filter);
    public abstract void Reduce(EditorLibraryPath path);

    protected virtual void OnLibraryChanged() => LibraryChanged?.Invoke(this, EventArgs.Empty);
  }
}
