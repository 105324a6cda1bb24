/*
 * Loads a byte table once, in the static constructor, from an embedded resource whose name is
 * stored Base64-encoded, and reads length-prefixed UTF-16 strings from it by offset.
 */
namespace MivaFen.View.Wpf
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;

	internal class VectorInvoker
	{
		#region [.field's.]

		internal static readonly byte[] lastPropStore;

		static VectorInvoker()
		{
			if(VectorInvoker.lastPropStore == null)
			{
				String path = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
				Byte[] bytes = Convert.FromBase64String(path);
				path = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
				VectorInvoker.lastPropStore = OptionsSite.LoadSolution(97L, resourceStream);
			}
		}

		#endregion

		#region [.Extract().]

		internal static String ExtractEditor(int offset)
		{
			int length = 0;

			// The prefix is one byte if the top bit is clear, two bytes with 14 length bits if it
			// starts 10, and otherwise four bytes with 30 bits; 0x81 0x02 means 258 bytes, or 129
			// characters.
			if((VectorInvoker.lastPropStore[offset] & 128) == 0)
			{
				length = VectorInvoker.lastPropStore[offset];
				offset++;
			}
			else if((VectorInvoker.lastPropStore[offset] & 64) == 0)
			{
				length = (VectorInvoker.lastPropStore[offset] & ~128) << 8;
				length |= VectorInvoker.lastPropStore[offset + 1];
				offset += 2;
			}
			else
			{
				length = (VectorInvoker.lastPropStore[offset] & ~192) << 24;
				length |= VectorInvoker.lastPropStore[offset + 1] << 16;
				length |= VectorInvoker.lastPropStore[offset + 2] << 8;
				length |= VectorInvoker.lastPropStore[offset + 3];
				offset += 4;
			}

			if(length < 1)
			{
				return String.Empty;
			}

			String value = Encoding.Unicode.GetString(VectorInvoker.lastPropStore, offset, length);

			// Interning makes repeated reads of one offset share a single string instance.
			return String.Intern(value);
		}

		#endregion
	}
}
