using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
	/// <summary>
	/// The class represents base class for code pages implemented using string dictionary.
	/// </summary>
	internal class DatabaseInvoker : PdfEncoding
	{
		/// <summary>
		/// The string containing all code page characters.
		/// </summary>
		protected string lockEnabled;

		/// <summary>
		/// The byte array containing character code values corresponding to the character codes in code page string.
		/// </summary>
		protected byte[] versionEnabled;

		/// <summary>
		/// Initializes the new instance of <see cref="DatabaseInvoker"/> class.
		/// </summary>
		internal DatabaseInvoker() : base()
		{
			// One slot per possible byte value; derived classes fill it in and must load a code
			// page string whose positions line up with these slots.
			versionEnabled = new byte[256];
		}

		/// <summary>
		/// Adds the specified character code to the encoding.
		/// </summary>
		/// <param name="code">Byte value to add.</param>
		/// <param name="characters">Char value to add.</param>
		internal override void DisposeSymbol(int code, string characters)
		{
			// Only a single character is replaced: if characters holds several, the string grows
			// and every later position no longer matches versionEnabled.
			int charCodeIndex = Array.IndexOf(versionEnabled, (byte)code);
			if (charCodeIndex != -1)
			{
				string part1 = lockEnabled.Substring(0, charCodeIndex);
				string part2 = lockEnabled.Substring(charCodeIndex + 1, lockEnabled.Length - charCodeIndex - 1);
				lockEnabled = part1 + characters + part2;
			}
		}

		/// <summary>
		/// Returns character code associated with specified character.
		/// </summary>
		/// <param name="character">The character.</param>
		/// <returns>Character code.</returns>
		internal override int IncreaseSelection(char character)
		{
			// Returns the position in the string, which equals the byte value only while
			// versionEnabled maps each index to itself.
			return lockEnabled.IndexOf(character);
		}

		/// <summary>
		/// Converts byte value to character.
		/// </summary>
		/// <param name="code">The byte value.</param>
		/// <returns>Character value.</returns>
		internal override char[] ConnectMemory(int code)
		{
			// If the byte is not in versionEnabled, the index is -1 and the indexer throws.
			int index = Array.IndexOf(versionEnabled, (byte)code);
			return new char[] { lockEnabled[index] };
		}

		/// <summary>
		/// Converts a specified string in UTF-16 encoding to an equivalent byte array.
		/// </summary>
		/// <param name="text">The source text.</param>
		/// <returns>Byte array.</returns>
		internal override byte[] ChangePlugin(string text)
		{
			if (text == null)
			{
				return null;
			}

			byte[] buffer = new byte[text.Length];

			for (int i = 0; i < text.Length; i++)
			{
				int charCodeIndex = lockEnabled.IndexOf(text[i]);
				// Characters that are not in the code page keep their value when it is at most
				// 0xFF and otherwise become a space (32), so 'é' missing from the page still
				// becomes 0xE9.
				buffer[i] = charCodeIndex >= 0 ? versionEnabled[charCodeIndex] : (text[i] <= 0xff) ? (byte)text[i] : (byte)32;
			}
			return buffer;
		}

		/// <summary>
		/// Converts a string in UTF-16 encoding to bytes written into a byte array.
		/// </summary>
		/// <param name="text">The text to convert.</param>
		/// <param name="buffer">The byte array to copy the resulting bytes into.</param>
		/// <param name="byteIndex">The index in the byte array at which to start writing.</param>
		/// <returns>The number of characters converted.</returns>
		internal override int ChangePlugin(string text, byte[] buffer, int byteIndex)
		{
			if (String.IsNullOrEmpty(text))
			{
				return 0;
			}

			// Clamped to the room left in the buffer: with 10 characters, a buffer of 8 and a
			// start of 5, only 3 are written; a start past the end gives 0.
			int max = Math.Max(0, Math.Min(text.Length, buffer.Length - byteIndex));

			for (int i = 0; i < max; i++)
			{
				int charCodeIndex = lockEnabled.IndexOf(text[i]);
				buffer[byteIndex + i] = charCodeIndex >= 0 ? versionEnabled[charCodeIndex] : (text[i] <= 0xff) ? (byte)text[i] : (byte)32;
			}
			return max;
		}

		/// <summary>
		/// Decodes a byte array into a string.
		/// </summary>
		/// <param name="buffer">The byte array containing the sequence of characters to decode.</param>
		/// <param name="index">The index of the first array element to decode.</param>
		/// <param name="count">The number of bytes to decode.</param>
		/// <returns>The decoded string.</returns>
		internal override string EditDatabase(byte[] buffer, int index, int count)
		{
			if (buffer == null)
			{
				return null;
			}

			// The caller must make sure that index plus count stays within buffer.
			char[] result = new char[count];

			for (int i = index; i < index + count; i++)
			{
				int charCodeIndex = Array.IndexOf(versionEnabled, buffer[i]);
				result[i - index] = lockEnabled[charCodeIndex];
			}
			return new string(result);
		}

		/// <summary>
		/// Finds out whether string can be encoded using the encoding.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>True if every character can be encoded.</returns>
		internal override bool FindSolution(string text)
		{
			// Null text counts as encodable and so does an empty string.
			if (text != null)
			{
				for (int i = 0; i < text.Length; i++)
				{
					if (lockEnabled.IndexOf(text[i]) == -1)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
