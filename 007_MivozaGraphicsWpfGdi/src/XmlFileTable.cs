using System;
using System.Text;

using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class XmlFileTable
	{
		static internal readonly byte[] nextValues;

		/// <summary>
		/// Runs once per AppDomain, so the table is read from the embedded resource a single time
		/// before first use.
		/// </summary>
		static XmlFileTable()
		{
			if (nextValues == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName); resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName); nextValues = Drive.OpenCondition(97, resourceStream);
			}
		}

		/// <summary>
		/// Reads a length-prefixed UTF-16 string. A clear top bit means a 1-byte length (0 to 127);
		/// top bits 10 mean 2 bytes, e.g. 0x85 0x10 gives (0x05 &lt;&lt; 8) | 0x10 = 1296; top bits
		/// 11 mean 4 bytes.
		/// </summary>
		static internal string ResolveXmlFile(int offset)
		{
			int length = 0;
			if ((XmlFileTable.nextValues[offset] & 0x80) == 0)
			{
				length = XmlFileTable.nextValues[offset]; offset += 1;
			}
			else if ((XmlFileTable.nextValues[offset] & 0x40) == 0)
			{
				length = (XmlFileTable.nextValues[offset] & ~0x80) << 8; length |= XmlFileTable.nextValues[offset + 1]; offset += 2;
			}
			else
			{
				length = (XmlFileTable.nextValues[offset] & ~0xc0) << 24; length |= XmlFileTable.nextValues[offset + 1] << 16;
				                                                          length |= XmlFileTable.nextValues[offset + 2] << 8;
				                                                          length |= XmlFileTable.nextValues[offset + 3]; offset += 4;
			}
			// The length is in bytes, so a text of n characters is stored as 2n.
			if (length < 1) return string.Empty;
			string text = Encoding.Unicode.GetString(XmlFileTable.nextValues, offset, length); return string.Intern(text);
		}

	}
}
