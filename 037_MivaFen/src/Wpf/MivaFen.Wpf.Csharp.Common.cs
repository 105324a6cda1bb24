/*
 * Helpers for writing and reading PDF-style byte content on streams. SolutionOptions formats
 * doubles and longs as ASCII number text and writes strings byte by byte. It also writes a header
 * plus a high-bit line, and appends digit drawing commands to a PdfCosStream before passing that
 * stream through a filter. PackageFactory and ToolbarSerializer extend ActionHelper to read 16-
 * and 32-bit integers from one wrapped stream, in big- and little-endian order. SelectionLayout
 * holds stateless helpers for byte search, name escaping and random values; MemoryAttribute only
 * stores settings, and VectorInvoker routes buffers through a TextFileAttribute codec and joins
 * its outputs.
 */
namespace MivaFen.Wpf
{
  using System;
  using System.Linq;
  using System.Text;
  using System.IO;
  using System.Resources;
  using System.Security;
  using System.Security.Cryptography;
  using System.Reflection;
  using System.Reflection.Emit;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Runtime.Versioning;
  using System.Runtime.CompilerServices;
  using System.ComponentModel;
  using Microsoft.Win32.SafeHandles;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Core.Filters;
  using MivaFen.Graphics;

internal class SolutionOptions
 {
 public SolutionOptions()
            {
            }


