/*
 * Static helpers convert signed bytes and UTF-8 text to arrays, emulate an unsigned right shift on
 * signed integers, and split strings into whitespace-separated tokens. The tokenizer keeps one
 * read position: peeking restores it, while reading a token advances it.
 */
using System;

namespace MivaFen.Uwp
{
	internal class ConversionSupport
	{
		/// <summary>
		/// Null input yields null; each signed byte is reinterpreted bit for bit, so -1 becomes
		/// 255.
		/// </summary>
		internal static byte[] ToByteArray(sbyte[] data)
		{
			byte[] resultingByteArray = null;

			if (data != null)
			{
				resultingByteArray = new byte[data.Length];

				for (int loop = 0; loop < data.Length; loop++)
				{
					resultingByteArray[loop] = (byte)data[loop];
				}
			}

			return resultingByteArray;
		}

		internal static byte[] ToByteArray(string data)
		{
			return System.Text.Encoding.UTF8.GetBytes(data);
		}

		internal static char[] ToCharArray(byte[] data)
		{
			return System.Text.Encoding.UTF8.GetChars(data);
		}

		/// <summary>
		/// For negative input the arithmetic shift fills the high bits with ones, and adding 2
		/// shifted by ~second (31 - second) wraps them away. For -8 shifted by 1: -4 plus
		/// int.MinValue gives 2147483644, the same as shifting 0xFFFFFFF8 logically.
		/// </summary>
		internal static int UnsignedShiftRight(int first, int second)
		{
			return first >= 0 ? first >> second : (first >> second) + (2 << ~second);
		}

		internal static long UnsignedShiftRight(long first, int second)
		{
			return first >= 0 ? first >> second : (first >> second) + (2L << ~second);
		}

		internal class Tokenizer : System.Collections.IEnumerator
		{
			private readonly char[] chars;
			private string delimiters = " \t\n\r\f";
			private long currentPosition;
			private readonly bool returnDelimiters;

			internal Tokenizer(string source)
			{
				this.chars = source.ToCharArray();
				this.returnDelimiters = false;
			}

			bool System.Collections.IEnumerator.MoveNext() => this.MoveNext();

            void System.Collections.IEnumerator.Reset() => Reset();

            object System.Collections.IEnumerator.Current => this.Current;

            /// <summary>
            /// Reading Current consumes the next token, so each read advances the position.
            /// </summary>
            internal object Current => this.NextToken();

            internal bool MoveNext() => this.HasMoreTokens();

            internal void Reset()
			{
			}

			internal string NextToken() => NextToken(this.delimiters);

            internal string NextToken(string delimiters)
			{
				// The delimiter set is remembered, so later parameterless calls split on it too.
				this.delimiters = delimiters;

				if (this.currentPosition == this.chars.Length)
				{
					throw new ArgumentOutOfRangeException();
				}

				if (System.Array.IndexOf(delimiters.ToCharArray(), this.chars[this.currentPosition]) != -1 && this.returnDelimiters)
				{
					return this.chars[this.currentPosition++].ToString();
				}
				return NextToken(delimiters.ToCharArray());
			}

			private string NextToken(char[] delimiters)
			{
				string resultingString = "";
				long position = this.currentPosition;

				// Scan past whitespace.
				while (System.Array.IndexOf(delimiters, this.chars[this.currentPosition]) != -1)
				{
					// Running off the end while skipping delimiters restores the position and
					// throws, so trailing delimiters yield no empty token.
					if (++this.currentPosition == this.chars.Length)
					{
						this.currentPosition = position;
						throw new ArgumentOutOfRangeException();
					}
				}

				// Scan to end of word.
				while (System.Array.IndexOf(delimiters, this.chars[this.currentPosition]) == -1)
				{
					resultingString += this.chars[this.currentPosition].ToString();

					if (++this.currentPosition == this.chars.Length)
					{
						break;
					}
				}

				// Return the token.
				return resultingString;
			}

			internal bool HasMoreTokens()
			{
				long position = this.currentPosition;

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
					// Restoring the position makes this a peek: it reports whether a token remains
					// without consuming it.
					this.currentPosition = position;
				}

				return true;
			}
		}
	}
}
