/*
 * Supplies small conversion helpers: sbyte arrays to byte arrays, UTF-8 text to bytes and back,
 * logical right shifts on signed integers, and a delimiter-based string tokenizer that is also
 * exposed as a non-generic IEnumerator.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;

namespace MivaFen.Xamarin.iOS
{
	internal class ConversionHelper
	{
		public ConversionHelper () 
		{
		}

		/// <summary>
		/// Each value is cast bit for bit, so -1 becomes 255, and a null array yields null rather
		/// than an empty one.
		/// </summary>
		internal static byte [] ToByteArray (sbyte [] values)
		{
			byte [] result = null;

			if (values != null)
			{
				result = new byte [values.Length];

				for (int i = 0; i < values.Length; i++) 
				{
					result [i] = (byte) values [i];
				}
			}

			return result; 
		}

		internal static byte [] ToByteArray (string text)
		{
			return System.Text.Encoding.UTF8.GetBytes (text);
		}

		internal static char [] ToCharArray (byte [] bytes)
		{
			return System.Text.Encoding.UTF8.GetChars (bytes);
		}

		internal static int UnsignedShiftRight (int number, int bits)
		{
			if (number >= 0)
			{
				return number >> bits;
			}

			// The runtime masks ~bits to 31 - bits, so this adds 2^(32 - bits) with int
			// wrap-around. For example, -8 shifted by 1 gives -4 + int.MinValue, which wraps to
			// 2147483644, the value of -8 read as unsigned and halved.
			return (number >> bits) + (2 << ~bits);  
		}

		internal static long UnsignedShiftRight (long number, int bits)
		{
			if (number >= 0L)
			{
				return number >> bits;
			}

			return (number >> bits) + (2L << ~bits);  
		}

		internal class StringTokenizer : System.Collections.IEnumerator
		{
			private readonly char [] chars;

			private long position;

			private readonly bool returnDelimiters;

			private string delimiters = StringTable.GetString(656001);  

			internal StringTokenizer (string text)
			{
				this.chars = text.ToCharArray ();

				returnDelimiters = false;
			}

			/// <summary>
			/// MoveNext only peeks and does not advance; each read of Current consumes and returns
			/// the next token.
			/// </summary>
			bool System.Collections.IEnumerator.MoveNext ()
			{
				return HasMoreElements (); 
			}

			void System.Collections.IEnumerator.Reset ()
			{
				ResetState ();
			} 

			object System.Collections.IEnumerator.Current 
			{
				get 
				{
					return NextElement;
				}
			}

			internal object NextElement
			{
				get 
				{ 
					return NextToken (); 
				}
			}

			internal bool HasMoreElements ()
			{ 
				return HasMoreTokens (); 
			}

			internal void ResetState ()
			{
			}

			internal string NextToken ()
			{
				return NextToken (delimiters);
			}

			internal string NextToken (string delimiters)
			{
				// The delimiter set given here is stored and reused by later parameterless calls.
				this.delimiters = delimiters;

				if (position == this.chars.Length)
				{
					throw new System.ArgumentOutOfRangeException ();
				}

				if (Array.IndexOf (delimiters.ToCharArray (), this.chars [position]) != -1)
				{
					if (returnDelimiters)
					{
						return this.chars[position++].ToString ();
					}
				}

				return NextToken (delimiters.ToCharArray ()); 
			}

			internal bool HasMoreTokens ()
			{
				// Peeks by attempting a read and restoring the position in finally, so it reports
				// false on empty text or on text made only of delimiters.
				long savedPosition = position;

				try
				{
					string token = NextToken ();
				}

				catch (System.ArgumentOutOfRangeException)
				{
					return false;
				}

				finally
				{
					position = savedPosition; 
				}

				return true;
			}

			private string NextToken (char [] delimiterChars)
			{
				string token = "";

				long start = position;

				// Leading delimiters are skipped. If the text ends first, position is restored and
				// the same exception used at the end signals that no token remains.
				while (Array.IndexOf (delimiterChars, this.chars [position]) != -1) 
				{
					if (++position == this.chars.Length)
					{
						position = start;

						throw new System.ArgumentOutOfRangeException ();
					}
				}

				while (Array.IndexOf (delimiterChars, this.chars [position]) == -1) 
				{
					token += this.chars [position].ToString ();

					if (++position == this.chars.Length)
					{
						break;
					}
				}

				return token;
			}
		}
	}
}
