/*
 * Static helpers that convert between strings, bytes, numbers and dates. Text is encoded with a
 * UTF-16 byte order mark or through ImageInfo.ReduceOutline. Byte ranges are decoded by checking a
 * leading mark. Bytes and numbers are written as character bytes, numbers are parsed from bytes,
 * and dates are formatted and parsed with a time-zone offset. The only shared state is the
 * read-only hexDigits string, so calls do not depend on each other. DisableDrive parses text using
 * the same prefix, date pattern and separator strings that UpdateOptions emits.
 */
using System;
using System.Text;
using MivaFen.Core.Encodings;


namespace MivaFen.Xamarin.iOS
{
    internal class ConditionTable
    {

    private static readonly string hexDigits = SelectionResolver.NavigateProcess(449352);

    /// <summary>
    /// Writes four bytes, one per 4-bit group of the low 16 bits of value, most significant first.
    /// Each byte is the hexDigits character at that group's index (0 to 15), so hexDigits must hold
    /// at least 16 characters.
    /// </summary>
    internal static void NavigateProcess(int value, byte[] buffer, int offset)
    {
      buffer[offset] = (byte) hexDigits[value >> 12 & 15];
      buffer[offset + 1] = (byte) hexDigits[value >> 8 & 15];
      buffer[offset + 2] = (byte) hexDigits[value >> 4 & 15];
      buffer[offset + 3] = (byte) hexDigits[value & 15];
    }

    /// <summary>
    /// BlockCopy copies the UTF-32 bytes in machine byte order, so on a little-endian machine each
    /// int holds one code point; text with a surrogate pair gives one int for the pair.
    /// </summary>
    internal static int[] DisconnectForm(string text)
    {
      byte[] bytes = Encoding.UTF32.GetBytes(text);
      int[] result = new int[bytes.Length / 4];
      Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
      return result;
    }

    /// <summary>
    /// Returns null for null text. When PdfEncoding.DeleteEmulator accepts the text, it returns
    /// big-endian UTF-16 preceded by the bytes 254, 255 (2 + 2 × Length bytes); otherwise the bytes
    /// come from ImageInfo.ReduceOutline.
    /// </summary>
    internal static byte[] ResolveServer(string text)
    {
      byte[] result = null;

      if (text != null)
      {
        if (PdfEncoding.DeleteEmulator(text))
        {
          result = new byte[text.Length * 2 + 2];
          result[0] = 254;
          result[1] = byte.MaxValue;
          Encoding.BigEndianUnicode.GetBytes(text, 0, text.Length, result, 2);
        }
        else
          result = ImageInfo.ReduceOutline.ChangeResource(text);
      }

      return result;
    }

    /// <summary>
    /// Returns an empty string for null data or a non-positive count. A range that runs past the
    /// array skips the mark checks and goes straight to ImageInfo.ReduceOutline.
    /// </summary>
    internal static string EditAspect(byte[] data, int offset, int count)
    {
      if (data != null && count > 0)
      {
        if (offset + count <= data.Length)
        {
          // Decoding starts after the three mark bytes, so they are not part of what UTF-8 decodes.
          if (offset + 2 < data.Length &&
              (data[offset] == 239 &&
               data[offset + 1] == 187) && data[offset + 2] == 191)
            return Encoding.UTF8.GetString(data, offset + 3, Math.Max(count - 3, 0));
          // 254, 255 selects big-endian UTF-16 and 255, 254 little-endian; in both cases the two
          // mark bytes are left out of the decoded range.
          if (offset + 1 < data.Length)
          {
            if (data[offset] == 254 && data[offset + 1] == byte.MaxValue)
              return Encoding.BigEndianUnicode.GetString(data, offset + 2, count - 2);
            if (data[offset] == byte.MaxValue && data[offset + 1] == 254)
              return Encoding.Unicode.GetString(data, offset + 2, count - 2);
          }
          return ImageInfo.ReduceOutline.FreeAddin(data, offset, count);
        }
        return ImageInfo.ReduceOutline.FreeAddin(data, offset, count);
      }
      return "";
    }

    internal static string DeleteAddin(byte[] data)
    {
      // Null data gives a fixed string and never reaches the range overload.
      if (data == null)
        return SelectionResolver.NavigateProcess(449271);
      return ConditionTable.DeleteAddin(data, 0, data.Length);
    }

