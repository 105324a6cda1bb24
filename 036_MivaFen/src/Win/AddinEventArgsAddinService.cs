namespace MivaFen.Win
{
    /// <summary>
    /// Represents the <see cref="AddinEventArgsAddinService"/>.
    /// </summary>
    internal class AddinEventArgsAddinService : BitmapQueueAddinService
    {
        /// <summary>
        /// Initialize a new instance of <see cref="AddinEventArgsAddinService"/>.
        /// </summary>
        internal AddinEventArgsAddinService()
        {
            // The map must hold 256 characters so that every byte code has a character to index.
            characterMap = VectorSiteAddinService.EditPlugin(107953);
            for (int index = 0; index < byteCodes.Length; index++)
            {
                // An identity table, so code n maps to characterMap[n].
                byteCodes[index] = (byte)index;
            }
        }

        /// <summary>
        /// Created once when the type is first used and shared; ConnectPane on it changes the map
        /// for every caller.
        /// </summary>
        private static AddinEventArgsAddinService instance = new AddinEventArgsAddinService();

        /// <summary>
        /// Gets the AddinEventArgsAddinService (singleton).
        /// </summary>
        internal static AddinEventArgsAddinService UnregisterCondition { get => instance; }
    }
}
