using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	internal class SelectionStack
	{
		internal static byte[] _licenseKey;

		static SelectionStack()
		{
			// Runs once per type load. The key bytes are read from an embedded manifest resource
			// whose name comes from the decoded string.
			if (SelectionStack._licenseKey == null)
			{
				var basisString = @"WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";

				var txBytes = System.Convert.FromBase64String(basisString);
				basisString = System.Text.Encoding.UTF8.GetString(txBytes, 0, txBytes.Length);

				var assembly = System.Reflection.Assembly.GetExecutingAssembly();
				// If the resource is missing, the stream is null and loading the key fails inside
				// AttachStore.
				var stream = assembly.GetManifestResourceStream(basisString);
				SelectionStack._licenseKey = VectorEditor.AttachStore(97, stream);
			}
		}

		/// <summary>
		/// Returns constant string using specified constant position in license key.
		/// </summary>
		internal static string ListControl(int constantPosition)
		{
			var length = 0;

			// Each entry starts with a big-endian length prefix of 1, 2 or 4 bytes, chosen by the
			// top two bits. For example, the bytes 0x81 0x02 give length 0x0102, which is 258.
			if ((SelectionStack._licenseKey[constantPosition] & 0x80) == 0)
			{
				// (highest bit is 0) - 1 byte length [0x00, 0x7F]
				length = SelectionStack._licenseKey[constantPosition];
				constantPosition += 1;
			}
			else if ((SelectionStack._licenseKey[constantPosition] & 0x40) == 0)
			{
				// (highest bit 1, second highest bit 0) - 2 bytes length [0x00, 0x3FFF] 
				length = (SelectionStack._licenseKey[constantPosition] & ~0x80) << 8;
				length = length | SelectionStack._licenseKey[constantPosition + 1];
				constantPosition += 2;
			}
			else
			{
				//(highest bit 1, second highest bit 1) - 4 bytes length [0x00, 0x3FFFFFFF]
				length = (SelectionStack._licenseKey[constantPosition] & ~0xC0) << 24;
				length = length | SelectionStack._licenseKey[constantPosition + 1] << 16;
				length = length | SelectionStack._licenseKey[constantPosition + 2] << 8;
				length = length | SelectionStack._licenseKey[constantPosition + 3];
				constantPosition += 4;
			}

			// A zero length yields an empty string without reading any payload.
			if (length < 1) return string.Empty;

			// The length counts bytes, not characters. UTF-16 text needs two bytes per character,
			// so 258 bytes decode to 129 characters.
			var loadBuffer = System.Text.Encoding.Unicode.GetString(SelectionStack._licenseKey, constantPosition, length);
			return loadBuffer;
		}
	}
}