    /// <summary>
    /// Writes count numbers from values, starting at offset, each followed by a space, then one
    /// looked-up string chosen by count and stroke. Counts other than 1, 3 and 4 write only the
    /// numbers. SortAddin clamps values above 1e9 in the caller's own array.
    /// </summary>
    internal static void QuoteAction(Stream stream, double[] values, int offset, int count, bool stroke)
    {
       SortAddin(stream, values, offset, count);
       switch (count)
       {
    default:
            break;

                case 1:
                            SearchEditor(stream, stroke ? FunctionContext.SearchEditor(76790) : FunctionContext.SearchEditor(76785));
                            break;

                case 3:
                    SearchEditor(stream, stroke ? FunctionContext.SearchEditor(76889)
                                                : FunctionContext.SearchEditor(76882));
                    break;
                case 4:

                    SearchEditor(stream, stroke ? FunctionContext.SearchEditor(76836) : FunctionContext.SearchEditor(76831));
                    break;

       }
    }
    /// <summary>
    /// Writes one byte per char, keeping only the low 8 bits, so chars above 255 lose their high
    /// bits; no text encoding is applied and text must not be null.
    /// </summary>
    internal static void SearchEditor(Stream stream, string text)
    {
      var bytes = new byte[text.Length];
      for (int i = 0; i < text.Length; i++)
      {
        bytes[i] = (byte)text[i];
      }

      stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Writes every element of values.
    /// </summary>
    internal static void SortAddin(Stream stream, params double[] values)
    {
      SortAddin(stream, values, 0, values.Length);
    }

    /// <summary>
    /// Formats each value with at most eight decimals and no trailing zeros, then a space. Scaling
    /// by 1e9 and dividing by 10 gives units of 1e-8. The eight fraction digits are written right
    /// to left from the end of buffer, and nonZero keeps the rightmost non-zero one, so trailing
    /// zeros are dropped. Example: 1.5 gives 150000000 and fraction digits 50000000, so the output
    /// is "1.5 ". For 2 there is no non-zero fraction, so no point is written and the output is "2
    /// ".
    /// </summary>
    internal static void SortAddin(Stream stream, double[] values, int offset, int count)
    {
      // buffer[0] holds the digit byte 48 written for zero values, and buffer[1] holds the space
      // written after every value; number text is built backwards from the end of buffer.
      var buffer = new byte[128];
      buffer[0] = 48;
      buffer[1] = 32;
      for (int position = 0; position < count; position++)
      {
        // Only the upper bound is clamped, and the clamped value is written back into values.
        if (values[position + offset] > 1e9)
        {
          values[position + offset] = 1e9;
        }

        // Truncation toward zero drops anything below 1e-9. The sign is removed here and added
        // back, from the original value, once the integer part is written.
        var value = (long)(values[position + offset] * 1e9);
        if (value < 0)
          value = -value;
        value /= 10;
        // Magnitudes below 1e-8, negative ones included, print as a bare 0 with no sign.
        if (value == 0)
        {
          stream.Write(buffer, 0, 1);
        }
        else
        {
          int index = buffer.Length - 1;
          int nonZero = 0;
          for (int digit = 0; digit < 8; digit++)
          {
            byte currentDigit = (byte)(value % 10);
            value /= 10;
            buffer[index] = (byte)(currentDigit + 48);
            if (currentDigit != 0 && nonZero == 0)
            {
              nonZero = index;
            }

            index--;
          }

          // When every fraction digit is zero, nonZero becomes the slot the first integer digit
          // will use, so the written span ends at the integer's last digit.
          if (nonZero != 0)
          {
            // 46 is the decimal point, placed just left of the eight fraction digits.
            buffer[index] = 46;
            index--;
          }
          else
          {
            nonZero = index;
          }

          // Writes integer digits right to left. At least one digit is always written, so 0.25
          // becomes "0.25" with a leading zero.
          while (true)
          {
            byte currentDigit = (byte)(value % 10);
            value /= 10;
            buffer[index] = (byte)(currentDigit + 48);
            if (value == 0)
            {
              if (values[position + offset] < 0)
              {
                index--;
                // The minus sign byte is added only when the original value was negative.
                buffer[index] = 45;
              }

              break;
            }
            index--;
          }

          // The span runs from the sign or first integer digit through nonZero, which trims
          // trailing fraction zeros.
          stream.Write(buffer, index, nonZero - index + 1);
        }

        stream.Write(buffer, 1, 1);
      }
    }

    /// <summary>
    /// Writes each long in decimal followed by a space. Each remainder goes through Math.Abs
    /// because C# remainders keep the dividend's sign, which also lets long.MinValue print.
    /// Example: -42 gives remainders -2 and -4, so the output is "-42 ".
    /// </summary>
    internal static void CopyAddin(Stream stream, params long[] values)
    {
      var buffer = new byte[128];
      for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
      {
        var value = values[valueIndex];
        if (value == 0)
        {
          stream.WriteByte((byte)48);
        }
        else
        {
          int index = buffer.Length;
          while (value != 0)
          {
            byte currentDigit = (byte)Math.Abs(value % 10);
            value /= 10;
            index--;
            buffer[index] = (byte)(currentDigit + 48);
          }

          if (values[valueIndex] < 0)
          {
            index--;
            buffer[index] = 45;
          }

          stream.Write(buffer, index, buffer.Length - index);
        }

        stream.WriteByte((byte)32);
      }
    }

    /// <summary>
    /// Writes a ten-byte header whose bytes 5 to 7 come from the first three chars of version, so
    /// version needs at least three chars or indexing throws. It then writes a line of byte 37,
    /// each char of a looked-up string shifted up by 128 to set the high bit, and CR LF.
    /// </summary>
    internal static void ProcessSelection(Stream stream, string version)
    {
      var chosenMask = new byte[] {
                37,
                80,
                68,
                70,
                45,
                0,
                0,
                0,
                13,
                10
            };
      chosenMask[5] = (byte)version[0];
      chosenMask[6] = (byte)version[1];
      chosenMask[7] = (byte)version[2];
      var header = chosenMask;

      stream.Write(header, 0, header.Length);

      string binSuffix = FunctionContext.SearchEditor(460508);
      var commentBytes = new byte[binSuffix.Length + 3];
      commentBytes[0] = 37;
      for (int i = 0; i < binSuffix.Length; i++)
      {
        // For chars of 128 or more, the sum wraps because the cast keeps only the low byte.
        commentBytes[i + 1] = (byte)(128 + binSuffix[i]);
      }

      commentBytes[commentBytes.Length - 2] = 13;
      commentBytes[commentBytes.Length - 1] = 10;

      stream.Write(commentBytes, 0, commentBytes.Length);
    }


    /// <summary>
    /// Appends two identical runs of drawing commands to cosStream. One run is anchored 2 units
    /// right of the left edge and 25 below the top, the other 2 right and 5 above the bottom. Each
    /// run writes setup strings, a positioning command from the coordinates and the font command.
    /// It then writes a glyph command for each char of a looked-up string, each followed by an
    /// advance equal to that char's width plus 1.5.
    /// </summary>
    internal static void ShowCondition(PdfCosStream cosStream, PdfStandardRectangle rectangle)
    {
      string fontCommand = FunctionContext.SearchEditor(460549);

      var digitsCommands = new Dictionary<char, string>();
      digitsCommands['0'] = FunctionContext.SearchEditor(474453);
      digitsCommands['1'] = FunctionContext.SearchEditor(475795);
      digitsCommands['2'] = FunctionContext.SearchEditor(475850);
      digitsCommands['3'] = FunctionContext.SearchEditor(477078);
      digitsCommands['4'] = FunctionContext.SearchEditor(478930);
      digitsCommands['5'] = FunctionContext.SearchEditor(479316);
      digitsCommands['6'] = FunctionContext.SearchEditor(480374);
      digitsCommands['7'] = FunctionContext.SearchEditor(482104);
      digitsCommands['8'] = FunctionContext.SearchEditor(482270);
      digitsCommands['9'] = FunctionContext.SearchEditor(484654);
      digitsCommands['.'] = FunctionContext.SearchEditor(486244);

      // Every char of the looked-up string needs an entry here and in digitsCommands, or
      // KeyNotFoundException is thrown. Example: '1' advances 3.125 + 1.5 = 4.625.
      var digitsWidth = new Dictionary<char, double>();
      digitsWidth['0'] = 14.0625;
      digitsWidth['1'] = 3.125;
      digitsWidth['2'] = 13.8125;
      digitsWidth['3'] = 11.515626;
      digitsWidth['4'] = 14.71875;
      digitsWidth['5'] = 12.421874;
      digitsWidth['6'] = 13.46875;
      digitsWidth['7'] = 14.125;
      digitsWidth['8'] = 13.937504;
      digitsWidth['9'] = 13.593752;
      digitsWidth['.'] = 3.812504;

      double baseX1 = rectangle.LLX + 2;
      double baseY1 = rectangle.URY - 25;
      double baseX2 = rectangle.LLX + 2;
      double baseY2 = rectangle.LLY + 5;

      var stream = cosStream.InternalStream;

      SearchEditor(stream, FunctionContext.SearchEditor(486836));
      SearchEditor(stream, FunctionContext.SearchEditor(486867));
      SearchEditor(stream, FunctionContext.SearchEditor(486878));
      // Invariant culture keeps a point as the decimal separator whatever the current locale.
      SearchEditor(stream, string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(486985), baseX1, baseY1));
      SearchEditor(stream, fontCommand);
      SearchEditor(stream, FunctionContext.SearchEditor(487056));
      for (int o = 0; o < FunctionContext.SearchEditor(487093).Length; o++)
      {
        string cmd = digitsCommands[FunctionContext.SearchEditor(487093)[o]];
        SearchEditor(stream, cmd);
        SearchEditor(stream, string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(487110), digitsWidth[FunctionContext.SearchEditor(487093)[o]] + 1.5));
      }
      SearchEditor(stream, FunctionContext.SearchEditor(487161));
      SearchEditor(stream, FunctionContext.SearchEditor(24803));

