/*
 * Provides conversion helpers: sbyte-to-byte copying, UTF-8 encoding and decoding, a zero-filling
 * right shift for int and long, and a text tokenizer. The nested StreamStream enumerator splits
 * text on a delimiter set. MoveNext only checks whether another token exists, while Current reads
 * the token and advances the position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Mono
{
	internal class DeploymentResolver
	{
		public DeploymentResolver()
		{
		}

		internal static byte[] RebuildXmlFile(sbyte[] values)
		{

			byte[] result = null;

			if (values != null)
			{

				result = new byte[values.Length];

				for (int index = 0; index < values.Length; index++)
				{
					// The cast keeps the bit pattern, so -1 becomes 255. A null input returns
					// null, and an empty one returns an empty array.
					result[index] = (byte)values[index];
				}
			}

			return result;
		}

		internal static byte[] RebuildXmlFile(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		internal static char[] ProcessBookmark(byte[] bytes)
		{
			return Encoding.UTF8.GetChars(bytes);
		}

		#region Shim<<<

		internal static int SplitImage(int value, int shift)
		{
			if (value >= 0)
				return value >> shift;
			// For negative values this gives the zero-filling result. With value -8 and shift 1,
			// -8 >> 1 is -4 and 2 << ~1 shifts by 30 to give int.MinValue, so the wrapping sum is
			// 0x7FFFFFFC. With shift 0 the added term overflows to 0.
			return (value >> shift) + (2 << ~shift);
		}

		internal static long SplitImage(long value, int shift)
		{
			if (value >= 0)
				return value >> shift;
			return (value >> shift) + (2L << ~shift);
		}
		#endregion

		internal class StreamStream : IEnumerator
		{
			private readonly char[] chars;
			private long position;
			private readonly bool returnDelimiters;
			private string delimiters = BookmarkList.ProcessBookmark(655651);

			internal StreamStream(string text)
			{
				this.chars = text.ToCharArray();
				this.returnDelimiters = false;
			}

			bool IEnumerator.MoveNext()
			{
				return SelectToolbox();
			}

			void IEnumerator.Reset()
			{
				FindConnection();
			}

			object IEnumerator.Current
			{
				get { return ListActivity; }
			}

			internal object ListActivity
			{
				get { return SplitIcon(); }
			}

			internal bool SelectToolbox()
			{
				return ResolveAction();
			}

			internal void FindConnection()
			{}

			internal string SplitIcon()
			{
				return this.SplitIcon(this.delimiters);
			}

			internal string SplitIcon(string delimiters)
			{
				this.delimiters = delimiters;
				if (this.position == this.chars.Length)
				{
					throw new ArgumentOutOfRangeException();
				}

				if (Array.IndexOf(delimiters.ToCharArray(), this.chars[this.position]) != -1 && this.returnDelimiters)
				{
					return this.chars[this.position++].ToString();
				}

				return SplitIcon(delimiters.ToCharArray());
			}

			internal bool ResolveAction()
			{
				// The position is restored in every case, so this reports whether a token remains
				// without consuming it.
				long savedPosition = this.position;
				try
				{
					SplitIcon();
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}
				finally
				{
					this.position = savedPosition;
				}
				return true;
			}

			private string SplitIcon(char[] delimiterChars)
			{
				string token = "";
				long start = this.position;
				// Leading delimiters are skipped; if only delimiters remain, the position is put
				// back and the call throws. With text " ab cd" and delimiter ' ', the token is
				// "ab" and the position stops on the space before "cd".
				while (Array.IndexOf(delimiterChars, this.chars[this.position]) != -1)
				{
					if (++this.position == this.chars.Length)
					{
						this.position = start;
						throw new ArgumentOutOfRangeException();
					}
				}

				while (Array.IndexOf(delimiterChars, this.chars[this.position]) == -1)
				{
					token += this.chars[this.position].ToString();

					if (++this.position == this.chars.Length)
					{
						break;
					}
				}
				return token;
			}
		}
	}
}
