using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Uwp;
/// <summary>
/// Low-level conversions shared by the PDF helpers: sbyte/string to bytes, UTF-8 decoding,
/// Java-style unsigned right shifts and a whitespace tokenizer.
/// </summary>
internal class ProjectConverter
{

	/// <summary>
	/// Converts a template to a byte array.
	/// </summary>
	/// <param name="returnValue">The template.</param>
	internal static byte[] JoinTemplate(sbyte[] returnValue)
	{
		// A null input yields null rather than an empty array.
		byte[] converted = null;
		if (returnValue != null)
		{
			converted = new byte[returnValue.Length];
			for (int i = 0; i < returnValue.Length; ++i)
			{
				// Each sbyte is reinterpreted bit for bit, so -1 becomes 255.
				converted[i] = (byte)returnValue[i];
			}
		}
		return converted;
	}

	/// <summary>
	/// Converts a template to a byte array.
	/// </summary>
	/// <param name="returnValue">The template.</param>
	internal static byte[] JoinTemplate(string returnValue)
	{
		return Encoding.UTF8.GetBytes(returnValue);
	}

	/// <summary>
	/// Converts a byte array to a character array.
	/// </summary>
	/// <param name="returnValue">The byte array.</param>
	internal static char[] LoadDrive(byte[] returnValue)
	{
		return Encoding.UTF8.GetChars(returnValue);
	}

	/// <summary>
	/// Performs an unsigned bitwise right shift with the specified number
	/// </summary>
	/// <param name="number">Number to operate on</param>
	/// <param name="bits">Ammount of bits to shift</param>
	/// <returns>The resulting number from the shift operation</returns>
	internal static int IncreaseFunction(int number, int bits)
	{
		// Non-negative values need no correction: arithmetic and logical shifts agree.
		if (number >= 0)
		{
			return number >> bits;
		}

		// The shift count of 2 << ~bits is masked to 31 - bits, giving 2^(32 - bits), which
		// cancels the sign-extended high bits. Example: -8 >> 1 is -4, and -4 + 2^31 wraps to
		// 0x7FFFFFFC, the unsigned result.
		return (number >> bits) + (2 << ~bits);
	}

	/// <summary>
	/// Performs an unsigned bitwise right shift with the specified number
	/// </summary>
	/// <param name="number">Number to operate on</param>
	/// <param name="bits">Ammount of bits to shift</param>
	/// <returns>The resulting number from the shift operation</returns>
	internal static long IncreaseFunction(long number, int bits)
	{
		if (number >= 0)
		{
			return number >> bits;
		}

		// Same correction for 64 bits: ~bits masks to 63 - bits, so 2L << (63 - bits) is 2^(64 -
		// bits).
		return (number >> bits) + (2L << ~bits);
	}

	/// <summary>
	/// Splits text on space, tab, newline, carriage return and form feed. Enumeration is driven by
	/// MoveNext and Current, and Current itself consumes a token.
	/// </summary>
	internal class ReferenceOptions : IEnumerator
	{

		private readonly char[] text;
		private long index;
		private readonly bool keepTokens;
		private string separators = " \t\n\r\f";

		internal ReferenceOptions(string text)
		{
			this.text = text.ToCharArray();
			this.keepTokens = false;
		}

		object IEnumerator.Current
		{
			get { return this.Current; }
		}

		bool IEnumerator.MoveNext()
		{
			return this.MoveNext();
		}

		void IEnumerator.Reset()
		{
			this.Reset();
		}

		/// <summary>
		/// Reading Current advances the position, so read it once per MoveNext.
		/// </summary>
		internal object Current => this.NextToken();

		internal bool MoveNext()
		{
			return this.HasMoreTokens();
		}

		internal void Reset()
		{
		}

		internal string NextToken()
		{
			return this.NextToken(this.separators);
		}

		internal string NextToken(string separators)
		{
			// A separator set passed here replaces the default for every later call.
			this.separators = separators;

			if (this.index == this.text.Length)
			{
				// End of text is reported by throwing; HasMoreTokens depends on this exception.
				throw new ArgumentOutOfRangeException();
			}

			if (Array.IndexOf(separators.ToCharArray(), text[index]) != -1 && this.keepTokens)
			{
				return this.text[this.index++].ToString();
			}

			return NextToken(separators.ToCharArray());
		}

		internal bool HasMoreTokens()
		{
			// The position is saved and restored in finally, so probing never consumes a token.
			long currentIndex = this.index;
			try
			{
				this.NextToken();
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
			finally
			{
				this.index = currentIndex;
			}

			return true;
		}

		private string NextToken(char[] separators)
		{
			string result = "";
			long savedIndex = this.index;
			long tempIndex;

			// Leading separators are skipped. If only separators remain, the index is rolled back
			// and the end-of-text exception is thrown.
			while (Array.IndexOf(separators, this.text[this.index]) != -1)
			{
				tempIndex = ++this.index;

				if (tempIndex == this.text.Length)
				{
					this.index = savedIndex;
					throw new ArgumentOutOfRangeException();
				}
			}

			while (Array.IndexOf(separators, this.text[this.index]) == -1)
			{
				result += this.text[this.index];
				tempIndex = ++this.index;

				// The last token may end at the end of the text without a trailing separator.
				if (tempIndex == this.text.Length)
				{
					break;
				}
			}

			return result;
		}

	}
}
