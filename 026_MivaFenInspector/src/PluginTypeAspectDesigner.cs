/*
 * Only the values 1 and 14 are named; zero and everything between them are not.
 */
namespace MivaFen.Inspector {
    internal enum PluginTypeAspectDesigner {
        firstContainer = 1,
        activeAddress = 14,
    }
}
