// Stand-in for the host program's own C# and Visual Basic languages (which can't be had here): the concrete
// language and script classes it derives from part 010's CSharp<TCode>/CSharpCode and
// VisualBasic<TCode>/VisualBasicCode, and their registration in RhinoCode.Languages so that
// RhinoCode.RunScript runs .cs and .vb scripts in them.
using System;
using System.IO;
using Rhino.Runtime.Code.Execution;
using CSharpVersion = Microsoft.CodeAnalysis.CSharp.LanguageVersion;
using VBVersion = Microsoft.CodeAnalysis.VisualBasic.LanguageVersion;

namespace Rhino.Runtime.Code.Languages.Roslyn.Host
{
  public sealed class CSharpScriptCode : CSharpCode
  {
    public CSharpScriptCode(ILanguage language, CSharpVersion version, string text) : base(language, null, version, text, false) { }
  }

  public sealed class CSharpScript : CSharp<CSharpScriptCode>
  {
    public CSharpScript() : base("C#", "csharp") { }

    public override Code CreateCode(string text) => new CSharpScriptCode(this, CSharpVersion, text);
  }

  public sealed class VisualBasicScriptCode : VisualBasicCode
  {
    public VisualBasicScriptCode(ILanguage language, VBVersion version, string text) : base(language, null, version, text, false) { }

    // The editor support the host offers for Visual Basic is none: these are never asked for.
    protected override void BeginSupport() { }
    protected override void EndSupport() { }
    protected override System.Collections.Generic.IEnumerable<HoverInfo> GetHovers(SupportRequest request, int position, HoverOptions options) => Array.Empty<HoverInfo>();
    protected override System.Collections.Generic.IEnumerable<CompletionInfo> GetCompletions(SupportRequest request, int position, CompleteOptions options) => Array.Empty<CompletionInfo>();
    protected override System.Collections.Generic.IEnumerable<SignatureInfo> GetSignatures(SupportRequest request, int position, CompleteSignatureOptions options) => Array.Empty<SignatureInfo>();
  }

  public sealed class VisualBasicScript : VisualBasic<VisualBasicScriptCode>
  {
    public VisualBasicScript() : base("Visual Basic", "vb") { }

    protected override Core.RoslynLanguageServer<VisualBasicScriptCode, VBVersion> CreateLanguageServer() => null;

    public override Code CreateCode(string text) => new VisualBasicScriptCode(this, VisualBasicVersion, text);
  }

  public static class RoslynHost
  {
    static readonly Lazy<CSharpScript> s_csharp = new Lazy<CSharpScript>(() => new CSharpScript());
    static readonly Lazy<VisualBasicScript> s_vb = new Lazy<VisualBasicScript>(() => new VisualBasicScript());

    /// <summary>The host's one C# language, started on first use.</summary>
    public static CSharpScript CSharp => s_csharp.Value;

    /// <summary>The host's one Visual Basic language, started on first use.</summary>
    public static VisualBasicScript VisualBasic => s_vb.Value;

    /// <summary>Makes RhinoCode.RunScript run .cs and .vb scripts in these languages.</summary>
    public static void Register()
    {
      RhinoCode.Languages[".cs"] = ("csharp", (uri, context) => RunScript(CSharp, uri, context));
      RhinoCode.Languages[".vb"] = ("vb", (uri, context) => RunScript(VisualBasic, uri, context));
    }

    static void RunScript(ILanguage language, Uri uri, RunContext context)
    {
      var code = language.CreateCode(File.ReadAllText(uri.LocalPath));
      code.Uri = uri;
      code.Title = Path.GetFileName(uri.LocalPath);
      code.Run(context);
    }
  }
}
