/*
 * Splits the bytes of a PDF stream into tokens. ReadToken reads one byte, skips whitespace and
 * comments, and from the first significant byte hands off to ReadName, ReadLiteralString,
 * ReadHexString or ReadNumber. Each of these writes the token's bytes into a buffer the caller
 * supplies and returns how many it wrote. Bare words are read as names and then classified by
 * GetKeyword. The name and number readers stop at the first byte that ends their token and seek
 * back one byte so the next call sees it, while the string readers consume their closing
 * delimiter. The lexer keeps no state but the stream's position, so each token starts where the
 * previous call left off.
 */
using MivaFen.Core;

namespace MivaFen.NetCore
{
 internal class PdfLexer
 {
  /// <summary>
  /// The only state: every reader advances this stream, and several step it back by one byte with a
  /// relative Seek.
  /// </summary>
  private PdfStream stream;

  internal PdfLexer(PdfStream stream)
  {
   this.stream = stream;
  }

  /// <summary>
  /// Accepts the ASCII digits and both cases of A to F.
  /// </summary>
  internal static bool IsHexDigit(int value)
  {
   if (value >= 0x30 && value <= 0x39 ||
    value >= 65 && value <= 70 ||
    value >= 97 && value <= 102)
    return true;

   return false;
  }

  /// <summary>
  /// Maps a hex digit to 0 to 15; for example 'c' (99) gives 99 - 97 + 10 = 12. Any other byte also
  /// gives 0, the same as '0', so callers must only pass bytes that IsHexDigit accepts.
  /// </summary>
  internal static int HexDigitValue(int value)
  {
   if (value >= 0x30 && value <= 0x39)
    return value - 0x30;

   if (value >= 65 && value <= 70)
    return value - 65 + 10;

   if (value >= 97 && value <= 102)
    return value - 97 + 10;
      
   return 0;
  }

  /// <summary>
  /// Matches the first length bytes against the fixed keywords by length and content. An empty
  /// token, or any word not in the list, falls through to the default kind.
  /// </summary>
  internal static PdfTokenType GetKeyword(byte[] buffer, int length)
  {
   if (length > 0)
   {
    // The first byte only narrows the candidates. Each test then checks the exact length and every
    // byte, so a word that merely starts like a keyword, or is one byte longer, misses every test
    // and falls to Keyword.
    switch (buffer[0])
    {
     case 82:
      {
       if (length == 1 && buffer[0] == 82)
        return PdfTokenType.Reference;

       break;
      }
     case 116:
      {
       if (length == 4 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 117 && buffer[3] == 101)
        return PdfTokenType.True;

       if (length == 7 && buffer[0] == 116 && buffer[1] == 114 && buffer[2] == 97 && buffer[3] == 105 && buffer[4] == 108 && buffer[5] == 101 && buffer[6] == 114)
        return PdfTokenType.Trailer;

       break;
      }
     case 102:
      {
       if (length == 5 && buffer[0] == 102 && buffer[1] == 97 && buffer[2] == 108 && buffer[3] == 115 && buffer[4] == 101)
        return PdfTokenType.False;

       break;
      }
     case 110:
      {
       if (length == 4 && buffer[0] == 110 && buffer[1] == 117 && buffer[2] == 108 && buffer[3] == 108)
        return PdfTokenType.Null;

       break;
      }
     case 111:
      {
       if (length == 3 && buffer[0] == 111 && buffer[1] == 98 && buffer[2] == 106)
        return PdfTokenType.Obj;

       break;
      }
     case 101:
      {
       if (length == 6 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 111 && buffer[4] == 98 && buffer[5] == 106)
        return PdfTokenType.EndObj;

       if (length == 9 && buffer[0] == 101 && buffer[1] == 110 && buffer[2] == 100 && buffer[3] == 115 && buffer[4] == 116 && buffer[5] == 114 && buffer[6] == 101 && buffer[7] == 97 && buffer[8] == 109)
        return PdfTokenType.EndStream;

       break;
      }
     case 115:
      {
       if (length == 6 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 114 && buffer[3] == 101 && buffer[4] == 97 && buffer[5] == 109)
        return PdfTokenType.Stream;

       if (length == 9 && buffer[0] == 115 && buffer[1] == 116 && buffer[2] == 97 && buffer[3] == 114 && buffer[4] == 116 && buffer[5] == 120 && buffer[6] == 114 && buffer[7] == 101 && buffer[8] == 102)
        return PdfTokenType.StartXRef;

       break;
      }
     case 120:
      {
       if (length == 4 && buffer[0] == 120 && buffer[1] == 114 && buffer[2] == 101 && buffer[3] == 102)
        return PdfTokenType.XRef;

       break;
      }
    }
   }

   return PdfTokenType.Keyword;
  }

