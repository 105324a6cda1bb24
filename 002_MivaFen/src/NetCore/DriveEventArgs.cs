/*
 * A plain internal enum numbered -1 to 6, so an unset value is optionsList (0), not
 * syncObjectToken.
 */
namespace MivaFen.NetCore {
    internal enum DriveEventArgs {
        syncObjectToken = (-1),
        optionsList = 0,
        lockToken = 1,
        timerSet = 2,
        wrapperToken = 3,
        windowToken = 4,
        sessionCollection = 5,
        nodeToken = 6,
    }
}
