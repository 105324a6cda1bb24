/*
 * Finds load lines near the top of a script and turns the paths they name into sources to compile
 * alongside it. Parse checks each line until its counter reaches m_maxlines, matching the
 * end-trimmed line against a pattern for "#load" or "// load" with a quoted path. Each path is
 * resolved against the script's Uri when relative and looked up in the storage sites. Every code
 * in the found library becomes a SourceCode. A set removes duplicates, and blank text or no match
 * gives LoadSpecResult.NotSpecified.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Storage;
using Rhino.Runtime.Code.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  /// <summary>
  /// Result of a load scan with the sources found; the private constructor backs the shared
  /// NotSpecified instance, which has none.
  /// </summary>
  internal sealed class LoadSpecResult : CodeSpecifierResult
  {
    #region Instance

    public SourceCode[] Sources { get; }

    private LoadSpecResult() : base(false)
    {
      Sources = Array.Empty<SourceCode>();
    }

    public LoadSpecResult(bool found, IEnumerable<SourceCode> path, ICode code) : base(found, code)
    {
      Sources = path.ToArray();
    }

    #endregion

    #region Static

    public static LoadSpecResult NotSpecified { get; } = new();

    public bool IsValid => m_specified;

    #endregion
  }

  /// <summary>
  ///   This finds using behaviors specified by the `load` command in the source text.
  ///   <code>
  /// #load ".\Test\Test.cs"
  /// using System;
  /// 
  /// public partial class OtherClass
  /// {
  ///   public void OtherMethod()
  ///   {
  ///     CustomMethod();
  ///   }
  /// }
  /// </code>
  /// </summary>
  internal sealed class RoslynLoadSpecifier : CodeSpecifierByText<LoadSpecResult>
  {
    #region Instance

    /// <summary>
    /// Matches "#" or "//", optional spaces, "load", and a quoted path that ends the line. The
    /// match is case-insensitive.
    /// </summary>
    private readonly Regex _pathFinder =
      new(@"^(\/\/|#)\s*load \s*""(?<path>.+)""$", RegexOptions.IgnoreCase);

    public RoslynLoadSpecifier() : base(LoadSpecResult.NotSpecified)
    {
    }

    protected override LoadSpecResult Parse(ICode code)
    {
      var text = code.Text;
      if (!string.IsNullOrWhiteSpace(text))
      {
        var sources = new HashSet<SourceCode>();
        var lineno = TextPosition.Start.LineNumber;
        foreach (var line in text.ToLinesLazy())
        {
          // Load lines only count near the top; the counter starts at the first line number and
          // the scan stops when it reaches m_maxlines.
          if (lineno >= m_maxlines)
            break;

          // TrimEnd lets trailing spaces or a carriage return satisfy the $ anchor; leading spaces
          // are kept, so an indented load line does not match.
          var m = _pathFinder.Match(line.TrimEnd());
          if (m is { Success: true })
            sources.UnionWith(GetSources(m.Groups["path"].Value, code.LanguageSpec, code.Uri));
          lineno++;
        }

        if (sources.Any())
          return new LoadSpecResult(true, sources, code);
      }

      return LoadSpecResult.NotSpecified;
    }

    #endregion

    #region Static

    private static IEnumerable<SourceCode> GetSources(string path, LanguageSpec languageSpec, Uri scriptPath = null)
    {
      ILibrary library = null;
      try
      {
        var uri = path.ToUri();
        if (uri != null)
        {
          // A relative path such as ".\Test\Test.cs" is resolved against the script's own Uri;
          // without one it stays relative.
          if (!uri.IsAbsoluteUri && scriptPath != null)
            uri = new Uri(scriptPath, uri);
          // Only the first storage site that accepts the Uri is queried.
          library = RhinoCode.StorageSites.OfUri(uri).FirstOrDefault()?.Query(uri, languageSpec);
        }
      }
      catch (Exception e)
      {
        // Failures are logged instead of thrown, and the path then yields no sources.
        RhinoCode.Logger.Error($"Failed getting compile sources from {path} | {e}");
      }

      if (library == null)
        yield break;

      foreach (var code in library.Codes)
        yield return new SourceCode(code);
    }

    #endregion
  }
}
