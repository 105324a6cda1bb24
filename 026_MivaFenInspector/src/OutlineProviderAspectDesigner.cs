/*
 * Values start at 1, so the default value 0 matches no named member.
 */
namespace MivaFen.Inspector {
    internal enum OutlineProviderAspectDesigner {
        firstContainer = 1,
        activeAddress = 2,
    }
}
