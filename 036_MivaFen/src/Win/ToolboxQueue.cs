using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class ToolboxQueue : MemoryEditor
	{
		/// <summary>
		/// Bufferizes mapping for unicode support
		/// </summary>
		private Dictionary<int, char[]> userDataCollection;

		internal ToolboxQueue()
		{
			// Created before the base table is used, so multi-character mappings can be stored
			// from the start.
			userDataCollection = new Dictionary<int, char[]>();
			name = ActivatorEditor.ConnectActivity(643333);
		}

		/// <summary>
		/// Adds the specified character to the encoding.
		/// </summary>
		/// <param name="code">The character code.</param>
		/// <param name="characters">The characters for the code.</param>
		internal override void DisposeSymbol(int code, string characters)
		{
			// A single character can replace a slot in the code page string; longer sequences
			// cannot fit there, so they are stored per code.
			if (characters.Length == 1)
			{
				base.DisposeSymbol(code, characters);
			}
			else
			{
				userDataCollection[code] = characters.ToCharArray();
			}
		}

		/// <summary>
		/// Converts byte value to character.
		/// </summary>
		/// <param name="code">The byte value.</param>
		/// <returns>Character value.</returns>
		internal override char[] ConnectMemory(int code)
		{
			// Multi-character mappings take priority over the single-byte table.
			if (userDataCollection.ContainsKey(code))
			{
				return userDataCollection[code];
			}
			return base.ConnectMemory(code);
		}
	}
}