      SearchEditor(stream, FunctionContext.SearchEditor(487168));
      SearchEditor(stream, string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(486985), baseX2, baseY2));
      SearchEditor(stream, fontCommand);
      SearchEditor(stream, FunctionContext.SearchEditor(487056));
      for (int f = 0; f < FunctionContext.SearchEditor(487093).Length; f++)
      {
        string cmd = digitsCommands[FunctionContext.SearchEditor(487093)[f]];
        SearchEditor(stream, cmd);
        SearchEditor(stream, string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(487110), digitsWidth[FunctionContext.SearchEditor(487093)[f]] + 1.5));
      }
      SearchEditor(stream, FunctionContext.SearchEditor(487161));
      SearchEditor(stream, FunctionContext.SearchEditor(24803));
      // The stream is rewound so the filter reads the content from its start, not from the end
      // left by the writes.
      stream.Position = 0;

      cosStream.InternalStream = Filter.SelectControl(cosStream.InternalStream);
      // The replaced stream and the Filter entry go together; changing one without the other
      // leaves the data and its declared encoding out of step.
      cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
    }

}

/// <summary>
/// Reads integers most significant byte first; for example, bytes 0x01 0x02 read as 258.
/// </summary>
internal class PackageFactory:
    ActionHelper
{
    /// <summary>
    /// Scratch bytes reused by every read.
    /// </summary>
    private byte[] buffer;

    internal PackageFactory(Stream stream) : base(stream)
    {
      this.buffer = new byte[8];
    }

    internal override short SortAddin()
    {
      int count = managerInitialized.Read(this.buffer, 0, 2);
      return (short)(this.buffer[1] + this.buffer[0] * 256);
    }

    internal override ushort CopyAddin()
    {
      int count = managerInitialized.Read(this.buffer, 0, 2);
      return (ushort)(this.buffer[1] + this.buffer[0] * 256);
    }

    internal override int ProcessSelection()
    {
      int count = managerInitialized.Read(this.buffer, 0, 4);
      return this.buffer[3] + this.buffer[2] * 256 + this.buffer[1] * 256 * 256 + this.buffer[0] * 256 * 256 * 256;
    }

    /// <summary>
    /// 256u makes the arithmetic unsigned, so a first byte of 128 or more yields values above
    /// int.MaxValue.
    /// </summary>
    internal override uint ShowCondition()
    {
      managerInitialized.Read(this.buffer, 0, 4);
      return buffer[3] + buffer[2] * 256u + buffer[1] * 256u * 256u + buffer[0] * 256u * 256u * 256u;
    }
}