  /// <summary>
  /// Consumes a run of whitespace and leaves the stream on the first byte that is not whitespace.
  /// </summary>
  internal void SkipWhitespace()
  {
   int b;
   while (true)
   {
    b = stream.ReadByte();
    if (!PdfSyntaxHelper.IsWhiteSpace(b))
     break;
   }

   // At end of stream nothing past the data was consumed, so stepping back would make the last
   // real byte be read twice.
   if (b != -1)
    stream.Seek(-1, System.IO.SeekOrigin.Current);
  }

  /// <summary>
  /// Consumes through the first CR or LF, or to end of stream. With a CR LF pair the LF is left in
  /// the stream and is later skipped as whitespace.
  /// </summary>
  internal void SkipLine()
  {
   int b;
   while (true)
   {
    b = stream.ReadByte();
    if (b != -1)
    {
     if (b == '\n' || b == '\r')
      break;
    }
    else
     break;
   }
  }

  /// <summary>
  /// Reads an optional sign or digit run, then an optional '.' and fraction digits, into the
  /// buffer. The type becomes Real only when a '.' was seen. Reading stops at the first other byte,
  /// which is pushed back, or when the buffer is full, which leaves any further digits in the
  /// stream.
  /// </summary>
  internal int ReadNumber(byte[] buffer, out PdfTokenType tokenType)
  {
   int i = 0;
   tokenType = PdfTokenType.Integer;
   bool realNumber = false;
   bool text = false;
   int b = this.stream.ReadByte();
   if (b != -1)
   {
    // The first byte is stored without a length check, so the buffer must hold at least one byte.
    switch (b)
    {
     case '.':
      {
       buffer[i++] = (byte)b;
       tokenType = PdfTokenType.Real;
       realNumber = true;
       break;
      }
     case '+':
     case '-':
     case '0':
     case '1':
     case '2':
     case '3':
     case '4':
     case '5':
     case '6':
     case '7':
     case '8':
     case '9':
      {
       buffer[i++] = (byte)b;
       text = true;
       break;
      }
     default:
      {
       // A first byte that cannot start a number is pushed back, and the method returns 0 with
       // type Integer.
       this.stream.Seek(-1, System.IO.SeekOrigin.Current);
       break;
      }
    }
   }

   if (text)
   {
    bool endExecution = false;
    while (i < buffer.Length)
    {
     b = this.stream.ReadByte();
     if (b != -1)
     {
      switch (b)
      {
       // A '.' ends this integer loop; the realNumber flag then starts the fraction loop below.
       case '.':
        {
         buffer[i++] = (byte)b;
         tokenType = PdfTokenType.Real;
         realNumber = true;
         endExecution = true;
         break;
        }
       // Signs are accepted anywhere in the integer part, not only as the first byte.
       case '+':
       case '-':
        {
         buffer[i++] = (byte)b;
         break;
        }
       case '0':
       case '1':
       case '2':
       case '3':
       case '4':
       case '5':
       case '6':
       case '7':
       case '8':
       case '9':
        {
         buffer[i++] = (byte)b;
         break;
        }
       default:
        {
         this.stream.Seek(-1, System.IO.SeekOrigin.Current);
         endExecution = true;
         break;
        }
      }
     }
     else
      endExecution = true;

     if (endExecution)
      break;
    }
   }

   // Only digits are taken after the '.'; a second '.' or a sign ends the number.
   if (realNumber)
   {
    bool endExecution = false;
    while (i < buffer.Length)
    {
     b = this.stream.ReadByte();
     if (b != -1)
     {
      switch (b)
      {
       case '0':
       case '1':
       case '2':
       case '3':
       case '4':
       case '5':
       case '6':
       case '7':
       case '8':
       case '9':
        {
         buffer[i++] = (byte)b;
         break;
        }
       default:
        {
         this.stream.Seek(-1, System.IO.SeekOrigin.Current);
         endExecution = true;
         break;
        }
      }
     }
     else
      endExecution = true;

     if (endExecution)
      break;
    }
   }

   // For example, "-12.5 " stores '-', '1', '2', '.', '5', pushes back the space and returns 5
   // with type Real.
   return i;
  }

