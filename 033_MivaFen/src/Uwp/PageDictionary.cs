using System;

namespace MivaFen.Uwp
{
	// Helper routines for byte conversions, unsigned shifts and string tokenizing.
	internal class PageDictionary
	{
		// Constructor for PageDictionary class.
		public PageDictionary()
		{
		}


		// Convert an array of sbyte to an array of byte.
		internal static byte[] ConnectPlugin(sbyte[] values)
		{
			// Declare a byte array to store the converted sbyte array.
			byte[] result = null;

			// Check if the input is not null.
			if (values != null)
			{
				// Create a new byte array with the same length as the input.
				result = new byte[values.Length];

				// Loop through the input sbyte array and convert each element to a byte.
				for (int i = 0; i < values.Length; i++)
				{
					// The cast reinterprets the bits, so -1 becomes 255 and -128 becomes 128; a
					// null input yields null rather than an empty array.
					result[i] = (byte)values[i];
				}
			}

			// Return the resulting array.
			return result;
		}

		// Converts a string token to a byte array.
		internal static byte[] ConnectPlugin(string text)
		{
			// Convert the string token to a UTF-8 encoded byte array.
			return System.Text.Encoding.UTF8.GetBytes(text);
		}

		// Converts a byte array to an array of characters.
		internal static char[] Disable(byte[] bytes)
		{
			// Convert the byte array to a char array using UTF-8 encoding.
			return System.Text.Encoding.UTF8.GetChars(bytes);
		}

		/// <summary>
		/// Emulates an unsigned right shift. For a negative value the arithmetic shift fills with
		/// ones, and adding 2 &lt;&lt; ~shift cancels them, since ~shift is taken mod 32 as 31 -
		/// shift; for example -8 shifted by 1 gives -4 + 2^31 = 2147483644. A shift of 0 leaves
		/// negatives wrong, because 2 &lt;&lt; 31 overflows to 0.
		/// </summary>
		internal static int ResolveSymbol(int value, int shift)
		{
			if (value >= 0)
			{
				return value >> shift;
			}
			return (value >> shift) + (2 << ~shift);
		}
		/// <summary>
		/// Same unsigned-shift emulation for 64 bits, where ~shift is taken mod 64 as 63 - shift.
		/// </summary>
		internal static long ResolveSymbol(long value, int shift)
		{
			if (value >= 0L)
			{
				return value >> shift;
			}
			return (value >> shift) + (2L << ~shift);
		}

		/// <summary>
		/// Splits text into tokens separated by delimiter characters, by default whitespace;
		/// delimiters are never returned because returnDelimiters is always false.
		/// </summary>
		internal class ProjectDesigner : System.Collections.IEnumerator
		{
			private readonly char[] chars;
			private long position = 0;
			private readonly bool returnDelimiters;
			internal ProjectDesigner(string text)
			{
				this.chars = text.ToCharArray();
				this.returnDelimiters = false;
			}


			bool System.Collections.IEnumerator.MoveNext()
			{
				return PrintActivity();
			}
			void System.Collections.IEnumerator.Reset()
			{
				ViewSelection();
			}
			Object System.Collections.IEnumerator.Current
			{
				get { return ShowCommand; }
			}


			internal object ShowCommand
			{
				get { return CopyAction(); }
			}

			internal bool PrintActivity()
			{
				return ProcessCondition();
			}
			/// <summary>
			/// Reset does nothing, so an enumeration cannot be restarted.
			/// </summary>
			internal void ViewSelection()
			{
			}

			private string delimiters = " \t\n\r\f";
			internal string CopyAction()
			{
				return CopyAction(delimiters);
			}

			/// <summary>
			/// The given delimiters replace the stored ones and stay in effect for later calls.
			/// Throws once only delimiters, or nothing, remain.
			/// </summary>
			internal string CopyAction(string newDelimiters)
			{
				delimiters = newDelimiters;

				if (position == this.chars.Length)
				{
					throw new ArgumentOutOfRangeException();
				}

				if (Array.IndexOf(newDelimiters.ToCharArray(), this.chars[position]) != -1)
				{
					if (this.returnDelimiters)
					{
						return this.chars[position++].ToString() ?? "";
					}
				}

				return ReadToken(newDelimiters.ToCharArray());
			}

			/// <summary>
			/// Peeks by reading a token and then restoring the position, so checking for more
			/// tokens never consumes one.
			/// </summary>
			internal bool ProcessCondition()
			{
				long index = position;

				try
				{
					string nextToken = CopyAction();
					return true;
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}
				finally
				{
					position = index;
				}
			}

			private string ReadToken(char[] delimiterChars)
			{
				string nextToken = "";

				long indexWhiteSpace = position;
				// Skips leading delimiters; if the text ends while skipping, the position is
				// rolled back before throwing, so trailing delimiters never count as a token.
				while (Array.IndexOf(delimiterChars, this.chars[position]) != -1)
				{
					if (++position == this.chars.Length)
					{
						position = indexWhiteSpace;
						throw new ArgumentOutOfRangeException();
					}
				}

				while (Array.IndexOf(delimiterChars, this.chars[position]) == -1)
				{
					nextToken += this.chars[position].ToString();

					if (++position == this.chars.Length)
					{
						break;
					}
				}

				return nextToken;
			}
		}		
	}
}
