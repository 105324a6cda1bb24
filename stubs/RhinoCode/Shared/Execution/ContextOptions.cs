// Stand-in for the host's script runtime (Rhino.Runtime.Code): named options of a run or a build.
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ContextOptions
  {
    protected readonly Dictionary<string, object> m_options = new Dictionary<string, object>();

    public ContextOptions() { }

    public ContextOptions(IDictionary<string, object> options)
    {
      foreach (var pair in options)
        m_options[pair.Key] = pair.Value;
    }

    public object this[string key]
    {
      get => m_options.TryGetValue(key, out var value) ? value : null;
      set => m_options[key] = value;
    }

    public T Get<T>(string key, T defaultValue) => m_options.TryGetValue(key, out var value) && value is T t ? t : defaultValue;

    /// <summary>Copies the other options over these.</summary>
    public void Merge(ContextOptions other)
    {
      if (other is null)
        return;
      foreach (var pair in other.m_options)
        m_options[pair.Key] = pair.Value;
    }
  }
}
