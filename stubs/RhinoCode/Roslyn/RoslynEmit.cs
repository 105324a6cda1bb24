// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the host's C# and VB compilers share:
// Roslyn's emit of an in-memory assembly (with an embedded PDB, so stack traces name script lines) and its
// diagnostics as the host's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Text;
using HostDiagnostic = Rhino.Runtime.Code.Diagnostics.Diagnostic;

namespace Rhino.Runtime.Code.Execution.Roslyn
{
  static partial class RoslynEmit
  {
    public static IEnumerable<MetadataReference> GetReferences(IEnumerable<CompileReference> references)
      => references.Where(r => r.PathExists).Select(r => r.Path).Distinct(StringComparer.Ordinal)
                   .Select(p => (MetadataReference)MetadataReference.CreateFromFile(p));

    public static bool TryEmit(Compilation compilation, out MemoryStream assembly, out Diagnosis diagnosis)
    {
      var stream = new MemoryStream();
      var result = compilation.Emit(stream, options: new EmitOptions(debugInformationFormat: DebugInformationFormat.Embedded));

      diagnosis = new Diagnosis(result.Diagnostics.Where(d => d.Severity != Microsoft.CodeAnalysis.DiagnosticSeverity.Hidden).Select(ToHost));
      stream.Position = 0;
      assembly = result.Success ? stream : null;
      return result.Success;
    }

    static HostDiagnostic ToHost(Microsoft.CodeAnalysis.Diagnostic d)
    {
      CodeReference reference = null;
      if (d.Location.IsInSource)
      {
        var span = d.Location.GetLineSpan();
        Uri.TryCreate(span.Path, UriKind.Absolute, out var uri);
        reference = new CodeReference(uri, new TextPosition(span.StartLinePosition.Line + 1, span.StartLinePosition.Character + 1));
      }

      return new HostDiagnostic(d.Id, ToHost(d.Severity), d.GetMessage(), reference);
    }

    static Diagnostics.DiagnosticSeverity ToHost(Microsoft.CodeAnalysis.DiagnosticSeverity severity)
    {
      switch (severity)
      {
        case Microsoft.CodeAnalysis.DiagnosticSeverity.Error: return Diagnostics.DiagnosticSeverity.Error;
        case Microsoft.CodeAnalysis.DiagnosticSeverity.Warning: return Diagnostics.DiagnosticSeverity.Warning;
        case Microsoft.CodeAnalysis.DiagnosticSeverity.Info: return Diagnostics.DiagnosticSeverity.Info;
        default: return Diagnostics.DiagnosticSeverity.Hidden;
      }
    }
  }
}
