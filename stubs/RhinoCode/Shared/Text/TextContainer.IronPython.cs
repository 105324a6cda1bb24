// Stand-in for the host's script runtime (Rhino.Runtime.Code): a script text made with the Python package
// specifier, as the IronPython part (009) makes it.
using Rhino.Runtime.Code.Environments;

namespace Rhino.Runtime.Code.Text
{
  public partial class TextContainer
  {
    /// <summary>The stand-in host installs no packages, so it reads no package specs with the specifier.</summary>
    public TextContainer(Code code, PythonPackageSpeciferByText specifier) : this(code) { }
  }
}