  /// <summary>
  /// Reads name bytes up to a delimiter or whitespace, decoding #xx escapes. The leading '/' has
  /// already been consumed by ReadToken. The terminating byte is pushed back, and the result is
  /// truncated at the buffer's length.
  /// </summary>
  internal int ReadName(byte[] buffer)
  {
   int i = 0;
   bool endExecution = false;
   while (i < buffer.Length)
   {
    int c = this.stream.ReadByte();
    switch (c)
    {
     case -1:
      {
       endExecution = true;
       break;
      }
     // These whitespace and delimiter bytes end the name; stepping back leaves them for the next
     // token.
     case 0:
     case 9:
     case 10:
     case 12:
     case 13:
     case 32:
     case '/':
     case '%':
     case '(':
     case ')':
     case '<':
     case '>':
     case '[':
     case ']':
     case '{':
     case '}':
      {
       this.stream.Seek(-1, System.IO.SeekOrigin.Current);
       endExecution = true;
       break;
      }
     // A '#' followed by two hex digits becomes one byte. If the following bytes are not hex
     // digits, the '#' and those bytes are copied as read, and reading continues.
     case '#':
      {
       bool validNameToken = true;
       int v1 = -1, v2 = -1;

       c = this.stream.ReadByte();
       switch (c)
       {
        case -1:
         {
          AppendByte(buffer, ref i, (byte)'#');
          AppendByte(buffer, ref i, (byte)c);

          endExecution = true;
          break;
         }
        case 0x30:
        case 0x31:
        case 0x32:
        case 0x33:
        case 0x34:
        case 0x35:
        case 0x36:
        case 0x37:
        case 0x38:
        case 0x39:
         {
          // The first digit is the high nibble: "#41" gives v1 = 4 << 4 = 64 and v2 = 1, and 64 +
          // 1 = 65 is appended.
          v1 = (c - '0') << 4;
          break;
         }
        case 97:
        case 98:
        case 99:
        case 100:
        case 101:
        case 102:
         {
          v1 = ((c - 97) + 10) << 4;
          break;
         }
        case 65:
        case 66:
        case 67:
        case 68:
        case 69:
        case 70:
         {
          v1 = ((c - 65) + 10) << 4;
          break;
         }
        default:
         {
          AppendByte(buffer, ref i, (byte)'#');
          AppendByte(buffer, ref i, (byte)c);

          validNameToken = false;
          break;
         }
       }

       if (!endExecution)
       {
        if (validNameToken)
        {
         int c2 = this.stream.ReadByte();
         switch (c2)
         {
          case -1:
           {
            AppendByte(buffer, ref i, (byte)'#');
            AppendByte(buffer, ref i, (byte)c);

            endExecution = true;
            break;
           }
          case 0x30:
          case 0x31:
          case 0x32:
          case 0x33:
          case 0x34:
          case 0x35:
          case 0x36:
          case 0x37:
          case 0x38:
          case 0x39:
           {
            v2 = c2 - '0';
            break;
           }
          case 97:
          case 98:
          case 99:
          case 100:
          case 101:
          case 102:
           {
            v2 = (c2 - 97) + 10;
            break;
           }
          case 65:
          case 66:
          case 67:
          case 68:
          case 69:
          case 70:
           {
            v2 = (c2 - 65) + 10;
            break;
           }
          default:
           {
            AppendByte(buffer, ref i, (byte)'#');
            AppendByte(buffer, ref i, (byte)c);
            AppendByte(buffer, ref i, (byte)c2);

            validNameToken = false;
            break;
           }
         }
        }

        if (!endExecution)
        {
         if (v1 != -1 && v2 != -1)
         {
          // This break leaves the outer switch, so the loop goes on with the byte after the
          // escape.
          AppendByte(buffer, ref i, (byte)(v1 + v2));
          break;
         }
        }
        else
         break;
       }
       else
        break;

       break;
      }
     default:
      {
       // Ordinary bytes are stored directly. The loop condition guarantees room, unlike the escape
       // paths, which go through AppendByte.
       buffer[i++] = (byte)c;
       break;
      }
    }

    if (endExecution)
     break;

   }

   return i;
  }

  /// <summary>
  /// Drops the byte once the buffer is full instead of throwing, because an escape can emit up to
  /// three bytes at the last free slot.
  /// </summary>
  private static void AppendByte(byte[] buffer, ref int index, byte value)
  {
   if (index < buffer.Length)
    buffer[index++] = value;
  }