/// <summary>
/// Base reader holding the stream it shares with its subclasses. Its numeric readers return fixed
/// defaults (-1 or 0) without reading, so only the overrides consume bytes.
/// </summary>
internal class ActionHelper
{
    protected Stream managerInitialized;

    internal ActionHelper(Stream stream)
    {
      managerInitialized = stream;

    }

    internal Stream PublishComponent
    {
      get
      {
        return managerInitialized;

      }
    }

    /// <summary>
    /// Returns the next byte as 0 to 255, or -1 at end of stream.
    /// </summary>
    internal virtual int ProcessAssistant()
    {
      return managerInitialized.ReadByte();
    }

    /// <summary>
    /// Makes one Read call for up to count bytes. It returns null when nothing is read, a trimmed
    /// copy when fewer bytes arrive, and the full buffer otherwise. A single Read may return fewer
    /// bytes than are still available.
    /// </summary>
    internal byte[] BatchBuildPage(int count)
    {
      var buffer = new byte[count];

      int read = managerInitialized.Read(buffer, 0, buffer.Length);

      if (read<=0)
        return null;

      if (read != count)
      {
        byte[] outBuffer = new byte[read];
        System.Buffer.BlockCopy(buffer, 0, outBuffer, 0, read);
        buffer = outBuffer;

      }

      return buffer;

    }

    internal virtual short SortAddin() { return -1; }
    internal virtual ushort CopyAddin() { return 0; }
    internal virtual int ProcessSelection() { return -1; }
    internal virtual uint ShowCondition() { return 0u; }
}

