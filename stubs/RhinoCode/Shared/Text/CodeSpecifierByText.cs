// Stand-in for the host's script runtime (Rhino.Runtime.Code): reads a spec (e.g. reference lines) from the
// first lines of a script's text.
namespace Rhino.Runtime.Code.Text
{
  public partial interface ICodeSpecifier<T> where T : CodeSpecifierResult
  {
    T Specify(ICode code);
  }

  public abstract partial class CodeSpecifierByText<T> : ICodeSpecifier<T> where T : CodeSpecifierResult
  {
    /// <summary>How many lines from the top of a script are read.</summary>
    protected readonly int m_maxlines = 100;

    protected T NotSpecified { get; }

    protected CodeSpecifierByText(T notSpecified) => NotSpecified = notSpecified;

    public T Specify(ICode code) => code?.Text is null ? NotSpecified : Parse(code);

    protected abstract T Parse(ICode code);
  }
}
