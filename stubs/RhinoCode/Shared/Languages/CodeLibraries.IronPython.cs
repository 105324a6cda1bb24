// Stand-in for the host's script runtime (Rhino.Runtime.Code): the libraries of a script and their build, as the
// IronPython part (009) builds its modules before a script that imports them.
using System.Collections.Generic;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial class CodeLibraries
  {
    readonly List<ILanguageLibrary> m_libraries = new List<ILanguageLibrary>();

    public void Add(ILanguageLibrary library) => m_libraries.Add(library);

    /// <summary>Builds the libraries that compile; one that fails stops the build with its diagnosis.</summary>
    IEnumerable<CompileReference> BuildLibraries(LibraryBuildContext context)
    {
      var built = new List<CompileReference>();
      foreach (var library in m_libraries)
      {
        if (library is not ICompiledLanguageLibrary compiled)
          continue;
        if (!compiled.TryCompile(context, out var reference, out var diagnosis))
          throw new CompileException(diagnosis);
        built.Add(reference);
      }

      return built;
    }
  }
}