  internal int ReadLiteralString(byte[] buffer)
  {
   // x is the write index and y the final length once the string has ended. takeList is the
   // parenthesis depth and starts at 1 because ReadToken has already consumed the opening '('.
   // Setting x to buffer.Length is how the cases leave the loop.
   int x = 0, y = -1, takeList = 1, z = 0, b = 0;

   while (x < buffer.Length)
   {
    b = this.stream.ReadByte();
    switch (b)
    {
     case -1:
      {
       // End of stream ends the string at what has been read so far.
       y = x; x = buffer.Length;
       break;
      }
     // A nested '(' is kept as data and raises the depth, so its matching ')' is also kept rather
     // than ending the string.
     case '(':
      {
       takeList++;
       buffer[x++] = (byte)b;

       break;
      }
     case ')':
      {
       // Only the ')' that brings the depth back to zero ends the string; it is not stored.
       if (--takeList == 0)
       {
        y = x; x = buffer.Length;
       }
       else
        buffer[x++] = (byte)b;

       break;
      }
     // After a backslash, the next byte picks the escape. Escaped parentheses are stored without
     // changing the depth.
     case '\\':
      {
       b = this.stream.ReadByte();
       switch (b)
       {
        case -1:
         {
          y = x; x = buffer.Length;
          break;
         }
        case '0':
        case '1':
        case '2':
        case '3':
        case '4':
        case '5':
        case '6':
        case '7':
         {
          // An octal escape takes up to three digits; for example \101 gives (1*8+0)*8+1 = 65. A
          // digit 8 or 9 is not octal and is kept as a literal character; the result is cut to one byte.
          z = b - 48;

          b = this.stream.ReadByte();
          if (b >= 48 && b <= 55)
          {
           z = (z * 8) + (b - '0');

           b = this.stream.ReadByte();
           if (b >= 48 && b <= 55)
            z = (z * 8) + (b - '0');
           else if (b != -1)
            this.stream.Seek(-1, System.IO.SeekOrigin.Current);
          }
          else if (b != -1)
           this.stream.Seek(-1, System.IO.SeekOrigin.Current);

          buffer[x++] = (byte)z;
          break;
         }
        case 'n':
         {
          buffer[x++] = (byte)'\n';
          break;
         }
        case 'r':
         {
          buffer[x++] = (byte)'\r';
          break;
         }
        case 't':
         {
          buffer[x++] = (byte)'\t';
          break;
         }
        case 'b':
         {
          buffer[x++] = (byte)'\b';
          break;
         }
        case 'f':
         {
          buffer[x++] = (byte)'\f';
          break;
         }
        // A backslash before a line break joins lines: CR, LF or CR LF after it is dropped
        // entirely, and a byte other than LF after the CR is pushed back.
        case '\r':
         {
          b = this.stream.ReadByte();
          if (b != '\n' && b != -1)
           this.stream.Seek(-1, System.IO.SeekOrigin.Current);
          break;
         }
        case '\n':
         {
          break;
         }
        case '(':
         {
          buffer[x++] = (byte)'(';
          break;
         }
        case ')':
         {
          buffer[x++] = (byte)')';
          break;
         }
        case '\\':
         {
          buffer[x++] = (byte)'\\';
          break;
         }
        // An unknown escape keeps the byte and drops the backslash.
        default:
         {
          buffer[x++] = (byte)b;
          break;
         }
       }
       break;
      }
     default:
      {
       buffer[x++] = (byte)b;
       break;
      }
    }
   }

   // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
   while (y == -1 && takeList > 0 && (b = this.stream.ReadByte()) != -1)
   {
    if (b == '\\')
     this.stream.ReadByte();
    else if (b == '(')
     takeList++;
    else if (b == ')')
     takeList--;
   }

   // y is still -1 only when the buffer filled before the string ended; x then equals the buffer's
   // length.
   return y == -1 ? x : y;
  }

  /// <summary>
  /// Decodes hex digit pairs into bytes until '&gt;' or end of stream. ReadToken has consumed the
  /// '&lt;' and pushed back the byte after it.
  /// </summary>
  internal int ReadHexString(byte[] buffer)
  {
   // z holds the pending high digit, and takeList tells whether a high digit is waiting for its
   // partner.
   int x = 0, y = -1, z = 0;
   bool takeList = false;
   int b = 0;

   while (x < buffer.Length)
   {
    b = this.stream.ReadByte();
    // Bytes that are neither hex digits nor '>', such as whitespace, match no case and are skipped
    // without affecting pairing.
    switch (b)
    {
     case -1:
     case ('>'):
      {
       y = x;
       x = buffer.Length;
       break;
      }
     case 0x30:
     case 0x31:
     case 0x32:
     case 0x33:
     case 0x34:
     case 0x35:
     case 0x36:
     case 0x37:
     case 0x38:
     case 0x39:
     case 'A':
     case 'B':
     case 'C':
     case 'D':
     case 'E':
     case 'F':
     case 'a':
     case 'b':
     case 'c':
     case 'd':
     case 'e':
     case 'f':
      {
       // The second digit of a pair completes the byte: "4" then "1" gives 16 * 4 + 1 = 65. A lone
       // last digit before '>' is never written.
       if (takeList)
        buffer[x++] = (byte)((16 * z) + HexDigitValue(b));
       else
        z = HexDigitValue(b);

       takeList = !takeList;
       break;
      }
    }
   }

   // A full buffer leaves the rest of the string, up to '>', unread: skip it.
   while (y == -1 && (b = this.stream.ReadByte()) != -1 && b != '>')
   {
   }

   // As in ReadLiteralString, y == -1 means the buffer filled, and x is the count written.
   return y == -1 ? x : y;
  }

