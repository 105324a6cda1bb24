// Stand-in for the host's script runtime (Rhino.Runtime.Code): what a completion item names.
namespace Rhino.Runtime.Code.Languages
{
  public enum CompletionKind
  {
    Text = 0,
    Keyword,
    Snippet,
    Module,
    Class,
    Interface,
    Struct,
    Enum,
    EnumMember,
    TypeParameter,
    Field,
    Property,
    Constructor,
    Operator,
    Function,
    Method,
    Event,
    Variable,
    Value,
    Constant,
    Reference,
    File,
    // The IronPython part (009) names a module Library, and a name of no particular kind None.
    Library = Module,
    None = Text,
  }
}
