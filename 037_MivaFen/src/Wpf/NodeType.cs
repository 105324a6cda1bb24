namespace MivaFen.Wpf

{
    /// <summary>
    /// Holds fields only, with no behavior, reachable only within this assembly.
    /// </summary>
    class NodeType
    {
        internal int userDataAvailable;
        /// <summary>
        /// Null until some code assigns an array.
        /// </summary>
        internal ServerConverter[] userDataInitialized;
        internal int valuesAvailable;
        internal int colorHandle;


    }
}