    internal static string DeleteAddin(byte[] data, int offset, int count)
    {
      // The range's bytes, formatted by BuildPage, are wrapped between two fixed strings.
      StringBuilder builder = new StringBuilder();
      builder.Append(SelectionResolver.NavigateProcess(26327));
      ConditionTable.BuildPage(data, offset, count, builder);
      builder.Append(SelectionResolver.NavigateProcess(26330));
      return builder.ToString();
    }

    internal static void BuildPage(byte[] data, int offset, int count, StringBuilder builder)
    {
      if (data == null)
        return;
      // Offset and count are clamped to the array so an oversized range formats only the bytes
      // that exist.
      offset = Math.Min(offset, data.Length);
      count = Math.Min(count, data.Length - offset);
      for (int index = offset; index < offset + count; ++index)
      {
        builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(68866), data[index]);
      }
    }

    internal static double SplitBookmark(byte[] data)
    {
      return ConditionTable.SplitBookmark(data, 0, data.Length);
    }

    /// <summary>
    /// Parses a decimal by scanning from the last byte backward. Any byte that is not a digit, '.',
    /// '+' or '-' is skipped, so digits on either side of it join: "1 2" gives 12.
    /// </summary>
    internal static double SplitBookmark(byte[] data, int offset, int count)
    {
      double value = 0.0;
      double scale = 1.0;
      bool signSeen = false;
      for (int index = offset + count - 1; index >= offset; --index)
      {
        switch (data[index])
        {
          case 10:
            continue;
          case 13:
            continue;
          case 32:
            continue;
          case 33:
            continue;
          case 34:
            continue;
          case 35:
            continue;
          case 36:
            continue;
          case 37:
            continue;
          case 38:
            continue;
          case 39:
            continue;
          case 40:
            continue;
          case 41:
            continue;
          case 42:
            continue;
          case 44:
            continue;
          case 47:
            continue;
          case 43:
            signSeen = true;
            continue;
          // Moving right to left, a '.' turns the digits collected so far into a fraction. For
          // "12.5": '5' gives 5, '.' gives 0.5, then '2' and '1' give 2.5 and 12.5.
          case 46:
            value /= scale;
            scale = 1.0;
            continue;
          // A sign is applied once. After a '-' or '+' has been seen, a further '-' no longer
          // flips the value.
          case 45:
            if (!signSeen)
              value = -value;
            signSeen = true;
            continue;
          case 48:
          case 49:
          case 50:
          case 51:
          case 52:
          case 53:
          case 54:
          case 55:
          case 56:
          case 57:
            value += (data[index] - 48) * scale;
            scale *= 10.0;
            continue;
          default:
            continue;
        }
      }
      return value;
    }

    /// <summary>
    /// Writes number as ASCII decimal into buffer at offset, with at most eight fraction digits,
    /// trailing zeros dropped, and no point for whole numbers. Returns the offset after the last
    /// byte written. Values above 1e9 are capped.
    /// </summary>
    internal static int ReplaceFile(double number, byte[] buffer, int offset, byte[] scratch)
    {
      scratch[0] = 48;
      scratch[1] = 32;
      if (number > 1000000000.0)
        number = 1000000000.0;
      // Multiplying by 1e9 and then dividing by 10 keeps eight fraction digits, truncated rather
      // than rounded. For 2.5, value becomes 250000000.
      long value = (long) (number * 1000000000.0);
      if (value < 0L)
        value = -value;
      value /= 10L;
      if (value == 0L)
      {
        buffer[offset++] = 48;
      }
      else
      {
        int position = scratch.Length - 1;
        int last = 0;
        // scratch is filled from its end backward. last marks the rightmost nonzero fraction
        // digit, so the zeros after it are never copied. For 2.5, last points at the '5'.
        for (int index = 0; index < 8; ++index)
        {
          byte digit = (byte) (value % 10L);
          value /= 10L;
          scratch[position] = (byte) (digit + 48);
          if (digit != 0 && last == 0)
            last = position;
          --position;
        }
        // With no nonzero fraction digit, the point is omitted and last moves to where the final
        // integer digit will go.
        if (last != 0)
        {
          scratch[position] = 46;
          --position;
        }
        else
          last = position;
        // At least one integer digit is written, so 0.5 becomes "0.5". A '-' is prepended for
        // negative input.
        while (true)
        {
          byte digit = (byte) (value % 10L);
          value /= 10L;
          scratch[position] = (byte) (digit + 48);
          if (value != 0L)
          {
            --position;
          }
          else
          {
            if (number < 0.0)
            {
              --position;
              scratch[position] = 45;
              break;
            }
            break;
          }
        }
        // Copies scratch from the leftmost written byte through last. For 2.5 that is "2.5".
        Array.Copy(scratch, position, buffer, offset, last - position + 1);
        offset = offset + last - position + 1;
      }
      return offset;
    }

