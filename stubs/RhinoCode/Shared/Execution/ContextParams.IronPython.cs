// Stand-in for the host's script runtime (Rhino.Runtime.Code): run values by declared param, as the IronPython
// part (009) reads inputs and sets outputs.
namespace Rhino.Runtime.Code.Execution
{
  public partial class ContextParams
  {
    public bool TryGet(Param param, out object value) => TryGet(param.Name, out value);

    /// <summary>Sets the value of param (marshal and overwrite are the host's conversion flags; values are kept as given).</summary>
    public void Set(Param param, object value, bool marshal, bool overwrite)
    {
      if (overwrite || !Contains(param.Name))
        this[param.Name] = value;
    }
  }
}
