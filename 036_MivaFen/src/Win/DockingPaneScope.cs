/*
 * Two names: previousMessage for 0, the default, and wrapperInitialized for 1.
 */
namespace MivaFen.Win
{
    internal enum DockingPaneScope {
        previousMessage = 0,
        wrapperInitialized = 1,
    }
}
