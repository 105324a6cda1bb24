/*
 * Loads one embedded resource into a static byte array when the type is first used, then decodes
 * length-prefixed UTF-16 strings from that array by offset. The static constructor decodes the
 * resource name from Base64 and unpacks the resource stream through FileInfo.GenerateDockingPane.
 * HideCondition reads only from that array, so the resource must be present before any string is
 * read.
 */
using System;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class OutlineService
	{
		internal static byte[] keywords;

		static OutlineService() {
			if(keywords == null) {
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				keywords = FileInfo.GenerateDockingPane(0x61, stream);
			}
		}

		public OutlineService() {
		}


		internal static string HideCondition(int offset) {
			int length = 0;

			// A clear top bit gives a one-byte length. Top bits 10 give a two-byte length from the
			// low 14 bits, and top bits 11 give a four-byte length from the low 30 bits. For
			// example, bytes 0x81 0x04 give 260, which is a byte count.
			if((OutlineService.keywords[offset] & 128) == 0) {
				length = OutlineService.keywords[offset];
				offset++;
			}
			else if((OutlineService.keywords[offset] & 64) == 0) {
				length = (OutlineService.keywords[offset] & ~128) << 8;
				length = length | OutlineService.keywords[offset + 1];
				offset += 2;
			}
			else {
				length = (OutlineService.keywords[offset] & ~192) << 24;
				length = length | OutlineService.keywords[offset + 1]<<16;
				length = length | OutlineService.keywords[offset + 2]<<8;
				length = length | OutlineService.keywords[offset + 3];

				offset += 4;
			}

			if(length < 1) {
				return string.Empty;
			}

			string text = Encoding.Unicode.GetString(OutlineService.keywords, offset, length);
			return text;
		}
	}
}
