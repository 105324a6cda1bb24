namespace MivaFen.Win
{
    /// <summary>
    /// Represents the SolutionResolverAddinService.
    /// </summary>
    internal class SolutionResolverAddinService : BitmapQueueAddinService
    {
        /// <summary>
        /// Initialize a new instance of <see cref="SolutionResolverAddinService"/>.
        /// </summary>
        internal SolutionResolverAddinService()
        {
            // The map must hold 256 characters so that every byte code has a character to index.
            characterMap = VectorSiteAddinService.EditPlugin(107439);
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
        private static SolutionResolverAddinService instance = new SolutionResolverAddinService();

        /// <summary>
        /// Gets the SolutionResolverAddinService (singleton).
        /// </summary>
        internal static SolutionResolverAddinService UnregisterCondition { get => instance; }
    }
}
