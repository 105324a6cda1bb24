/*
 * Supplies strings from an embedded resource. The static constructor opens the resource, whose
 * name is stored Base64-encoded, and passes it through ReferenceConverter.GeneratePlugin into
 * addressInstance. DetachQueue then reads one length-prefixed UTF-16 string at a given byte
 * offset. Other classes call it with fixed offsets and rely on the static constructor having
 * loaded the table first.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System;
	using System.IO;
	using System.Reflection;

	internal class Assistant
	{
		internal static byte[] addressInstance;

		static Assistant()
		{
			if (addressInstance == null)
			{
				byte[] plugin = Convert.FromBase64String("WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==");
				
				string handle = System.Text.Encoding.UTF8.GetString(plugin, 0, plugin.Length);

				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(handle);

				addressInstance = ReferenceConverter.GeneratePlugin(97, resourceStream);
			}
		}

		public Assistant()
		{
		}

		/// <summary>
		/// The length prefix takes 1, 2 or 4 bytes, chosen by its top two bits, and counts bytes
		/// rather than characters; for example 0x81 0x02 gives 256 | 2 = 258 bytes, read as 129
		/// UTF-16 characters starting right after the prefix.
		/// </summary>
		internal static string DetachQueue(int offset)
		{
			int length = 0;

			if ((Assistant.addressInstance[offset] & 0x80) == 0x00)
			{
				length = Assistant.addressInstance[offset];
				offset++;
			}
			else if ((Assistant.addressInstance[offset] & 0x40) == 0x00)
			{
				length = (Assistant.addressInstance[offset] & ~0x80) << 0x08;
				length |= Assistant.addressInstance[offset + 0x01];

				offset += 0x02;
			}
			else
			{
				length = (Assistant.addressInstance[offset] & ~0xC0) << 0x18;
				length |= Assistant.addressInstance[offset + 0x01] << 0x10;
				length |= Assistant.addressInstance[offset + 0x02] << 0x08;
				length |= Assistant.addressInstance[offset + 0x03];

				offset += 0x04;
			}

			if (length < 0x01)
			{
				return string.Empty;
			}

			string result = System.Text.Encoding.Unicode.GetString(Assistant.addressInstance, offset, length);

			return result;
		}
	}
}
