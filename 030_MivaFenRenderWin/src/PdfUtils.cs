/*
 * Holds static helpers with no shared state: a byte-pattern search, a byte-range compare and byte
 * classification. It also escapes names through format strings and unescapes #xx hex pairs. The
 * rest fills a buffer by doubling copies, makes random bytes and strings, and parses an enum from
 * a name after its first character. EscapeName relies on IsDelimiter and IsWhiteSpace to pick
 * which bytes to escape.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Globalization;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Win
{
  internal class PdfUtils
  {
    private PdfUtils() {}

    /// <summary>
    /// Alphabet for GenerateRandomString, which draws only from its first 62 characters.
    /// </summary>
    static string randomCharacters = AspectResolver.CloseCondition(44599);

    /// <summary>
    /// Skip-table search: each byte maps to its distance from its last place in the pattern to the
    /// pattern's end, and bytes absent from the pattern keep 0. The pattern is compared right to
    /// left, and -1 means no match.
    /// </summary>
    internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
    {
      int i = 0;
      byte[] shifts = new byte[256];
      for (i = 0; i < pattern.Length; i++)
      {
        shifts[pattern[i]] = (byte)(pattern.Length - i - 1);
      }
      for (i = startIndex; i <= data.Length - pattern.Length; )
      {
        int x = pattern.Length - 1;
        while (x >= 0 && pattern[x] == data[i + x])
        {
          --x;
        }
        if (x < 0)
        {
          return i;
        }
        else
        {
          // Shifts so the mismatched data byte lines up with its last place in the pattern, at
          // least by 1. For pattern "abc", a mismatch at x = 2 on 'a' moves by 2 - 3 + 1 + 2 = 2.
          i += Math.Max(shifts[data[i + x]] - pattern.Length + 1 + x, 1);
        }
      }
      return -1;
    }

    /// <summary>
    /// Stops at the first differing byte; a length of 0 returns true.
    /// </summary>
    internal static bool AreEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
    {
      bool flag = true;
      for (int j = 0; j < length; j++)
      {
        if (first[firstOffset + j] != second[secondOffset + j])
        {
          flag = false;
          break;
        }
      }
      return flag;
    }

    /// <summary>
    /// PDF white-space bytes: NUL, tab, line feed, form feed, carriage return and space.
    /// </summary>
    internal static bool IsWhiteSpace(int c)
    {
      switch (c)
      {
        case 0:
        case 9:
        case 10:
        case 12:
        case 13:
        case 32:
          return true;
      }
      return false;
    }

    /// <summary>
    /// Delimiter bytes: ( ) &lt; &gt; [ ] { } and /.
    /// </summary>
    internal static bool IsDelimiter(int c)
    {
      switch (c)
      {
        case 40:
        case 41:
        case 60:
        case 62:
        case 91:
        case 93:
        case 123:
        case 125:
        case 47:
          return true;
      }
      return false;
    }

    internal static string EscapeName(string name)
    {
      return EscapeName(name, false);
    }

    /// <summary>
    /// Works on UTF-8 bytes, so one non-ASCII character gives several escaped bytes. With
    /// skipFirst, the first byte is replaced by a fixed prefix string rather than examined.
    /// </summary>
    internal static string EscapeName(string name, bool skipFirst)
    {
      StringBuilder result = new StringBuilder(skipFirst ? AspectResolver.CloseCondition(42022) : "");
      byte[] bytes = Encoding.UTF8.GetBytes(name);

      for (int i = skipFirst ? 1 : 0; i < bytes.Length; ++i)
      {
        if (IsDelimiter(bytes[i]) || IsWhiteSpace(bytes[i]) || bytes[i] > 127 || bytes[i] == '#' || bytes[i] == '%')
        {
          result.AppendFormat(CultureInfo.InvariantCulture, AspectResolver.CloseCondition(44584), bytes[i]);
        }
        else
        {
          result.Append((char)bytes[i]);
        }
      }

      return result.ToString();
    }

    internal static string UnescapeName(string name)
    {
      if (name == null)
      {
        return "";
      }
      StringBuilder result = new StringBuilder();
      for (int i = 0; i < name.Length; i++)
      {
        // Needs two characters after '#': "#41" becomes 'A'. A pair that fails to parse leaves '#'
        // as is, and the next characters are copied normally.
        if (name[i] == '#' && i + 2 < name.Length)
        {
          int value;
          if (int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
          {
            result.Append((char)value);
            i += 2;
          }
          else
          {
            result.Append(name[i]);
          }
        }
        else
        {
          result.Append(name[i]);
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// Sets at most 32 bytes directly, then copies the filled prefix forward, doubling each time.
    /// For 100 bytes: 32 set, 32 copied, then 36 more copied.
    /// </summary>
    internal static void Fill(byte[] buffer, byte value)
    {
      int blockSize = 32;
      int i = 0;
      int end = Math.Min(blockSize, buffer.Length);
      while (i < end)
      {
        buffer[i++] = value;
      }
      end = buffer.Length;
      while (i < end)
      {
        // i always equals blockSize here, so the source range is already filled.
        Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, end - i));
        i += blockSize;
        blockSize *= 2;
      }
    }

    /// <summary>
    /// Fills the whole array from the cryptographic generator; a length of 0 gives an empty array.
    /// </summary>
    internal static byte[] GenerateRandomBytes(int length)
    {
      byte[] bytes = new byte[length];
      using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
      {
        generator.GetBytes(bytes);
      }
      return bytes;
    }

    internal static string GenerateRandomString(int length)
    {
      // The seed mixes memory use, clock ticks and the tick count, with the sum cast to int.
      Random random = new Random((int)(GC.GetTotalMemory(false) + DateTime.Now.Ticks + Environment.TickCount));
      StringBuilder result = new StringBuilder();

      for (int j = 0; j < length; j++)
      {
        result.Append(PdfUtils.randomCharacters[random.Next(62)]);
      }

      return result.ToString();
    }

    /// <summary>
    /// The first character is dropped before lookup, and names of length 0 or 1 return the default.
    /// IsDefined is case-sensitive, so only exact-case names pass even though Parse ignores case.
    /// </summary>
    internal static T ParseEnum<T>(string name, T defaultValue)
    {
      T result = defaultValue;
      if (name.Length > 1)
      {
        name = name.Substring(1);
        if (Enum.IsDefined(typeof(T), name))
        {
          result = (T)Enum.Parse(typeof(T), name, true);
        }
      }
      return result;
    }
  }
}
