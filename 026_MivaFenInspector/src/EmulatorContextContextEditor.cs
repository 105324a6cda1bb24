/*
 * Carries the values that are hashed when a key is checked: a hash algorithm selector, an
 * authentication string, a serial and two option bytes, with a date held alongside. The
 * constructor starts the authentication string empty and the serial at a random 16-bit value,
 * which callers then overwrite through the properties.
 */
using System;
using System.Security.Cryptography;

namespace MivaFen.Inspector {
	internal class EmulatorContextContextEditor {
		private readonly ControlHelperContextEditor hashAlgorithm;
		private ushort serial;
		private DateTime date;
		private byte firstOption;
		private byte secondOption;

		public EmulatorContextContextEditor(ControlHelperContextEditor hashAlgorithm) {
			authenticationData = string.Empty;
			this.hashAlgorithm = hashAlgorithm;
			using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider()) {
				byte[] bytes = new byte[2];
				random.GetBytes(bytes);
				// The first random byte becomes the high byte, so bytes 0x12 and 0x34 give 0x1234.
				aqc = (ushort)((bytes[0] << 8) + bytes[1]);
			}
		}

		private string authenticationData;
		public ControlHelperContextEditor aqa { get { return hashAlgorithm; } }

		public string aqb {
			get { return authenticationData; }
			set { authenticationData = value; }
		}

		public ushort aqc {
			get { return serial; }
			set { serial = value; }
		}

		public DateTime aqd {
			get { return date; }
			set { date = value; }
		}

		public byte aqe {
			get { return firstOption; }
			set { firstOption = value; }
		}

		public byte aqf {
			get { return secondOption; }
			set { secondOption = value; }
		}
	}
}
