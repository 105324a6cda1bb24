/*
 * Static helpers for sbyte-to-byte and UTF-8 conversions, emulated unsigned right shifts, and a
 * nested tokenizer over a char array. ConditionToken keeps a position cursor. Each read skips a
 * run of delimiters and returns the following run of non-delimiters. ListOutline peeks by reading
 * a token and then restoring the cursor.
 */
using System;
using System.Collections;
using System.Text;

namespace MivaFen.Mono
{
	internal class PaneList
	{
		public PaneList()
		{
		}

		/// <summary>
		///     Converts an SByte array to a Byte array.
		/// </summary>
		internal static byte[] SortPane(sbyte[] values)
		{
			// A null input gives null; each value is reinterpreted bit for bit, so -1 becomes 255.
			byte[] convbytes = null;

			if (values != null)
			{
				convbytes = new byte[values.Length];
				for (int i = 0; i < values.Length; i++)
					convbytes[i] = (byte)values[i];
			}

			return convbytes;
		}

		/// <summary>
		///     Converts a String to a Byte array.
		/// </summary>
		internal static byte[] SortPane(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		/// <summary>
		///     Converts a Byte array into a Char array.
		/// </summary>
		internal static char[] EditComponent(byte[] bytes)
		{
			return Encoding.UTF8.GetChars(bytes);
		}

		/// <summary>
		///     A emulated unsigned right bit shift on signed 32-bit types.
		/// </summary>
		internal static int ClearPlugin(int number, int bits)
		{
			// For a negative number, the arithmetic shift fills with ones, and adding 2 << ~bits
			// (that is, 2 to the power 32 - bits, because the shift count is masked) gives the
			// logical result. Example: -8 with bits 1 gives -4 + int.MinValue, which wraps to
			// 0x7FFFFFFC. With bits 0 the added term is 0.
			if (number >= 0)
				return number >> bits;
			return (number >> bits) + (2 << ~bits);
		}

		/// <summary>
		///     A emulated unsigned right bit shift on signed 64-bit types.
		/// </summary>
		internal static long ClearPlugin(long number, int bits)
		{
			if (number >= 0)
				return number >> bits;
			// Same method on 64 bits: the count is masked to 63 - bits, so 2L << ~bits equals 2 to
			// the power 64 - bits.
			return (number >> bits) + (2L << ~bits);
		}

		internal class ConditionToken : IEnumerator
		{
			#region Fields

			private readonly char[] chars;

			private long position;

			private readonly bool includeDelimiters;

			private string delimiters = EmulatorEventArgs.EditComponent(655651);

			#endregion

			#region Constructors

			/// <summary>
			/// includeDelimiters is only ever set false here, so reads go through ReadToken and
			/// never return a lone delimiter.
			/// </summary>
			internal ConditionToken(string source)
			{
				this.chars = source.ToCharArray();
				includeDelimiters = false;
			}

			#endregion

			#region Methods and Functions

			bool IEnumerator.MoveNext()
			{
				return EnablePath();
			}

			void IEnumerator.Reset()
			{
				UpdateTreeNode();
			}

			#endregion

			#region Properties

			object IEnumerator.Current
			{
				get { return FindContext; }
			}

			internal object FindContext
			{
				get { return LoadPath(); }
			}

			internal bool EnablePath()
			{
				return ListOutline();
			}

			internal void UpdateTreeNode()
			{
			}

			#endregion

			internal string LoadPath()
			{
				return LoadPath(delimiters);
			}

			/// <summary>
			/// The delimiters passed in become the default for later parameterless calls. Reaching
			/// the end of the chars throws ArgumentOutOfRangeException, which ListOutline relies
			/// on.
			/// </summary>
			internal string LoadPath(string newDelimiters)
			{
				delimiters = newDelimiters;
				if (position == this.chars.Length)
					throw new ArgumentOutOfRangeException();
				if (Array.IndexOf(newDelimiters.ToCharArray(), this.chars[position]) != -1 && includeDelimiters)
					return this.chars[position++].ToString();
				return ReadToken(newDelimiters.ToCharArray());
			}

			/// <summary>
			/// Peeks by performing a read and restoring the position in finally, on both success
			/// and failure; true means another token exists.
			/// </summary>
			internal bool ListOutline()
			{
				var tmpPos = position;
				try
				{
					var part = LoadPath();
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}
				finally
				{
					position = tmpPos;
				}

				return true;
			}


			/// <summary>
			/// Skips leading delimiters, then appends non-delimiter chars to the starting string
			/// until a delimiter or the end is reached. If only delimiters remain, the position is
			/// reset and ArgumentOutOfRangeException is thrown. Example: with a space as delimiter,
			/// " ab c" yields "a" and "b" appended, leaving the position on the second space.
			/// </summary>
			private string ReadToken(char[] delimiterChars)
			{
				var part = EmulatorEventArgs.EditComponent(330899);
				var tokenStart = position;
				while (Array.IndexOf(delimiterChars, this.chars[position]) != -1)
				{
					if (++position == this.chars.Length)
					{
						position = tokenStart;
						throw new ArgumentOutOfRangeException();
					}
				}

				while (Array.IndexOf(delimiterChars, this.chars[position]) == -1)
				{
					part += this.chars[position].ToString();
					if (++position == this.chars.Length) break;
				}

				return part;
			}
		}
	}
}
