using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{	
	/// <summary>
	/// Represents an encoding that maps no characters.
	/// </summary>
	internal class VectorHelper : PdfEncoding
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VectorHelper"/> class.
		/// </summary>
		public VectorHelper() : base()
		{
		}

		/// <summary>
		/// Adds the specified character to the encoding.
		/// </summary>
		/// <param name="code">The character code.</param>
		/// <param name="characters">The characters for the code.</param>
		internal override void DisposeSymbol(int code, string characters)
		{
		}

		/// <summary>
		/// Returns the character code associated with the specified character.
		/// </summary>
		/// <param name="character">The character.</param>
		/// <returns>Always -1.</returns>
		internal override int IncreaseSelection(char character)
		{
			// No character is ever encodable here, so every lookup reports -1.
			return -1;
		}

		/// <summary>
		/// Gets the characters for the specified character code.
		/// </summary>
		/// <param name="code">The character code.</param>
		/// <returns>Always null.</returns>
		internal override char[] ConnectMemory(int code)
		{
			// Returning null means the caller must handle a code that has no characters.
			return null;
		}

		/// <summary>
		/// Converts a specified string in UTF-16 encoding to an equivalent byte array.
		/// </summary>
		/// <param name="text">The source text.</param>
		/// <returns>Always null.</returns>
		internal override byte[] ChangePlugin(string text)
		{
			return null;
		}

		/// <summary>
		/// Writes nothing and reports zero characters converted.
		/// </summary>
		internal override int ChangePlugin(string text, byte[] buffer, int byteIndex)
		{
			return 0;
		}

		/// <summary>
		/// Decoding always yields null, never an empty string.
		/// </summary>
		internal override string EditDatabase(byte[] buffer, int index, int count)
		{
			return null;
		}
	}
}
