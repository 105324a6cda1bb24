// Stand-in for the host program's own IronPython language (which can't be had here): the concrete language and
// script classes it derives from part 009's IronPython<TCode> and IronPythonCode, and its registration in
// RhinoCode.Languages so that RhinoCode.RunScript runs .py scripts in it.
using System;
using System.IO;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages.IronPython2.Host
{
  public sealed class IronPython2Code : IronPythonCode
  {
    public IronPython2Code(ILanguage language, string text) : base(language, text, false) { }
  }

  public sealed class IronPython2 : IronPython<IronPython2Code>
  {
    public IronPython2() : base("IronPython", "ironpython") { }

    protected override string CreateRuntimeId(int major, int minor, int patch) => $"ironpython{major}.{minor}.{patch}";

    public override Code CreateCode(string text) => new IronPython2Code(this, text);
  }

  public static class IronPythonHost
  {
    static readonly Lazy<IronPython2> s_language = new Lazy<IronPython2>(() => new IronPython2());

    /// <summary>The host's one IronPython language, started (deployed under RhinoCode.Directory) on first use.</summary>
    public static IronPython2 Language => s_language.Value;

    /// <summary>Makes RhinoCode.RunScript run .py scripts in the IronPython language.</summary>
    public static void Register() => RhinoCode.Languages[".py"] = ("ironpython", RunScript);

    static void RunScript(Uri uri, RunContext context)
    {
      var code = Language.CreateCode(File.ReadAllText(uri.LocalPath));
      code.Uri = uri;
      code.Title = Path.GetFileName(uri.LocalPath);
      code.Run(context);
    }
  }
}
