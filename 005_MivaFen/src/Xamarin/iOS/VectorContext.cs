namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Holds a font, an int array, two ints and a flag, all set once by the constructor and only
    /// read back through properties with different names.
    /// </summary>
    class VectorContext
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont previousOutput;
        private int[] activeLock;
        private int lastNames;
        private int firstColor;
        private bool rootSession;
        internal VectorContext(MivaFen.Graphics.Fonts.Otf.OtfFont previousOutput, int[] activeLock, int lastNames, int firstColor, bool rootSession)
        {
            this.previousOutput = previousOutput;
            // The array is stored by reference, so changes the caller later makes to it show
            // through ShowQueue.
            this.activeLock = activeLock;
            this.lastNames = lastNames;
            this.firstColor = firstColor;
            this.rootSession = rootSession;
        }

        internal MivaFen.Graphics.Fonts.Otf.OtfFont ProcessDockingPane { get { return previousOutput; } }
        /// <summary>
        /// Each property returns the field given at the matching constructor position: ShowQueue
        /// the array, RebuildAddin the first int, RebuildTextFile the second int.
        /// </summary>
        internal int[] ShowQueue { get { return activeLock; } }
        internal int RebuildAddin { get { return lastNames; } }
        internal int RebuildTextFile { get { return firstColor; } }
        internal bool RegisterAssembly { get { return rootSession;} }
    }
}
