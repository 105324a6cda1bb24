/*
 * Wraps a compiled script assembly and runs it through reflection. The constructor finds the type
 * `__RhinoCodeScript__` and its `__RunScript__` method. It creates one instance of that type,
 * which every RunScript call reuses. Under the Locked cache policy, IsValid also requires the
 * code's Uri and library signature to match those captured at construction.
 */
using System.Reflection;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  /// <summary>
  /// Roslyn compile cache class
  /// </summary>
  internal class RoslynCompileCache<TLangVersion> : CompileCache<Assembly>
  {
    /// <summary>
    /// Script class reference type
    /// </summary>
    private readonly System.Type _scriptClassType;

    /// <summary>
    /// Entry method of script class
    /// </summary>
    private readonly MethodInfo _scriptClassEntryMethod;

    private readonly System.Uri _sourceUri;
    private readonly string _libSignature;
    private readonly object _scope;

    public RoslynCompileCache(RoslynCode<TLangVersion> code, Assembly cache, BuildContext context)
      : base(code, cache, context)
    {
      if (code == null)
        throw new System.ArgumentNullException(nameof(code));
      if (cache == null)
        throw new System.ArgumentNullException(nameof(cache));

      _scriptClassType = CachedObject.GetType("__RhinoCodeScript__");
      _scriptClassEntryMethod = _scriptClassType.GetMethod("__RunScript__");
      _sourceUri = code.Uri;
      // Missing libraries are recorded as an empty signature, matching how IsValid normalizes the
      // incoming code.
      _libSignature = code.Libraries?.Signature ?? string.Empty;

      // One instance per cache entry, so any field state the script class keeps persists between
      // runs.
      _scope = System.Activator.CreateInstance(_scriptClassType);
    }

    public override bool IsValid(Code code, BuildContext context)
    {
      if (base.IsValid(code, context))
      {
        if (CachePolicy.Locked == context.CachePolicy)
          return _sourceUri.Equals(code.Uri) && _libSignature == (code.Libraries?.Signature ?? string.Empty);
        return true;
      }
      return false;
    }

    /// <summary>
    /// The run context is the entry method's only argument; exceptions from the script surface
    /// wrapped in TargetInvocationException.
    /// </summary>
    public void RunScript(RunContext context) => _scriptClassEntryMethod.Invoke(_scope, new object[] { context });
  }
}
