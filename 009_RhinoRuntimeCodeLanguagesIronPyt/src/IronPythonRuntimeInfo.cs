/*
 * Runtime information that adds an integer patch number to the base data. The patch is serialized
 * under the key "patch" after the base fields, and ToString builds a display name from it.
 */
using System.Text;

using Rhino.Runtime.Code.Serialization;

using static Rhino.Runtime.Code.Serialization.SerializationExtensions;

namespace Rhino.Runtime.Code.Languages.IronPython2;

/// <summary>
/// Represents the runtime information for the IronPython language.
/// </summary>
public sealed class IronPythonRuntimeInfo : RuntimeInfo
{
  public int Patch { get; private set; }

  [DataConstructor]
  public IronPythonRuntimeInfo() { }
  public IronPythonRuntimeInfo(int patch)
  {
    Patch = patch;
  }

  public override string ToString()
  {
    // Produces "IronPython major.minor.patch/Patch (architecture)". The dotted version comes from
    // IronPythonRuntime constants; only the number after the slash is this instance's Patch.
    var sb = new StringBuilder();
    sb.Append("IronPython ");
    sb.Append(IronPythonRuntime.PythonMajorVersion);
    sb.Append('.');
    sb.Append(IronPythonRuntime.PythonMinorVersion);
    sb.Append('.');
    sb.Append(IronPythonRuntime.PythonPatchVersion);
    sb.Append('/');
    sb.Append(Patch);
    sb.Append(" (");
    sb.Append(Architecture.GetValueName());
    sb.Append(')');
    return sb.ToString();
  }

  /// <summary>
  /// Read and Write both handle the base fields first and then "patch", which keeps the two in the
  /// same order.
  /// </summary>
  public override void Read(IReader reader)
  {
    base.Read(reader);
    Patch = reader.ReadInt32("patch");
  }

  public override void Write(IWriter writer)
  {
    base.Write(writer);
    writer.WriteInt32("patch", Patch);
  }
}
