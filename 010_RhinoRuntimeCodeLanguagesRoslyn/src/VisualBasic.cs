/*
 * Visual Basic language and code types on top of the Roslyn base classes. The language fixes
 * Visual Basic 16 as its version, "VB" as its error prefix and text execution as its only
 * capability. The code compiles through VBCompiler, naming the assembly after the lowercased Id
 * with ".dll" and reading its optimisation flag from the build options. It reports no editor
 * diagnostics, adds no extra text sources and passes compiler diagnostics through unfiltered.
 */
using System;

using Microsoft.CodeAnalysis.VisualBasic;

using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Execution.Roslyn;
using Rhino.Runtime.Code.Languages;
using Rhino.Runtime.Code.Storage;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Diagnostics;
using System.IO;
using Rhino.Runtime.Code.Text;
using Rhino.Runtime.Code.Text.Nodes;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Rhino.Runtime.Code.Languages.Roslyn.Core;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  public abstract class VisualBasic<TCode> : RoslynLanguage<TCode, LanguageVersion>
    where TCode : VisualBasicCode
  {
    public LanguageVersion VisualBasicVersion { get; } = LanguageVersion.VisualBasic16;

    public sealed override LanguageCapabilities Capabilities { get; } = LanguageCapabilities.ExecutableText;

    public sealed override IEnumerable<IStorageFilter> StorageFilters { get; } = StorageExtensionFilter.VisualBasicFileFilters;

    public VisualBasic(string name, string taxonomy)
      : base(name, taxonomy, new Version(16, 0), "VB")
    {
    }
  }

  public abstract class VisualBasicCode : RoslynCode<LanguageVersion>
  {
    public VisualBasicCode(ILanguage lang, IEnviron env, LanguageVersion langVersion, string text, bool readOnly)
      : base(lang, env, text, readOnly)
    {
      LanguageVersion = langVersion;
      Title = "Untitled.vb";
    }

    protected override IEnumerable<Diagnostic> GetDiagnostics()
    {
      // Editor diagnostics are always empty for this language.
      return Diagnosis.Empty;
    }

    protected override IEnumerable<CompileSource> GetTextReferenceSources()
    {
      return Enumerable.Empty<CompileSource>();
    }

    protected override IEnumerable<Diagnostic> FilterDiagnosis(Diagnosis diagnosis)
    {
      return diagnosis;
    }

    protected override RoslynCompileCache CreateCache(Assembly assembly, BuildContext context)
    {
      return new CSharpCompileCache(this, assembly, context);
    }

    protected override bool TryCompile(BuildContext context, ICollection<CompileSource> sources, ICollection<CompileReference> compileRefs, out MemoryStream assembly, out Diagnosis diagnosis)
    {
      // Optimisation is off unless the build options set "visualbasic.compiler.optimize" to true.
      bool optimize = context.Options.Get("visualbasic.compiler.optimize", false);

      // For example, an Id whose string form is "ABC" gives the assembly name "abc.dll".
      string assemblyName = Id.ToString().ToLower() + ".dll";
      var compileRequest = new VBCompileRequest(context, LanguageVersion, assemblyName, sources, compileRefs, null, optimize);
      return VBCompiler.TryCompile(compileRequest, out assembly, out diagnosis);
    }
  }
}
