// Stand-in for the host's script runtime (Rhino.Runtime.Code): the input or output values of one run, by name.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ContextParams
  {
    readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

    public object this[string name]
    {
      get => m_values.TryGetValue(name, out var value) ? value : null;
      set => m_values[name] = value;
    }

    public bool TryGet(string name, out object value) => m_values.TryGetValue(name, out value);

    public bool TryGet<T>(string name, out T value)
    {
      if (m_values.TryGetValue(name, out var v) && (v is T || v is null && default(T) is null))
      {
        value = (T)v;
        return true;
      }

      value = default;
      return false;
    }

    public bool Contains(string name) => m_values.ContainsKey(name);
  }
}
