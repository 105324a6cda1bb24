/*
 * Loads an embedded resource once, through DialogManager, into a byte table. SplitSolution then
 * reads length-prefixed UTF-16 strings from that table by offset.
 */
using System.Reflection;
using System.IO;
using System.Text;
using System;

namespace MivaFen.View.Win;

internal class DirectoryTable
{
	static DirectoryTable()
	{
		if (DirectoryTable.nodeDisposed == null)
		{
			string base64String = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
			byte[] bytes = global::System.Convert.FromBase64String(base64String);
			base64String = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			System.IO.Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(base64String);
			DirectoryTable.nodeDisposed = DialogManager.HideGroup(97L, manifestResourceStream);
		}
	}

	/// <summary>
	/// The prefix size depends on the top bits. If bit 7 is clear, there is one byte with lengths
	/// 0–127. The pattern 10 means two bytes with 14 bits of length; 11 means four bytes with 30
	/// bits.
	/// </summary>
	internal static string SplitSolution(int offset)
	{
		int length = 0;
		if ((DirectoryTable.nodeDisposed[offset] & 0x80) == 0)
		{
			length = DirectoryTable.nodeDisposed[offset];
			offset++;
		}
		else if ((DirectoryTable.nodeDisposed[offset] & 0x40) == 0)
		{
			// -129 clears bit 7. For bytes 0x81 0x04 this gives (0x01<<8)|0x04 = 260.
			length = (DirectoryTable.nodeDisposed[offset] & -129) << 8;
			length |= DirectoryTable.nodeDisposed[offset + 1];
			offset += 2;
		}
		else
		{
			length = (DirectoryTable.nodeDisposed[offset] & -193) << 24;
			length |= DirectoryTable.nodeDisposed[offset + 1] << 16;
			length |= DirectoryTable.nodeDisposed[offset + 2] << 8;
			length |= DirectoryTable.nodeDisposed[offset + 3];
			offset += 4;
		}
		// A zero length yields string.Empty without reading any data.
		if (length < 1)
		{
			return string.Empty;
		}
		// The length counts bytes, so 260 bytes decode to 130 UTF-16 characters. Interning returns
		// one shared instance for repeated reads of the same text.
		string text = Encoding.Unicode.GetString(DirectoryTable.nodeDisposed, offset, length);
		return string.Intern(text);
	}

	internal static readonly byte[] nodeDisposed;
}
