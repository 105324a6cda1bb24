/*
 * Loads a byte table once, from a manifest resource of this assembly whose name is kept
 * Base64-encoded, through FunctionSerializer.FindComponent. ConnectActivity then serves UTF-16
 * strings out of that table by offset, reading a length prefix and then that many bytes of text.
 */
using System;
using System.Text;

namespace MivaFen.View.Win
{
	internal class DatabaseDesigner
	{
		internal static readonly byte[] lastFont;

		static DatabaseDesigner()
		{
			if (DatabaseDesigner.lastFont == null)
			{
				string fn = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
				byte[] data = Convert.FromBase64String(fn);
				fn = Encoding.UTF8.GetString(data, 0, data.Length);
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(fn);
				DatabaseDesigner.lastFont = FunctionSerializer.FindComponent(97, stream);
			}
		}

		/// <summary>
		/// The top bits of the first byte pick the prefix form. Top bit clear gives a one-byte
		/// length from 0 to 127, top bits 10 give a 14-bit length over two bytes, and top bits 11
		/// give a 30-bit length over four bytes. The length counts bytes, so 0x81 0x04 gives 260
		/// bytes, or 130 characters.
		/// </summary>
		internal static string ConnectActivity(int offset)
		{
			int size = 0;
			if ((DatabaseDesigner.lastFont[offset] & 0x80) == 0)
			{
				size = DatabaseDesigner.lastFont[offset];
				offset += 1;
			}
			else if ((DatabaseDesigner.lastFont[offset] & 0x40) == 0)
			{
				size = (DatabaseDesigner.lastFont[offset] & ~0x80) << 8;
				size |= DatabaseDesigner.lastFont[offset + 1];
				offset += 2;
			}
			else
			{
				size = (DatabaseDesigner.lastFont[offset] & ~0xC0) << 24;
				size |= DatabaseDesigner.lastFont[offset + 1] << 16;
				size |= DatabaseDesigner.lastFont[offset + 2] << 8;
				size |= DatabaseDesigner.lastFont[offset + 3];
				offset += 4;
			}

			if (size < 1)
			{
				return string.Empty;
			}

			string str = Encoding.Unicode.GetString(DatabaseDesigner.lastFont, offset, size);
			// Interning makes repeated reads of the same entry return one shared instance.
			return string.Intern(str);
		}
	}
}
