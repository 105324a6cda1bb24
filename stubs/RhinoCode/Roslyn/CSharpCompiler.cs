// Stand-in for the host's script runtime (Rhino.Runtime.Code): the host's C# compiler, handing on to Roslyn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;
using Rhino.Runtime.Code.Diagnostics;

namespace Rhino.Runtime.Code.Execution.Roslyn
{
  public partial class CSharpCompileRequest
  {
    public BuildContext Context { get; }
    public LanguageVersion LanguageVersion { get; }
    public string AssemblyName { get; }
    public ICollection<CompileSource> Sources { get; }
    public ICollection<CompileReference> References { get; }
    /// <summary>Preprocessor symbols besides the build's own compile guards; may be null.</summary>
    public IEnumerable<string> Defines { get; }
    public bool Optimize { get; }
    public bool AllowUnsafe { get; }

    public CSharpCompileRequest(BuildContext context, LanguageVersion languageVersion, string assemblyName,
                                ICollection<CompileSource> sources, ICollection<CompileReference> references,
                                IEnumerable<string> defines, bool optimize, bool allowUnsafe)
    {
      Context = context;
      LanguageVersion = languageVersion;
      AssemblyName = assemblyName;
      Sources = sources;
      References = references;
      Defines = defines;
      Optimize = optimize;
      AllowUnsafe = allowUnsafe;
    }
  }

  /// <summary>The assembly attributes of a script's assembly (its name, version and source identity).</summary>
  public partial class CodeAssemblyInfo
  {
    readonly string m_text;

    internal CodeAssemblyInfo(string text) => m_text = text;

    public CompileSource GetCompileSource() => new CompileSource(m_text, string.Empty);
  }

  public static partial class CSharpCompiler
  {
    public static CodeAssemblyInfo CreateCodeAssemblyInfo(Guid id, string assemblyName, Version version, Guid sourceId)
      => new CodeAssemblyInfo(
           $"[assembly: System.Reflection.AssemblyTitle(\"{assemblyName}\")]\n" +
           $"[assembly: System.Reflection.AssemblyVersion(\"{version}\")]\n" +
           $"[assembly: System.Runtime.InteropServices.Guid(\"{id}\")]\n" +
           $"[assembly: Rhino.Runtime.Code.Execution.SourceIdentityAttribute(\"{sourceId}\")]\n");

    public static bool TryCompile(CSharpCompileRequest request, out MemoryStream assembly, out Diagnosis diagnosis)
    {
      var parse = CSharpParseOptions.Default
        .WithLanguageVersion(request.LanguageVersion)
        .WithPreprocessorSymbols(request.Context.CompileGuards.Select(g => g.Identifier).Concat(request.Defines ?? Enumerable.Empty<string>()));

      var options = new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
        optimizationLevel: request.Optimize ? OptimizationLevel.Release : OptimizationLevel.Debug,
        allowUnsafe: request.AllowUnsafe);

      var compilation = CSharpCompilation.Create(Path.GetFileNameWithoutExtension(request.AssemblyName),
        request.Sources.Select(s => CSharpSyntaxTree.ParseText(SourceText.From(s.Text, Encoding.UTF8), parse, s.Path)),
        RoslynEmit.GetReferences(request.References), options);

      return RoslynEmit.TryEmit(compilation, out assembly, out diagnosis);
    }
  }
}
