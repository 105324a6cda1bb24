/*
 * Tokenizes PDF syntax read from a PdfStream. QuoteMethod is the entry point: it skips whitespace
 * and comments, then dispatches on the first significant byte. Numbers go to SearchAspect, names
 * and bare words to DisconnectPage, literal strings to AllocateStub and hex strings to
 * UncheckPlugin, and the token kind comes back as a FormManager value. Each reader fills a
 * caller-supplied buffer and returns a byte count. Whenever a reader has read one byte too many,
 * it seeks back one position, so the stream must accept Seek relative to the current position.
 */
using System.IO;
using MivaFen.Core;

namespace SeldaZo
{
  internal class AssistantManager
  {
    /// <summary>
    /// Shared read position for every instance reader; each call advances it.
    /// </summary>
    private PdfStream stream;

    internal AssistantManager(PdfStream stream)
    {
      this.stream = stream;
    }

    /// <summary>
    /// True for an ASCII hex digit: 0–9, A–F or a–f.
    /// </summary>
    internal static bool TestPartition(int value)
    {
      if ((value < 48 || value > 57) && (value < 65 || value > 70))
        return value >= 97 && value <= 102;
      else
        return true;
    }

    /// <summary>
    /// Converts an ASCII hex digit to its value; for example, 'c' (99) gives 99 - 97 + 10 = 12. Any
    /// other byte yields 0, so callers test with TestPartition first.
    /// </summary>
    internal static int NavigateForm(int value)
    {
      if (value >= 48 && value <= 57)
        return value - 48;
      if (value >= 65 && value <= 70)
        return value - 65 + 10;
      if (value >= 97 && value <= 102)
        return value - 97 + 10;
      return 0;
    }

    /// <summary>
    /// Stores the byte only while room remains and returns the new count. Once the buffer is full,
    /// further bytes are dropped silently, so the multi-byte escape paths in DisconnectPage need no
    /// bounds checks of their own.
    /// </summary>
    private static int PutByte(byte[] buffer, int count, byte value)
    {
      if (count < buffer.Length)
        buffer[count++] = value;
      return count;
    }

    /// <summary>
    /// Classifies a bare word by comparing its bytes with a fixed set of keyword spellings. The
    /// switch on the first byte narrows the candidates, and each test needs an exact length, so a
    /// longer word that starts with a keyword does not match. An empty token, or a word that
    /// matches nothing, yields FormManager.currentCategory.
    /// </summary>
    internal static FormManager ConnectOptions(byte[] buffer, int length)
    {
      if (length > 0)
      {
        switch (buffer[0])
        {
          case 82:
            if (length == 1 && (int) buffer[0] == 82)
              return FormManager.propStoreAvailable;
            else
              break;
          case 101:
            if (length == 6 && (int) buffer[0] == 101 && ((int) buffer[1] == 110 && (int) buffer[2] == 100) && ((int) buffer[3] == 111 && (int) buffer[4] == 98 && (int) buffer[5] == 106))
              return FormManager.currentWrapper;
            if (length == 9 && (int) buffer[0] == 101 && ((int) buffer[1] == 110 && (int) buffer[2] == 100) && ((int) buffer[3] == 115 && (int) buffer[4] == 116 && ((int) buffer[5] == 114 && (int) buffer[6] == 101)) && ((int) buffer[7] == 97 && (int) buffer[8] == 109))
              return FormManager.firstData;
            else
              break;
          case 102:
            if (length == 5 && (int) buffer[0] == 102 && ((int) buffer[1] == 97 && (int) buffer[2] == 108 && (int) buffer[3] == 115) && (int) buffer[4] == 101)
              return FormManager.activeVersion;
            else
              break;
          case 110:
            if (length == 4 && (int) buffer[0] == 110 && ((int) buffer[1] == 117 && (int) buffer[2] == 108) && (int) buffer[3] == 108)
              return FormManager.lastId;
            else
              break;
          case 111:
            if (length == 3 && (int) buffer[0] == 111 && ((int) buffer[1] == 98 && (int) buffer[2] == 106))
              return FormManager.keywordsPosition;
            else
              break;
          case 115:
            if (length == 6 && (int) buffer[0] == 115 && ((int) buffer[1] == 116 && (int) buffer[2] == 114 && (int) buffer[3] == 101) && ((int) buffer[4] == 97 && (int) buffer[5] == 109))
              return FormManager.lastPath;
            if (length == 9 && (int) buffer[0] == 115 && ((int) buffer[1] == 116 && (int) buffer[2] == 97 && (int) buffer[3] == 114) && ((int) buffer[4] == 116 && (int) buffer[5] == 120 && (int) buffer[6] == 114) && ((int) buffer[7] == 101 && (int) buffer[8] == 102))
              return FormManager.filterCollection;
            else
              break;
          case 116:
            if (length == 4 && (int) buffer[0] == 116 && ((int) buffer[1] == 114 && (int) buffer[2] == 117) && (int) buffer[3] == 101)
              return FormManager.nodeCount;
            if (length == 7 && (int) buffer[0] == 116 && ((int) buffer[1] == 114 && (int) buffer[2] == 97 && (int) buffer[3] == 105) && ((int) buffer[4] == 108 && (int) buffer[5] == 101 && (int) buffer[6] == 114))
              return FormManager.keywordsCache;
            else
              break;
          case 120:
            if (length == 4 && (int) buffer[0] == 120 && ((int) buffer[1] == 114 && (int) buffer[2] == 101) && (int) buffer[3] == 102)
              return FormManager.messageInstance;
            break;
        }
      }
      return FormManager.currentCategory;
    }

