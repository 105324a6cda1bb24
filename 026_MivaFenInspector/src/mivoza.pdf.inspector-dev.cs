/*
 * Reads numeric values from a stream and provides byte-search, escaping, random-data and cipher
 * helpers. ReferenceSerializer wraps a Stream; its two subclasses override the numeric reads,
 * filling a reusable buffer and weighting its bytes into a short, ushort, int or uint.
 * VectorAttribute is a static toolkit: a shift-table byte search, a range compare, byte escaping
 * and unescaping, a block fill, random bytes and strings, and enum parsing. AesCbcStreamCipher
 * drives an AesCbcEngine through Update and DoFinal, and Transform chains the two calls into one
 * array.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
namespace MivaFen.Inspector
{
	/// <summary>
	/// Overrides every typed read of ReferenceSerializer, so each call consumes bytes from the
	/// shared stream. The buffer is reused across calls, so a value is only valid until the next
	/// read.
	/// </summary>
	internal class ClientToken : ReferenceSerializer
	{
		byte[] buffer;
		internal ClientToken(System.IO.Stream stream) : base (stream)
		{
			// The buffer is sized once here, and every read below indexes into it, so the constant
			// must cover the highest position those reads use.
			this.buffer = new byte[ PaneManagerContextEditor.SaveLine(1672526) ];
		}
		internal override short SaveLine()
		{
			managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672390), PaneManagerContextEditor.SaveLine(1672394));
			// The result adds one buffer byte to a second byte times a weight, then narrows the
			// sum to short.
			return (short)(buffer[PaneManagerContextEditor.SaveLine(1672398)] + buffer[PaneManagerContextEditor.SaveLine(1672402)]*PaneManagerContextEditor.SaveLine(1672406));
		}
		internal override ushort RebuildAddin()
		{
			int bytesRead = managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672410), PaneManagerContextEditor.SaveLine(1672414));
			return (ushort)(buffer[PaneManagerContextEditor.SaveLine(1672418)] + buffer[PaneManagerContextEditor.SaveLine(1672422)]*PaneManagerContextEditor.SaveLine(1672426));
		}
		internal override int ReplaceComponent()
		{
			int bytesRead = managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672430), PaneManagerContextEditor.SaveLine(1672434));
			// Four buffer bytes are combined, each weighted by a product of constants, which
			// assembles a 32-bit value from the chunk just read.
			return buffer[PaneManagerContextEditor.SaveLine(1672438)] + buffer[PaneManagerContextEditor.SaveLine(1672442)]*PaneManagerContextEditor.SaveLine(1672446) + buffer[PaneManagerContextEditor.SaveLine(1672450)]*PaneManagerContextEditor.SaveLine(1672454)*PaneManagerContextEditor.SaveLine(1672458) + buffer[PaneManagerContextEditor.SaveLine(1672462)]*PaneManagerContextEditor.SaveLine(1672466)*PaneManagerContextEditor.SaveLine(1672470)*PaneManagerContextEditor.SaveLine(1672474);
		}
		internal override uint AttachDrive()
		{
			int bytesRead = managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672478), PaneManagerContextEditor.SaveLine(1672482));
			// The sum has the same shape as ReplaceComponent's, but uses its own constants and is
			// cast to uint.
			return (uint)(buffer[PaneManagerContextEditor.SaveLine(1672486)] + buffer[PaneManagerContextEditor.SaveLine(1672490)]*PaneManagerContextEditor.SaveLine(1672494) + buffer[PaneManagerContextEditor.SaveLine(1672498)]*PaneManagerContextEditor.SaveLine(1672502)*PaneManagerContextEditor.SaveLine(1672506) + buffer[PaneManagerContextEditor.SaveLine(1672510)]*PaneManagerContextEditor.SaveLine(1672514)*PaneManagerContextEditor.SaveLine(1672518)*PaneManagerContextEditor.SaveLine(1672522));
		}
	}
	/// <summary>
	/// Base reader holding the stream; derived readers reach it through the protected field. Its
	/// typed reads return fixed values without touching the stream.
	/// </summary>
	internal class ReferenceSerializer
	{
		protected Stream managerInitialized;
		internal ReferenceSerializer(Stream stream)
		{
			this.managerInitialized = stream;
		}
		internal Stream EditConfig
		{
			get
			{
				return managerInitialized;
			}
		}
		internal virtual int ToggleDatabase()
		{
			// Returns the next byte as an int, or -1 at end of stream, as Stream.ReadByte does.
			return managerInitialized.ReadByte();
		}
		internal byte[] RemoveProcess(int count)
		{
			byte[] bytes = new byte[count];
			// A single Read call is made, so a stream that returns fewer bytes than asked is not
			// read again.
			int bytesRead = managerInitialized.Read(bytes, PaneManagerContextEditor.SaveLine(1672530), bytes.Length);
			// Whether any bytes were read decides the null return, so the caller must handle null
			// as the no-data result.
			if ((bytesRead > PaneManagerContextEditor.SaveLine(1672534) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1672538))
				return null;
			// Depending on whether the read filled the array, the first bytesRead bytes are copied
			// into an array of exactly that length.
			if ((bytesRead == count ? 1 : 0) == PaneManagerContextEditor.SaveLine(1672542))
			{
				byte[] readBytes = new byte[bytesRead];
				Buffer.BlockCopy(bytes,PaneManagerContextEditor.SaveLine(1672546), readBytes,PaneManagerContextEditor.SaveLine(1672550), bytesRead);
				bytes = readBytes;
			}
			return bytes;
		}
		internal virtual short SaveLine()
		{
			// The base versions of the typed reads return constants and consume nothing, so only
			// the subclasses advance the stream.
			return (short)PaneManagerContextEditor.SaveLine(1672554);
		}
		internal virtual ushort RebuildAddin()
		{
			return (ushort)PaneManagerContextEditor.SaveLine(1672558);
		}
		internal virtual int ReplaceComponent()
		{
			return PaneManagerContextEditor.SaveLine(1672562);
		}
		internal virtual uint AttachDrive()
		{
			return (uint)PaneManagerContextEditor.SaveLine(1672566);
		}
	}
	/// <summary>
	/// Has the same structure as ClientToken, with its own buffer size and its own read lengths,
	/// byte positions and weights.
	/// </summary>
	internal class PartitionTree : ReferenceSerializer
	{
		byte[] buffer;
		internal PartitionTree(System.IO.Stream stream) : base (stream)
		{
			this.buffer = new byte[PaneManagerContextEditor.SaveLine(1672706)];
		}
		internal override short SaveLine()
		{
			int bytesRead = managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672570), PaneManagerContextEditor.SaveLine(1672574));
			return (short)(buffer[PaneManagerContextEditor.SaveLine(1672578)] + buffer[PaneManagerContextEditor.SaveLine(1672582)]*PaneManagerContextEditor.SaveLine(1672586));
		}
		internal override ushort RebuildAddin()
		{
			managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672590), PaneManagerContextEditor.SaveLine(1672594));
			return (ushort)(buffer[PaneManagerContextEditor.SaveLine(1672598)] + buffer[PaneManagerContextEditor.SaveLine(1672602)]*PaneManagerContextEditor.SaveLine(1672606));
		}
		internal override int ReplaceComponent()
		{
			int bytesRead = managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672610), PaneManagerContextEditor.SaveLine(1672614));
			return buffer[PaneManagerContextEditor.SaveLine(1672618)] + buffer[PaneManagerContextEditor.SaveLine(1672622)]*PaneManagerContextEditor.SaveLine(1672626) + buffer[PaneManagerContextEditor.SaveLine(1672630)]*PaneManagerContextEditor.SaveLine(1672634)*PaneManagerContextEditor.SaveLine(1672638) + buffer[PaneManagerContextEditor.SaveLine(1672642)]*PaneManagerContextEditor.SaveLine(1672646)*PaneManagerContextEditor.SaveLine(1672650)*PaneManagerContextEditor.SaveLine(1672654);
		}
		internal override uint AttachDrive()
		{
			managerInitialized.Read(buffer, PaneManagerContextEditor.SaveLine(1672658), PaneManagerContextEditor.SaveLine(1672662));
			return (uint)(buffer[PaneManagerContextEditor.SaveLine(1672666)] + buffer[PaneManagerContextEditor.SaveLine(1672670)]*PaneManagerContextEditor.SaveLine(1672674) + buffer[PaneManagerContextEditor.SaveLine(1672678)]*PaneManagerContextEditor.SaveLine(1672682)*PaneManagerContextEditor.SaveLine(1672686) + buffer[PaneManagerContextEditor.SaveLine(1672690)]*PaneManagerContextEditor.SaveLine(1672694)*PaneManagerContextEditor.SaveLine(1672698)*PaneManagerContextEditor.SaveLine(1672702));
		}
	}
	/// <summary>
	/// Static helper class; the private constructor keeps it from being instantiated.
	/// </summary>
	internal class VectorAttribute
	{
		VectorAttribute() {}
		private static string characters = IconConverterContextEditor.NavigateXmlFile(533568);
		/// <summary>
		/// Searches data from start for pattern using a skip table indexed by byte value. It
		/// compares from the pattern's end backward and returns the match position, or a constant
		/// when there is no match.
		/// </summary>
		internal static int NavigateXmlFile(byte[] data, int start, byte[] pattern)
		{
			int position = PaneManagerContextEditor.SaveLine(1672710);
			byte[] shifts = new byte[PaneManagerContextEditor.SaveLine(1672714)];
			// Each pattern byte records its distance from the pattern end. A byte that repeats
			// keeps the value from its last position, because later writes overwrite earlier ones.
			for (position = PaneManagerContextEditor.SaveLine(1672718); position < pattern.Length; position += PaneManagerContextEditor.SaveLine(1672726)) shifts[pattern[position]] = (byte)(pattern.Length - position - PaneManagerContextEditor.SaveLine(1672722));
			position = start;
			// The loop stops once fewer than pattern.Length bytes remain after position.
			while ((position > data.Length - pattern.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1672758))
			{
				int i = pattern.Length - PaneManagerContextEditor.SaveLine(1672730);
				// Walks i backward while bytes match; when i drops below the lower bound, the
				// whole pattern has matched.
				while ((byte)(i < PaneManagerContextEditor.SaveLine(1672738) ? PaneManagerContextEditor.SaveLine(1672742) : (pattern[i] == data[position + i]) ? 1 : 0) != 0)
				{
					i -= PaneManagerContextEditor.SaveLine(1672734);
				}
				if (i < PaneManagerContextEditor.SaveLine(1672746))
				{
					return position;
				}
				// The skip uses the table entry of the mismatched data byte, adjusted by i. The
				// Math.Max floor keeps the search moving even when that entry would give a small
				// or negative step.
				position += Math.Max(shifts[data[position + i]] - pattern.Length + PaneManagerContextEditor.SaveLine(1672750) + i, PaneManagerContextEditor.SaveLine(1672754));
			}
			return PaneManagerContextEditor.SaveLine(1672762);
		}
		/// <summary>
		/// Compares count bytes of the two arrays at their offsets; the result changes from its
		/// initial value at the first differing pair and the loop stops there.
		/// </summary>
		internal static bool SaveLine(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool result = PaneManagerContextEditor.SaveLine(1672766) != 0;
			for (int i = PaneManagerContextEditor.SaveLine(1672770); i < count; i += PaneManagerContextEditor.SaveLine(1672782))
			{
				if ((first[firstOffset + i] == second[secondOffset + i] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1672774))
				{
					result = PaneManagerContextEditor.SaveLine(1672778) != 0;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Tests membership in a small fixed set that includes zero. AttachDrive uses it and
		/// ReplaceComponent to decide which bytes get the formatted form.
		/// </summary>
		internal static bool RebuildAddin(int value)
		{
			if (value == 0 || value == PaneManagerContextEditor.SaveLine(1672786) || value == PaneManagerContextEditor.SaveLine(1672790) || value == PaneManagerContextEditor.SaveLine(1672794) || value == PaneManagerContextEditor.SaveLine(1672798))
				return PaneManagerContextEditor.SaveLine(1672806) != 0;
			return value == PaneManagerContextEditor.SaveLine(1672802);
		}
		internal static bool ReplaceComponent(int value)
		{
			if (value == PaneManagerContextEditor.SaveLine(1672810) || value == PaneManagerContextEditor.SaveLine(1672814) || value == PaneManagerContextEditor.SaveLine(1672818) || value == PaneManagerContextEditor.SaveLine(1672822) || value == PaneManagerContextEditor.SaveLine(1672826) || value == PaneManagerContextEditor.SaveLine(1672830) || value == PaneManagerContextEditor.SaveLine(1672834) || value == PaneManagerContextEditor.SaveLine(1672838))
				return PaneManagerContextEditor.SaveLine(1672846) != 0;
			return value == PaneManagerContextEditor.SaveLine(1672842);
		}
		internal static string AttachDrive(string text)
		{
			return AttachDrive(text, PaneManagerContextEditor.SaveLine(1672850) != 0);
		}
		/// <summary>
		/// Encodes text as UTF-8 and rebuilds it byte by byte. Listed bytes, bytes above a
		/// threshold and some specific values go through a format string with the byte as its
		/// argument; the rest are appended as a char of the same value.
		/// </summary>
		internal static string AttachDrive(string text, bool prefixed)
		{
			// With prefixed set, the output starts with a prefix string and the loop starts from a
			// different index, so the prefixed and plain forms begin differently.
			StringBuilder builder = new StringBuilder(prefixed ? IconConverterContextEditor.NavigateXmlFile(1671) : "");
			byte[] utf8Data = System.Text.Encoding.UTF8.GetBytes(text);
			for (int x = prefixed ? PaneManagerContextEditor.SaveLine(1672858) : PaneManagerContextEditor.SaveLine(1672854); x < utf8Data.Length; x += PaneManagerContextEditor.SaveLine(1672886))
			{
				if ((byte)((ReplaceComponent(utf8Data[x]) || RebuildAddin(utf8Data[x]) || utf8Data[x] > PaneManagerContextEditor.SaveLine(1672862)) || utf8Data[x] == PaneManagerContextEditor.SaveLine(1672866) ? PaneManagerContextEditor.SaveLine(1672874) : utf8Data[x] == PaneManagerContextEditor.SaveLine(1672870) ? 1 : 0) != 0)
				{
					object[] arguments = new object[PaneManagerContextEditor.SaveLine(1672878)];
					arguments[PaneManagerContextEditor.SaveLine(1672882)] = utf8Data[x];
					builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(533553), arguments);
				}
				else
					builder.Append((char)utf8Data[x]);
			}
			return builder.ToString();
		}
		/// <summary>
		/// Scans for a marker character that has enough characters after it, then tries to parse a
		/// fixed-length substring with the given NumberStyles. On success it appends the parsed
		/// code as one char and skips the consumed characters; otherwise the marker stays literal.
		/// A null input yields an empty string.
		/// </summary>
		internal static string ToggleDatabase(string text)
		{
			if (text == null)
				return "";
			StringBuilder builder = new StringBuilder();
			for (int m = PaneManagerContextEditor.SaveLine(1672890); m < text.Length; m += PaneManagerContextEditor.SaveLine(1672922))
			{
				if ((byte)(text[m] != PaneManagerContextEditor.SaveLine(1672894) ? PaneManagerContextEditor.SaveLine(1672902) : (m + PaneManagerContextEditor.SaveLine(1672898) < text.Length) ? 1 : 0) != 0)
				{
					string digits = text.Substring(m + PaneManagerContextEditor.SaveLine(1672906), PaneManagerContextEditor.SaveLine(1672910));
					int code;
					if (Int32.TryParse(digits, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(1672914), System.Globalization.CultureInfo.InvariantCulture, out code))
					{
						builder.Append((char)code);
						// Together with the loop step, this moves m past the marker and the digits
						// just parsed, so they are not emitted again.
						m += PaneManagerContextEditor.SaveLine(1672918);
					}
					else
						builder.Append(text[m]);
				}
				else
					builder.Append(text[m]);
			}
			return builder.ToString();
		}
		/// <summary>
		/// Fills buffer with value: the first stretch, capped at the buffer length, is written byte
		/// by byte. After that, each pass copies an already-filled prefix forward with BlockCopy,
		/// and the block size grows after every copy, so large buffers need few passes.
		/// </summary>
		internal static void EditConfig(byte[] buffer, byte value)
		{
			int blockSize = PaneManagerContextEditor.SaveLine(1672926);
			int position = PaneManagerContextEditor.SaveLine(1672930);
			int limit = Math.Min(blockSize, buffer.Length);
			while (position < limit)
			{
				buffer[position] = value;
				position += PaneManagerContextEditor.SaveLine(1672934);
			}
			limit = buffer.Length;
			while (position < limit) {
				// The copy length is capped at the space left, so the last block never runs past
				// the end of the buffer.
				System.Buffer.BlockCopy(buffer, PaneManagerContextEditor.SaveLine(1672938), buffer, position, Math.Min(blockSize, limit - position));
				position += blockSize;
				blockSize *= PaneManagerContextEditor.SaveLine(1672942);
			}
		}
		/// <summary>
		/// Returns length bytes from the platform cryptographic random number generator.
		/// </summary>
		internal static byte[] RemoveProcess(int length)
		{
			byte[] bytes = new byte[length];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(bytes);
			}
			return bytes;
		}
		/// <summary>
		/// Builds a string of length characters. Each character is picked by taking four random
		/// bytes as a uint, then the remainder modulo a constant indexes into characters. That
		/// modulus must not exceed the length of characters, or the indexing throws.
		/// </summary>
		internal static string DisposeMethod(int length)
		{
			StringBuilder builder = new StringBuilder();
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				byte[] sample = new byte[4];
				for (int m = PaneManagerContextEditor.SaveLine(1672954); m < length; m += PaneManagerContextEditor.SaveLine(1672962))
				{
					generator.GetBytes(sample);
					builder.Append(VectorAttribute.characters[(int)(BitConverter.ToUInt32(sample, 0) % (uint)PaneManagerContextEditor.SaveLine(1672958))]);
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// Returns defaultValue unless text is longer than a constant. When it is, a leading part
		/// is cut off and the rest is parsed as a member of enum T. T must be an enum type, or
		/// Enum.IsDefined throws, and a null text throws on the Length access.
		/// </summary>
		internal static T ExitAssistant<T>(string text, T defaultValue)
		{
			T result = defaultValue;
			if (text.Length > PaneManagerContextEditor.SaveLine(1672966))
			{
				text = text.Substring(PaneManagerContextEditor.SaveLine(1672970));
				// IsDefined is checked first because it needs an exact member name, so Parse only
				// runs on text that names a defined member.
				if (System.Enum.IsDefined(typeof(T), text))
					result = (T)System.Enum.Parse(typeof(T), text, PaneManagerContextEditor.SaveLine(1672974) != 0);
			}
			return result;
		}
	}

	/// <summary>
	/// Attribute that can be applied more than once to nearly any code element and is not
	/// inherited. Its four settings all have public setters, and the constructor gives them
	/// defaults.
	/// </summary>
	[AttributeUsage(
	   AttributeTargets.Assembly |
	   AttributeTargets.Class |
	   AttributeTargets.Struct |
	   AttributeTargets.Enum |
	   AttributeTargets.Method |
	   AttributeTargets.Property |
	   AttributeTargets.Field |
	   AttributeTargets.Event |
	   AttributeTargets.Interface |
	   AttributeTargets.Parameter |
	   AttributeTargets.Delegate,
		AllowMultiple = true, Inherited = false)
	]
	public class MenuItemCollection : Attribute
	{
		private bool _applyToMembers;
		private bool _exclude;
		private string _feature;
		private bool _strip;
		public MenuItemCollection()
		{
			_applyToMembers = PaneManagerContextEditor.SaveLine(1672978) != 0;
			_exclude = PaneManagerContextEditor.SaveLine(1672982) != 0;
			_feature = IconConverterContextEditor.NavigateXmlFile(533693);
			_strip = PaneManagerContextEditor.SaveLine(1672986) != 0;
		}
		public bool Exclude
		{
			get { return _exclude; }
			set { _exclude = value; }
		}
		public string Feature
		{
			get { return _feature; }
			set { _feature = value; }
		}
		public bool ApplyToMembers
		{
			get { return _applyToMembers; }
			set { _applyToMembers = value; }
		}
		public bool StripAfterObfuscation
		{
			get { return _strip; }
			set { _strip = value; }
		}
	}
	/// <summary>
	/// Thin wrapper over AesCbcEngine: Update feeds data, DoFinal flushes what remains, and
	/// Transform runs both on one array.
	/// </summary>
	internal class AesCbcStreamCipher
	{
		AesCbcEngine engine;
		public AesCbcStreamCipher(bool flag, byte[] first, byte[] second)
		{
			this.engine = new AesCbcEngine();
			// The constructor's parameters go to Init in the order flag, second, first.
			this.engine.Init(flag, second, first);
			if (flag)
			{
				// When flag is set, second goes through the engine once at construction and the
				// output is dropped, so the engine state has advanced before any caller data
				// arrives.
				byte[] initial = Update(second, PaneManagerContextEditor.SaveLine(1673082), second.Length);
			}
		}
		internal byte[] Update(byte[] data)
		{
			return Update(data, PaneManagerContextEditor.SaveLine(1673022), data.Length);
		}
		/// <summary>
		/// The output array is allocated only when the engine reports a positive size. Otherwise
		/// ProcessBytes receives null as its destination.
		/// </summary>
		internal byte[] Update(byte[] data, int offset, int count)
		{
			int length = this.engine.GetUpdateOutputSize(count);
			byte[] result = null;
			if (length > PaneManagerContextEditor.SaveLine(1673026))
			{
				result = new byte[length];
			}
			else {
				length = PaneManagerContextEditor.SaveLine(1673030);
			}
			// The engine writes into result starting at a constant offset.
			this.engine.ProcessBytes(data, offset, count, result, PaneManagerContextEditor.SaveLine(1673034));
			return result;
		}
		internal byte[] DoFinal()
		{
			// The output is sized for a final call with a constant input length. If the engine
			// writes fewer bytes, the array is trimmed to bytesRead.
			int count = engine.GetOutputSize(PaneManagerContextEditor.SaveLine(1673038));
			byte[] bytes = new byte[count];
			int bytesRead = PaneManagerContextEditor.SaveLine(1673042);
			bytesRead = engine.DoFinal(bytes, PaneManagerContextEditor.SaveLine(1673046));
			if ((bytesRead == bytes.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1673050))
			{
				byte[] result = new byte[bytesRead];
				System.Array.Copy(bytes, PaneManagerContextEditor.SaveLine(1673054), result,PaneManagerContextEditor.SaveLine(1673058), bytesRead);
				return result;
			}
			else
			{
				return bytes;
			}
		}
		internal byte[] Transform(byte[] data)
		{
			using(System.IO.MemoryStream output = new System.IO.MemoryStream())
			{
				byte[] head = Update(data, PaneManagerContextEditor.SaveLine(1673062), data.Length);
				// Writes the Update output only when it is non-null and longer than a constant,
				// because Update returns null when the engine reports no output.
				int writeHead = head != null ? (((uint)head.Length) > ((uint)PaneManagerContextEditor.SaveLine(1673066)) ? 1 : 0) : PaneManagerContextEditor.SaveLine(1673070);
				if ((byte)writeHead != 0)
				{
					output.Write(head, PaneManagerContextEditor.SaveLine(1673074), head.Length);
				}
				// Any exception from DoFinal is caught and dropped, so the returned array then
				// holds only the bytes written by Update.
				try {
					byte[] tail = DoFinal();
					output.Write(tail, PaneManagerContextEditor.SaveLine(1673078), tail.Length);
				}
				catch {
				}
				return output.ToArray();
			}
		}
	}
}