/// <summary>
/// Same readers as PackageFactory but least significant byte first; for example, bytes 0x01 0x02
/// read as 513.
/// </summary>
internal class ToolbarSerializer:
  ActionHelper
{
  private byte[] buffer;

  internal ToolbarSerializer(Stream stream) : base(stream)
  {
    this.buffer = new byte[8];
  } //ctor

  internal override short SortAddin()
  {
    int count = managerInitialized.Read(this.buffer, 0, 2);

    return (short)(this.buffer[0] + this.buffer[1] * 256);
  } //ReadInt16

  internal override ushort CopyAddin()
  {
    int count = managerInitialized.Read(this.buffer, 0, 2);

    return (ushort)(this.buffer[0] + this.buffer[1] * 256);
  }

  internal override int ProcessSelection()
  {
    managerInitialized.Read(this.buffer, 0, 4);

    return this.buffer[0] + this.buffer[1] * 256 + this.buffer[2] * 256 * 256 + this.buffer[3] * 256 * 256 * 256;
  } //ReadInt32

  internal override uint ShowCondition()
  {
    managerInitialized.Read(this.buffer, 0, 4);

    return buffer[0] + buffer[1] * 256u + buffer[2] * 256u * 256u + buffer[3] * 256u * 256u * 256u;
  } //ReadUInt32
}
/// <summary>
/// Static helpers only; the private constructor prevents instances.
/// </summary>
internal class SelectionLayout
{
    private SelectionLayout()
    {
    }
    /// <summary>
    /// SelectControl indexes this with values 0 to 61, so it must hold at least 62 chars.
    /// </summary>
    static private string characterSet = FunctionContext.SearchEditor(487389);
    /// <summary>
    /// Returns the first index at or after start where pattern occurs in data, or -1. shiftTable
    /// stores, for each byte, the distance from that byte's last occurrence in the pattern to the
    /// pattern's end; the byte cast needs patterns shorter than 256. On a mismatch at i, the window
    /// moves so the pattern's last copy of that data byte lines up with it, by at least 1; a byte
    /// not in the pattern moves it by 1. Example: pattern {1,2,3} mismatching at i=2 on data byte 1
    /// shifts by 2.
    /// </summary>
    internal static int SearchEditor(byte[] data, int start, byte[] pattern)
    {
      var position = 0;
      var shiftTable = new byte[256];
      for (position = 0; position < pattern.Length; ++position) shiftTable[pattern[position]] = (byte)(pattern.Length - position - 1);
      position = start;
      while (position <= data.Length - pattern.Length)
      {
        int i;
        for (i = pattern.Length - 1; i >= 0 && pattern[i] == data[position + i]; i--) ;
        if (i < 0) return position;
        position += Math.Max(shiftTable[data[position + i]] - pattern.Length + 1 + i, 1);
      }
      return -1;
    }

    /// <summary>
    /// Compares length bytes starting at each offset and is true when length is 0; offset plus
    /// length must stay inside both arrays.
    /// </summary>
    internal static bool SortAddin(byte[] data, int dataOffset, byte[] pattern, int patternOffset, int length)
    {
        bool patternMatches = true;
        for (int i = 0; i < length; i++)
        {
            if (data[dataOffset + i] != pattern[patternOffset + i])
            {
                patternMatches = false;
                break;
            }
        }

        return patternMatches;
    }

    internal static bool CopyAddin(int value)
    {
        switch (value)
        {
            case 0:		//NUL
            case 9:		//TAB
            case 10:		//LF
            case 12:		//FF
            case 13:		//CR
            case 32:		//SPACE
                return true;
        }
        return false;
    }

    internal static bool ProcessSelection(int value)
    {
        switch (value)
        {
            case 40:		//(
            case 41:		//)
            case 60:		//<
            case 62:		//>
            case 91:		//[
            case 93:		//]
            case 123:		//{
            case 125:		//}
            case 47:		//slash
                return true;
        }
        return false;
    }

    /// <summary>
    /// Escapes without the prefix.
    /// </summary>
    internal static string ShowCondition(string text)
    {
      return ShowCondition(text, false);
    }

