// Stand-in for the host's script runtime (Rhino.Runtime.Code): the host's Visual Basic compiler, handing on
// to Roslyn.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.VisualBasic;
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Execution.Roslyn
{
  public partial class VBCompileRequest
  {
    public BuildContext Context { get; }
    public LanguageVersion LanguageVersion { get; }
    public string AssemblyName { get; }
    public ICollection<CompileSource> Sources { get; }
    public ICollection<CompileReference> References { get; }
    /// <summary>Preprocessor symbols besides the build's own compile guards; may be null.</summary>
    public IEnumerable<string> Defines { get; }
    public bool Optimize { get; }

    public VBCompileRequest(BuildContext context, LanguageVersion languageVersion, string assemblyName,
                            ICollection<CompileSource> sources, ICollection<CompileReference> references,
                            IEnumerable<string> defines, bool optimize)
    {
      Context = context;
      LanguageVersion = languageVersion;
      AssemblyName = assemblyName;
      Sources = sources;
      References = references;
      Defines = defines;
      Optimize = optimize;
    }
  }

  public static partial class VBCompiler
  {
    public static bool TryCompile(VBCompileRequest request, out MemoryStream assembly, out Diagnosis diagnosis)
    {
      var symbols = request.Context.CompileGuards.Select(g => g.Identifier).Concat(request.Defines ?? Enumerable.Empty<string>())
                           .Select(s => new KeyValuePair<string, object>(s, true));
      var parse = new VisualBasicParseOptions(request.LanguageVersion, preprocessorSymbols: symbols);

      var options = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
        optimizationLevel: request.Optimize ? OptimizationLevel.Release : OptimizationLevel.Debug);

      var compilation = VisualBasicCompilation.Create(Path.GetFileNameWithoutExtension(request.AssemblyName),
        request.Sources.Select(s => VisualBasicSyntaxTree.ParseText(SourceText.From(s.Text, Encoding.UTF8), parse, s.Path)),
        RoslynEmit.GetReferences(request.References), options);

      return RoslynEmit.TryEmit(compilation, out assembly, out diagnosis);
    }
  }
}
