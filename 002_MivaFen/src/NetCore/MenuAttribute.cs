/*
 * An internal enum with two members; an unset value is syncObjectToken (0).
 */
namespace MivaFen.NetCore {
    internal enum MenuAttribute {
        syncObjectToken = 0,
        optionsList = 1,
    }
}
