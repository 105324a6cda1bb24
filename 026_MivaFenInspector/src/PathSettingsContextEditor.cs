/*
 * Six single-bit values, one through thirty-two, without Flags, so combined values print as
 * numbers.
 */
namespace MivaFen.Inspector {
    enum PathSettingsContextEditor {
        lineAvailable = 1,

        managerInitialized = 2,

        activeMessage = 4,

        lastPropStore = 8,

        childVariable = 16,

        messageCollection = 32
    }
}
