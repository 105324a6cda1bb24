// Stand-in for the host's script runtime (Rhino.Runtime.Code): evaluating an expression of a script to the
// values it gives, which the Python support (IronPython part, 009) overrides. Declared on this base so that a
// call with one out value picks the single-value overload of the derived support.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Languages
{
  public abstract partial class LanguageSupport<TCode>
  {
    protected virtual bool TryEvaluate<T>(SupportRequest request, TCode code, string text, string token, out IEnumerable<T> values)
    {
      values = null;
      return false;
    }
  }
}
