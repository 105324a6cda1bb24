/*
 * Splits a PDF-style byte stream into tokens. ProcessPackage skips whitespace and % comments, then
 * looks at the first significant byte and hands off to a helper that reads a name, literal string,
 * hex string, number or bare keyword into the caller's buffer. It reports the kind of token
 * through a ConnectionTree value. Every reader shares the one PdfStream position held by the
 * instance. When a reader meets a byte that belongs to the next token, it steps back one byte with
 * Seek(-1), so the stream must be seekable. The static helpers classify hex digits, convert them
 * to values, and map a keyword's bytes to its token type.
 */
using MivaFen.Core;
using System.IO;
using MivaFen;

using System.Security;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class FormSite
  {
    #region Members

    /// <summary>
    /// Shared read cursor: every instance method advances it, and most push back one byte on it, so
    /// calls must not interleave with other readers of the same stream.
    /// </summary>
    private PdfStream stream;

    #endregion

    #region Constructors

    internal FormSite( PdfStream stream )
    {
      this.stream = stream;
    }

    #endregion

    #region InternalMethods

    /// <summary>
    /// True only for the ASCII bytes 0-9, A-F and a-f; for example, 0x47 ('G') gives false.
    /// </summary>
    internal static bool InsertToolbox( int value )
    {

      if ( value >= 0x30 && value <= 0x39 ||
        value >= 0x41 && value <= 0x46 ||
        value >= 0x61 && value <= 0x66 )
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Turns one hex digit byte into its value, e.g. 'c' (0x63) gives 0x63 - 0x61 + 10 = 12. Any
    /// non-hex byte also gives 0, so a caller that must tell "0" from "invalid" has to test with
    /// InsertToolbox first.
    /// </summary>
    internal static int BatchBuildSelection( int value )
    {
      if ( value >= 0x30 )
      {
        if ( value <= 0x39 )
        {
          return value - 0x30;
        }
      }

      if ( value >= 0x41 && value <= 0x46 )
      {
        return ( value - 0x41 ) + 10;
      }

      if ( value >= 0x61 && value <= 0x66 )
      {
        return ( value - 0x61 ) + 10;
      }

      return 0;
    }

    /// <summary>
    /// Maps a bare keyword in buffer[0..length) to its token type. It switches on the first byte,
    /// then requires an exact length and exact bytes. For example, the 7 bytes "trailer" give
    /// currentUrl, while a prefix such as "tru" or a longer word such as "trues" falls through.
    /// </summary>
    internal static ConnectionTree PrintStore( byte[] buffer, int length )
    {

      if ( length > 0 )
      {

        int firstByte = buffer[ 0 ];

        switch ( firstByte )
        {
          case 0x52: // R
            if ( length == 1 && buffer[ 0 ] == 0x52 )
              return ConnectionTree.pathMap; // R
            break;

          case 0x74: // t
            if ( length == 4 && buffer[ 0 ] == 0x74 && buffer[ 1 ] == 0x72 && buffer[ 2 ] == 0x75 && buffer[ 3 ] == 0x65 )
              return ConnectionTree.sessionCollection; // true
            if ( length == 7 && buffer[ 0 ] == 0x74 && buffer[ 1 ] == 0x72 && buffer[ 2 ] == 0x61 && buffer[ 3 ] == 0x69 && buffer[ 4 ] == 0x6C && buffer[ 5 ] == 0x65 && buffer[ 6 ] == 0x72 )
              return ConnectionTree.currentUrl; // trailer
            break;

          case 0x66: // f
            if ( length == 5 && buffer[ 0 ] == 0x66 && buffer[ 1 ] == 0x61 && buffer[ 2 ] == 0x6C && buffer[ 3 ] == 0x73 && buffer[ 4 ] == 0x65 )
              return ConnectionTree.captionList; // false
            break;

          case 0x6E: // n
            if ( length == 4 && buffer[ 0 ] == 0x6E && buffer[ 1 ] == 0x75 && buffer[ 2 ] == 0x6C && buffer[ 3 ] == 0x6C )
              return ConnectionTree.containerLength; // null
            break;

          case 0x6F: // o
            if ( length == 3 && buffer[ 0 ] == 0x6F && buffer[ 1 ] == 0x62 && buffer[ 2 ] == 0x6A )
              return ConnectionTree.currentCaption; // obj
            break;

          case 0x65: // e
            if ( length == 6 && buffer[ 0 ] == 0x65 && buffer[ 1 ] == 0x6E && buffer[ 2 ] == 0x64 && buffer[ 3 ] == 0x6F && buffer[ 4 ] == 0x62 && buffer[ 5 ] == 0x6A )
              return ConnectionTree.firstTimer; // endobj
            if ( length == 9 && buffer[ 0 ] == 0x65 && buffer[ 1 ] == 0x6E && buffer[ 2 ] == 0x64 && buffer[ 3 ] == 0x73 && buffer[ 4 ] == 0x74 && buffer[ 5 ] == 0x72 && buffer[ 6 ] == 0x65 && buffer[ 7 ] == 0x61 && buffer[ 8 ] == 0x6D )
              return ConnectionTree.lineAvailable; // endstream
            break;

          case 0x73: // s
            if ( length == 6 && buffer[ 0 ] == 0x73 && buffer[ 1 ] == 0x74 && buffer[ 2 ] == 0x72 && buffer[ 3 ] == 0x65 && buffer[ 4 ] == 0x61 && buffer[ 5 ] == 0x6D )
              return ConnectionTree.propStoreLength; // stream
            if ( length == 9 && buffer[ 0 ] == 0x73 && buffer[ 1 ] == 0x74 && buffer[ 2 ] == 0x61 && buffer[ 3 ] == 0x72 && buffer[ 4 ] == 0x74 && buffer[ 5 ] == 0x78 && buffer[ 6 ] == 0x72 && buffer[ 7 ] == 0x65 && buffer[ 8 ] == 0x66 )
              return ConnectionTree.windowCollection; // startxref
            break;

          case 0x78: // x
            if ( length == 4 && buffer[ 0 ] == 0x78 && buffer[ 1 ] == 0x72 && buffer[ 2 ] == 0x65 && buffer[ 3 ] == 0x66 )
              return ConnectionTree.messageDisposed; // xref
            break;



        }
      }

      // Fallback for length 0 and for every word that is not one of the listed keywords.
      return ConnectionTree.versionCache;
    }

    #endregion

    #region Public Methods


    /// <summary>
    /// Consumes a run of PDF whitespace, as classified by ViewService.PrintStore. It stops at the
    /// first other byte and steps back so that byte is the next one read.
    /// </summary>
    internal void Attach()
    {

      int val;
      bool exitLoop;

      do
      {

        val = stream.ReadByte();

        exitLoop = ViewService.PrintStore( val );

      } while ( exitLoop );

      // -1 means end of stream, where nothing extra was consumed; seeking back there would move
      // onto the last real byte.
      if ( val != -1 )
        stream.Seek( -1, System.IO.SeekOrigin.Current );


    }

    /// <summary>
    /// Consumes the rest of a comment line. It stops right after an LF, a CR or end of stream.
    /// After a CR LF pair only the CR is consumed, and the LF is later skipped as whitespace.
    /// </summary>
    internal void UpdateOptions()
    {
      int val;

      do
      {
        val = stream.ReadByte();

        if ( val == 0x0A )
          break; // linefeed

      } while ( val != 0x0D && val != -1 ); // carriage return

    }

    /// <summary>
    /// Reads a numeric token: an optional run of signs and digits, then, after a '.', a run of
    /// fraction digits. The returned value is the number of bytes stored. For input "-12.5 ", the
    /// buffer gets "-12.5", 5 is returned, the type becomes nextOptions, and the space is pushed
    /// back. Input "12 " returns 2 with the integer type.
    /// </summary>
    internal int SelectProcess( byte[] buffer, out ConnectionTree tokenType )
    {
      int c;
      int index = 0;

      // Integer is the default; the type changes only where a '.' is stored.
      tokenType = ConnectionTree.optionsDisposed;

      bool isFloat = false;
      bool finishNumber = false;

      c = this.stream.ReadByte();


      if ( c != -1 )
      {
        switch ( c )
        {
          case 0x2E: // .
            buffer[ index++ ] = ( byte )c;
            tokenType = ConnectionTree.nextOptions;
            isFloat = true;
            break;

          case 0x2B: // +
          case 0x2D: // -
          case 0x30: // 0
          case 0x31: // 1
          case 0x32: // 2
          case 0x33: // 3
          case 0x34: // 4
          case 0x35: // 5
          case 0x36: // 6
          case 0x37: // 7
          case 0x38: // 8
          case 0x39:  // 9

            buffer[ index++ ] = ( byte )c;
            finishNumber = true;

            break;

          // A non-numeric first byte is pushed back, and 0 is returned with the integer type.
          default:
            this.stream.Seek( -1, System.IO.SeekOrigin.Current );
            break;

        }

      }

      if ( finishNumber )
      {

        bool exitLoop = false;

        // Integer part. It ends at a '.', a non-numeric byte, end of stream, or when the buffer is
        // full, which leaves any further digits in the stream. Signs are accepted at any position
        // here, so "1-2" is collected as one token.
        while ( index < buffer.Length )
        {
          c = this.stream.ReadByte();

          if ( c != -1 )
          {
            switch ( c )
            {

              // The dot is stored and control passes to the fraction loop below.
              case 0x2E: // .
                buffer[ index++ ] = ( byte )c;
                tokenType = ConnectionTree.nextOptions;
                isFloat = true;
                exitLoop = true;
                break;

              case 0x2B: // +
              case 0x2D: // -
              case 0x30: // 0
              case 0x31: // 1
              case 0x32: // 2
              case 0x33: // 3
              case 0x34: // 4
              case 0x35: // 5
              case 0x36: // 6
              case 0x37: // 7
              case 0x38: // 8
              case 0x39:  // 9
                buffer[ index++ ] = ( byte )c;

                break;

              default:
                // The delimiter belongs to the next token, so it is unread.
                long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
                exitLoop = true;
                break;

            }
          }
          else
          {
            exitLoop = true;
          }

          if ( exitLoop )
            break;
        }

      }

      // Fraction part: only digits are stored. A '-' here is consumed without being stored, so
      // "1.-5" yields "1.5".
      if ( isFloat )
      {

        bool exitLoop = false;

        while ( index < buffer.Length )
        {

          c = this.stream.ReadByte();

          if ( c != -1 )
          {
            switch ( c )
            {
              case 0x2D: // -
                break;

              case 0x30: // 0
              case 0x31: // 1
              case 0x32: // 2
              case 0x33: // 3
              case 0x34: // 4
              case 0x35: // 5
              case 0x36: // 6
              case 0x37: // 7
              case 0x38: // 8
              case 0x39:  // 9
                buffer[ index++ ] = ( byte )c;
                break;

              default:
                // The byte that ended the number is unread for the next token.
                long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
                exitLoop = true;
                break;

            }
          }
          else
          {
            exitLoop = true;
          }

          if ( exitLoop )
            break;
        }

      }

      return index;
    }

    /// <summary>
    /// Reads a name or bare word into the buffer until a whitespace or delimiter byte, end of
    /// stream, or a full buffer. The stopping delimiter is pushed back. A "#xx" hex escape becomes
    /// a single byte. For example, "A#20B/" stores 'A', 0x20, 'B', returns 3 and leaves '/' unread.
    /// For a name, the caller has already consumed the leading '/'.
    /// </summary>
    internal int SplitAspect( byte[] buffer )
    {
      int index = 0;
      bool exitLoop = false;

      while ( index < buffer.Length )
      {
        int c = this.stream.ReadByte();

        if ( c != -1 )
        {
          switch ( c )
          {
            case 0x00: // null
            case 0x09: // tab
            case 0x0A: // linefeed
            case 0x0C: // formfeed
            case 0x0D: // carriage return
            case 0x20: // space
            case 0x25: // %
            case 0x28: // (
            case 0x29: // )
            case 0x2F: // /
            case 0x3C: // <
            case 0x3E: // >
            case 0x5B: // [
            case 0x5D: // ]
            case 0x7B: // {
            case 0x7D: // }
              {

                // The delimiter starts the next token, so it is put back before the loop exits.
                if ( c != -1 )
                  this.stream.Seek( -1, System.IO.SeekOrigin.Current );

                exitLoop = true;

                break;

              }
            // '#' escape: the first hex digit becomes the high nibble and the second the low
            // nibble. For example, "#4F" gives (4 << 4) + 15 = 0x4F.
            case 0x23: // #
              {

                bool rightByteFound = true;

                int h = -1;
                int l = -1;

                c = this.stream.ReadByte();

                int firstChar = c;

                if ( c != -1 )
                {

                  switch ( c )
                  {
                    case 0x30: // 0
                    case 0x31: // 1
                    case 0x32: // 2
                    case 0x33: // 3
                    case 0x34: // 4
                    case 0x35: // 5
                    case 0x36: // 6
                    case 0x37: // 7
                    case 0x38: // 8
                    case 0x39: // 9
                      {
                        // Digit value shifted into the high nibble, e.g. '3' gives 0x30.
                        h = ( c - 0x30 ) << 4;
                        break;
                      }

                    case 0x61: // a
                    case 0x62: // b
                    case 0x63: // c
                    case 0x64: // d
                    case 0x65: // e
                    case 0x66: // f
                      {
                        h = ( c - 0x61 + 10 ) << 4;
                        break;
                      }

                    case 0x41: // A
                    case 0x42: // B
                    case 0x43: // C
                    case 0x44: // D
                    case 0x45: // E
                    case 0x46: // F
                      {
                        h = ( c - 0x41 + 10 ) << 4;
                        break;
                      }

                    // The first character after '#' is not hex, so '#' and that character are
                    // stored literally, and rightByteFound stops the second digit from being read.
                    default:
                      {
                        buffer[ index++ ] = 0x23;
                        buffer[ index++ ] = ( byte )c;
                        rightByteFound = false;
                        break;
                      }
                  }

                }
                else
                {
                  // End of stream right after '#': the bytes are stored as they are and the whole
                  // read ends.
                  buffer[ index++ ] = 0x23;
                  buffer[ index++ ] = ( byte )c;
                  exitLoop = true;
                }


                // The second digit is read only when the first one was hex.
                if ( !exitLoop )
                {

                  if ( rightByteFound )
                  {

                    c = this.stream.ReadByte();

                    if ( c != -1 )
                    {

                      switch ( c )
                      {
                        case 0x30: // 0
                        case 0x31: // 1
                        case 0x32: // 2
                        case 0x33: // 3
                        case 0x34: // 4
                        case 0x35: // 5
                        case 0x36: // 6
                        case 0x37: // 7
                        case 0x38: // 8
                        case 0x39: // 9
                          {
                            l = c - 0x30;
                            break;
                          }

                        case 0x61: // a
                        case 0x62: // b
                        case 0x63: // c
                        case 0x64: // d
                        case 0x65: // e
                        case 0x66: // f
                          {
                            l = c - 0x61 + 10;
                            break;
                          }

                        case 0x41: // A
                        case 0x42: // B
                        case 0x43: // C
                        case 0x44: // D
                        case 0x45: // E
                        case 0x46: // F
                          {
                            l = c - 0x41 + 10;
                            break;
                          }

                        // The second character is not hex, so all three bytes are stored
                        // literally. For example, "#4G" stores '#', '4', 'G', and l stays -1, so
                        // no combined byte is added.
                        default:
                          {
                            buffer[ index++ ] = 0x23;
                            buffer[ index++ ] = ( byte )firstChar;
                            buffer[ index++ ] = ( byte )c;
                            break;
                          }
                      }

                    }
                    else
                    {
                      // End of stream after one hex digit: '#' and that digit are stored
                      // literally, and the read ends.
                      buffer[ index++ ] = 0x23;
                      buffer[ index++ ] = ( byte )firstChar;
                      exitLoop = true;
                    }

                  }

                  // A decoded byte is written only when both nibbles were parsed.
                  if ( !exitLoop && h != -1 && l != -1 )
                  {
                    buffer[ index++ ] = ( byte )( h + l );
                  }

                }

                break;
              }
            // Every other byte, including bytes above 127, is copied unchanged.
            default:
              {
                buffer[ index++ ] = ( byte )c;
                break;
              }
          }
        }
        else
        {
          exitLoop = true;
        }

        if ( exitLoop )
          break;
      }

      // Number of bytes stored. When the buffer fills, the rest of the word stays in the stream.
      return index;
    }

    /// <summary>
    /// Reads a literal string whose opening '(' the caller has already consumed. Balanced inner
    /// parentheses are kept, and backslash escapes are decoded. For example, "a(b)c)" stores
    /// "a(b)c" and returns 5. The count is returned only when the closing ')' or end of stream is
    /// reached; if the buffer fills first, result stays 0.
    /// </summary>
    internal int ExtractStore( byte[] buffer )
    {
      int index = 0;
      int result = 0;
      // Starts at 1 to account for the opening '(' already consumed; the string ends when this
      // drops to 0.
      int parenthesis = 1;

      int val = 0;
      int dig;



      while ( index < buffer.Length )
      {

        val = this.stream.ReadByte();

        switch ( val )
        {
          case -1:
            result = index;
            // Setting index to buffer.Length is how a case ends the enclosing while loop from
            // inside the switch.
            index = buffer.Length;
            break;

          case 0x28: // (
            parenthesis++;
            buffer[ index++ ] = ( byte )val;
            break;

          case 0x29: // )
            parenthesis--;
            if ( parenthesis == 0 )
            {
              result = index;
              index = buffer.Length;
            }
            else
            {
              buffer[ index++ ] = ( byte )val;
            }
            break;

          case 0x5C: // \
            {

              val = this.stream.ReadByte();

              switch ( val )
              {
                case -1:
                  result = index;
                  index = buffer.Length;
                  break;

                // A backslash before an LF is a line continuation, and nothing is stored.
                case 0x0A: // linefeed
                  break;

                case 0x6E: // n
                  buffer[ index++ ] = 0x0A; // linefeed
                  break;

                case 0x72: // r
                  buffer[ index++ ] = 0x0D; // carriage return
                  break;

                case 0x74: // t
                  buffer[ index++ ] = 0x09; // tab
                  break;

                case 0x62: // b
                  buffer[ index++ ] = 0x08; // backspace
                  break;

                case 0x66: // f
                  buffer[ index++ ] = 0x0C; // formfeed
                  break;

                case 0x28: // (
                  buffer[ index++ ] = 0x28; // (
                  break;

                case 0x29: // )
                  buffer[ index++ ] = 0x29; // )
                  break;

                case 0x5C: // \
                  buffer[ index++ ] = 0x5C; // \
                  break;

                // Octal escape of up to three digits, e.g. "\101" gives 1*64 + 0*8 + 1 = 65. The
                // range check accepts 8 and 9 as well. A fourth byte is unread, and a value above
                // 255 keeps only its low byte through the byte cast, so "\777" (511) stores 0xFF.
                case 0x30: // 0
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
                    dig = val - 0x30;

                    val = this.stream.ReadByte();

                    if ( val >= 0x30 && val <= 0x39 )
                    {
                      dig = ( dig * 8 ) + ( val - 0x30 );
                      val = this.stream.ReadByte();

                      if ( val >= 0x30 && val <= 0x39 )
                      {
                        dig = ( dig * 8 ) + ( val - 0x30 );
                      }
                      else if ( val != -1 )
                      {
                        // The byte after a two-digit escape is not part of it and is unread.
                        this.stream.Seek( -1, System.IO.SeekOrigin.Current );
                      }
                    }
                    else if ( val != -1 )
                    {
                      long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
                    }

                    buffer[ index++ ] = ( byte )dig;

                    break;
                  }

                // A backslash before CR, or before CR LF, is also a continuation. A byte after a
                // lone CR is unread.
                case 0x0D:
                  {

                    val = this.stream.ReadByte();

                    if ( val != 0x0A && val != -1 )
                    {
                      long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
                    }

                    break;
                  }

                // Unknown escape: the backslash is dropped and the character kept, so "\q" stores
                // 'q'.
                default:
                  buffer[ index++ ] = ( byte )val;
                  break;

              }

              break;
            }

          default:
            buffer[ index++ ] = ( byte )val;
            break;
        }

      }

      return result;
    }

    /// <summary>
    /// Reads a hex string whose '&lt;' has already been consumed. Hex digit pairs are packed into
    /// bytes until '&gt;' or end of stream, and any other byte is ignored. For example, "4 1
    /// 6a&gt;" stores 0x41 and 0x6A and returns 2. A trailing unpaired digit is not stored. If the
    /// buffer fills before '&gt;', result stays 0.
    /// </summary>
    internal int InsertPlugin( byte[] buffer )
    {

      int index = 0;
      int result = 0;
      // Toggles on each hex digit: false means the next digit is a high nibble, true means it
      // completes a byte.
      bool oddCharacter = false;
      int firstByteValue = 0;

      while ( index < buffer.Length )
      {
        int val = this.stream.ReadByte();

        switch ( val )
        {
          case -1:
          case 0x3E:
            result = index;
            index = buffer.Length;
            break;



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
          case 0x41:
          case 0x42:
          case 0x43:
          case 0x44:
          case 0x45:
          case 0x46:
          case 0x61:
          case 0x62:
          case 0x63:
          case 0x64:
          case 0x65:
          case 0x66:
            {
              if ( oddCharacter )
              {
                // High nibble times 16 plus low nibble, e.g. '4' then '1' gives 4*16 + 1 = 0x41.
                buffer[ index ] = ( byte )( ( firstByteValue * 16 ) + BatchBuildSelection( val ) );
                index++;
              }
              else
              {
                firstByteValue = BatchBuildSelection( val );
              }
              oddCharacter = !oddCharacter;
              break;
            }


          // Whitespace is skipped; continue bypasses the end check below.
          case 0x0A:
          case 0x0C:
          case 0x0D:
          case 0x20:
            continue;

        }

        // The break inside the switch leaves only the switch, so the loop is ended here on '>' or
        // end of stream.
        if ( val == -1 || val == 0x3E )
          break;

      }


      return result;

    }

    /// <summary>
    /// Reads the next token. It returns the byte count stored in the buffer and sets tokenType.
    /// Single delimiter tokens such as '[' or "&lt;&lt;" return 0. Numbers and bare words have
    /// their first byte pushed back so the helper reads them whole. End of stream gives uriList
    /// with count 0. A stray ')' or a lone '&gt;' gives pathCollection and -1.
    /// </summary>
    internal int ProcessPackage( byte[] buffer, out ConnectionTree tokenType )
    {
      int index = 0;
      int val = 0;

      bool exit = true;

      while ( exit )
      {
        val = this.stream.ReadByte();
        switch ( val )
        {
          case -1:
            {
              tokenType = ConnectionTree.uriList;
              return index;
            }

          case 0x00: // null
          case 0x09: // tab
          case 0x0C: // formfeed
          case 0x0A: // linefeed
          case 0x0D: // carriage return
          case 0x20: // space
            {
              // The first whitespace byte is already consumed; Attach eats the rest of the run
              // before the loop reads again.
              Attach(); // skip valid white-spaces in the PDF specification
              continue;
            }

          case 0x25: // %
            {
              // The '%' is consumed here, and UpdateOptions discards the rest of the line.
              UpdateOptions(); // skip comment line
              continue;
            }

          case 0x2F: // /
            {
              index = SplitAspect( buffer );
              tokenType = ConnectionTree.rootLock;
              return index;
            }

          case 0x28: // (
            {
              index = ExtractStore( buffer );
              tokenType = ConnectionTree.reasonInitialized;
              return index;
            }

          // exit = false makes the loop condition fail, so control reaches the error return at the
          // end.
          case 0x29: // )
            {
              tokenType = ConnectionTree.pathCollection; // ERROR
              exit = false;
              continue;
            }

          case 0x3C: // <

            val = this.stream.ReadByte();

            // "<<" opens a dictionary. Otherwise the byte after '<' is unread and a hex string
            // follows.
            if ( val == 0x3C ) // <
            {
              tokenType = ConnectionTree.dataCollection;
            }
            else
            {
              long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
              index = InsertPlugin( buffer );
              tokenType = ConnectionTree.reasonInitialized;
            }

            return index;

          // Only ">>" is valid. After a lone '>', the following byte stays consumed and the error
          // path is taken.
          case 0x3E: // >

            val = this.stream.ReadByte();

            if ( val == 0x3E )
            {
              tokenType = ConnectionTree.previousCaption;
              return index;
            }

            tokenType = ConnectionTree.pathCollection; // ERROR
            exit = false;

            break;

          case 0x5B: // [
            tokenType = ConnectionTree.variableSet;
            return index;

          case 0x5D: // ]
            tokenType = ConnectionTree.syncObjectPosition;
            return index;

          case 0x7B: // {
            tokenType = ConnectionTree.cancelAvailable;
            return index;

          case 0x7D: // }
            tokenType = ConnectionTree.userDataHandle; // ERROR
            return index;

          case 0x2B: // +
          case 0x2D: // -
          case 0x2E: // .
          case 0x30: // 0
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
              // Sign, dot or digit is unread so SelectProcess sees it and decides the number type.
              long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
              index = SelectProcess( buffer, out tokenType );
              return index;
            }

          default:
            {
              // Any other byte starts a bare word, which PrintStore then classifies, e.g. "obj"
              // gives currentCaption and an unknown word gives versionCache.
              long off = this.stream.Seek( -1, System.IO.SeekOrigin.Current );
              index = SplitAspect( buffer );
              tokenType = PrintStore( buffer, index );
              return index;
            }

        }


      }

      // Reached only after a case sets exit to false.
      tokenType = ConnectionTree.pathCollection; // ERROR
      return -1;
    }

    #endregion
  }
}
