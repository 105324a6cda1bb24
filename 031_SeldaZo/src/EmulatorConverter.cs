/*
 * Holds five internal double fields and no logic of its own.
 */
namespace SeldaZo {
    internal class EmulatorConverter {
        internal double firstFont;
        internal double categoryMap;
        internal double fontInstance;
        internal double childNode;
        internal double rootFilter;

        /// <summary>
        /// All fields start at zero.
        /// </summary>
        public EmulatorConverter() {
        }
    }
}
