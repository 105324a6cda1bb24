/*
 * Parses a byte buffer taken from a ConditionDictionary. The constructor reads a header
 * (ActionOptions) and a tag-keyed directory (MethodType) from the whole buffer, then rejects the
 * buffer unless three header fields match tags that the static constructor computed.
 * DisconnectSolution looks tables and queues up by those tags and wraps them in a one-table or
 * three-table ActivatorEditor, and Deploy writes the header and then the directory back to a
 * stream. The static helpers read big-endian shorts, ints and longs, write little-endian ints and
 * longs, format values as fixed-width hex, and build a hex dump.
 */
using MivaFen;
using System;
using System.Text;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal abstract class AssemblySettings
	{
		#region Fields

		internal const int bitsPerByte = 8;

		internal const int bitsPerInt = 32;

		internal const int bitsPerLong = 64;

		internal const int bitsPerShort = 16;

		internal const int bytesPerShort = 2;

		internal const int bytesPerByte = 1;

		internal const int byteSize = 1;

		internal const int intSize = 4;

		internal const int longSize = 8;

		internal const int shortSize = 2;

		internal const int shortLength = 2;

		internal const int longLength = 8;

		internal const int intLength = 4;

		internal const int recordAStart = 0;

		internal const int recordASecond = 1;

		internal const int recordAThird = 4;

		internal const int recordBStart = 0;

		internal const int recordBSecond = 1;

		internal const int recordBThird = 8;

		internal const int recordCStart = 0;

		internal const int recordCSecond = 2;

		internal static readonly int thirdQueueTag;

		internal static readonly int thirdTableTag;

		internal static readonly int additionalTag4;

		internal static readonly int alternateKindTag;

		internal static readonly int additionalTag3;

		internal static readonly int singleTableTag;

		internal static readonly int secondQueueTag;

		internal static readonly int secondTableTag;

		internal static readonly int kindTag;

		internal static readonly int additionalTag5;

		internal static readonly int additionalTag6;

		internal static readonly int headerTag;

		internal static readonly int additionalTag1;

		internal static readonly int firstQueueTag;

		internal static readonly int firstTableTag;

		internal static readonly int additionalTag2;

		internal static readonly int formatTag;

		private static readonly string newLine;

		private readonly byte[] _data;

		private ActionOptions _header;

		private MethodType _directory;

		#endregion


				#region Methods

		/// <summary>
		/// Reversing the UTF-8 bytes and reading the first four with BitConverter (little-endian on
		/// common platforms) packs the name big-endian: "abcd" gives 0x61626364. A longer name
		/// keeps only its last four bytes, and a name shorter than four bytes makes ToInt32 throw.
		/// </summary>
		private static int FindTreeNode(string name)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(name);
			Array.Reverse(bytes);
			return BitConverter.ToInt32(bytes, 0);
		}

		#endregion


		#region Constructors

		static AssemblySettings()
		{
			newLine = System.Environment.NewLine;
			// Every tag is computed once, before any instance exists, so the header check in
			// ReplaceStore and the lookups in DisconnectSolution compare against fixed values in
			// the byte order PublishLine reads.
			headerTag = FindTreeNode(SelectionResolver.NavigateProcess(516931));
			additionalTag1 = FindTreeNode(SelectionResolver.NavigateProcess(516940));
			kindTag = FindTreeNode(SelectionResolver.NavigateProcess(516949));
			alternateKindTag = FindTreeNode(SelectionResolver.NavigateProcess(516958));
			additionalTag2 = FindTreeNode(SelectionResolver.NavigateProcess(516967));
			additionalTag3 = FindTreeNode(SelectionResolver.NavigateProcess(31546));
			formatTag = FindTreeNode(SelectionResolver.NavigateProcess(516976));
			singleTableTag = FindTreeNode(SelectionResolver.NavigateProcess(516985));
			firstQueueTag = FindTreeNode(SelectionResolver.NavigateProcess(516994));
			secondQueueTag = FindTreeNode(SelectionResolver.NavigateProcess(517003));
			thirdQueueTag = FindTreeNode(SelectionResolver.NavigateProcess(517012));
			firstTableTag = FindTreeNode(SelectionResolver.NavigateProcess(517021));
			secondTableTag = FindTreeNode(SelectionResolver.NavigateProcess(517030));
			thirdTableTag = FindTreeNode(SelectionResolver.NavigateProcess(517039));
			additionalTag4 = FindTreeNode(SelectionResolver.NavigateProcess(517048));
			additionalTag5 = FindTreeNode(SelectionResolver.NavigateProcess(517057));
			additionalTag6 = FindTreeNode(SelectionResolver.NavigateProcess(517066));
		}

		/// <summary>
		/// ReplaceStore throws on a header mismatch, so an object that finishes construction has
		/// already passed the header check.
		/// </summary>
		protected internal AssemblySettings(ConditionDictionary data)
		{
			_data = data.UpdateGroup;
			ReplaceStore(_data);
		}

		#endregion


		#region Properties

		internal virtual ActionOptions ExtractDockingPane
		{
			get
			{
				return _header;
			}
		}

		private int FreeToolbar
		{
			get
			{
				return _header.activeMessage;
			}
		}

		internal virtual MethodType DeployEmulator
		{
			get
			{
				return _directory;
			}
		}

		private int FindLine
		{
			get
			{
				return _header.addressToken;
			}
		}

		private int JoinQueue
		{
			get
			{
				return _header.timerHandle;
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// The header is written before the directory, matching the order in which the constructor
		/// parses them.
		/// </summary>
		internal virtual void Deploy(Stream stream)
		{
			ExtractDockingPane.GenerateAspect(stream);
			DeployEmulator.EditAspect(stream);
		}

		/// <summary>
		/// The string is turned into bytes by CommandDictionary.BatchBuildLine, and the first four
		/// bytes are read as a big-endian int; fewer than four bytes throws.
		/// </summary>
		internal static int SplitCommand(string data)
		{
			return PublishLine(CommandDictionary.BatchBuildLine(data), 0);
		}

		/// <summary>
		/// Reads three consecutive big-endian ints, 12 bytes in total starting at offset.
		/// </summary>
		internal static ConnectionOptions SortCondition(byte[] data, int offset)
		{
			int first = PublishLine(data, offset);
			int second = PublishLine(data, offset + 4);
			int third = PublishLine(data, offset + 8);
			return new ConnectionOptions(first, second, third);
		}

		internal static StreamContext OpenNetwork(byte[] data, int offset)
		{
			byte first = data[offset];
			byte second = data[offset + 1];
			byte third = data[offset + 2];
			byte fourth = data[offset + 3];
			return new StreamContext(first, second, third, fourth);
		}

		/// <summary>
		/// Reads six big-endian shorts, 12 bytes, the same as LineTable.size.
		/// </summary>
		internal static LineTable ExtractDirectory(byte[] data, int offset)
		{
			short first = CheckFunction(data, offset);
			short second = CheckFunction(data, offset + 2);
			short third = CheckFunction(data, offset + 4);
			short fourth = CheckFunction(data, offset + 6);
			short fifth = CheckFunction(data, offset + 8);
			short sixth = CheckFunction(data, offset + 10);
			return new LineTable(first, second, third, fourth, fifth, sixth);
		}

		/// <summary>
		/// Copies length bytes, walking backward when reversed is set: offset 2, length 3, reversed
		/// reads data[4], data[3], data[2]. The bytes are then turned into characters by
		/// CommandDictionary.NavigateProcess.
		/// </summary>
		internal static string UncheckGroup(byte[] data, int offset, int length, bool reversed)
		{
			byte[] buffer = new byte[length];
			int step = reversed ? - 1 : 1;
			int start = reversed ? offset + length - 1 : offset;
			for (int index = 0, source = start; index < length; ++index)
			{
				buffer[index] = data[source];
				source += step;
			}

			return new string(CommandDictionary.NavigateProcess(buffer));
		}

		/// <summary>
		/// Masking with 255 keeps each byte from being sign-extended. For bytes 0x12, 0x34 the
		/// result is 0x1234 big-endian and 0x3412 little-endian, and big-endian 0xFF, 0xFE casts to
		/// -2.
		/// </summary>
		internal static short CheckFunction(byte[] data, int offset, bool littleEndian)
		{
			int first = data[offset] & 255;
			int second = data[offset + 1] & 255;
			return (short)(littleEndian ? (second << 8) | first : (first << 8) | second);
		}

		internal static short CheckFunction(byte[] data, int offset)
		{
			int high = data[offset] & 255;
			int low = data[offset + 1] & 255;
			return (short)((high << 8) | low);
		}

		internal static byte[] PublishToolbox(int value)
		{
			return PublishToolbox(value, new byte[4]);
		}

		/// <summary>
		/// Writes least significant byte first, so 0x01020304 becomes 04 03 02 01. The arithmetic
		/// shift on a negative value does not affect the four bytes kept. A null buffer is
		/// replaced, and a buffer shorter than four bytes throws.
		/// </summary>
		internal static byte[] PublishToolbox(int value, byte[] buffer)
		{
			if (buffer == null)
				buffer = new byte[4];
			for (int index = 0; index < 4; ++index)
			{
				buffer[index] = (byte)(value & 255);
				value = value >> 8;
			}

			return buffer;
		}

		internal static byte[] TestPackage(long value)
		{
			return TestPackage(value, new byte[8]);
		}

		/// <summary>
		/// Same little-endian layout as PublishToolbox, but over eight bytes.
		/// </summary>
		internal static byte[] TestPackage(long value, byte[] buffer)
		{
			if (buffer == null)
				buffer = new byte[8];
			for (int index = 0; index < 8; ++index)
			{
				buffer[index] = (byte)(value & 255);
				value = value >> 8;
			}

			return buffer;
		}

		/// <summary>
		/// The &amp; 0xFFFF undoes sign extension from the short. For bytes 01 02 03 04, big-endian
		/// gives 0x01020304, while little-endian puts the second short (0x0403) high and gives
		/// 0x04030201.
		/// </summary>
		internal static int PublishLine(byte[] data, int offset, bool littleEndian)
		{
			int first = CheckFunction(data, offset, littleEndian) & 0xFFFF;
			int second = CheckFunction(data, offset + 2, littleEndian) & 0xFFFF;
			if (! littleEndian)
				return (first << bitsPerShort) | second;
			return (second << bitsPerShort) | first;
		}

		internal static int PublishLine(byte[] data, int offset)
		{
			int high = CheckFunction(data, offset) & 0xFFFF;
			int low = CheckFunction(data, offset + 2) & 0xFFFF;
			return (high << bitsPerShort) | low;
		}

		/// <summary>
		/// Masking with uint.MaxValue stops a negative low int such as 0xFFFFFFFF from widening to
		/// -1L and overwriting the high half.
		/// </summary>
		internal static long JoinView(byte[] data, int offset)
		{
			long high = PublishLine(data, offset) & uint.MaxValue;
			long low = PublishLine(data, offset + 4) & uint.MaxValue;
			return (high << bitsPerInt) | low;
		}

		/// <summary>
		/// A byte is never negative, so only values below 16 get the prefix. The hex text, which is
		/// lowercase from Convert.ToString, is then cut to its last two characters.
		/// </summary>
		internal static string CloneDatabase(byte value)
		{
			string text = (value >= 0 && value < bitsPerShort ? SelectionResolver.NavigateProcess(30229) : "") + System.Convert.ToString((int)value, bitsPerShort);
			if (text.Length > 2)
				text = text.Substring(text.Length - 2);
			return text;
		}

		/// <summary>
		/// The ranges pick a prefix by how many hex digits the value has. A negative short falls to
		/// the last branch, where (int)-1 formats as "ffffffff" and is cut to "ffff".
		/// </summary>
		internal static string CloneDatabase(short value)
		{
			string text;
			if (value >= 0 && value < bitsPerShort)
				text = SelectionResolver.NavigateProcess(516893) + System.Convert.ToString((int)value, bitsPerShort);
			else if (value >= 0 && value < 256)
				text = SelectionResolver.NavigateProcess(31139) + System.Convert.ToString((int)value, bitsPerShort);
			else if (value >= 0 && value < 4096)
				text = SelectionResolver.NavigateProcess(30229) + System.Convert.ToString((int)value, bitsPerShort);
			else
				text = System.Convert.ToString((int)value, bitsPerShort) ?? "";
			if (text.Length > 4)
				text = text.Substring(text.Length - 4);
			return text;
		}

		/// <summary>
		/// Each range covers one more hex digit, from 1 up to 7. Negative ints format to eight
		/// digits in two's complement and need no prefix.
		/// </summary>
		internal static string CloneDatabase(int value)
		{
			string text;
			if (value >= 0 && value < bitsPerShort)
				text = SelectionResolver.NavigateProcess(516900) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 256)
				text = SelectionResolver.NavigateProcess(66251) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 4096)
				text = SelectionResolver.NavigateProcess(31153) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 65536)
				text = SelectionResolver.NavigateProcess(31144) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 1048576)
				text = SelectionResolver.NavigateProcess(516893) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 16777216)
				text = SelectionResolver.NavigateProcess(31139) + System.Convert.ToString(value, bitsPerShort);
			else if (value >= 0 && value < 268435456)
				text = SelectionResolver.NavigateProcess(30229) + System.Convert.ToString(value, bitsPerShort);
			else
				text = System.Convert.ToString(value, bitsPerShort) ?? "";
			if (text.Length > 8)
				text = text.Substring(text.Length - 8);
			return text;
		}

		/// <summary>
		/// Each line shows 16 bytes (bitsPerShort serves both as the line width and as the hex
		/// radix): an offset column, the hex cells with a separator after every second byte, and a
		/// text column. The text column keeps letters, '$' and '_' and replaces everything else.
		/// The final partial line is always emitted, so empty input still gives one fully padded
		/// line at offset 0. For 20 bytes: one full line, then a line at offset "10" with 4 cells
		/// and 12 filler cells.
		/// </summary>
		internal static string UpdateVector(byte[] data)
		{
			StringBuilder dump = new StringBuilder();
			StringBuilder offsetText;
			StringBuilder hexText;
			StringBuilder charText;
			int lineCount = data.Length / bitsPerShort;
			int rest = data.Length % bitsPerShort;
			byte[] offsetBytes = new byte[8];
			byte[] digits;
			int position = 0;
			int line;
			int column;
			for (line = 0; line < lineCount; ++line)
			{
				hexText = new StringBuilder();
				charText = new StringBuilder();
				for (int index = 0; index < offsetBytes.Length; ++index)
					offsetBytes[index] = 0;
				// The offset's hex digits are right-aligned in an eight-byte buffer whose leading
				// bytes stay zero.
				digits = Encoding.UTF8.GetBytes(System.Convert.ToString(line * bitsPerShort, bitsPerShort));
				for (int index = 0, target = offsetBytes.Length - digits.Length; index < digits.Length; ++index, ++target)
					offsetBytes[target] = digits[index];
				offsetText = new StringBuilder(new string(CommandDictionary.NavigateProcess(offsetBytes)));
				for (column = 0; column < bitsPerShort; ++column)
				{
					byte current = data[position++];
					hexText.Append(CloneDatabase(current)).Append(position % 2 == 0 ? SelectionResolver.NavigateProcess(18973) : "");
					char symbol = (char)current;
					if (char.IsLetter(symbol) || symbol == '$' || symbol == '_')
						charText.Append(symbol);
					else
						charText.Append(SelectionResolver.NavigateProcess(24617));
				}

				dump.Append(offsetText).Append(SelectionResolver.NavigateProcess(516915)).Append(hexText).Append(SelectionResolver.NavigateProcess(516924)).Append(charText).Append(newLine);
			}

			hexText = new StringBuilder();
			charText = new StringBuilder();
			for (int index = 0; index < offsetBytes.Length; ++index)
				offsetBytes[index] = 0;
			digits = Encoding.UTF8.GetBytes(System.Convert.ToString(line * bitsPerShort, bitsPerShort));
			for (int index = 0, target = offsetBytes.Length - digits.Length; index < digits.Length; ++index, ++target)
				offsetBytes[target] = digits[index];
			offsetText = new StringBuilder(Encoding.UTF8.GetString(offsetBytes, 0, offsetBytes.Length));
			for (column = 0; column < rest; ++column)
			{
				byte current = data[position++];
				hexText.Append(CloneDatabase(current)).Append(position % 2 == 0 ? SelectionResolver.NavigateProcess(18973) : "");
				char symbol = (char)current;
				if (char.IsLetter(symbol) || symbol == '$' || symbol == '_')
					charText.Append(symbol);
				else
					charText.Append(SelectionResolver.NavigateProcess(24617));
			}

			// Fills the columns the partial line lacks, so the text column of the last line starts
			// where it does on full lines.
			for (column = rest; column < bitsPerShort; ++column)
				hexText.Append(SelectionResolver.NavigateProcess(79579)).Append(column % 2 == 0 ? SelectionResolver.NavigateProcess(18973) : "");
			dump.Append(offsetText).Append(SelectionResolver.NavigateProcess(516915)).Append(hexText).Append(SelectionResolver.NavigateProcess(516924)).Append(charText).Append(newLine);
			return dump.ToString();
		}

		/// <summary>
		/// The single-table tag takes precedence; the three-table form is used only when the
		/// first-table tag is present. If neither tag is present, an exception is thrown.
		/// </summary>
		internal virtual ActivatorEditor DisconnectSolution()
		{
			DomainTree single = (DomainTree)_directory[singleTableTag];
			if (single != null)
				return ActivatorEditor.DisableDrive(single);
			DomainTree first = (DomainTree)_directory[firstTableTag];
			if (first != null)
			{
				DomainTree second = (DomainTree)_directory[secondTableTag];
				DomainTree third = (DomainTree)_directory[thirdTableTag];
				SolutionQueue firstQueue = (SolutionQueue)_directory[firstQueueTag];
				SolutionQueue secondQueue = (SolutionQueue)_directory[secondQueueTag];
				SolutionQueue thirdQueue = (SolutionQueue)_directory[thirdQueueTag];
				return ActivatorEditor.DisableDrive(first, second, third, firstQueue, secondQueue, thirdQueue);
			}

			throw new Exception();
		}

		/// <summary>
		/// The header and the directory are both parsed from the start of the full buffer. The
		/// buffer is accepted only when timerHandle equals headerTag, activeMessage is kindTag or
		/// alternateKindTag, and addressToken equals formatTag. Because the directory is parsed
		/// first, a directory parse failure surfaces before the header check.
		/// </summary>
		private void ReplaceStore(byte[] data)
		{
			_header = new ActionOptions(data);
			_directory = MethodType.DeleteAddin(data);
			if (JoinQueue != headerTag || (FreeToolbar != kindTag && FreeToolbar != alternateKindTag) || FindLine != formatTag)
				throw new Exception();
		}

		#endregion
	}
}
