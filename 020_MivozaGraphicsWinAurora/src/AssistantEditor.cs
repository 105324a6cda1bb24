/*
 * Reads length-prefixed UTF-16 strings from a byte table that the static constructor loads once
 * from an embedded resource. SplitSolution reads a one-, two- or four-byte big-endian length at
 * the given offset, then decodes and interns that many bytes after it.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class AssistantEditor
	{
		internal static readonly byte[] nodeDisposed;

		static AssistantEditor()
		{
			if (nodeDisposed == null)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] array = Convert.FromBase64String(text);
				text = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				nodeDisposed = WindowService.HideGroup(97L, manifestResourceStream);
			}
		}

		internal static string SplitSolution(int nodeDisposed)
		{
			int num = 0;
			if ((AssistantEditor.nodeDisposed[nodeDisposed] & 128) == 0)
			{
				num = (int)AssistantEditor.nodeDisposed[nodeDisposed];
				nodeDisposed++;
			}
			else if ((AssistantEditor.nodeDisposed[nodeDisposed] & 64) == 0)
			{
				// Top bits 10 mean a 14-bit length over two bytes, e.g. 0x81 0x02 gives (1 << 8) |
				// 2 = 258.
				num = (int)((AssistantEditor.nodeDisposed[nodeDisposed] & 127) << 8);
				num |= (int)AssistantEditor.nodeDisposed[nodeDisposed + 1];
				nodeDisposed += 2;
			}
			else
			{
				// Top bits 11 mean a 30-bit length spread over four bytes.
				num = (int)((AssistantEditor.nodeDisposed[nodeDisposed] & 63) << 24);
				num |= (int)AssistantEditor.nodeDisposed[nodeDisposed + 1] << 16;
				num |= (int)AssistantEditor.nodeDisposed[nodeDisposed + 2] << 8;
				num |= (int)AssistantEditor.nodeDisposed[nodeDisposed + 3];
				nodeDisposed += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			// The length counts bytes, not characters, so a length of 6 decodes to three UTF-16
			// characters.
			string @string = System.Text.Encoding.Unicode.GetString(AssistantEditor.nodeDisposed, nodeDisposed, num);
			return string.Intern(@string);
		}
	}
}
