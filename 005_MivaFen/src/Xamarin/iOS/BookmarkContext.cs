/*
 * Converts signed byte arrays to unsigned ones and text to and from UTF-8, emulates an unsigned
 * (zero-fill) right shift on signed integers, and provides Pane, a tokenizer that splits a string
 * on a delimiter set. Pane reads tokens through EnableForm, which advances a shared position.
 * FindClient and MoveNext only test whether another token exists by reading one and then restoring
 * the position, so enumeration calls MoveNext and then Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class BookmarkContext
	{
		public BookmarkContext()
		{
		}

		/// <summary>
		/// Each sbyte is reinterpreted bit for bit, so -1 becomes 255; null input gives null rather
		/// than an empty array.
		/// </summary>
		internal static byte[] PrintTeltanex(sbyte[] values)
		{
			byte[] result = null;

			if (values != null)
			{
				result = new byte[values.Length];

				for (int index = 0; index < values.Length; index++)
				{
					result[index] = (byte)values[index];
				}
			}

			return result;
		}

		internal static byte[] PrintTeltanex(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		internal static char[] SplitClient(byte[] data)
		{
			return Encoding.UTF8.GetChars(data);
		}

		/// <summary>
		/// For negative values C# masks ~shift to 31 - shift, and the added term 2 &lt;&lt; (31 -
		/// shift) clears the copied sign bits through wrapping addition. For example, -8 &gt;&gt; 1
		/// gives -4, and adding int.MinValue wraps to 0x7FFFFFFC. With shift 0 the term shifts out
		/// to 0, so the value is unchanged.
		/// </summary>
		internal static int UncheckTemplate(int value, int shift)
		{
			int result;

			if (value >= 0)
			{
				result = value >> shift;
			}
			else
			{
				result = (value >> shift) + (2 << ~shift);
			}

			return result;
		}

		/// <summary>
		/// This is the same zero-fill shift on 64 bits, where the added term becomes 2L &lt;&lt;
		/// (63 - shift).
		/// </summary>
		internal static long UncheckTemplate(long value, int shift)
		{
			long result;

			if (value >= 0)
			{
				result = value >> shift;
			}
			else
			{
				result = (value >> shift) + (2L << ~shift);
			}

			return result;
		}

		internal class Pane: IEnumerator
		{
			private readonly char[] chars;

			private long position;

			private readonly bool returnDelimiters;

			private string delimiters = PaneToken.SplitClient(656001);

			internal Pane(string text)
			{
				this.chars = text.ToCharArray();
                returnDelimiters = false;
			}

			bool IEnumerator.MoveNext()
			{
				return FindClient();
			}

			void IEnumerator.Reset()
			{
				OpenAddin();
			}

			object IEnumerator.Current
			{
				get
				{
					return LoadDialog;
				}
			}

			internal object LoadDialog
			{
				get
				{
					return EnableForm();
				}
			}

			internal bool FindClient()
			{
				return NavigateNode();
			}

			internal void OpenAddin()
			{
			}

			internal string EnableForm()
			{
				return EnableForm(delimiters);
			}

			/// <summary>
			/// The given set replaces the stored delimiters, so later calls without an argument
			/// keep using it. At the end of the text it throws ArgumentOutOfRangeException, which
			/// NavigateNode treats as "no more tokens".
			/// </summary>
			internal string EnableForm(string delimiterSet)
			{
				delimiters = delimiterSet;

				if (position == this.chars.Length)
				{
					throw new ArgumentOutOfRangeException();
				}

				if (Array.IndexOf(delimiterSet.ToCharArray(), this.chars[position]) != -1 && returnDelimiters)
				{
					return this.chars[position++].ToString() ?? "";
				}
				else
				{
					return ReadToken(delimiterSet.ToCharArray());
				}
			}

			/// <summary>
			/// The finally block restores the position whether the read succeeded or threw, so this
			/// check never consumes a token.
			/// </summary>
			internal bool NavigateNode()
			{
				long savedPosition = position;

				try
				{
					string token = EnableForm();
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}
				finally
				{
					position = savedPosition;
				}

				return true;
			}

			/// <summary>
			/// Skips leading delimiters, then collects characters up to the next delimiter and
			/// leaves the position on it. For "ab,c" with ',' it returns "ab" at position 2, then
			/// "c" at position 4, after which EnableForm throws. If only delimiters remain, the
			/// position is restored before throwing.
			/// </summary>
			private string ReadToken(char[] delimiterChars)
			{
				string token = "";

				long startPosition = position;

				while (-1 != Array.IndexOf(delimiterChars, this.chars[position]))
				{
					long nextPosition = ++position;

					if (nextPosition == this.chars.Length)
					{
						position = startPosition;

						throw new ArgumentOutOfRangeException();
					}
				}

				while (-1 == Array.IndexOf(delimiterChars, this.chars[position]))
				{
					token += this.chars[position];

					long nextPosition = ++position;

					if (nextPosition == this.chars.Length)
					{
						break;
					}
				}

				return token;
			}
		}
	}
}
