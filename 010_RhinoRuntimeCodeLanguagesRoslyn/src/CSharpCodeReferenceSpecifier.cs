/*
 * Finds `load` lines near the top of a C# script and turns each path they name into the source
 * codes of the library at that path. Parse scans lines up to a limit, resolves each path against
 * the script's own Uri through the registered storage sites, and collects the results into a
 * ReferenceSpecResult, or NotSpecified when nothing is found.
 */
namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Rhino.Runtime.Code.Execution;
  using Rhino.Runtime.Code.Languages;
  using Rhino.Runtime.Code.Storage;
  using Rhino.Runtime.Code.Text;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;

  #region Result

  public class ReferenceSpecResult : CodeSpecifierResult
  {
    /// <summary>
    /// Shared result meaning not found, with no sources; Parse returns it for blank text or when no
    /// line matches.
    /// </summary>
    public static ReferenceSpecResult NotSpecified { get; } = new ReferenceSpecResult();

    private ReferenceSpecResult() : base(false)
    {
      this.Sources = Array.Empty<SourceCode>();
    }

    public ReferenceSpecResult(bool found, IEnumerable<SourceCode> path, ICode code) : base(found,code)
    {
      this.Sources = path.ToArray();
    }

    public SourceCode[] Sources { get; }

    public bool IsValid => this.m_specified;
  }

  #endregion Result

  #region Specifier

  public class CSharpCodeReferenceSpecifier : CodeSpecifierByText<ReferenceSpecResult>
  {
    #region private helpers

    /// <summary>
    /// Relative paths are resolved against the script's Uri, and the first storage site for the
    /// result is queried for a library. Errors are logged and yield nothing, as does a path with no
    /// site or no library.
    /// </summary>
    private static IEnumerable<SourceCode> GetSources(string path, LanguageSpec languageSpec, Uri scriptPath = null)
    {
      IStorageSiteLibrary library = null;

      try
      {
        var uri = path.ToUri();

        if (uri is object)
        {
          if (!uri.IsAbsoluteUri && scriptPath is object)
            uri = new Uri(scriptPath, uri);

          var site = RhinoCode.StorageSites.OfUri(uri).FirstOrDefault();

          library = site?.Query(uri, languageSpec);
        }
      }
      catch (Exception exception)
      {
        RhinoCode.Logger.Error($"Failed getting compile sources from {path} | {exception}");
      }

      if (library is null)
        yield break;

      foreach (var code in library.GetCodes())
        yield return new SourceCode(code);
    }

    #endregion private helpers

    /// <summary>
    /// Matches a whole line such as `#load "lib.cs"` or `// load "lib.cs"`, in any letter case; at
    /// least one space must follow `load`, so `#load"lib.cs"` does not match. The `//` form is what
    /// CSharpCodeScriptTransformer turns `#load` into.
    /// </summary>
    protected readonly Regex m_pathFinder
      = new Regex(@"^(\/\/|#)\s*load \s*""(?<path>.+)""$", RegexOptions.IgnoreCase);

    public CSharpCodeReferenceSpecifier() : base(ReferenceSpecResult.NotSpecified)
    {
    }

    protected override ReferenceSpecResult Parse(ICode code)
    {
      var text = code.Text;

      if (string.IsNullOrWhiteSpace(text))
        return ReferenceSpecResult.NotSpecified;

      var lines = text.ToLinesLazy(true);

      var sources = new HashSet<SourceCode>();

      var currentLine = TextPosition.Start.LineNumber;
      foreach (var line in lines)
      {
        // Only the first m_maxlines lines are scanned, so `load` lines further down are ignored.
        if (currentLine >= this.m_maxlines) break;

        var compileMatch = this.m_pathFinder.Match(line.TrimEnd());
        if (compileMatch is object && compileMatch.Success)
        {
          sources.UnionWith(
            CSharpCodeReferenceSpecifier.GetSources(compileMatch.Groups["path"].Value,
              code.LanguageSpec, code.Uri));
        }

        ++currentLine;
      }

      return sources.Any() ? new ReferenceSpecResult(true, sources, code) : ReferenceSpecResult.NotSpecified;
    }
  }

  #endregion Specifier
}