    /// <summary>
    /// Skips a run of whitespace as ViewStack.ConnectOptions defines it. It then steps back over
    /// the first other byte so the next read returns that byte; at end of stream nothing was
    /// consumed, so nothing is pushed back.
    /// </summary>
    internal void SortBookmark()
    {
      int num;
      bool flag;
      do
      {
        num = this.stream.ReadByte();
        flag = ViewStack.ConnectOptions(num);
      }
      while (flag);
      if (num == -1)
        return;
      this.stream.Seek(-1L, SeekOrigin.Current);
    }

    /// <summary>
    /// Consumes a comment up to and including the first CR or LF, or to end of stream. For a CRLF
    /// ending, only the CR is consumed, and the next QuoteMethod call skips the LF as whitespace.
    /// </summary>
    internal void ListBitmap()
    {
      int index;
      do
      {
        index = this.stream.ReadByte();
      }
      while (index != 10 && index != 13 && index != -1);
    }

    /// <summary>
    /// Reads a number and returns its byte count. A leading sign or digit starts integer mode, and
    /// a leading '.' starts real mode; any other first byte is pushed back, and 0 is returned with
    /// FormManager.urlList. Trace for -12.5 followed by a space: '-', '1' and '2' are stored; '.'
    /// is stored and switches the kind to FormManager.colorHeader; '5' is stored; the space is
    /// pushed back; the result is 5. The first write is unchecked, so the buffer needs at least one
    /// byte.
    /// </summary>
    internal int SearchAspect(byte[] buffer, out FormManager tokenType)
    {
      int count = 0;
      tokenType = FormManager.urlList;
      bool isReal = false;
      bool isInteger = false;
      int current = this.stream.ReadByte();
      if (current != -1)
      {
        switch (current)
        {
          case 43:
          case 45:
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
            buffer[count++] = (byte) current;
            isInteger = true;
            break;
          case 46:
            buffer[count++] = (byte) current;
            tokenType = FormManager.colorHeader;
            isReal = true;
            break;
          default:
            this.stream.Seek(-1L, SeekOrigin.Current);
            break;
        }
      }
      if (isInteger)
      {
        bool done = false;
        // Signs are accepted at any position here. A '.' ends this loop but sets isReal, so the
        // loop below continues the same token. A full buffer stops the loop without a pushback.
        while (count < buffer.Length && !done)
        {
          current = this.stream.ReadByte();
          switch (current)
          {
            case -1:
              done = true;
              break;
            case 43:
            case 45:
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
              buffer[count++] = (byte) current;
              break;
            case 46:
              buffer[count++] = (byte) current;
              tokenType = FormManager.colorHeader;
              isReal = true;
              done = true;
              break;
            default:
              this.stream.Seek(-1L, SeekOrigin.Current);
              done = true;
              break;
          }
        }
      }
      if (isReal)
      {
        bool done = false;
        while (count < buffer.Length && !done)
        {
          current = this.stream.ReadByte();
          switch (current)
          {
            case -1:
              done = true;
              break;
            // In real mode a '-' is consumed but not stored, while a '+' or a second '.' ends the
            // token.
            case 45:
              break;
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
              buffer[count++] = (byte) current;
              break;
            default:
              this.stream.Seek(-1L, SeekOrigin.Current);
              done = true;
              break;
          }
        }
      }
      return count;
    }

