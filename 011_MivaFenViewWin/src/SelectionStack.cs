/*
 * Loads a byte table from an embedded resource once, then reads length-prefixed UTF-16 strings
 * from it by offset and interns each one.
 */
using System.IO;
using System.Text;
using System.Reflection;

namespace MivaFen.View.Win {
	class SelectionStack {
		internal static readonly byte[] activeReason;
		static SelectionStack() {
			if(activeReason == null) {
				// The resource name is stored as Base64 of its UTF-8 bytes.
				const string encodedName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
				byte[] bytes = System.Convert.FromBase64String(encodedName);
				string resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream resoureStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				activeReason = GroupList.RemoveDrive(97L, resoureStream);
			}
		}
		internal static string SplitClient(int offset) {
			int tmp = 0;
			// If the high bit is clear, the length is one byte, up to 127. If the top bits are 10,
			// the length takes two bytes with 14 bits, so 0x81 0x02 gives 258 bytes, which is 129
			// characters. If the top bits are 11, the length takes four bytes with 30 bits.
			if((SelectionStack.activeReason[offset] & 0x80) == 0) {
				tmp = SelectionStack.activeReason[offset]; offset++;
			}
			else {
				if((SelectionStack.activeReason[offset] & 0x40) == 0) {
					tmp = ((SelectionStack.activeReason[offset] & ~0x80) << 8);
					tmp |= SelectionStack.activeReason[offset + 1]; offset += 2;
				}
				else {
					tmp = ((SelectionStack.activeReason[offset] & ~0xc0) << 24);
					tmp |= SelectionStack.activeReason[offset + 1] << 16;
					tmp |= SelectionStack.activeReason[offset + 2] << 8;
					tmp |= SelectionStack.activeReason[offset + 3]; offset += 4;
				}
			}
			// A zero length yields the empty string.
			if(tmp < 1) { return string.Empty; }
			string str = Encoding.Unicode.GetString(SelectionStack.activeReason, offset, tmp); return string.Intern(str);
		}
	}
}
