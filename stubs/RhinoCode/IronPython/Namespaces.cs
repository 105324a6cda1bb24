// Stand-in for the host's script runtime (Rhino.Runtime.Code): namespaces the IronPython part (009) imports
// but takes nothing from; each needs a type to exist in the assembly.
namespace Rhino.Runtime.Code.Extensions { static class NamespaceMarker { } }
