/*
 * Pairs a script scope with the Id of the runtime that created it. IsValid turns false against a
 * runtime with a different Id, which tells the caller to rebuild the scope.
 */
using System;

using Microsoft.Scripting.Hosting;

namespace Rhino.Runtime.Code.Languages.IronPython2;

/// <summary>
/// Represents a cached scope for IronPython scripting.
/// </summary>
internal sealed class IronPythonScopeCache
{
  private readonly Guid _id;

  public ScriptScope Scope { get; }

  public IronPythonScopeCache(IronPythonRuntime runtime, ScriptScope scope)
  {
    _id = runtime.Id;
    Scope = scope;
  }

  public bool IsValid(IronPythonRuntime runtime)
  {
    return _id.Equals(runtime.Id);
  }
}
