/*
 * Loads a byte table once from an embedded manifest resource through
 * TreeNodeContext.QuoteRegistry, then returns strings from it by offset. Each entry is a length
 * prefix of one, two or four bytes, followed by that many bytes of UTF-16 text, which is decoded
 * and interned.
 */
using System;
using System.Text;
using System.Reflection;
namespace MivaFen.Render.Win
{
	internal class BuilderDesigner
	{
		static BuilderDesigner()
		{
			if (previousMessage == null)
			{
				var resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5QZGYuUmVuZGVyLldpbiQ="));
				var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				previousMessage = TreeNodeContext.QuoteRegistry(97L, manifestResourceStream);
			}
		}

		internal static readonly byte[] previousMessage;

		internal static string RebuildEmulator(int instruction)
		{
			int num = 0;
			// A clear top bit means a one-byte length, so 0x05 gives 5. Top bits 10 give a 14-bit
			// length over two bytes, so 0x81 0x02 gives 258. Top bits 11 give a 30-bit length over
			// four bytes.
			if ((BuilderDesigner.previousMessage[instruction] & 128) == 0)
			{
				num = (int)BuilderDesigner.previousMessage[instruction];
				instruction++;
			}
			else if ((BuilderDesigner.previousMessage[instruction] & 64) == 0)
			{
				num = ((int)(BuilderDesigner.previousMessage[instruction] & 127) << 8);
				num |= (int)BuilderDesigner.previousMessage[instruction + 1];
				instruction += 2;
			}
			else
			{
				num = ((int)(BuilderDesigner.previousMessage[instruction] & 63) << 24);
				num |= (int)BuilderDesigner.previousMessage[instruction + 1] << 16;
				num |= (int)BuilderDesigner.previousMessage[instruction + 2] << 8;
				num |= (int)BuilderDesigner.previousMessage[instruction + 3];
				instruction += 4;
			}
			// A length below one returns the empty string without reading any text.
			if (num < 1)
			{
				return string.Empty;
			}
			string @string = Encoding.Unicode.GetString(BuilderDesigner.previousMessage, instruction, num);
			return string.Intern(@string);
		}
	}
}