    /// <summary>
    /// Reads a name or bare word up to the next whitespace or delimiter byte, which is pushed back
    /// for the caller, or up to end of stream or a full buffer. A '#' followed by two hex digits
    /// decodes to one byte: for #2F the high part is 2 &lt;&lt; 4 = 32 and the low part is 15, so
    /// 47 is stored.
    /// </summary>
    internal int DisconnectPage(byte[] buffer)
    {
      int count = 0;
      bool done = false;
      while (count < buffer.Length && !done)
      {
        int current = this.stream.ReadByte();
        switch (current)
        {
          case -1:
            done = true;
            break;
          case 0:
          case 9:
          case 10:
          case 12:
          case 13:
          case 32:
          case 37:
          case 40:
          case 41:
          case 47:
          case 60:
          case 62:
          case 91:
          case 93:
          case 123:
          case 125:
            this.stream.Seek(-1L, SeekOrigin.Current);
            done = true;
            break;
          // A '#' without two hex digits is kept literally: the '#' and the byte or bytes after it
          // are stored as read, even a byte that would otherwise end the token. If the stream ends
          // inside the escape, the token ends there.
          case 35:
            bool isHex = true;
            int high = -1;
            int low = -1;
            int first = this.stream.ReadByte();
            if (first == -1)
            {
              count = AssistantManager.PutByte(buffer, count, (byte) 35);
              count = AssistantManager.PutByte(buffer, count, (byte) first);
              done = true;
            }
            else if (AssistantManager.TestPartition(first))
            {
              high = AssistantManager.NavigateForm(first) << 4;
            }
            else
            {
              count = AssistantManager.PutByte(buffer, count, (byte) 35);
              count = AssistantManager.PutByte(buffer, count, (byte) first);
              isHex = false;
            }
            if (!done && isHex)
            {
              int second = this.stream.ReadByte();
              if (second == -1)
              {
                count = AssistantManager.PutByte(buffer, count, (byte) 35);
                count = AssistantManager.PutByte(buffer, count, (byte) first);
                done = true;
              }
              else if (AssistantManager.TestPartition(second))
              {
                low = AssistantManager.NavigateForm(second);
              }
              else
              {
                count = AssistantManager.PutByte(buffer, count, (byte) 35);
                count = AssistantManager.PutByte(buffer, count, (byte) first);
                count = AssistantManager.PutByte(buffer, count, (byte) second);
              }
            }
            if (!done && high != -1 && low != -1)
              count = AssistantManager.PutByte(buffer, count, (byte) (high + low));
            break;
          default:
            buffer[count++] = (byte) current;
            break;
        }
      }
      return count;
    }

    /// <summary>
    /// Reads a literal string body after its '(' has been consumed, which is why depth starts at 1.
    /// An inner '(' raises depth and is stored; a ')' lowers it and ends the string, unstored, at
    /// depth 0. The length is set only at that close or at end of stream, so a buffer that fills
    /// first returns 0.
    /// </summary>
    internal int AllocateStub(byte[] buffer)
    {
      int count = 0;
      int length = 0;
      int depth = 1;
      int code = 0;
      while (count < buffer.Length)
      {
        int current = this.stream.ReadByte();
        switch (current)
        {
          case -1:
            length = count;
            count = buffer.Length;
            continue;
          case 40:
            ++depth;
            buffer[count++] = (byte) current;
            continue;
          case 41:
            --depth;
            if (depth == 0)
            {
              length = count;
              count = buffer.Length;
              continue;
            }
            else
            {
              buffer[count++] = (byte) current;
              continue;
            }
          // Named escapes map to control bytes (\n 10, \r 13, \t 9, \b 8, \f 12). The escapes \(
          // \) and \\ store the character itself, and an unknown escape keeps only the byte after
          // the backslash.
          case 92:
            int escaped = this.stream.ReadByte();
            switch (escaped)
            {
              case -1:
                length = count;
                count = buffer.Length;
                continue;
              // A backslash before LF, CR or CRLF is a line continuation and stores nothing.
              case 10:
                continue;
              case 13:
                int next = this.stream.ReadByte();
                if (next == 10 || next == -1)
                  continue;
                this.stream.Seek(-1L, SeekOrigin.Current);
                continue;
              case 40:
                buffer[count++] = (byte) 40;
                continue;
              case 41:
                buffer[count++] = (byte) 41;
                continue;
              case 92:
                buffer[count++] = (byte) 92;
                continue;
              case 110:
                buffer[count++] = (byte) 10;
                continue;
              case 114:
                buffer[count++] = (byte) 13;
                continue;
              case 116:
                buffer[count++] = (byte) 9;
                continue;
              case 98:
                buffer[count++] = (byte) 8;
                continue;
              case 102:
                buffer[count++] = (byte) 12;
                continue;
              // Up to three digit bytes combine in base 8, and a non-digit that arrives early is
              // pushed back. For example, \101 gives (1 * 8 + 0) * 8 + 1 = 65. A larger value such
              // as \777 = 511 keeps only its low byte through the cast.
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
                code = escaped - 48;
                int digit = this.stream.ReadByte();
                if (digit >= 48 && digit <= 57)
                {
                  code = code * 8 + (digit - 48);
                  digit = this.stream.ReadByte();
                  if (digit >= 48 && digit <= 57)
                  {
                    code = code * 8 + (digit - 48);
                  }
                  else
                  {
                    if (digit != -1)
                      this.stream.Seek(-1L, SeekOrigin.Current);
                  }
                }
                else
                {
                  if (digit != -1)
                    this.stream.Seek(-1L, SeekOrigin.Current);
                }
                buffer[count++] = (byte) code;
                continue;
              default:
                buffer[count++] = (byte) escaped;
                continue;
            }
          default:
            buffer[count++] = (byte) current;
            continue;
        }
      }
      return length;
    }

