// Stand-in for the host's script runtime (Rhino.Runtime.Code): libraries (modules a script imports, kept and
// built by the host next to the scripts) as the IronPython part (009) builds them.
using System;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages
{
  public partial interface ILanguageLibrary
  {
    string Name { get; }
    Uri Uri { get; }
    LanguageSpec LanguageSpec { get; }
  }

  /// <summary>A library its language builds (compiles) before a script that uses it runs.</summary>
  public partial interface ICompiledLanguageLibrary : ILanguageLibrary
  {
    bool TryCompile(LibraryBuildContext context, out CompileReference compiled, out Diagnosis diagnosis);
    CompileReference Compile(LibraryBuildContext context);
  }

  /// <summary>Where a library is built to.</summary>
  public partial class LibraryBuildOptions
  {
    /// <summary>The stand-in host builds every library under its folder.</summary>
    public string BuildPath { get; set; } = System.IO.Path.Combine(RhinoCode.Directory, "libraries");
    public bool HasBuildPath => !string.IsNullOrEmpty(BuildPath);
  }

  public static partial class LanguageLibraryExtensions
  {
    /// <summary>Builds the library; a failure becomes a false result with the error as diagnosis.</summary>
    public static bool TryCompile(ICompiledLanguageLibrary library, LibraryBuildContext context, out CompileReference compiled, out Diagnosis diagnosis)
    {
      try
      {
        compiled = library.Compile(context);
        diagnosis = Diagnosis.Empty;
        return true;
      }
      catch (Exception e)
      {
        compiled = null;
        diagnosis = new Diagnosis(new[] { new Diagnostic("LIB001", DiagnosticSeverity.Error, $"Error building library \"{library.Name}\" | {e.Message}") });
        return false;
      }
    }
  }
}

namespace Rhino.Runtime.Code.Environments
{
  using System.IO;
  using Rhino.Runtime.Code.Languages;

  /// <summary>A Python module or package (a .py file or a folder) stored at a uri; named by its file or folder.</summary>
  public abstract partial class PythonModule : LanguageLibrary, ILanguageLibrary
  {
    public string Name => Path.GetFileNameWithoutExtension(Uri.LocalPath.TrimEnd('/', '\\'));

    /// <summary>Reads the package specs of the module's text.</summary>
    public PythonPackageSpeciferByText PackageSpecifier { get; set; }

    protected PythonModule(LanguageSpec languageSpec, Uri uri) : base(languageSpec, uri) { }

    /// <summary>The module as a library of sources kept by name.</summary>
    public abstract LanguageSourceLibrary CreateSourceLibrary();

    public event EventHandler LibraryChanged;

    /// <summary>Called when the module's files change.</summary>
    protected virtual void OnLibraryChanged() => LibraryChanged?.Invoke(this, EventArgs.Empty);
  }

  /// <summary>A Python module kept by name; made from a stored module it has that module's uri.</summary>
  public abstract partial class PythonSourceModule : LanguageSourceLibrary, ILanguageLibrary
  {
    public Uri Uri { get; }

    public PythonPackageSpeciferByText PackageSpecifier { get; set; }

    protected PythonSourceModule(LanguageSpec languageSpec, string name) : base(languageSpec, name) { }

    protected PythonSourceModule(LanguageSpec languageSpec, ILanguageLibrary library) : base(languageSpec, library.Name) => Uri = library.Uri;

    public event EventHandler LibraryChanged;

    protected virtual void OnLibraryChanged() => LibraryChanged?.Invoke(this, EventArgs.Empty);
  }
}
