using Rhino.Runtime.Code.Environments;

namespace Rhino.Runtime.Code.Languages.IronPython2.Exceptions;

/// <summary>
/// Represents an exception that is thrown when a package is not a wheel.
/// </summary>
public sealed class PackageIsNotWheelException : EnvironException
{
  /// <summary>
  /// The message is built from the package spec's string form.
  /// </summary>
  public PackageIsNotWheelException(PackageSpec pkgSpec) :
    base($"Package \"{pkgSpec}\"is not a wheel")
  {
  }
}
