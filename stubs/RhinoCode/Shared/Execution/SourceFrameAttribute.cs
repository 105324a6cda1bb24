// Stand-in for the host's script runtime (Rhino.Runtime.Code): names the script frame a generated method is.
using System;

namespace Rhino.Runtime.Code.Execution
{
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
  public partial class SourceFrameAttribute : Attribute
  {
    public string Name { get; }

    public SourceFrameAttribute(string name) => Name = name;
  }
}
