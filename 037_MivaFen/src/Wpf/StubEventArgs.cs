/*
 * Loads a byte table once, in the static constructor, from an assembly manifest resource whose
 * name is Base64-decoded and whose stream is passed through DialogEditor.FormatResource;
 * RebuildConfig then reads strings out of that table by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Wpf
{
	internal class StubEventArgs
	{
		static StubEventArgs()
		{
			if (activeCancel == null)
			{
				string base64 = "WGZpbml1bS5QZGYuV3BmJA==";
				byte[] convertedBytes = Convert.FromBase64String(base64);
				base64 = Encoding.UTF8.GetString(convertedBytes, 0, convertedBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(base64);
				activeCancel = DialogEditor.FormatResource(0x61L, stream);
			}
		}

		internal static readonly byte[] activeCancel;

		/// <summary>
		/// Reads a length prefix at offset. With the high bit clear it is one byte, so 0x0A gives
		/// 10; with bits 10 it is 14 bits over two bytes, so 0x81 0x00 gives 256; with bits 11 it
		/// is 30 bits over four bytes. The length counts bytes of the UTF-16 text that follows, a
		/// zero length yields an empty string, and results are interned.
		/// </summary>
		internal static string RebuildConfig(int offset)
		{
			int length = 0;
			if ((StubEventArgs.activeCancel[offset] & 128) == 0)
			{
				length = StubEventArgs.activeCancel[offset];
				offset += 1;
			}
			else if ((StubEventArgs.activeCancel[offset] & 64) == 0)
			{
				length = ((StubEventArgs.activeCancel[offset] & 127) << 8);
				length |= StubEventArgs.activeCancel[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((StubEventArgs.activeCancel[offset] & 63) << 24);
				length |= StubEventArgs.activeCancel[offset + 1] << 16;
				length |= StubEventArgs.activeCancel[offset + 2] << 8;
				length |= StubEventArgs.activeCancel[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(StubEventArgs.activeCancel, offset, length);
			return string.Intern(text);
		}
	}
}
