// Stand-in for the host's script runtime (Rhino.Runtime.Code): what the IronPython part (009) adds to a traced
// variable: its attributes and its members, listed when the debugger expands it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Rhino.Runtime.Code.Execution
{
  public partial class ExecVariable
  {
    public sealed partial class MemberInfo
    {
      public string Name { get; }
      public object Value { get; }
      public ExecVariableAttribute Attributes { get; }

      public MemberInfo(string name, object value, ExecVariableAttribute attributes)
      {
        Name = name;
        Value = value;
        Attributes = attributes;
      }
    }

    public string Id => Name;
    public ExecVariableAttribute Attributes { get; }

    protected object m_value => Value;

    public ExecVariable(string id, object value, ExecVariableKind kind, ExecVariableAttribute attributes) : this(id, value, kind)
      => Attributes = attributes;

    /// <summary>The variables inside this one (its members); none unless a language lists them.</summary>
    public virtual IEnumerable<ExecVariable> Expand() => Enumerable.Empty<ExecVariable>();

    /// <summary>The public fields and readable properties of the value.</summary>
    protected IEnumerable<MemberInfo> ExpandMembers()
    {
      if (Value is null)
        return Enumerable.Empty<MemberInfo>();

      var type = Value.GetType();
      var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
        .Select(f => new MemberInfo(f.Name, f.GetValue(Value), ExecVariableAttribute.None));
      var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
        .Select(p => new MemberInfo(p.Name, p.GetValue(Value), ExecVariableAttribute.None));
      return fields.Concat(properties).ToArray();
    }
  }
}
