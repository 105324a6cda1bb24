// Stand-in for the host's script runtime (Rhino.Runtime.Code): marks an assembly built from a script with the
// script's id.
using System;

namespace Rhino.Runtime.Code.Execution
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  public partial class SourceIdentityAttribute : Attribute
  {
    public Guid Id { get; }

    public SourceIdentityAttribute(string id) => Id = Guid.Parse(id);
  }
}
