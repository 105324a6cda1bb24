// Stand-in for the host's script runtime (Rhino.Runtime.Code): options handed to source transformers.
namespace Rhino.Runtime.Code.Text
{
  public partial class CodeTransformOptions
  {
  }
}
