// Stand-in for the host's script runtime (Rhino.Runtime.Code): the spec of the IronPython part's (009) language.
namespace Rhino.Runtime.Code.Languages
{
  public partial class LanguageSpec
  {
    public static LanguageSpec Python2 { get; } = new LanguageSpec("python2");
  }
}
