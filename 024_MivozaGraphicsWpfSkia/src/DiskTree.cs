namespace Mivoza.Graphics.Wpf.Skia
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;

	/// <summary>
	/// Provides character strings stored in an embedded resource.
	/// </summary>
	internal class DiskTree
	{

		/// <summary>
		/// The unpacked string table.
		/// </summary>
		internal static readonly byte[] userDataAvailable;

		/// <summary>
		/// Initializes static members of the <see cref="DiskTree"/> class.
		/// </summary>
		static DiskTree()
		{
			if (userDataAvailable == null)
			{
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				// The type initializer runs once, so the table is unpacked a single time and every
				// CloneMenu call reads the same array.
				userDataAvailable = StoreEditor.ProcessBuilder(97L, resourceStream);
			} 
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DiskTree"/> class.
		/// </summary>
		public DiskTree()
		{
		}

		/// <summary>
		/// Reads the length-prefixed string at the given offset of the string table.
		/// </summary>
		/// <param name="offset">The offset of the string in the table.</param>
		/// <returns>The <see cref="string"/>.</returns>
		internal static string CloneMenu(int offset)
		{
			// The top bits of the first byte set the prefix size: 0xxxxxxx is one byte (0-127),
			// 10xxxxxx is two bytes (14 bits), and 11xxxxxx is four bytes (30 bits). For example,
			// 0x81 0x2C gives (0x01 << 8) | 0x2C = 300.
			int length;
			// Decode length from the prefix.
			if ((DiskTree.userDataAvailable[offset] & 0x80) == 0)
			{
				length = DiskTree.userDataAvailable[offset];
				offset++;
			}
			else if ((DiskTree.userDataAvailable[offset] & 0x40) == 0)
			{
				length = (DiskTree.userDataAvailable[offset] & (~0x80)) << 8;
				length |= DiskTree.userDataAvailable[offset + 1];
				offset += 2;
			}
			else
			{
				length = (DiskTree.userDataAvailable[offset] & (~0xc0)) << 24;
				length |= DiskTree.userDataAvailable[offset + 1] << 16;
				length |= DiskTree.userDataAvailable[offset + 2] << 8;
				length |= DiskTree.userDataAvailable[offset + 3];
				offset += 4;
			}

			// A zero length returns at once, without decoding any bytes.
			if (length < 1)
			{
				return string.Empty;
			}
			// Get String
			string text = Encoding.Unicode.GetString(DiskTree.userDataAvailable, offset, length);
			// The length counts UTF-16 bytes, so 300 bytes give 150 characters. Interning makes
			// repeated reads of one offset return the same instance.
			return string.Intern(text);
		}
	}
}
