namespace MivaFen.NetCore {
    /// <summary>
    /// Starts at 2, so default(DockingPaneEventArgs) is 0, which matches no member.
    /// </summary>
    internal enum DockingPaneEventArgs {
        syncObjectToken = 2,
        optionsList = 3,
        lockToken = 4,
        timerSet = 5,
    }
}
