namespace MivaFen.Win
{
    /// <summary>
    /// Represents the ConditionSiteAddinService.
    /// </summary>
    internal class ConditionSiteAddinService : BitmapQueueAddinService
    {
        /// <summary>
        /// Initialize a new instance of <see cref="ConditionSiteAddinService"/>.
        /// </summary>
        internal ConditionSiteAddinService()
        {
            // The map must hold 256 characters so that every byte code has a character to index.
            characterMap = VectorSiteAddinService.EditPlugin(106925);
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
        private static ConditionSiteAddinService instance = new ConditionSiteAddinService();

        /// <summary>
        /// Gets the ConditionSiteAddinService (singleton).
        /// </summary>
        internal static ConditionSiteAddinService UnregisterCondition { get => instance; }
    }
}
