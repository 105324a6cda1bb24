/*
 * Produces completion suggestions for a script. Each call builds a fresh ad hoc workspace holding
 * one project and one script-kind document. The project references the runtime's reference
 * assemblies and imports System globally. Completions are requested at a character position, the
 * thread blocks until they arrive, and only their display texts are returned.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Completion;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Host.Mef;
using Microsoft.CodeAnalysis.Text;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal class RoslynCompletion<TCode, TLangVersion> where TCode : RoslynCode<TLangVersion>
  {
    /// <summary>
    /// Static in a generic class, so one MEF host exists per closed TCode/TLangVersion pair.
    /// </summary>
    private static readonly MefHostServices s_host = MefHostServices.Create(MefHostServices.DefaultAssemblies);

    private readonly Language<TCode> _language;

    public RoslynCompletion(Language<TCode> language) { _language = language; }

    public List<string> GetCompletion(TCode code, int position)
    {
      var ws = new AdhocWorkspace(s_host, "Custom");
      var info = ProjectInfo.Create(ProjectId.CreateNewId(),
        VersionStamp.Create(),
        code.Title,
        code.Title + ".dll",
        "C#",
        metadataReferences: GetReferernces(),
        compilationOptions: new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
          false,
          null,
          null,
          null,
          new[] { "System" }));
      var project = ws.AddProject(info);
      var document = ws.AddDocument(DocumentInfo.Create(DocumentId.CreateNewId(project.Id),
        code.Title,
        sourceCodeKind: SourceCodeKind.Script,
        loader: TextLoader.From(TextAndVersion.Create(SourceText.From((string)code.Text), VersionStamp.Create()))));
      var task = CompletionService.GetService(document).GetCompletionsAsync(document, position);
      // Blocks the calling thread until Roslyn finishes computing completions.
      task.Wait();
      var result = task.Result;
      // A null completion result yields an empty list rather than null.
      return result?.ItemsList.Select(i => i.DisplayText).ToList() ?? new List<string>();
    }

    private IEnumerable<MetadataReference> GetReferernces()
    {
      // Only existing paths are passed on, since MetadataReference.CreateFromFile throws for a
      // missing file.
      foreach (var lib in _language.Runtime.References.Where(l => l.PathExists))
      {
        yield return MetadataReference.CreateFromFile(lib.Path);
      }
    }
  }
}
