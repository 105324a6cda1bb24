/*
 * Loads one embedded manifest resource through ResourcePackage into a shared buffer, then decodes
 * length-prefixed UTF-16 strings from it by byte offset.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Text;

	#region Internal Types

	internal class StringResources
	{
		#region static byte[] resourceData

		/// <summary>
		/// The static constructor runs before the first access to GetString or resourceData, so the
		/// buffer is filled before any lookup.
		/// </summary>
		static StringResources()
		{
			if (StringResources.resourceData == null)
			{
				// The manifest resource name is kept Base64-encoded and is turned into UTF-8 text
				// before the stream lookup.
				var resourceNameB64 = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
				var resourceNameBytes = Convert.FromBase64String(resourceNameB64);
				var resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
				Stream resourcePackage = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringResources.resourceData = ResourcePackage.Load(97, resourcePackage);
			}
		}

		internal static byte[] resourceData;

		#endregion

		#region  string GetString(int offset)

		internal static string GetString(int offset)
		{
			int length = 0;

			// The top bits of the prefix choose its size. A clear high bit means a one-byte length
			// from 0 to 127. Bits 10 mean a 14-bit two-byte length. Bits 11 mean a 30-bit
			// four-byte length. For example, 0x81 0x04 gives 0x104, which is 260.
			if ((StringResources.resourceData[offset] & 0x80) == 0)
			{
				length = StringResources.resourceData[offset];

				offset += 1;
			}
			else
			{
				if ((StringResources.resourceData[offset] & 0x40) == 0)
				{
					length = (StringResources.resourceData[offset] & 0x7f) << 8;
					length |= StringResources.resourceData[offset + 1];

					offset += 2;
				}
				else
				{
					length = (StringResources.resourceData[offset] & 0x3f) << 24;
					length |= StringResources.resourceData[offset + 1] << 16;
					length |= StringResources.resourceData[offset + 2] << 8;
					length |= StringResources.resourceData[offset + 3];

					offset += 4;

				}
			}

			if (length < 1)
			{
				return string.Empty;
			}

			// The length counts bytes, not characters, so 260 bytes decode to 130 UTF-16
			// characters.
			string resource = Encoding.Unicode.GetString(StringResources.resourceData, offset, length);

			return resource;
		}

		#endregion
	}

	#endregion
}
