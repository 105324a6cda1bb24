/*
 * Skips three header bytes, reads a flag byte, and returns the rest of the stream, inverting every
 * byte when the flag byte's 0x20 bit is clear.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.iOS {
	class OptionsHelper {

		static internal byte[] CloseForm(long nameInstance, Stream queryInstance) {

			for (int i = 1; i < 4; i++) {

				int value = queryInstance.ReadByte();
			}

			ushort numberKey = (ushort)queryInstance.ReadByte();
			// At end of stream ReadByte returns -1, which becomes 0xFFFF, so the complement is
			// zero and no bytes are inverted.
			numberKey = (ushort)~numberKey;

			byte[] codeData = new byte[queryInstance.Length - queryInstance.Position];

			queryInstance.Read(codeData, 0, codeData.Length);

			// For example, a read byte of 0x00 complements to 0xFFFF, so the test passes and each
			// byte is inverted.
			if ((numberKey & 0x20) != 0) {

				for (int i = 0; i < codeData.Length; i++) {

					codeData[i] = (byte)~codeData[i];
				}
			}

			return codeData;
		}
	}
}
