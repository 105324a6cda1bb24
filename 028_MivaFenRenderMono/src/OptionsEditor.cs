/*
 * Looks up entries of the variableCache array by index, with dataHeader as the highest index
 * allowed.
 */
namespace MivaFen.Render.Mono {
    internal class OptionsEditor {
        internal uint  previousName;
        internal ushort[] idInstance;
        internal ushort[] variableCache;
        internal uint dataHeader;
		/// <summary>
		/// OptionsEditor constructor
		/// </summary>
		public OptionsEditor() {
		}

        internal ushort  ClearSymbol(ushort  previousName) {
            ushort  result = 0;
            // An index equal to dataHeader is also read, so variableCache needs dataHeader + 1
            // entries; larger indexes return 0.
            if (previousName <= dataHeader) {
                result = variableCache[(int)previousName];
            }
            return result;
        }
    }
}
