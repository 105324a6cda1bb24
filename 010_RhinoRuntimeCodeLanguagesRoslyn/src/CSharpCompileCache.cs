/*
 * Holds a compiled script assembly and runs its entry point. The constructor finds the
 * `__RhinoCodeScript__` type and its `__RunScript__` method by reflection, and marks the run as
 * async when that method carries AsyncStateMachineAttribute. It creates one instance of the type
 * that every run reuses, so state on that instance carries over between runs. IsValid adds checks
 * on the code's Uri and library signature under the strict cache policy.
 */
using System.Runtime.CompilerServices;

namespace Rhino.Runtime.Code.Languages.Roslyn
{
  using Rhino.Runtime.Code.Execution;
  using Rhino.Runtime.Code.Languages.Roslyn.Core;
  using System;
  using System.Linq;
  using System.Reflection;

  class CSharpCompileCache : RoslynCompileCache
  {
    private readonly Type _scriptClassType;
    private readonly MethodInfo _scriptClassEntryMethod;
    private readonly Uri _sourceUri;
    private readonly string _libSignature;
    private readonly object _scope;

    public CSharpCompileCache(Code code, Assembly assembly, BuildContext context)
      : base(code,assembly,context)
    {
      if (code is null)
        throw new ArgumentNullException(nameof(code));
      if (assembly is null)
        throw new ArgumentNullException(nameof(assembly));

      this._scriptClassType = this.CachedObject.GetType("__RhinoCodeScript__");
      this._scriptClassEntryMethod = this._scriptClassType.GetMethod("__RunScript__");
      this.IsAsyncRunScript = this._scriptClassEntryMethod.CustomAttributes
        .Any(a => a.AttributeType == typeof(AsyncStateMachineAttribute));

      this._sourceUri = code.Uri;

      // A null library signature is stored as an empty string, and IsValid normalises the same
      // way, so a missing signature matches an empty one.
      var signature = code.Libraries?.Signature;

      this._libSignature = signature ?? string.Empty;

      this._scope = Activator.CreateInstance(this._scriptClassType);
    }

    public override bool IsValid(Code code, BuildContext context)
    {
      if (base.IsValid(code, context))
      {
        if (context.CachePolicy == CachePolicy.Strict)
        {
          if (!this._sourceUri.Equals(code.Uri))
            return false;

          var signature = code.Libraries?.Signature ?? string.Empty;

          return this._libSignature == signature;
        }

        return true;
      }

      return false;
    }

    public override void RunScript(IThisCode code, RunContext context)
    {
      this._scriptClassEntryMethod.Invoke(this._scope, new object[] { code, context });
    }

    public override System.Threading.Tasks.Task RunScriptAsync(IThisCode code, RunContext context)
    {
      // RunScriptAsync casts the method's return value to Task, while RunScript discards it.
      return (System.Threading.Tasks.Task)this._scriptClassEntryMethod.Invoke(this._scope, new object[] { code, context });
    }
  }
}
