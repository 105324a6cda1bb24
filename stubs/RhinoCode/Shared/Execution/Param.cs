// Stand-in for the host's script runtime (Rhino.Runtime.Code): a declared script input or output. Params are
// equal by name.
using System;

namespace Rhino.Runtime.Code.Execution
{
  public partial class Param : IEquatable<Param>
  {
    public string Name { get; }

    /// <summary>The declared type; a param that is not strict is handed to the script as object.</summary>
    public Type ValueType { get; }

    public bool IsStrict { get; }

    /// <summary>When true the language declares a script variable of the param's name.</summary>
    public bool AutoDeclare { get; set; } = true;

    public Param(string name) : this(name, typeof(object), false) { }

    public Param(string name, Type valueType, bool isStrict = true)
    {
      Name = name;
      ValueType = valueType ?? typeof(object);
      IsStrict = isStrict;
    }

    public bool Equals(Param other) => other is object && Name == other.Name;
    public override bool Equals(object obj) => Equals(obj as Param);
    public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    public override string ToString() => Name;
  }
}