  /// <summary>
  /// Returns the length of the token written into the buffer and its kind in tokenType.
  /// Whitespace and comments are skipped before the token.
  /// </summary>
  internal int ReadToken(byte[] buffer, out PdfTokenType tokenType)
  {
   // getInfo stays true while only whitespace and comments are being skipped; the other cases
   // either return or clear it.
   int i = 0;
   int c = 0;
   bool getInfo = true;

   while (getInfo)
   {
    c = this.stream.ReadByte();
    switch (c)
    {
     case -1:
      {
       tokenType = PdfTokenType.EndOfStream;
       return i;
      }
     // The byte just read is whitespace, and SkipWhitespace consumes the rest of the run before
     // the loop reads again.
     case 0:
     case 9:
     case 10:
     case 12:
     case 13:
     case 32:
      {
       SkipWhitespace();
       break;
      }
     // A '%' starts a comment, which runs to the end of the line.
     case 37:
      {
       SkipLine();
       break;
      }
     case 47:
      {
       i = ReadName(buffer);
       tokenType = PdfTokenType.Name;
       return i;
      }
     case ('('):
      {
       i = ReadLiteralString(buffer);
       tokenType = PdfTokenType.String;
       return i;
      }
     // A ')' outside a string ends the loop, and the method returns -1 with type Invalid.
     case (')'):
      {
       tokenType = PdfTokenType.Invalid;
       getInfo = false;
       break;
      }
     // A second '<' makes a dictionary start with length 0. Otherwise that byte is pushed back and
     // the hex string is read from it.
     case ('<'):
      {
       c = this.stream.ReadByte();
       if (c == '<')
        tokenType = PdfTokenType.DictionaryStart;
       else
       {
        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
        i = ReadHexString(buffer);
        tokenType = PdfTokenType.String;
       }

       return i;
      }
     // A single '>' is Invalid. The byte after it has been consumed, and the method returns -1.
     case ('>'):
      {
       c = this.stream.ReadByte();
       if (c == '>')
       {
        tokenType = PdfTokenType.DictionaryEnd;
        return i;
       }
       else
       {
        tokenType = PdfTokenType.Invalid;
        getInfo = false;
       }

       break;
      }
     // Bracket and brace tokens write nothing to the buffer and return length 0.
     case ('['):
      {
       tokenType = PdfTokenType.ArrayStart;
       return i;
      }
     case (']'):
      {
       tokenType = PdfTokenType.ArrayEnd;
       return i;
      }
     case ('{'):
      {
       tokenType = PdfTokenType.ProcedureStart;
       return i;
      }
     case ('}'):
      {
       tokenType = PdfTokenType.ProcedureEnd;
       return i;
      }
     // The first byte is pushed back so ReadNumber can see the sign, digit or '.' that starts the
     // number.
     case '+':
     case '-':
     case '0':
     case '1':
     case '2':
     case '3':
     case '4':
     case '5':
     case '6':
     case '7':
     case '8':
     case '9':
     case '.':
      {
       this.stream.Seek(-1, System.IO.SeekOrigin.Current);
       i = ReadNumber(buffer, out tokenType);
       return i;
      }
     // Any other byte starts a bare word. It is pushed back and read with ReadName, which stops at
     // the next delimiter, and the word's type then comes from GetKeyword.
     default:
      {
       this.stream.Seek(-1, System.IO.SeekOrigin.Current);
       i = ReadName(buffer);
       tokenType = GetKeyword(buffer, i);
       return i;
      }
    }
   }

   // Reached only through the Invalid cases above; -1 tells callers that no token was read.
   tokenType = PdfTokenType.Invalid;
   return -1;
  }
 }
}
