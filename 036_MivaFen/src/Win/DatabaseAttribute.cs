/*
 * Plain mutable record of one int, one ushort and two bytes, each read and written through its own
 * property with no checks, so any value the type allows is accepted.
 */
namespace MivaFen.Win {
	internal class DatabaseAttribute {
		private int number;
		private ushort shortValue;
		private byte firstByte;
		private byte secondByte;

		internal DatabaseAttribute() {
		}

		internal int RegisterComponent {
			get {
				return number;
			}
			set {
				number = value;
			}
		}

		internal ushort LoadAddin {
			get {
				return shortValue;
			}
			set {
				shortValue = value;
			}
		}

		internal byte FindReference {
			get {
				return firstByte;
			}
			set {
				firstByte = value;
			}
		}

		internal byte SaveAspect {
			get {
				return secondByte;
			}
			set {
				secondByte = value;
			}
		}

	}
}
