// Stand-in for the host's script runtime (Rhino.Runtime.Code): one editor request to a language's support.
namespace Rhino.Runtime.Code.Languages
{
  public partial class SupportRequest
  {
  }
}
