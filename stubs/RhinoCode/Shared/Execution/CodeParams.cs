// Stand-in for the host's script runtime (Rhino.Runtime.Code): the inputs or outputs a script declares.
using System.Collections;
using System.Collections.Generic;

namespace Rhino.Runtime.Code.Execution
{
  public partial class CodeParams : IEnumerable<Param>
  {
    readonly List<Param> m_params = new List<Param>();

    public int Count => m_params.Count;

    public void Add(Param param)
    {
      if (!m_params.Contains(param))
        m_params.Add(param);
    }

    public void Add(string name) => Add(new Param(name));

    public bool Remove(Param param) => m_params.Remove(param);

    public IEnumerator<Param> GetEnumerator() => m_params.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
