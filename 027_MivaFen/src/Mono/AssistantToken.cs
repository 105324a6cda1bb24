/*
 * Reads three values at offsets +8, +12 and +16 of the buffer into its own fields.
 */
namespace MivaFen.Mono
{
    internal class AssistantToken : GroupEventArgs
    {
        /// <summary>
        /// These three fields hide the GroupEventArgs fields of the same names. The constructor
        /// fills them in the reverse order from the base: here nodeToken gets +8, while the base
        /// puts +8 into lastUserData.
        /// </summary>
        internal long lastUserData;
        internal long currentFilter;
        internal long nodeToken;

        protected internal AssistantToken(int activeUserData, byte[] generatorHandle, int filterList, int optionsToken) : base(activeUserData, generatorHandle, filterList,
            optionsToken)
        {
            nodeToken = OptionsLoader.ExitQueue(generatorHandle, filterList + 8);
            currentFilter = OptionsLoader.ExitQueue(generatorHandle, filterList + 12);
            lastUserData = OptionsLoader.ExitQueue(generatorHandle, filterList + 16);
        }
    }
}
