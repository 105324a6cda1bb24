// Stand-in for the host's script runtime (Rhino.Runtime.Code): its root, with the logger and running a script
// file by the language registered for its extension.
using System;
using System.Collections.Generic;
using System.IO;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Logging;

namespace Rhino.Runtime.Code
{
  public static partial class RhinoCode
  {
    public static ILogger Logger { get; set; } = new HostLogger();

    /// <summary>
    /// Script languages by file extension (".py", ".cs"): the language id and how it runs a script file (null
    /// when the language only stands in). The host program and the language parts register theirs here.
    /// </summary>
    public static Dictionary<string, (string Id, Action<Uri, RunContext> Run)> Languages { get; } =
      new Dictionary<string, (string, Action<Uri, RunContext>)>(StringComparer.OrdinalIgnoreCase);

    public static void RunScript(Uri uri, RunContext context)
    {
      var path = uri.LocalPath;
      if (!File.Exists(path)) throw new FileNotFoundException($"Script file does not exist: {path}", path);
      if (!Languages.TryGetValue(Path.GetExtension(path), out var language))
        throw new NotSupportedException($"No language is registered for {path}");

      language.Run?.Invoke(uri, context);
      Console.WriteLine($"Ran script {path} ({language.Id})");
    }
  }
}
