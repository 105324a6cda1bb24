// Stand-in for the host's script runtime (Rhino.Runtime.Code): a variable and its value at a traced step.
namespace Rhino.Runtime.Code.Execution
{
  public partial class ExecVariable
  {
    public string Name { get; }
    public object Value { get; }
    public ExecVariableKind Kind { get; }

    public ExecVariable(string name, object value, ExecVariableKind kind)
    {
      Name = name;
      Value = value;
      Kind = kind;
    }

    public override string ToString() => $"{Name}={Value}";
  }
}
