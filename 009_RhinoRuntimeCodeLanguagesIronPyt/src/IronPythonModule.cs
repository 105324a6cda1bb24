/*
 * Represents a Python library module on the IronPython runtime. Creating its source library and
 * compiling it are both handed to the shared runtime, and any change to the library first asks the
 * runtime to reload the module by its name before the base change handling runs.
 */
using System;
using Microsoft.Scripting.Hosting;
using Rhino.Runtime.Code.Diagnostics;
using Rhino.Runtime.Code.Environments;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  class IronPythonModule : PythonModule, ICompiledLanguageLibrary
  {
    readonly IronPythonRuntime _runtime;

    public IronPythonModule(IronPythonRuntime runtime, LanguageSpec languageSpec, Uri uri) : base(languageSpec, uri)
    {
      _runtime = runtime;
      PackageSpecifier = new IronPythonPackageSpecifierByText();
    }

    public override LanguageSourceLibrary CreateSourceLibrary() => new IronPythonSourceModule(_runtime, this);

    #region ICompiledLanguageLibrary
    public bool TryCompile(LibraryBuildContext context, out CompileReference compiled, out Diagnosis diagnosis) => LanguageLibraryExtensions.TryCompile(this, context, out compiled, out diagnosis);

    /// <summary>
    /// Compilation runs the runtime's compile-library script, which requires a build path.
    /// </summary>
    public CompileReference Compile(LibraryBuildContext context) => _runtime.CompileLibrary(this, context);
    #endregion

    protected override void OnLibraryChanged()
    {
      _runtime.TryReloadModule(Name);
      base.OnLibraryChanged();
    }
  }
}
