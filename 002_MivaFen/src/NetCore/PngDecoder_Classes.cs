namespace MivaFen.NetCore
{
    /// <summary>
    /// Plain holders with public fields so the PNG decoder can read and write them directly.
    /// </summary>
    internal class WindowStream
    {
        internal int syncObjectToken;
        internal int optionsList;
        internal int lockToken;
        internal int timerSet;
        internal int wrapperToken;
    }

    internal class ActivatorHelper
    {
        internal int optionsList;
        internal int wrapperToken;
        internal int windowToken;
        internal int sessionCollection;
        internal int nodeToken;

        /// <summary>
        /// These three arrays each hold four entries, one per index 0 to 3.
        /// </summary>
        internal bool[] syncObjectToken = new bool[4];
        internal int[] lockToken = new int[4];
        internal int[] timerSet = new int[4];
    }

    internal class ControlSettings
    {
        /// <summary>
        /// Each array has 17 entries, apart from the last one, which has 256.
        /// </summary>
        internal int[] syncObjectToken = new int[17];
        internal short[] optionsList = new short[17];
        internal short[] lockToken = new short[17];
        internal int[] timerSet = new int[256];
    }
}
