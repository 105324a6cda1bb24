/*
 * Keeps the compiled script together with what a run needs: the compiled scope-prep code, a
 * prepared scope, the execution specs and library references captured at compile time, and whether
 * the print wrapper was included. Validity combines the base compile-cache check with the scope's
 * validity for the runtime.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Scripting.Hosting;
using Rhino.Runtime.Code.Execution;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  internal sealed class IronPythonCodeCache : CompileCache<CompiledCode>
  {
    public CompiledCode ScopePrepCodeObj { get; }
    public IronPythonScopeCache ScopeCache { get; }
    public ExecSpecifierResult ExecSpecs { get; } = ExecSpecifierResult.NotSpecified;
    public CompileReference[] References { get; }
    public bool UsingFuturePrint { get; }

    public IronPythonCodeCache(
      IronPythonCode code,
      CompiledCode codeObj,
      BuildContext context,
      CompiledCode scopePrepCode,
      IronPythonScopeCache scopeCache,
      IEnumerable<CompileReference> references,
      bool usingFuturePrint
      ) : base(code, codeObj, context)
    {
      ScopePrepCodeObj = scopePrepCode;
      ScopeCache = scopeCache;
      ExecSpecs = code.Text.GetExecSpecs();
      // A snapshot, so later changes to the library list do not alter the cache.
      References = references.ToArray();
      UsingFuturePrint = usingFuturePrint;
    }

    public bool IsValid(Code code, IronPythonRuntime runtime) =>
      IsValid(code) && ScopeCache.IsValid(runtime);

    /// <summary>
    /// The scope only has to be valid under the ReuseIfPossible policy. Under any other policy, the
    /// base check alone decides.
    /// </summary>
    public bool IsValid(Code code, BuildContext context, IronPythonRuntime runtime) =>
      IsValid(code, context) && 
        (CachePolicy.ReuseIfPossible != context.CachePolicy || ScopeCache.IsValid(runtime));
  }
}
