/*
 * Base for profile objects built from a raw byte array, together with static big-endian readers,
 * little-endian writers and hex formatting helpers. The constructor parses a header and a tag
 * table from the source bytes and checks three header fields against signature integers. The
 * static constructor derives those signatures from SolutionQueue strings. DisconnectPlugin looks
 * up curve and colorant tags in the table to build an XmlFileDesigner, preferring a single-curve
 * form over the three-curve form. Every multi-byte reader is built on TestDomain, which reads two
 * bytes high byte first.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal abstract class ProjectDictionary
	{
		protected internal ProjectDictionary(ToolboxService source)
		{
			timerHandle = source.JoinVector;
			// Parsing and validation run inside the constructor, so a malformed source throws
			// before any subclass constructor body runs.
			EnableNetwork(timerHandle);
		}

		internal const int activeValues = 8;

		internal static int GeneratePartition(string text)
		{
			// Reads the first four bytes of the converted text as one big-endian int.
			return LoadDirectory(MethodManager.ConnectComponent(text), 0);
		}

		internal static TextFileList BuildServer(byte[] data, int offset)
		{
			int x = LoadDirectory(data, offset);
			int y = LoadDirectory(data, offset + 4);
			int z = LoadDirectory(data, offset + 8);
			return new TextFileList(x, y, z);
		}

		internal static DeploymentConverter ClearDialog(byte[] data, int offset)
		{
			// The four bytes are passed through raw, without any endian handling.
			byte first = data[offset];
			byte second = data[offset + 1];
			byte third = data[offset + 2];
			byte fourth = data[offset + 3];
			return new DeploymentConverter(first, second, third, fourth);
		}

		internal static ActivatorEditor IncreaseSolution(byte[] data, int offset)
		{
			// Reads six consecutive signed big-endian 16-bit values, covering 12 bytes from
			// offset.
			short value1 = TestDomain(data, offset);
			short value2 = TestDomain(data, offset + 2);
			short value3 = TestDomain(data, offset + 4);
			short value4 = TestDomain(data, offset + 6);
			short value5 = TestDomain(data, offset + 8);
			short value6 = TestDomain(data, offset + 10);
			return new ActivatorEditor(value1, value2, value3, value4, value5, value6);
		}

		internal static string AttachDirectory(byte[] data, int offset, int length, bool reversed)
		{
			byte[] bytes = new byte[length];
			int step = reversed ? -1 : 1;
			// When reversed, copying starts at the last byte and moves back. For example, offset 4
			// and length 3 read positions 6, 5 and 4.
			int start = reversed ? offset + length - 1 : offset;
			int index = 0;
			int position = start;

			for ( ; index < length; index++)
			{
				bytes[index] = data[position];
				position += step;
			}

			return new string(MethodManager.TestLine(bytes));
		}

		internal static short TestDomain(byte[] data, int offset, bool littleEndian)
		{
			int first = data[offset] & 255;
			int second = data[offset + 1] & 255;
			// For bytes 0x12 and 0x34 this returns 0x1234 when big-endian and 0x3412 when
			// little-endian. The cast keeps the sign, so 0xFF 0xFF gives -1.
			return (short)(littleEndian ? (second << 8 | first) : (first << 8 | second));
		}

		internal static short TestDomain(byte[] data, int offset)
		{
			int high = data[offset] & 255;
			int low = data[offset + 1] & 255;
			return (short)(high << 8 | low);
		}

		internal static byte[] RegisterTreeNode(int value)
		{
			return RegisterTreeNode(value, new byte[4]);
		}

		/// <summary>
		/// Writes the low byte first, so 0x01020304 becomes 04 03 02 01. A null buffer is replaced
		/// with a new one, and a buffer shorter than four bytes throws.
		/// </summary>
		internal static byte[] RegisterTreeNode(int value, byte[] buffer)
		{
			if (buffer == null)
			{
				buffer = new byte[4];
			}

			for (int i = 0; i < 4; i++)
			{
				buffer[i] = (byte)(value & 255);
				value >>= 8;
			}

			return buffer;
		}

		internal static byte[] AllocateDomain(long value)
		{
			return AllocateDomain(value, new byte[8]);
		}

		/// <summary>
		/// Writes eight bytes with the low byte first, as RegisterTreeNode does for four.
		/// </summary>
		internal static byte[] AllocateDomain(long value, byte[] buffer)
		{
			if (buffer == null)
			{
				buffer = new byte[8];
			}

			for (int i = 0; i < 8; i++)
			{
				buffer[i] = (byte)(value & 255L);
				value >>= 8;
			}

			return buffer;
		}

		internal static int LoadDirectory(byte[] data, int offset, bool littleEndian)
		{
			// Each half is masked to 16 bits so the sign of the short cannot spread into the other
			// half, and the halves are joined by a 16-bit shift.
			int first = TestDomain(data, offset, littleEndian) & 65535;
			int second = TestDomain(data, offset + 2, littleEndian) & 65535;

			if (!littleEndian)
			{
				return (first << versionSet) | second;
			}

			return (second << versionSet) | first;
		}

		internal static int LoadDirectory(byte[] data, int offset)
		{
			// For bytes 00 01 00 02 this gives (1 << 16) | 2 = 65538.
			int high = TestDomain(data, offset) & 65535;
			int low = TestDomain(data, offset + 2) & 65535;
			return (high << versionSet) | low;
		}

		internal static long DeployMethod(byte[] data, int offset)
		{
			// Masking with 4294967295 keeps a negative 32-bit half from filling the high bits. The
			// halves are then joined by a 32-bit shift.
			long high = LoadDirectory(data, offset) & 4294967295;
			long low = LoadDirectory(data, offset + 4) & 4294967295;
			return (high << ProjectDictionary.urlDisposed) | low;
		}

		internal static string DetachOptions(byte value)
		{
			// A byte is never negative, so only values below 16 get the prefix. The hex text is
			// then cut to its last two characters.
			string text = ((value >= 0) && (value < versionSet) ? SolutionQueue.TestLine(30229) : "") + Convert.ToString(value, versionSet);

			if (text.Length > 2)
			{
				text = text.Substring(text.Length - 2);
			}

			return text;
		}

		internal static string DetachOptions(short value)
		{
			string text;

			// The prefix depends on how many hex digits the value has. Negative shorts skip all
			// prefixes, and their hex form is already four digits, for example -1 gives ffff.
			// Keeping the last four characters bounds the length.
			if (((value >= 0) && (value < versionSet)))
			{
				text = SolutionQueue.TestLine(516893) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 256))
			{
				text = SolutionQueue.TestLine(31139) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 4096))
			{
				text = SolutionQueue.TestLine(30229) + Convert.ToString(value, versionSet);
			}
			else
			{
				text = Convert.ToString(value, versionSet) ?? "";
			}

			if (text.Length > 4)
			{
				text = text.Substring(text.Length - 4);
			}

			return text;
		}

		internal static string DetachOptions(int value)
		{
			string text;

			// Same scheme as for short, with prefixes for each magnitude up to 2^28 and a final
			// cut to eight characters.
			if ((value >= 0) && (value < versionSet))
			{
				text = SolutionQueue.TestLine(516900) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 256))
			{
				text = SolutionQueue.TestLine(66251) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 4096))
			{
				text = SolutionQueue.TestLine(31153) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 65536))
			{
				text = SolutionQueue.TestLine(31144) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 1048576))
			{
				text = SolutionQueue.TestLine(516893) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 16777216))
			{
				text = SolutionQueue.TestLine(31139) + Convert.ToString(value, versionSet);
			}
			else if ((value >= 0) && (value < 268435456))
			{
				text = SolutionQueue.TestLine(30229) + Convert.ToString(value, versionSet);
			}
			else
			{
				text = Convert.ToString(value, versionSet) ?? "";
			}

			if (text.Length > 8)
			{
				text = text.Substring(text.Length - 8);
			}

			return text;
		}

		/// <summary>
		/// Builds a hex dump with 16 bytes per row. Each row holds an address, the hex of each byte
		/// with a separator after every second byte, and a text column. Bytes that are letters, '$'
		/// or '_' appear as themselves and all others as a placeholder string. Each row ends with
		/// the platform newline.
		/// </summary>
		internal static string IncreaseNode(byte[] data)
		{
			int index;
			int row;
			int column;
			int position = 0;
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			System.Text.StringBuilder address;
			System.Text.StringBuilder hex;
			System.Text.StringBuilder text;
			int rows = data.Length / versionSet;
			int remainder = data.Length % versionSet;
			byte[] addressBytes = new byte[8];

			for (row = 0; row < rows; row++)
			{
				hex = new System.Text.StringBuilder();
				text = new System.Text.StringBuilder();

				for (index = 0; index < 8; index++)
				{
					addressBytes[index] = 0;
				}

				// The row's starting address in hex is right-aligned into an 8-byte buffer whose
				// leading bytes stay zero.
				byte[] digits = System.Text.Encoding.UTF8.GetBytes(Convert.ToString(row * versionSet, versionSet));

				for (int source = 0, target = addressBytes.Length - digits.Length; source < digits.Length; source++)
				{
					addressBytes[target] = digits[source];
					target++;
				}

				address = new System.Text.StringBuilder(new string(MethodManager.TestLine(addressBytes)));

				for (column = 0; column < versionSet; column++)
				{
					byte current = data[position++];
					hex.Append(DetachOptions(current)).Append((position % 2) == 0 ? SolutionQueue.TestLine(18973) : "");

					if (char.IsLetter((char)current) || ((char)current).CompareTo('$') == 0 || ((char)current).CompareTo('_') == 0)
					{
						text.Append((char)current);
					}
					else
					{
						text.Append(SolutionQueue.TestLine(24617));
					}
				}

				result.Append(address).Append(SolutionQueue.TestLine(516915)).Append(hex).Append(SolutionQueue.TestLine(516924)).Append(text).Append(keywordsCache);
			}

			// The tail row is always written, even when remainder is 0. A 20-byte input gives one
			// full row at address 0 and a tail at address 16 holding 4 bytes.
			hex = new System.Text.StringBuilder();
			text = new System.Text.StringBuilder();

			for (index = 0; index < 8; index++)
			{
				addressBytes[index] = 0;
			}

			byte[] lastDigits = System.Text.Encoding.UTF8.GetBytes(Convert.ToString(row * versionSet, versionSet));

			for (int source = 0, target = addressBytes.Length - lastDigits.Length; source < lastDigits.Length; source++)
			{
				addressBytes[target] = lastDigits[source];
				target++;
			}

			address = new System.Text.StringBuilder(System.Text.Encoding.UTF8.GetString(addressBytes, 0, addressBytes.Length));

			for (column = 0; column < remainder; column++)
			{
				byte current = data[position++];
				hex.Append(DetachOptions(current)).Append((position % 2) == 0 ? SolutionQueue.TestLine(18973) : "");

				if (char.IsLetter((char)current) || ((char)current).CompareTo('$') == 0 || ((char)current).CompareTo('_') == 0)
				{
					text.Append((char)current);
				}
				else
				{
					text.Append(SolutionQueue.TestLine(24617));
				}
			}

			// Columns with no data are filled with a pad string so the text column still lines up.
			for (column = remainder; column < versionSet; column++)
			{
				hex.Append(SolutionQueue.TestLine(79579)).Append((column % 2) == 0 ? SolutionQueue.TestLine(18973) : "");
			}

			result.Append(address).Append(SolutionQueue.TestLine(516915)).Append(hex).Append(SolutionQueue.TestLine(516924)).Append(text).Append(keywordsCache);
			return result.ToString();
		}

		internal virtual XmlFileDesigner DisconnectPlugin()
		{
			// A lookup that returns null is treated as a missing tag. The single-curve tag wins if
			// present. Otherwise the first curve decides whether the three-curve, three-colorant
			// form is used, and if neither is present the method throws.
			ToolboxLayout singleCurve = (ToolboxLayout)categoryPosition[syncObjectCount];

			if (singleCurve != null)
			{
				return XmlFileDesigner.ShowActivity(singleCurve);
			}

			ToolboxLayout firstCurve = (ToolboxLayout)categoryPosition[lineList];

			if (firstCurve != null)
			{
				ToolboxLayout secondCurve = (ToolboxLayout)categoryPosition[reasonHeader];
				ToolboxLayout thirdCurve = (ToolboxLayout)categoryPosition[session];
				EmulatorHelper firstColorant = (EmulatorHelper)categoryPosition[optionsDisposed];
				EmulatorHelper secondColorant = (EmulatorHelper)categoryPosition[wrapperToken];
				EmulatorHelper thirdColorant = (EmulatorHelper)categoryPosition[parentKeywords];
				return XmlFileDesigner.ShowActivity(firstCurve, secondCurve, thirdCurve, firstColorant, secondColorant, thirdColorant);
			}

			throw new Exception();
		}

		internal virtual void TestDrive(System.IO.Stream stream)
		{
			// The header is handed the stream before the tag table.
			DisposeImage.ChangePane(stream);
			PrintBookmark.DisconnectWindow(stream);
		}

		private void EnableNetwork(byte[] data)
		{
			rootVariable = new PageList(data);
			// Both objects are built from the same bytes, and the three header checks below read
			// the header just built.
			categoryPosition = ToolbarDesigner.TestIcon(data);

			// The header must match one signature field, one of two alternatives for a second, and
			// fontSet for a third. Any other value throws.
			if ((FormatDisk != captionInitialized) || ((SaveTeltanex != nameEnabled) && (SaveTeltanex != currentCancel)) || NavigateMemory != fontSet)
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// The UTF-8 bytes are reversed and the first four are read in machine order. For a
		/// four-byte text on a little-endian machine this equals LoadDirectory on the original
		/// bytes, so the signatures compare directly with parsed values. Texts shorter than four
		/// bytes throw.
		/// </summary>
		private static int ReplaceTextFile(string signature)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(signature);
			Array.Reverse(bytes);
			return BitConverter.ToInt32(bytes, 0);
		}

		/// <summary>
		/// Used as the shift that joins two 32-bit halves in DeployMethod.
		/// </summary>
		internal const int urlDisposed = 32;

		internal const int keywordsMap = 64;

		/// <summary>
		/// Used as the 16-bit shift in LoadDirectory, the hex radix in DetachOptions and the row
		/// width in IncreaseNode, so changing it alters all three.
		/// </summary>
		internal const int versionSet = 16;

		internal const int valuesLength = 2;

		internal const int nextData = 1;

		internal const int variable = 1;

		internal const int handlerInstance = 4;

		internal const int namesSet = 8;

		internal const int lastUrl = 2;

		internal const int variableAvailable = 2;

		internal const int addressCount = 8;

		internal const int filterHandle = 4;

		internal const int idCollection = 0;

		internal const int childReason = 1;

		internal const int queryInstance = 4;

		internal const int timerID = 0;

		internal const int userDataCache = 1;

		internal const int keywordsID = 8;

		internal const int previousReason = 0;

		internal const int outputCollection = 2;

		internal virtual PageList DisposeImage
		{
			get
			{
				return rootVariable;
			}
		}

		internal virtual ToolbarDesigner PrintBookmark
		{
			get
			{
				return categoryPosition;
			}
		}

		internal static readonly int parentKeywords;

		internal static readonly int session;

		internal static readonly int rootSession;

		internal static readonly int currentCancel;

		internal static readonly int messageID;

		internal static readonly int syncObjectCount;

		internal static readonly int wrapperToken;

		internal static readonly int reasonHeader;

		internal static readonly int nameEnabled;

		internal static readonly int parentName;

		internal static readonly int sessionDisposed;

		internal static readonly int captionInitialized;

		internal static readonly int colorMap;

		internal static readonly int optionsDisposed;

		internal static readonly int lineList;

		internal static readonly int currentContainer;

		internal static readonly int fontSet;

		/// <summary>
		/// The platform newline that ends each IncreaseNode row.
		/// </summary>
		private static readonly string keywordsCache;

		/// <summary>
		/// The raw source bytes, kept as read by the constructor.
		/// </summary>
		private readonly byte[] timerHandle;

		private PageList rootVariable;

		private ToolbarDesigner categoryPosition;

		/// <summary>
		/// Reads a parsed header field, compared against nameEnabled or currentCancel during
		/// validation.
		/// </summary>
		private int SaveTeltanex
		{
			get
			{
				return rootVariable.sessionDisposed;
			}
		}

		private int NavigateMemory
		{
			get
			{
				return rootVariable.nameEnabled;
			}
		}

		private int FormatDisk
		{
			get
			{
				return rootVariable.captionInitialized;
			}
		}

		/// <summary>
		/// keywordsCache is set first. Until this constructor ends, every signature field reads as
		/// 0.
		/// </summary>
		static ProjectDictionary()
		{
			keywordsCache = Environment.NewLine;
            captionInitialized = ReplaceTextFile(SolutionQueue.TestLine(516931));
            colorMap = ReplaceTextFile(SolutionQueue.TestLine(516940));
            nameEnabled = ReplaceTextFile(SolutionQueue.TestLine(516949));
            currentCancel = ReplaceTextFile(SolutionQueue.TestLine(516958));
            currentContainer = ReplaceTextFile(SolutionQueue.TestLine(516967));
            messageID = ReplaceTextFile(SolutionQueue.TestLine(31546));
            fontSet = ReplaceTextFile(SolutionQueue.TestLine(516976));
            syncObjectCount = ReplaceTextFile(SolutionQueue.TestLine(516985));
            optionsDisposed = ReplaceTextFile(SolutionQueue.TestLine(516994));
            wrapperToken = ReplaceTextFile(SolutionQueue.TestLine(517003));
            parentKeywords = ReplaceTextFile(SolutionQueue.TestLine(517012));
            lineList = ReplaceTextFile(SolutionQueue.TestLine(517021));
            reasonHeader = ReplaceTextFile(SolutionQueue.TestLine(517030));
            session = ReplaceTextFile(SolutionQueue.TestLine(517039));
            rootSession = ReplaceTextFile(SolutionQueue.TestLine(517048));
            parentName = ReplaceTextFile(SolutionQueue.TestLine(517057));
            sessionDisposed = ReplaceTextFile(SolutionQueue.TestLine(517066));
		}
	}
}