    /// <summary>
    /// DateTime.MinValue stands for the current time. The zone offset from
    /// DomainManager.BatchBuildLine is appended as sign, hours, separator and minutes, with the
    /// hour and minute magnitudes formatted separately.
    /// </summary>
    internal static string BatchBuildTreeNode(DateTime date)
    {
      if (date == DateTime.MinValue)
        date = DateTime.Now;
      string result = date.ToString(SelectionResolver.NavigateProcess(449276), System.Globalization.CultureInfo.InvariantCulture);
      TimeSpan span = DomainManager.BatchBuildLine(date);
      string sign = span.Ticks < 0L ? SelectionResolver.NavigateProcess(31031) : SelectionResolver.NavigateProcess(25528);
      int hours = span.Hours < 0 ? -span.Hours : span.Hours;
      int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;
      result = result + sign + hours.ToString(SelectionResolver.NavigateProcess(31139), System.Globalization.CultureInfo.InvariantCulture) + SelectionResolver.NavigateProcess(449315) + minutes.ToString(SelectionResolver.NavigateProcess(31139), System.Globalization.CultureInfo.InvariantCulture);
      return result;
    }

    internal static string UpdateOptions(DateTime date)
    {
      if (date == DateTime.MinValue)
        date = DateTime.Now;
      // Unlike BatchBuildTreeNode, this formats the date with the current culture, adds a prefix,
      // and follows both hours and minutes with a separator.
      string result = SelectionResolver.NavigateProcess(449318) + date.ToString(SelectionResolver.NavigateProcess(449323));
      TimeSpan span = DomainManager.BatchBuildLine(date);
      string sign = span.Ticks < 0L ? SelectionResolver.NavigateProcess(31031) : SelectionResolver.NavigateProcess(25528);
      int hours = span.Hours < 0 ? -span.Hours : span.Hours;
      int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;
      result = result + sign + hours.ToString(SelectionResolver.NavigateProcess(31139), System.Globalization.CultureInfo.InvariantCulture) + SelectionResolver.NavigateProcess(81984) + minutes.ToString(SelectionResolver.NavigateProcess(31139), System.Globalization.CultureInfo.InvariantCulture) + SelectionResolver.NavigateProcess(81984);
      return result;
    }

    /// <summary>
    /// Returns DateTime.MinValue for null, empty or unparsable text. If the date parses but the
    /// zone part fails, the unadjusted parsed date is returned, because the exception is swallowed
    /// after the first assignment.
    /// </summary>
    internal static DateTime DisableDrive(string text)
    {
      DateTime dateTime = DateTime.MinValue;

      if (!string.IsNullOrEmpty(text))
      {
        if (text.StartsWith(SelectionResolver.NavigateProcess(449318)))
          text = text.Substring(2);

        // The zone suffix starts at the first '+', '-' or 'Z', so everything before that character
        // must match the date pattern.
        int zoneIndex = text.IndexOfAny(new char[3] { '+', '-', 'Z' });
        string zone = "";

        if (zoneIndex != -1)
        {
          zone = text.Substring(zoneIndex);
          text = text.Substring(0, zoneIndex);
        }
        int sign = 1;
        // A zone is read as signed hours and optional minutes only when it does not start with one
        // fixed string; otherwise a default zone string is used.
        if (zone.Length > 0 && !zone.StartsWith(SelectionResolver.NavigateProcess(127600)))
        {
          if (zone.StartsWith(SelectionResolver.NavigateProcess(31031)))
            sign = -1;

          zone = zone.Substring(1);
          zone = zone.Replace(SelectionResolver.NavigateProcess(81984), "");
        }
        else
          zone = SelectionResolver.NavigateProcess(31144);

        try
        {
          dateTime = DateTime.ParseExact(text, SelectionResolver.NavigateProcess(449323), null);
          int hours = sign * int.Parse(zone.Substring(0, 2));
          int minutes = zone.Length > 2 ? sign * int.Parse(zone.Substring(2, 2)) : 0;
          // Subtracting the signed offset converts the parsed time to UTC before it is turned into
          // local time.
          dateTime = dateTime.AddHours(-hours);
          dateTime = dateTime.AddMinutes(-minutes);
          dateTime = dateTime.ToLocalTime();
        }
        catch { }
      }
      return dateTime;
    }
  }
}