    /// <summary>
    /// Hex-escapes each UTF-8 byte of text that is a delimiter, whitespace, above 127, 35 or 37,
    /// using a looked-up format string; other bytes pass through as chars. With prefixed, the
    /// output starts with a looked-up string and the first UTF-8 byte of text is skipped. For an
    /// ASCII first char, that means the char is replaced.
    /// </summary>
    internal static string ShowCondition(string text, bool prefixed)
    {
      var hexEncoded = new StringBuilder(prefixed ? FunctionContext.SearchEditor(202) : string.Empty);

      byte[] utf8Bytes = Encoding.UTF8.GetBytes(text);

      for (int i = prefixed ? 1 : 0; i < utf8Bytes.Length; i++)
      {
        if (SelectionLayout.ProcessSelection(utf8Bytes[i]) || SelectionLayout.CopyAddin(utf8Bytes[i]) ||
            (utf8Bytes[i] > 127) ||   //Outside of ASCII.
            (utf8Bytes[i] == 35) || //# is used as an escape character, so it needs to be escaped.
            (utf8Bytes[i] == 37)    //% creates display problems on reading, so need to escape it.
            )
        {
          hexEncoded.AppendFormat(CultureInfo.InvariantCulture,FunctionContext.SearchEditor(487374), utf8Bytes[i]);
        }
        else
        {
          hexEncoded.Append((char)utf8Bytes[i]);
        }
      }

      return hexEncoded.ToString();
    }

