namespace MivaFen.Inspector {
    /// <summary>
    /// Values run 0 to 5. This is the first parameter of ReduceAspect and of
    /// TeltanexLoaderAspectDesigner.
    /// </summary>
    internal enum TemplateEventArgsAspectDesigner {
        firstContainer = 0,
        activeAddress,
        userDataDisposed,
        currentNode,
        addressSet,
        queryHeader,
    }
}
