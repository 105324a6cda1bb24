/*
 * Describes an IronPython package by its id and a version spec built from the version text.
 */
using Rhino.Runtime.Code.Environments;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public sealed class IronPythonPackage : Package
  {
    public IronPythonPackage(string id, string version) : base(id, new PackageVersion(new PackageVersionSpec(version))) { }
  }
}
