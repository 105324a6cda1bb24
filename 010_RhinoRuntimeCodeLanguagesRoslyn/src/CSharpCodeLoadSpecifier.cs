/*
 * Scans the top lines of a script for load directives such as `// load "path"` or `# load "path"`
 * and turns each path into source code entries. Parse matches each trimmed line against the
 * pattern and stops after m_maxlines lines. GetSources turns each matched path into a set of
 * sources: it resolves relative paths against the script's Uri, asks the first storage site for
 * that Uri for a library, and yields one SourceCode per code in it. Errors are logged and yield
 * nothing. When no sources are found, the shared NotSpecified result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rhino.Runtime.Code.Text;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Storage;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
	internal sealed class LoadSpecResult : CodeSpecifierResult
  {
    public static LoadSpecResult NotSpecified { get; } = new LoadSpecResult();

    public bool IsValid => m_specified;

    public SourceCode[] Sources { get; }

    private LoadSpecResult() : base(false) { Sources = Array.Empty<SourceCode>(); }

    public LoadSpecResult(bool found, IEnumerable<SourceCode> path, ICode code) : base(found, code)
    {
      Sources = path.ToArray();
    }
  }

  internal sealed class CSharpCodeLoadSpecifier : CodeSpecifierByText<LoadSpecResult>
  {
    /// <summary>
    /// Case-insensitive; at least one whitespace must follow the comment marker, and a literal
    /// space must follow "load", so "//load" does not match.
    /// </summary>
    private readonly Regex _pathFinder = new Regex("^(\\/\\/|#)\\s+load \\s*\"(?<path>.+)\"$", RegexOptions.IgnoreCase);

    public CSharpCodeLoadSpecifier() : base(LoadSpecResult.NotSpecified)
    {
    }

    protected override LoadSpecResult Parse(ICode code)
    {
      var text = code.Text;
      if (!string.IsNullOrWhiteSpace(text))
      {
        var sources = new HashSet<SourceCode>();
        var ln = TextPosition.Start.LineNumber;
        foreach (var line in text.ToLinesLazy())
        {
          // The counter starts at TextPosition.Start.LineNumber, so the number of lines read
          // depends on that start value as well as m_maxlines.
          if (ln >= m_maxlines)
            break;

          // Trailing whitespace is trimmed so the closing quote can sit at the `$` anchor.
          var mch = _pathFinder.Match(line.TrimEnd());
          if (mch != null && mch.Success)
            sources.UnionWith(GetSources(mch.Groups["path"].Value, code.LanguageSpec, code.Uri));

          ln++;
        }

        if (sources.Any())
          return new LoadSpecResult(true, sources, code);
      }

      return LoadSpecResult.NotSpecified;
    }

    private static IEnumerable<SourceCode> GetSources(string path, LanguageSpec languageSpec, Uri scriptPath = null)
    {
      ILibrary lib = null;
      try
      {
        var uri = path.ToUri();
        if (uri != null)
        {
          if (!uri.IsAbsoluteUri)
          {
            // A relative path with no script Uri is queried as it stands.
            if (scriptPath != null)
              uri = new Uri(scriptPath, uri);
          }
          lib = RhinoCode.StorageSites.OfUri(uri).FirstOrDefault()?.Query(uri, languageSpec);
        }
      }
      catch (Exception ex)
      {
        RhinoCode.Logger.Error($"Failed getting compile sources from {path} | {ex}");
      }

      if (lib == null)
        yield break;

      foreach (var code in lib.Codes)
        yield return new SourceCode(code);
    }
  }
}
