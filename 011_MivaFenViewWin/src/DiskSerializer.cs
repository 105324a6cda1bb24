/*
 * Loads an embedded manifest resource once in the static constructor, passes it through
 * ReferenceFactory to get a byte table, and FindBitmap reads length-prefixed UTF-16 strings from
 * that table by offset. The resource name is stored in Base64 and decoded as UTF-8 before lookup.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.IO.Compression;

using MivaFen.Rendering;

namespace MivaFen.View.Win
{
	internal class DiskSerializer
	{
		internal static readonly byte[] captionLength;
		static DiskSerializer()
		{
			if (DiskSerializer.captionLength == null)
			{
				// This code decrypts the embedded resource.

				string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
				byte[] decodedBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Length);
				Stream requiredResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				DiskSerializer.captionLength = ReferenceFactory.PublishAssembly(97L, requiredResourceStream);			}
		}
		internal static string FindBitmap(int offset)
		{
			int length = 0;
			// The top bits of the first byte set the prefix size: 0 means one byte with a 7-bit
			// length, 10 means two bytes with a 14-bit length, and 11 means four bytes with a
			// 30-bit length. For example, bytes 0x81 0x04 give length 0x104 = 260 bytes.
			if ((DiskSerializer.captionLength[offset] & 0x80) == 0)
			{
				length = DiskSerializer.captionLength[offset];
				offset++;
			}

			else if ((DiskSerializer.captionLength[offset] & 0x40) == 0)
			{
				length = ((DiskSerializer.captionLength[offset] & ~0x80) << 8);
				length |= DiskSerializer.captionLength[offset + 1];
				offset += 2;
			}

			else
			{
				length = ((DiskSerializer.captionLength[offset] & ~0xc0) << 24);
				length |= DiskSerializer.captionLength[offset + 1] << 16;
				length |= DiskSerializer.captionLength[offset + 2] << 8;
				length |= DiskSerializer.captionLength[offset + 3];
				offset += 4;
			}

			// A zero length returns an empty string without reading the table further.
			if (length < 1)
			{
				return string.Empty;
			}

			string assistant = Encoding.Unicode.GetString(DiskSerializer.captionLength, offset, length);
			// Interning makes repeated lookups of equal text return one shared instance.
			return string.Intern(assistant);
		}
	}
}
