// Stand-in for the host's script runtime (Rhino.Runtime.Code): the identity of a running frame (the method).
using System;

namespace Rhino.Runtime.Code.Execution
{
  public readonly partial struct ExecFrameId : IEquatable<ExecFrameId>
  {
    public static ExecFrameId Empty { get; } = new ExecFrameId(string.Empty);

    public string Name { get; }

    public ExecFrameId(string name) => Name = name ?? string.Empty;

    public bool Equals(ExecFrameId other) => Name == other.Name;
    public override bool Equals(object obj) => obj is ExecFrameId o && Equals(o);
    public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    public override string ToString() => Name;
  }
}