    /// <summary>
    /// Reads a hex string body after its '&lt;' has been consumed, stopping at '&gt;' or at end of
    /// stream. Non-hex bytes such as whitespace are ignored, and digits pair up high first: 4 and F
    /// store 4 * 16 + 15 = 79. A trailing unpaired digit is dropped. As in AllocateStub, a buffer
    /// that fills first returns 0.
    /// </summary>
    internal int UncheckPlugin(byte[] buffer)
    {
      int count = 0;
      int length = 0;
      bool hasHigh = false;
      int high = 0;
      while (count < buffer.Length)
      {
        int current = this.stream.ReadByte();
        if (current == -1 || current == 62)
        {
          length = count;
          count = buffer.Length;
        }
        else if (AssistantManager.TestPartition(current))
        {
          if (hasHigh)
          {
            buffer[count] = (byte) (high * 16 + AssistantManager.NavigateForm(current));
            count++;
          }
          else
            high = AssistantManager.NavigateForm(current);
          hasHigh = !hasHigh;
        }
      }
      return length;
    }

    /// <summary>
    /// Returns the next token's byte count in buffer and its kind in tokenType. Strings, names,
    /// numbers and bare words are read into buffer, while structural bytes return 0 with only a
    /// kind. A ')' or a single '&gt;' ends the loop, and -1 is returned with
    /// FormManager.optionsInitialized. At end of stream the count is 0 and the kind is
    /// FormManager.variableCount.
    /// </summary>
    internal int QuoteMethod(byte[] buffer, out FormManager tokenType)
    {
      int index = 0;
      bool flag = true;
      while (flag)
      {
        int current = this.stream.ReadByte();
        switch (current)
        {
          case -1:
            tokenType = FormManager.variableCount;
            return index;
          case 0:
          case 9:
          case 10:
          case 12:
          case 13:
          case 32:
            this.SortBookmark();
            continue;
          case 37:
            this.ListBitmap();
            continue;
          case 40:
            index = this.AllocateStub(buffer);
            tokenType = FormManager.namesToken;
            return index;
          case 41:
            tokenType = FormManager.optionsInitialized;
            flag = false;
            continue;
          case 47:
            index = this.DisconnectPage(buffer);
            tokenType = FormManager.dataAvailable;
            return index;
          // A doubled '<' is one token with nothing stored; a single '<' starts a hex string,
          // reported with the same kind as a literal string.
          case 60:
            current = this.stream.ReadByte();
            if (current == 60)
            {
              tokenType = FormManager.outputAvailable;
            }
            else
            {
              this.stream.Seek(-1L, SeekOrigin.Current);
              index = this.UncheckPlugin(buffer);
              tokenType = FormManager.namesToken;
            }
            return index;
          case 62:
            // After a single '>', the following byte stays consumed.
            current = this.stream.ReadByte();
            if (current == 62)
            {
              tokenType = FormManager.optionsToken;
              return index;
            }
            else
            {
              tokenType = FormManager.optionsInitialized;
              flag = false;
              continue;
            }
          case 91:
            tokenType = FormManager.captionCount;
            return index;
          case 93:
            tokenType = FormManager.activeNode;
            return index;
          case 123:
            tokenType = FormManager.captionHandle;
            return index;
          case 125:
            tokenType = FormManager.uriInstance;
            return index;
          case 43:
          case 45:
          case 46:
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
            this.stream.Seek(-1L, SeekOrigin.Current);
            index = this.SearchAspect(buffer, out tokenType);
            return index;
          default:
            // The first byte is pushed back so DisconnectPage includes it; ConnectOptions then
            // derives the kind from the collected bytes.
            this.stream.Seek(-1L, SeekOrigin.Current);
            index = this.DisconnectPage(buffer);
            tokenType = AssistantManager.ConnectOptions(buffer, index);
            return index;
        }
      }
      tokenType = FormManager.optionsInitialized;
      return -1;
    }
  }
}
