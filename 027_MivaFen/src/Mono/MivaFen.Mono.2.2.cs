/*
 * Byte-level helpers plus a thin wrapper around a block cipher. OptionsFactory searches and
 * compares byte arrays, classifies byte values, escapes names into bytes and decodes '#'-hex
 * sequences back into characters, fills buffers and produces random bytes or strings.
 * VectorFactory reads from a wrapped stream and gives virtual defaults for subclasses to override.
 * Client sets up an XmlFileSerializer once in its constructor. It then turns data into cipher
 * output with FindBuilder and gets the final block with FindCommand. ProcessDrive runs both in
 * that order.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Reflection;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Mono
{
	internal class TemplateList
	{
		public TemplateList()
		{

		}

		internal static TimeSpan CloseConnection(DateTime time)
		{
			// The offset depends on the given time, so it changes across daylight-saving
			// boundaries.
			return TimeZone.CurrentTimeZone.GetUtcOffset(time);
		}
	}

	internal class OptionsFactory
	{
		private OptionsFactory()
		{
		}

		private static string characters = ResourceList.FindBuilder(486846);

		/// <summary>
		/// Returns the first index at or after startIndex where pattern occurs in data, or -1. The
		/// table holds, for each byte, its distance from the pattern's end; for repeated bytes the
		/// later position wins. Bytes absent from the pattern stay 0, so they give only the minimum
		/// shift. Example: for pattern "ab" the table gives 'a'=1 and 'b'=0.
		/// </summary>
		internal static int FindBuilder(byte[] data, int startIndex, byte[] pattern)
		{
			int i = 0;
			byte[] array = new byte[256];
			for (i = 0; i < pattern.Length; i++)
			{
				array[(int)pattern[i]] = (byte)(pattern.Length - i - 1);
			}
			i = startIndex;
			while (i <= data.Length - pattern.Length)
			{
				int num = pattern.Length - 1;
				// Compares right to left; num ends at -1 on a full match or at the mismatch
				// position.
				while (num >= 0 && pattern[num] == data[i + num])
				{
					num--;
				}
				if (num < 0)
				{
					return i;
				}
				// The shift is the table value minus the bytes already matched, and at least 1 so
				// the loop always moves forward.
				i += Math.Max((int)(array[(int)data[i + num]] - pattern.Length + 1 + num), 1);
			}
			return -1;
		}

		/// <summary>
		/// Does no bounds checks, so callers must keep both ranges inside their arrays; a count of
		/// 0 returns true.
		/// </summary>
		internal static bool FindCommand(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool flag = true;
			for (int i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					flag = false;
					break;
				}
			}
			return flag;
		}

		internal static bool ProcessDrive(int value)
		{
			// True for NUL, tab, line feed, form feed, carriage return and space.
			return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
		}

		internal static bool DisposeDomain(int value)
		{
			// True for ( ) < > [ ] { } and /.
			return value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47;
		}

		internal static string CheckTemplate(string name)
		{
			return OptionsFactory.CheckTemplate(name, false);
		}

		/// <summary>
		/// Works on the UTF-8 bytes, not on characters. Delimiters, whitespace, bytes above 127,
		/// '#' (35) and '%' (37) go through a format string; any other byte is appended as-is. With
		/// skipFirst the builder starts with a prefix string and byte 0 is dropped.
		/// </summary>
		internal static string CheckTemplate(string name, bool skipFirst)
		{
			StringBuilder stringBuilder = new StringBuilder(skipFirst ? ResourceList.FindBuilder(131) : "");
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			for (int i = skipFirst ? 1 : 0; i < bytes.Length; i++)
			{
				if (OptionsFactory.DisposeDomain((int)bytes[i]) || OptionsFactory.ProcessDrive((int)bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
				{
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(486831), new object[]
					{
						bytes[i]
					});
				}
				else
				{
					stringBuilder.Append((char)bytes[i]);
				}
			}
			return stringBuilder.ToString();
		}

		internal static string CloneView(string name)
		{
			if (name == null)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				// Only decodes when two characters follow; "A#20B" becomes "A B", and a '#'
				// followed by non-hex text is copied literally.
				if (name[i] == '#' && i + 2 < name.Length)
				{
					int num;
					if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out num))
					{
						stringBuilder.Append((char)num);
						i += 2;
					}
					else
					{
						stringBuilder.Append(name[i]);
					}
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes value into up to the first 32 bytes, then copies the filled prefix forward in
		/// doubling chunks. Example for 100 bytes: it fills 0–31, copies 32 bytes to 32, then
		/// copies the remaining 36 bytes to 64.
		/// </summary>
		internal static void NavigateImage(byte[] buffer, byte value)
		{
			int num = 32;
			int num2 = 0;
			int num3 = Math.Min(num, buffer.Length);
			while (num2 < num3)
			{
				buffer[num2++] = value;
			}
			num3 = buffer.Length;
			while (num2 < num3)
			{
				Buffer.BlockCopy(buffer, 0, buffer, num2, Math.Min(num, num3 - num2));
				num2 += num;
				num *= 2;
			}
		}

		internal static byte[] SearchBitmap(int length)
		{
			byte[] array = new byte[length];
			// Uses the cryptographic generator, unlike AllocateProject.
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(array);
			}
			return array;
		}

		internal static string AllocateProject(int length)
		{
			// The seed mixes memory, clock and tick count, truncated to int; it is not
			// cryptographic. The characters string must hold at least 62 characters.
			Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + (long)Environment.TickCount));
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < length; i++)
			{
				stringBuilder.Append(OptionsFactory.characters[random.Next(62)]);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Drops the first character of name and parses the rest as an enum member of T. Names of
		/// length 0 or 1, and undefined names, return defaultValue. IsDefined matches case exactly,
		/// so the ignoreCase flag in Parse has no effect.
		/// </summary>
		internal static T ReplacePane<T>(string name, T defaultValue)
		{
			T result = defaultValue;
			if (name.Length > 1)
			{
				name = name.Substring(1);
				if (Enum.IsDefined(typeof(T), name))
				{
					result = (T)((object)Enum.Parse(typeof(T), name, true));
				}
			}
			return result;
		}
	}

	internal class VectorFactory
	{
		protected Stream captionCollection;

		internal VectorFactory(Stream stream)
		{
			this.captionCollection = stream;
		}

		internal Stream NavigateImage
		{
			get
			{
				return this.captionCollection;
			}
		}

		internal virtual int CloneView()
		{
			return this.captionCollection.ReadByte();
		}

		/// <summary>
		/// A single Read may return fewer bytes than asked for, so the result is trimmed to what
		/// was read. At end of stream, or when count is 0, it returns null.
		/// </summary>
		internal byte[] SearchBitmap(int count)
		{
			byte[] array = new byte[count];
			int num = this.captionCollection.Read(array, 0, array.Length);
			if (num <= 0)
			{
				return null;
			}
			if (num != count)
			{
				byte[] array2 = new byte[num];
				Buffer.BlockCopy(array, 0, array2, 0, num);
				array = array2;
			}
			return array;
		}

		/// <summary>
		/// The base class returns sentinel values (-1 or 0); subclasses override these to read
		/// typed values.
		/// </summary>
		internal virtual short FindCommand()
		{
			return -1;
		}

		internal virtual ushort ProcessDrive()
		{
			return 0;
		}

		internal virtual int DisposeDomain()
		{
			return -1;
		}

		internal virtual uint CheckTemplate()
		{
			return 0U;
		}
	}

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PathSerializer : Attribute
	{
		public PathSerializer()
		{
		}

		public bool Exclude
		{
			get
			{
				return this._exclude;
			}
			set
			{
				this._exclude = value;
			}
		}

		public string Feature
		{
			get
			{
				return this._feature;
			}
			set
			{
				this._feature = value;
			}
		}

		public bool ApplyToMembers
		{
			get
			{
				return this._applyToMembers;
			}
			set
			{
				this._applyToMembers = value;
			}
		}

		public bool StripAfterObfuscation
		{
			get
			{
				return this._strip;
			}
			set
			{
				this._strip = value;
			}
		}

		/// <summary>
		/// Every flag defaults to true.
		/// </summary>
		private bool _applyToMembers = true;

		private bool _exclude = true;

		private string _feature = ResourceList.FindBuilder(486971);

		private bool _strip = true;
	}

	internal class Client
	{
		private XmlFileSerializer cipher;

		public Client(bool encrypt, byte[] key, byte[] iv)
		{
			this.cipher = new XmlFileSerializer();
			// The cipher receives the IV before the key.
			this.cipher.CheckTemplate(encrypt, iv, key);
			if (encrypt)
			{
				// When encrypting, the IV goes through the cipher once and the output is thrown
				// away, which advances the cipher state before any caller data.
				this.FindBuilder(iv, 0, iv.Length);
			}
		}

		internal byte[] FindBuilder(byte[] data)
		{
			return this.FindBuilder(data, 0, data.Length);
		}

		internal byte[] FindBuilder(byte[] data, int offset, int count)
		{
			// The output size comes from the cipher; a non-positive size leaves the result null.
			int num = this.cipher.NavigateImage(count);
			byte[] array = null;
			if (num > 0)
			{
				array = new byte[num];
			}
			else
			{
				num = 0;
			}
			int num2 = this.cipher.AllocateProject(data, offset, count, array, 0);
			return array;
		}

		internal byte[] FindCommand()
		{
			// Sizes the buffer for the final block, then trims it to the number of bytes actually
			// written.
			byte[] array = new byte[cipher.CloneView(0)];
			int num = 0;
			num = cipher.ReplacePane(array, 0);
			if (num != array.Length)
			{
				byte[] array2 = new byte[num];
				Array.Copy(array, 0, array2, 0, num);
				return array2;
			}
			return array;
		}

		internal byte[] ProcessDrive(byte[] data)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] array = this.FindBuilder(data, 0, data.Length);
				if (array != null && array.Length != 0)
				{
					memoryStream.Write(array, 0, array.Length);
				}
				// Any exception from the final step is caught, and the result then holds only the
				// output of the first step.
				try
				{
					byte[] array2 = this.FindCommand();
					memoryStream.Write(array2, 0, array2.Length);
				}
				catch
				{
				}
				result = memoryStream.ToArray();
			}
			return result;
		}
	}
}