    /// <summary>
    /// Reverses the escaping: a '#' followed by two hex digits becomes one char with that value,
    /// and both digits are consumed. A '#' without two following chars, or followed by non-hex
    /// chars, is copied as is. Each decoded byte becomes its own char, so multibyte UTF-8 sequences
    /// are not rejoined. Example: "A#20B" gives "A B".
    /// </summary>
    internal static string ProcessAssistant(string text)
    {
      if (text == null)
      {
        return string.Empty;

      }

      var result = new StringBuilder();
      int i;
      for (i = 0; i < text.Length; i++)
      {
        if ((text[i] == '#') && (i + 2 < text.Length))
        {
          int ch;
          if (int.TryParse(text.Substring(i + 1, 2),
                           NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch))
          {
            result.Append((char)ch);
            i += 2;
          }
          else
          {
            result.Append(text[i]);
          }
        }
        else
        {
          result.Append(text[i]);
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Fills buffer with value: the first 32 bytes are set directly, then the filled prefix is
    /// copied onto regions of doubling size. destinationIndex equals currentIncrement at each copy,
    /// so the source prefix is always filled. Example with 100 bytes: 32 are set, 32 are copied to
    /// 32..63, then 36 are copied to 64..99.
    /// </summary>
    internal static void PublishComponent(byte[] buffer, byte value)
    {
      const int secondaryIncrement = 32;
      const int priorityIncrement = 2;

      int currentIncrement = secondaryIncrement;
      int destinationIndex = 0;
      int elementCount = Math.Min(currentIncrement, buffer.Length);

      while (destinationIndex < elementCount)
      {
        buffer[destinationIndex++] = value;
      }

      elementCount = buffer.Length;

      while (destinationIndex < elementCount)
      {
        Buffer.BlockCopy(buffer, 0, buffer, destinationIndex, Math.Min(currentIncrement, elementCount - destinationIndex));
        destinationIndex += currentIncrement;
        currentIncrement *= priorityIncrement;
      }
    }

    /// <summary>
    /// Returns length bytes from the platform's cryptographic random generator, which is disposed
    /// right after use.
    /// </summary>
    internal static byte[] BatchBuildPage(int length)
    {
      byte[] entropy = new byte[length];

      using (var generator = new RNGCryptoServiceProvider())
      {
        generator.GetBytes(entropy);
      }

      return entropy;
    }

    /// <summary>
    /// Builds length chars from characterSet using System.Random. The seed is the sum of memory in
    /// use, clock ticks and uptime, truncated with unchecked, so two calls that compute the same
    /// seed return the same string.
    /// </summary>
    internal static string SelectControl(int length)
    {
      // Use non-determinism sources

      long memoryCounter = GC.GetTotalMemory(false);

      DateTime current = DateTime.Now;

      Random random = new Random(unchecked((int)(memoryCounter + current.Ticks + Environment.TickCount)));

      var result = new StringBuilder();

      for (int i = 0; i < length; i++)
      {
        result.Append(SelectionLayout.characterSet[random.Next(62)]);
      }

      return result.ToString();
    }

    /// <summary>
    /// Drops the first char of name and returns the enum member named by the rest. It returns
    /// defaultValue when name has one char or fewer, or when the rest is not a defined member.
    /// Enum.IsDefined matches case-sensitively, so the ignore-case flag on Parse never changes the
    /// result. TEnum must be an enum type, and name must not be null.
    /// </summary>
    internal static TEnum PrintDisk<TEnum>(string name, TEnum defaultValue)
    {
      TEnum result = defaultValue;

      // skip the leading character of name
      if (name.Length > 1)
      {
        name = name.Substring(1);

        // we need to check if TEnum value exists
        if (Enum.IsDefined(typeof(TEnum), name))
        {
          // if it exists let's parse enum
          result = (TEnum)Enum.Parse(typeof(TEnum), name, true);
        }
      }

      return result;
    }
}
/// <summary>
/// Has no behavior of its own and only stores four settable values, which default to true, true, a
/// looked-up string and true. It may be applied more than once to a target and is not inherited.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
public class MemoryAttribute : System.Attribute
{
    private bool _applyToMembers = true;
    private bool _exclude = true;
    private string _feature = FunctionContext.SearchEditor(487514);

    private bool _strip = true;

    public MemoryAttribute()
    {
    }

    // The exclude flag specifies if the members should be excluded from output.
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


    // The feature flag specifies what feature the members belong to.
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


    // The ApplyToMembers flag specifies if the attribute applies to any children.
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


    // The Remove flag specifies if the node itself should be removed from the assembly entirely.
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

/// <summary>
/// Wraps one TextFileAttribute codec created in the constructor; every method forwards to that same
/// instance.
/// </summary>
internal class VectorInvoker
{
  private TextFileAttribute codec;

  public VectorInvoker(bool preload, byte[] options, byte[] data)
    {
      this.codec = new TextFileAttribute();
      // Passes data before options, the reverse of the constructor's parameter order.
      this.codec.ShowCondition(preload, data, options);

      // With preload, data goes through the codec once and the output is discarded.
      if (preload)
      {
        byte[] b = SearchEditor(data, 0, data.Length);
      }
    }

    internal byte[] SearchEditor(byte[] data)
    {
      return SearchEditor(data, 0, data.Length);
    }

    /// <summary>
    /// Asks the codec for the output size for count bytes and allocates a buffer only when that
    /// size is positive, otherwise passing null. It returns that buffer, possibly null, whatever
    /// size SelectControl reports.
    /// </summary>
    internal byte[] SearchEditor(byte[] data, int offset, int count)
    {
      int len = this.codec.PublishComponent(count);
      byte[] buffer = null;

      if (len > 0)
      {
        buffer = new byte[len];
      }
      else
      {
        len = 0;
      }

      int size = this.codec.SelectControl(data, offset, count, buffer, 0);

      return buffer;
    }

    /// <summary>
    /// Sizes a buffer from codec.ProcessAssistant(0), lets PrintDisk fill it, and trims it to the
    /// size PrintDisk returns when that differs.
    /// </summary>
    internal byte[] SortAddin()
    {
      byte[] buffer = new byte[codec.ProcessAssistant(0)];

      int size = 0;

      size = codec.PrintDisk(buffer, 0);

      if (size != buffer.Length)
      {
        byte[] x = new byte[size];
        Array.Copy(buffer, 0, x, 0, size);
        return x;
      }

      return buffer;
    }


    /// <summary>
    /// Returns the processed data followed by the final output from SortAddin. A null or empty
    /// first result adds nothing, and an exception from the final step is swallowed, so only the
    /// first part is returned.
    /// </summary>
    internal byte[] CopyAddin(byte[] data)
    {
      using (MemoryStream basestream = new MemoryStream())
      {
        byte[] arr = SearchEditor(data, 0, data.Length);
        if ((arr != null) && arr.Length > 0)
          basestream.Write(arr, 0, arr.Length);

        try
        {
          byte[] x = SortAddin();
          basestream.Write(x, 0, x.Length);
        }
        catch
        {
          // ignore exception
        }

          return basestream.ToArray();
      }
    }
}

}
