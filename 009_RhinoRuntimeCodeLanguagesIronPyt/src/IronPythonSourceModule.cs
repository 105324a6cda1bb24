/*
 * A Python source module bound to an IronPython runtime. Compilation goes through the runtime's
 * CompileLibrary. The reference, source and environment queries of the compiled-library interface
 * throw NotSupportedException. Whenever the library changes, the runtime is asked to reload the
 * module by name before the base change handling runs.
 */
using System;
using System.Collections.Generic;

using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;
using Rhino.Runtime.Code.Text;

namespace Rhino.Runtime.Code.Languages.IronPython2;

/// <summary>
/// Represents an IronPython source module that can be used for compiling and executing IronPython code.
/// </summary>
internal class IronPythonSourceModule : PythonSourceModule, ICompiledLanguageLibrary
{
  private readonly IronPythonRuntime _runtime;

  /// <summary>
  /// Both constructors attach a text-based package specifier. This one creates a module by name;
  /// the other wraps an existing library and takes its language spec.
  /// </summary>
  public IronPythonSourceModule(IronPythonRuntime runtime, LanguageSpec languageSpec, string name)
    : base(languageSpec, name)
  {
    _runtime = runtime;
    PackageSpecifier = new IronPythonPackageSpecifierByText();
  }

  public IronPythonSourceModule(IronPythonRuntime runtime, ILanguageLibrary library)
    : base(library.LanguageSpec, library)
  {
    _runtime = runtime;
    PackageSpecifier = new IronPythonPackageSpecifierByText();
  }

  #region ICompiledLibrary

  public bool TryCompile(LibraryBuildContext context,
    out CompileReference compiled,
    out Rhino.Runtime.Code.Diagnostics.Diagnosis diagnosis)
  {
    return LanguageLibraryExtensions.TryCompile(this, context, out compiled, out diagnosis);
  }

  public CompileReference Compile(LibraryBuildContext context)
  {
    return _runtime.CompileLibrary(this, context);
  }

  public IEnumerable<CompileReference> GetReferences(LibraryBuildOptions options)
  {
    throw new NotSupportedException();
  }

  public IEnumerable<CompileSource> GetSources(LibraryBuildOptions options)
  {
    throw new NotSupportedException();
  }

  public IEnviron GetEnviron()
  {
    throw new NotSupportedException();
  }

  #endregion

  protected override void OnLibraryChanged()
  {
    // The reload is attempted first and its result is not checked, so base notification runs
    // either way.
    _runtime.TryReloadModule(Name);
    base.OnLibraryChanged();
  }
}
