/*
 * Loads a byte table once, from an embedded resource whose name is stored Base64-encoded, and
 * returns strings from it by offset. Each entry is a length prefix followed by UTF-16 bytes.
 */
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.Android
{
	class ComponentDictionary
	{
		internal static byte[] stringData;

		static ComponentDictionary()
		{
			if (stringData == null)
			{
				string manifestResourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
				byte[] bytes = Convert.FromBase64String(manifestResourceName);
				manifestResourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName);
				stringData = StringResourceReader.ReadDecodedContent(97, stream);
			}
		}

		internal static string IncreaseVector(int offset)
		{
			int num = 0;
			// The top bits of the first byte choose the prefix width: 0x means one byte, 10 means
			// two bytes and 11 means four. For example, 0x81 0x04 gives a length of 260.
			if ((ComponentDictionary.stringData[offset] & 128) == 0)
			{
				num = (int)ComponentDictionary.stringData[offset];
				offset++;
			}
			else if ((ComponentDictionary.stringData[offset] & 64) == 0)
			{
				num = (((int)ComponentDictionary.stringData[offset] & -129) << 8 | ComponentDictionary.stringData[offset + 1]);
				offset += 2;
			}
			else
			{
				num = (((int)ComponentDictionary.stringData[offset] & -193) << 24 | (int)(ComponentDictionary.stringData[offset + 1] << 16) | (int)(ComponentDictionary.stringData[offset + 2] << 8) | (int)ComponentDictionary.stringData[offset + 3]);
				offset += 4;
			}
			// The length counts bytes, not characters, and a length of zero gives an empty string.
			if (num < 1)
			{
				return string.Empty;
			}
			string @string = System.Text.Encoding.Unicode.GetString(ComponentDictionary.stringData, offset, num);
			return @string;
		}
	}
}
