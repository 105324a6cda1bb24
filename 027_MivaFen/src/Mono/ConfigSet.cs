/*
 * Exposes a protected OptionsSet field, null by default, through a read-only property.
 */
namespace MivaFen.Mono {
	internal class ConfigSet {
		protected OptionsSet fontHeader = null;

		public ConfigSet() {
		}

		internal OptionsSet GenerateMenuItem {
			get {
				return fontHeader;
			}
		}
	}

}
