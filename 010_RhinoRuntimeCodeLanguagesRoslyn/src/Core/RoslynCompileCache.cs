/*
 * Holds a compiled script assembly for one code object and runs it; subclasses supply synchronous
 * and asynchronous runs and set IsAsyncRunScript, which decides which of the two ExecuteAsync
 * uses.
 */
using Rhino.Runtime.Code.Execution;
using System.Reflection;
using System.Threading.Tasks;

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  public abstract class RoslynCompileCache : CompileCache<Assembly>
  {
    public bool IsAsyncRunScript { get; protected set; }

    protected RoslynCompileCache(Code code, Assembly assembly, BuildContext context)
      :base(code, assembly, context)
    { }

    public abstract void RunScript(IThisCode code, RunContext context);

    public abstract Task RunScriptAsync(IThisCode code, RunContext context);
  }
}
