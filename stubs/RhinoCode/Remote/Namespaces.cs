// Stand-in for the host's script runtime (Rhino.Runtime.Code): namespaces that parts 006 and 008 import but
// take nothing from; each needs a type to exist in the assembly.
namespace Rhino.Runtime.Code.IO { static class NamespaceMarker { } }
namespace Rhino.Runtime.Code.Patterns { static class NamespaceMarker { } }
namespace Rhino.Runtime.Code.Versions { static class NamespaceMarker { } }
