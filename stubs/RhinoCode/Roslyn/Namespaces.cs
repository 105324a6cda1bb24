// Stand-in for the host's script runtime (Rhino.Runtime.Code): namespaces the Roslyn part (010) imports but
// takes nothing from; each needs a type to exist in the assembly.
namespace Rhino.Runtime.Code.Executors { static class NamespaceMarker { } }
namespace Rhino.Runtime.Code.Optional { static class NamespaceMarker { } }
namespace Rhino.Runtime.Code.Exceptions { static class NamespaceMarker { } }
namespace Rhino.Runtime.Code.Text.Nodes { static class NamespaceMarker { } }
