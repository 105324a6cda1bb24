/*
 * Provides low-level byte and stream helpers: a bit reader that can carry on into a second stream,
 * a byte-pattern search and comparison, name escaping and unescaping, buffer filling, random bytes
 * and strings, a stream wrapper with default numeric reads, a flag attribute, and a wrapper that
 * drives a cipher object. ResourceContext keeps a partly consumed byte between ReadBits calls, so
 * a stream must be attached before the first read. MenuItemAttribute uses its cipher in order: the
 * constructor passes mode, IV and key, EditDockingPane feeds input, and ReplaceVector collects
 * what remains.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;


namespace MivaFen.Xamarin.Android
{

	internal class ResourceContext : BitStreamReader
	{
		/// <summary>
		/// Stream to switch to once the active one reaches its end; it is used once and then
		/// cleared.
		/// </summary>
		private Stream nextStream;
		/// <summary>
		/// Count of low bits of currentByte not yet returned, from 0 to 8.
		/// </summary>
		private int bitsLeft;
		private int currentByte;
		internal ResourceContext()
		{

		}
		public ResourceContext(Stream source) : base(source)
		{
		}

		/// <summary>
		/// The first call sets the active stream. Later calls only queue the follow-on stream,
		/// replacing any stream queued earlier.
		/// </summary>
		internal override void ExitTreeNode(Stream source)
		{
			if (stream == null)
			{
				stream = source;
				nextStream = null;
			}
			else
			{
				nextStream = source;
			}
		}

		/// <summary>
		/// Returns bits most significant first, or -1 if too few bits remain and no follow-on
		/// stream is queued. Example: currentByte 0xB4 (10110100) with bitsLeft 8 and ReadBits(3)
		/// leaves bitsLeft 5 and returns 0xB4 &gt;&gt; 5 &amp; 7 = 5.
		/// </summary>
		public override int ReadBits(int bitCount)
		{
			int res;
			if (bitCount <= bitsLeft)
			{
				bitsLeft -= bitCount;
				res = (currentByte >> bitsLeft) & ((1 << bitCount) - 1);
			}
			else
			{
				// Counts only the active stream, which must report Length and Position; with a
				// follow-on queued, the read goes ahead even if the active stream is short.
				long remainingBits = (stream.Length - stream.Position) * 8 + bitsLeft;
				if (bitCount > remainingBits && nextStream == null)
				{
					res = -1;
				}
				else
				{
					// Leftover low bits of the held byte become the high part of the result.
					res = currentByte & ((1 << bitsLeft) - 1);
					bitCount -= bitsLeft;
					bitsLeft = 0;
					// Whole bytes are taken while more than 8 bits are needed; exactly 8 falls to
					// the tail step, which reads one byte and leaves bitsLeft at 0.
					while (bitCount > 8)
					{
						int nextByte = stream.ReadByte();
						if (nextByte == -1)
						{
							stream = nextStream;
							nextStream = null;
							nextByte = stream.ReadByte();
						}
						res = (res << 8) + (byte)nextByte;
						bitCount -= 8;
					}
					if (bitCount > 0)
					{
						currentByte = stream.ReadByte();
						if (currentByte == -1)
						{ // end of stream
							stream = nextStream;
							nextStream = null;
							currentByte = stream.ReadByte();
						}
						// Example: 3 bits still needed gives bitsLeft 5, so the top 3 bits are
						// appended and the low 5 are kept for the next call.
						bitsLeft = 8 - bitCount;
						res = (res << bitCount) + (currentByte >> bitsLeft);
					}
				}
			}
			return res;
		}
	}

	internal class PaneAttribute
	{
		public PaneAttribute() { }
		internal static TimeSpan ExtractActivator(DateTime time)
		{
			// The offset depends on the given instant, so it includes daylight saving where the
			// local zone uses it.
			return TimeZone.CurrentTimeZone.GetUtcOffset(time);
		}
	}

	internal class BookmarkAttribute
	{
		private BookmarkAttribute() { }
		/// <summary>
		/// CheckBookmark indexes this with values 0 to 61, so it must hold at least 62 characters.
		/// </summary>
		static private string randomChars = QueueTree.EditDockingPane(487153);

		/// <summary>
		/// Returns the first index at or after start where pattern occurs in data, or -1. The shift
		/// table holds, for each byte, its distance from the pattern's last position at its last
		/// occurrence; absent bytes keep 0.
		/// </summary>
		internal static Int32 EditDockingPane(byte[] data, Int32 start, byte[] pattern)
		{
			Int32 i = 0;
			byte[] shift = new byte[256];
			for (i = 0; i < pattern.Length; ++i)
			{
				shift[pattern[i]] = (byte)(pattern.Length - i - 1);
			}
			for (i = start; i <= (data.Length - pattern.Length); )
			{
				Int32 j = pattern.Length - 1;
				while (j >= 0 && pattern[j] == data[i + j])
					j--;
				if (j < 0)
					return i;

				// Example: pattern "abc" gives shifts a=2, b=1, c=0; a mismatch at j=2 on 'a'
				// moves i by 2 - 3 + 1 + 2 = 2, lining up the pattern's 'a'. The step is never
				// below 1.
				i += Math.Max(shift[data[i + j]] - pattern.Length + 1 + j, 1);
			}
			return -1;
		}


		/// <summary>
		/// Returns true when count is 0.
		/// </summary>
		internal static Boolean ReplaceVector(byte[] first, Int32 firstOffset, byte[] second, Int32 secondOffset, Int32 count)
		{
			Boolean equal = true;
			for (Int32 i = 0; i < count; ++i)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					equal = false;
					break;
				}
			}
			return equal;
		}
		internal static bool ExitTreeNode(int ch)
		{
			return ch == 0 || ch == 9 || ch == 10 || ch == 12 || ch == 13 || ch == 32;
		}

		internal static bool ProcessVector(int ch)
		{
			return ch == '(' || ch == ')' || ch == '<' || ch == '>' ||
			 ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '/';
		}

		internal static string RemoveVector(string name)
		{
			return RemoveVector(name, false);
		}

		internal static string RemoveVector(string name, bool hasPrefix)
		{
			// With hasPrefix, the first byte of name is skipped and this prefix string is written
			// in its place.
			StringBuilder sb = new StringBuilder(hasPrefix ? QueueTree.EditDockingPane(131) : "");
			byte[] chars = System.Text.Encoding.UTF8.GetBytes(name);
			int i = hasPrefix ? 1 : 0;
			while (i < chars.Length)
			{
				// Delimiters, whitespace, non-ASCII bytes, '#' and '%' are written through the
				// format string; every other byte is copied as one character.
				if (ProcessVector(chars[i]) || ExitTreeNode(chars[i]) || chars[i] > 127 || chars[i] == '#' || chars[i] == '%')
				{
					sb.AppendFormat(CultureInfo.InvariantCulture, QueueTree.EditDockingPane(487138), chars[i]);
				}
				else
				{
					sb.Append((char)chars[i]);
				}
				i++;

			}
			return sb.ToString();
		}

		/// <summary>
		/// A '#' followed by two hex digits becomes one character, so "A#20B" gives "A B". A '#'
		/// with fewer than two characters after it, or with non-hex digits, is copied as is. Each
		/// decoded byte becomes its own char.
		/// </summary>
		internal static string ViewServer(string name)
		{
			if (name == null)
				return "";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < name.Length; ++i)
			{
				if (name[i] == '#' && i + 2 < name.Length)
				{

					string hex = name.Substring(i + 1, 2);
					Int32 res;
					if (Int32.TryParse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out res))
					{
						sb.Append((char)res);
						i += 2;
					}
					else
					{
						sb.Append(name[i]);
					}

				}
				else
				{
					sb.Append(name[i]);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Example for 100 bytes: the first 32 are set one by one, then 32 are copied to reach 64,
		/// then the remaining 36.
		/// </summary>
		internal static void SearchImage(byte[] buffer, byte value)
		{
			int SIZE = 32;
			int i = 0;
			int n = Math.Min(SIZE, buffer.Length);
			while (i < n)
			{
				buffer[i++] = value;
			}

			n = buffer.Length;
			while (i < n)
			{
				Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(SIZE, n - i));
				i += SIZE;
				SIZE *= 2;
			}
		}


		internal static byte[] OpenImage(int length)
		{
			byte[] tmp = new byte[length];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(tmp);
			}
			return tmp;
		}

		/// <summary>
		/// The seed mixes heap size, clock ticks and tick count; the long sum is truncated to int.
		/// </summary>
		internal static String CheckBookmark(int length)
		{
			System.Random rand = new System.Random((int)(System.GC.GetTotalMemory(false) + DateTime.Now.Ticks + System.Environment.TickCount));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < length; ++i)
				sb.Append(randomChars[rand.Next(62)]);
			return sb.ToString();
		}
		/// <summary>
		/// The first character is dropped. IsDefined matches case-sensitively, so only exact-case
		/// names parse; shorter or unknown names yield defaultValue.
		/// </summary>
		internal static T ExtractSelection<T>(string name, T defaultValue)
		{
			T res = defaultValue;
			if (name.Length > 1)
			{
				name = name.Substring(1);
				if (Enum.IsDefined(typeof(T), name))
				{
					res = (T)Enum.Parse(typeof(T), name, true);
				}
			}
			return res;
		}
	}

	/// <summary>
	/// The numeric reads here return fixed values, -1 or 0, for subclasses to override.
	/// </summary>
	internal class DriveLoader
	{
		protected Stream wrapperHandle;
		internal DriveLoader(Stream stream)
		{
			wrapperHandle = stream;
		}

		internal Stream SearchImage
		{
			get
			{
				return wrapperHandle;
			}
		}

		internal virtual Int32 ViewServer()
		{
			return wrapperHandle.ReadByte();
		}


		/// <summary>
		/// Makes a single Read call, so fewer bytes may come back; the array is then trimmed.
		/// Returns null at end of stream or when count is 0.
		/// </summary>
		internal byte[] OpenImage(int count)
		{
			byte[] bytes = new byte[count];
			int numRead = wrapperHandle.Read(bytes, 0, bytes.Length);
			if (numRead <= 0)
			{
				return null;
			}
			if (numRead != count)
			{
				byte[] newBytes = new byte[numRead];
				Buffer.BlockCopy(bytes, 0, newBytes, 0, numRead);
				bytes = newBytes;
			}
			return bytes;
		}

		internal virtual Int16 ReplaceVector()
		{
			return -1;
		}
		internal virtual UInt16 ExitTreeNode()
		{
			return 0;
		}
		internal virtual Int32 ProcessVector()
		{
			return -1;
		}
		internal virtual UInt32 RemoveVector()
		{
			return 0;
		}
	}

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ContextSite : Attribute
	{
		/// <summary>
		/// All flags default to true.
		/// </summary>
		private bool _applyToMembers = true;
		private bool _exclude = true;
		private string _feature = QueueTree.EditDockingPane(487278);
		private bool _strip = true;
		public ContextSite()
		{

		}
		public bool Exclude
		{
			get
			{
				return _exclude;
			}
			set
			{
				_exclude = value;

			}
		}

		public string Feature
		{
			get
			{
				return _feature;
			}
			set
			{
				_feature = value;
			}
		}

		public bool ApplyToMembers
		{
			get
			{
				return _applyToMembers;
			}
			set
			{
				_applyToMembers = value;
			}
		}

		public bool StripAfterObfuscation
		{
			get
			{
				return _strip;
			}
			set
			{
				_strip = value;
			}
		}
	}


	internal class MenuItemAttribute
	{
		private ProjectProvider cipher;
		public MenuItemAttribute(bool encrypt, byte[] key, byte[] iv)
		{
			this.cipher = new ProjectProvider();
			this.cipher.RemoveVector(encrypt, iv, key);
			if (encrypt)
			{
				byte[] result = EditDockingPane(iv, 0, iv.Length);
			}
		}

		internal byte[] EditDockingPane(byte[] input)
		{
			return EditDockingPane(input, 0, input.Length);
		}

		/// <summary>
		/// The array has the size the cipher reports for length, not the count written. A size of 0
		/// or less passes null as the output buffer and returns null.
		/// </summary>
		internal byte[] EditDockingPane(byte[] input, Int32 offset, Int32 length)
		{
			int currentSize = this.cipher.SearchImage(length);
			byte[] result = null;
			if (currentSize > 0)
			{
				result = new byte[currentSize];
			}
			else
			{
				// unknown input length 
				currentSize = 0;
			}
			int read = this.cipher.CheckBookmark(input, offset, length, result, 0);
			return result;
		}

		/// <summary>
		/// Allocates the size the cipher reports for no more input, then trims to the count
		/// actually written.
		/// </summary>
		internal byte[] ReplaceVector()
		{
			int length = cipher.ViewServer(0);
			byte[] output = new byte[length];
			int numRead = 0;
			numRead = cipher.ExtractSelection(output, 0);
			if (numRead != output.Length)
			{
				byte[] newBytes = new byte[numRead];
				Array.Copy(output, 0, newBytes, 0, numRead);
				return newBytes;
			}
			return output;
		}
		/// <summary>
		/// Processes the whole input, then appends the final output. An exception from the final
		/// step is caught, so the result holds only the processed part.
		/// </summary>
		internal byte[] ExitTreeNode(byte[] input)
		{
			using (MemoryStream output = new MemoryStream())
			{
				byte[] unsecureData = EditDockingPane(input, 0, input.Length);
				if (unsecureData != null && unsecureData.Length > 0)
				{
					output.Write(unsecureData, 0, unsecureData.Length);
				}
				try
				{
					byte[] data = ReplaceVector();
					output.Write(data, 0, data.Length);
				}
				catch { }
				return output.ToArray();
			}
		}
	}
}
