// Stand-in for the host's script runtime (Rhino.Runtime.Code): a built script kept for reuse while its text
// and build kind stay the same.
namespace Rhino.Runtime.Code.Execution
{
  public abstract partial class CompileCache<T>
  {
    readonly string m_text;
    readonly BuildKind m_kind;

    public T CachedObject { get; }

    protected CompileCache(Code code, T cachedObject, BuildContext context)
    {
      CachedObject = cachedObject;
      m_text = code.Text;
      m_kind = context.BuildKind;
    }

    public virtual bool IsValid(Code code) => m_text == (string)code.Text;

    public virtual bool IsValid(Code code, BuildContext context) => IsValid(code) && m_kind == context.BuildKind;
  }
}
