/*
 * Static helpers for PDF bytes and names: pattern search, range comparison, whitespace and
 * delimiter tests, '#' escaping and unescaping of name text, buffer filling, and random bytes and
 * strings from a cryptographic generator. The tokenizer's whitespace skipping uses the character
 * tests.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace SeldaZo
{
  internal class ViewStack
  {
    /// <summary>
    /// UncheckPlugin indexes this with values below 62, so it must hold at least 62 characters.
    /// </summary>
    private static string characterSet = NodeResolver.TestPartition(19);

    private ViewStack()
    {
    }

    /// <summary>
    /// Returns the first index at or after start where pattern occurs, or -1. Each window is
    /// compared from its end backwards. On a mismatch, the shift is the last position of the
    /// mismatched data byte in pattern minus the bytes already matched, but at least 1. Example:
    /// pattern {1,2} in data {1,1,2} fails at 0 with shift 1, then matches at 1.
    /// </summary>
    internal static int TestPartition(byte[] data, int start, byte[] pattern)
    {
      byte[] shifts = new byte[256];
      for (int index = 0; index < pattern.Length; ++index)
        shifts[(int) pattern[index]] = (byte) (pattern.Length - index - 1);
      int position = start;
      while (position <= data.Length - pattern.Length)
      {
        int offset = pattern.Length - 1;
        while (offset >= 0 && (int) pattern[offset] == (int) data[position + offset])
          offset--;
        if (offset < 0)
          return position;
        position += Math.Max(shifts[(int) data[position + offset]] - pattern.Length + 1 + offset, 1);
      }
      return -1;
    }

    internal static bool NavigateForm(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
    {
      for (int index = 0; index < count; ++index)
      {
        if ((int) first[firstOffset + index] != (int) second[secondOffset + index])
          return false;
      }
      return true;
    }

    /// <summary>
    /// PDF whitespace: NUL, tab, LF, FF, CR and space.
    /// </summary>
    internal static bool ConnectOptions(int value)
    {
      if (value != 0 && value != 9 && (value != 10 && value != 12) && (value != 13 && value != 32))
        return false;
      else
        return true;
    }

    /// <summary>
    /// PDF delimiter bytes, not including '%'.
    /// </summary>
    internal static bool SortBookmark(int value)
    {
      if (value != 40 && value != 41 && (value != 60 && value != 62) && (value != 91 && value != 93 && (value != 123 && value != 125)))
        return value == 47;
      else
        return true;
    }

    internal static string ListBitmap(string text)
    {
      return ViewStack.ListBitmap(text, false);
    }

    /// <summary>
    /// Escapes text for a PDF name byte by byte in UTF-8. Delimiters, whitespace, bytes above 127,
    /// '#' and '%' go through the format from NodeResolver; other bytes are appended as characters.
    /// With withPrefix set, the first UTF-8 byte is skipped.
    /// </summary>
    internal static string ListBitmap(string text, bool withPrefix)
    {
      StringBuilder stringBuilderInstance = new StringBuilder(withPrefix ? NodeResolver.TestPartition(1) : "");
      byte[] bytes = Encoding.UTF8.GetBytes(text);
      for (int index = withPrefix ? 1 : 0; index < bytes.Length; ++index)
      {
        byte num = bytes[index];
        if (ViewStack.SortBookmark((int) num) || ViewStack.ConnectOptions((int) num) || (int) num > 127 || ((int) num == 35 || (int) num == 37))
          stringBuilderInstance.AppendFormat((IFormatProvider) CultureInfo.InvariantCulture, NodeResolver.TestPartition(4), new object[1]{ (object) num });
        else
          stringBuilderInstance.Append((char) num);
      }
      return stringBuilderInstance.ToString();
    }

    /// <summary>
    /// A '#' followed by two hex characters becomes that character code, so A#20B gives A B. Each
    /// escape yields one char, so escaped UTF-8 sequences are not recombined.
    /// </summary>
    internal static string SearchAspect(string text)
    {
      if (text == null)
        return "";
      StringBuilder stringBuilderInstance = new StringBuilder();
      int index;
      for (index = 0; index < text.Length; ++index)
      {
        if ((int) text[index] == 35 && index + 2 < text.Length)
        {
          int result;
          if (int.TryParse(text.Substring(index + 1, 2), NumberStyles.HexNumber, (IFormatProvider) CultureInfo.InvariantCulture, out result))
          {
            stringBuilderInstance.Append((char) result);
            index += 2;
            continue;
          }
          else
          {
            stringBuilderInstance.Append(text[index]);
            continue;
          }
        }
        else
        {
          stringBuilderInstance.Append(text[index]);
          continue;
        }
      }
      return stringBuilderInstance.ToString();
    }

    /// <summary>
    /// Writes the first 32 bytes, then copies the filled prefix forward in doubling chunks: for 100
    /// bytes, 32 bytes go to 32, then 36 to 64.
    /// </summary>
    internal static void DisconnectPage(byte[] buffer, byte value)
    {
      int chunk = 32;
      int index;
      int length;
      for (index = 0; index < Math.Min(chunk, buffer.Length); ++index)
        buffer[index] = value;
      for (length = buffer.Length; index < length; )
      {
        Buffer.BlockCopy((Array) buffer, 0, (Array) buffer, index, Math.Min(chunk, length - index));
        index += chunk;
        chunk *= 2;
      }
    }

    internal static byte[] AllocateStub(int length)
    {
      byte[] buffer = new byte[length];
      using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
        generator.GetBytes(buffer);
      return buffer;
    }

    /// <summary>
    /// Each random byte modulo 62 picks one character.
    /// </summary>
    internal static string UncheckPlugin(int length)
    {
      StringBuilder stringBuilder = new StringBuilder();
      if (length <= 0)
        return stringBuilder.ToString();
      byte[] randomBytes = ViewStack.AllocateStub(length);
      for (int index = 0; index < length; ++index)
        stringBuilder.Append(ViewStack.characterSet[(int) randomBytes[index] % 62]);
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Parses a without its first character; the name must match a defined TEnumType name exactly,
    /// otherwise defaultValue is returned.
    /// </summary>
    internal static TEnumType QuoteMethod<TEnumType>(string a, TEnumType defaultValue)
    {
      TEnumType result = defaultValue;
      if (a.Length > 1)
      {
        a = a.Substring(1);
        if (Enum.IsDefined(typeof (TEnumType), (object) a))
          result = (TEnumType) Enum.Parse(typeof (TEnumType), a, true);
      }
      return result;
    }
  }
}
