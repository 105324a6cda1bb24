namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.IO;
	using System.IO.Compression;
	using System.Reflection;
	using System.Security.Cryptography;
	using System.Text;

	/// <summary>
	/// Provides access to the string table embedded in the assembly resources.
	/// </summary>
	internal sealed class ResourceKeyParser
	{
		internal static readonly byte[] nextValues;

		/// <summary>
		/// Runs once per AppDomain and decodes the whole table up front, so lookups never touch the
		/// resource stream again.
		/// </summary>
		static ResourceKeyParser()
		{
			if (nextValues == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				nextValues = FlagParser.GetEmbeddedResource(97L, resourceStream);
			}
		}

		/// <summary>
		/// The offset must point at a length prefix; the prefix counts bytes of UTF-16 text, not
		/// characters.
		/// </summary>
		internal static string ResolveXmlFile(int offset)
		{
			int length = 0;
			// A clear high bit means a one-byte length of 0 to 127.
			if ((nextValues[offset] & 0x80) == 0)
			{
				length = nextValues[offset];
				offset++;
			}
			else if ((nextValues[offset] & 0x40) == 0)
			{
				length = (nextValues[offset++] & ~0x80) << 8;
				length |= nextValues[offset++];
			}
			else
			{
				length = (nextValues[offset++] & ~0xC0) << 24;
				length |= nextValues[offset++] << 16;
				length |= nextValues[offset++] << 8;
				length |= nextValues[offset++];
			}

			if (length < 1) return string.Empty;

			string value = Encoding.Unicode.GetString(nextValues, offset, length);

			// Interning makes repeated lookups of the same entry return one shared instance.
			return String.Intern(value);
		}
	}
}
