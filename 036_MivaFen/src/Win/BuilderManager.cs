/*
 * Splits a PDF-style byte stream into tokens, reading through the one `PdfStream` given to the
 * constructor. `SaveNode` is the entry point. It skips whitespace and '%' comments, then picks a
 * reader from the first significant byte: `HideBuilder` for names and bare words, `ListProject`
 * for parenthesised strings, `FormatBookmark` for hex strings, `OrderStub` for numbers. Each
 * reader fills the caller's buffer and returns the number of bytes written. All readers move the
 * same stream position, and when a byte ends a token but starts the next one they seek back one
 * byte so the following call sees it. Bare words are then classified by `IncreaseXmlFile`.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class BuilderManager
    {
        /// <summary>
        /// The read cursor shared by every reader. After a call it sits just past the token that
        /// was returned, or on the delimiter that was pushed back.
        /// </summary>
        private PdfStream stream;

        internal BuilderManager(PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// True only for the ASCII hex digits '0'-'9', 'A'-'F' and 'a'-'f'. Any other value,
        /// including -1 for end of data, gives false.
        /// </summary>
        internal static bool DeployAspect(int value)
        {
            if (value >= 0x30 && value <= 0x39)
            {
                return true;
            }

            if (value >= 0x41 && value <= 0x46)
            {
                return true;
            }

            return (value >= 0x61 && value <= 0x66);
        }

        /// <summary>
        /// Converts one hex digit to its value; for example 'c' (0x63) gives 0x63 - 0x61 + 10 = 12.
        /// A non-hex byte gives 0, the same as '0', so the result means something only when the
        /// byte is known to be a hex digit, as it is in `FormatBookmark`.
        /// </summary>
        internal static int SplitDockingPane(int value)
        {
            if ((value >= 0x30) && (value <= 0x39))
            {
                return (value - 0x30);
            }

            if ((value >= 0x41) && (value <= 0x46))
            {
                return (value - 0x41 + 10);
            }

            if ((value >= 0x61) && (value <= 0x66))
            {
                return (value - 0x61 + 10);
            }

            return 0;
        }

        /// <summary>
        /// Matches the first `length` bytes of the buffer against a fixed set of case-sensitive
        /// keywords: R, true, trailer, false, null, obj, endobj, endstream, stream, startxref and
        /// xref. The switch on the first byte narrows the candidates, then the length and every
        /// byte must match exactly. Bytes past `length` are ignored, so stale data in a reused
        /// buffer does not matter. An empty token or any other word gives `lastHandler`.
        /// </summary>
        internal static QueueSettings IncreaseXmlFile(byte[] keyword,
                              Int32 length)
        {
            if (length > 0)
            {
                switch (keyword[0])
                {
                    case 0x52:
                        if (length == 1 && keyword[0] == 'R')
                        {
                            return QueueSettings.parentCaption;
                        }
                        break;

                    case 0x74:
                        if (length == 4 && keyword[0] == 't' && keyword[1] == 'r' && keyword[2] == 'u' && keyword[3] == 'e')
                        {
                            return QueueSettings.handlerEnabled;
                        }

                        if (length == 7 && keyword[0] == 't' && keyword[1] == 'r' && keyword[2] == 'a' && keyword[3] == 'i' && keyword[4] == 'l' && keyword[5] == 'e' && keyword[6] == 'r')
                        {
                            return QueueSettings.colorDisposed;
                        }
                        break;

                    case 0x66:
                        if (length == 5 && keyword[0] == 'f' && keyword[1] == 'a' && keyword[2] == 'l' && keyword[3] == 's' && keyword[4] == 'e')
                        {
                            return QueueSettings.urlInitialized;
                        }
                        break;

                    case 0x6e:
                        if (length == 4 && keyword[0] == 'n' && keyword[1] == 'u' && keyword[2] == 'l' && keyword[3] == 'l')
                        {
                            return QueueSettings.urlPosition;
                        }
                        break;

                    case 0x6f:
                        if (length == 3 && keyword[0] == 'o' && keyword[1] == 'b' && keyword[2] == 'j')
                        {
                            return QueueSettings.dataInitialized;
                        }
                        break;

                    case 0x65:
                        if (length == 6 && keyword[0] == 'e' && keyword[1] == 'n' && keyword[2] == 'd' && keyword[3] == 'o' && keyword[4] == 'b' && keyword[5] == 'j')
                        {
                            return QueueSettings.firstAddress;
                        }

                        // endobj and endstream share the prefix "end", so the length alone decides
                        // which comparison can succeed.
                        if (length == 9 && keyword[0] == 'e' && keyword[1] == 'n' && keyword[2] == 'd' && keyword[3] == 's' && keyword[4] == 't' && keyword[5] == 'r' && keyword[6] == 'e' && keyword[7] == 'a' && keyword[8] == 'm')
                        {
                            return QueueSettings.pathPosition;
                        }
                        break;

                    case 0x73:
                        if (length == 6 && keyword[0] == 's' && keyword[1] == 't' && keyword[2] == 'r' && keyword[3] == 'e' && keyword[4] == 'a' && keyword[5] == 'm')
                        {
                            return QueueSettings.nameCollection;
                        }

                        if (length == 9 && keyword[0] == 's' && keyword[1] == 't' && keyword[2] == 'a' && keyword[3] == 'r' && keyword[4] == 't' && keyword[5] == 'x' && keyword[6] == 'r' && keyword[7] == 'e' && keyword[8] == 'f')
                        {
                            return QueueSettings.urlToken;
                        }
                        break;

                    case 0x78:
                        if (length == 4 && keyword[0] == 'x' && keyword[1] == 'r' && keyword[2] == 'e' && keyword[3] == 'f')
                        {
                            return QueueSettings.childId;
                        }
                        break;
                }
            }

            return QueueSettings.lastHandler;
        }

        /// <summary>
        /// Consumes bytes for as long as `MenuResolver.IncreaseXmlFile` accepts them, then steps
        /// back one so the first rejected byte is read next. At end of data (-1) nothing extra was
        /// consumed, so there is no step back.
        /// </summary>
        internal void NavigateSelection()
        {
            int current;
            do
            {
                current = stream.ReadByte();
            }
            while (MenuResolver.IncreaseXmlFile(current));

            if (current != -1)
            {
                stream.Seek(-1, System.IO.SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Discards the rest of a line, stopping after the first '\n', after the first '\r', or at
        /// end of data; the terminator itself is consumed. For "\r\n" only the '\r' is taken here,
        /// and `SaveNode` treats the '\n' left behind as whitespace on its next pass.
        /// </summary>
        internal void GenerateTreeNode()
        {
            int current;

            do
            {
                current = stream.ReadByte();

                if (current == '\n')
                {
                    break;
                }
            }
            while ((current != '\r') && (current != -1));
        }

        /// <summary>
        /// Reads a number token in up to three phases: the first byte, then integer digits, then
        /// fraction digits. `kind` stays `versionAvailable` unless a '.' is seen, which makes it
        /// `generator`. For example "-12.5 " gives '-', then '1' and '2', then '.' switches to the
        /// fraction phase, '5' is added and the space is pushed back: 5 bytes, kind `generator`. If
        /// the first byte cannot start a number, it is pushed back and 0 is returned.
        /// </summary>
        internal int OrderStub(byte[] buffer, out QueueSettings kind)
        {
            int length = 0;
            kind = QueueSettings.versionAvailable;
            bool readFraction = false;
            bool readInteger = false;
            int current = this.stream.ReadByte();
            if (current != -1)
            {
                switch (current)
                {
                    // A leading dot, as in ".5", skips the integer phase and goes straight to
                    // fraction digits.
                    case '.':
                        buffer[length++] = (byte)current;
                        kind = QueueSettings.generator;
                        readFraction = true;
                        break;
                    case '+':
                    case '-':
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
                        buffer[length++] = (byte)current;
                        readInteger = true;
                        break;
                    default:
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        break;
                }
            }

            if (readInteger)
            {
                bool finished = false;
                // Both loops stop when the buffer is full, so a longer number is cut short and its
                // remaining digits stay in the stream for the next call.
                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();
                    if (current != -1)
                    {
                        switch (current)
                        {
                            // The dot is stored and ends the integer loop, while `readFraction`
                            // lets the fraction loop continue the same token. The `finished` flag
                            // is needed because `break` inside the switch leaves only the switch.
                            case '.':
                                buffer[length++] = (byte)current;
                                kind = QueueSettings.generator;
                                readFraction = true;
                                finished = true;
                                break;
                            // Signs after the first byte are kept as part of the token, so "1-2"
                            // is read as one 3-byte token.
                            case '+':
                            case '-':
                                buffer[length++] = (byte)current;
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
                                buffer[length++] = (byte)current;
                                break;
                            // Any other byte ends the number and is pushed back, so a following
                            // space, '/' or ']' is still there for the next token.
                            default:
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                finished = true;
                                break;
                        }
                    }
                    else
                    {
                        finished = true;
                    }

                    if (finished)
                    {
                        break;
                    }
                }
            }

            if (readFraction)
            {
                bool finished = false;

                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();
                    if (current != -1)
                    {
                        // In the fraction phase digits are stored and a '-' is consumed without
                        // being stored; any other byte is pushed back and ends the token.
                        if (current != '-')
                        {
                            if ((current >= 0x30) && (current <= 0x39))
                            {
                                buffer[length++] = (byte)current;
                            }
                            else
                            {
                                this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                finished = true;
                            }
                        }
                    }
                    else
                    {
                        finished = true;
                    }

                    if (finished)
                    {
                        break;
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Reads a run of regular bytes up to end of data or one of the delimiters listed below
        /// (NUL, tab, LF, FF, CR, space and % ( ) / &lt; &gt; [ ] { }). The delimiter is pushed
        /// back. '#' followed by two hex digits becomes one byte, so "A#20B" yields 'A', 0x20, 'B'.
        /// `SaveNode` calls this after consuming '/' for names, so the slash is not stored, and
        /// also for bare words.
        /// </summary>
        internal int HideBuilder(byte[] buffer)
        {
            int length = 0;
            bool finished = false;
            while (length < buffer.Length)
            {
                int current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        finished = true;
                        break;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
                    case 0x25:
                    case 0x28:
                    case 0x29:
                    case 0x2f:
                    case 0x3c:
                    case 0x3e:
                    case 0x5b:
                    case 0x5d:
                    case 0x7b:
                    case 0x7d:
                        // The delimiter stays in the stream. A '/' therefore ends a name, and
                        // "/A/B" comes out as two separate names.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        finished = true;
                        break;
                    // The first digit supplies the high nibble, shifted left by 4. For "#4a", high
                    // = 4 << 4 = 64 and low = 10, giving byte 74.
                    case 0x23:
                        {
                            bool isHex = true;
                            int high = -1;
                            int low = -1;
                            int first = this.stream.ReadByte();
                            if (first == -1)
                            {
                                buffer[length++] = 0x23;
                                buffer[length++] = (byte)first;
                                finished = true;
                            }
                            else if (first >= 0x30 && first <= 0x39)
                            {
                                high = (first - 0x30) << 4;
                            }
                            else if (first >= 0x41 && first <= 0x46)
                            {
                                high = (first - 0x41 + 10) << 4;
                            }
                            else if (first >= 0x61 && first <= 0x66)
                            {
                                high = (first - 0x61 + 10) << 4;
                            }
                            else
                            {
                                // When the byte after '#' is not a hex digit, '#' and that byte
                                // are stored as they are, and `isHex` = false stops the second
                                // read.
                                buffer[length++] = 0x23;
                                buffer[length++] = (byte)first;
                                isHex = false;
                            }

                            if (!finished && isHex)
                            {
                                int second = this.stream.ReadByte();
                                if (second == -1)
                                {
                                    buffer[length++] = 0x23;
                                    buffer[length++] = (byte)first;
                                    finished = true;
                                }
                                else if (second >= 0x30 && second <= 0x39)
                                {
                                    low = second - 0x30;
                                }
                                else if (second >= 0x41 && second <= 0x46)
                                {
                                    low = second - 0x41 + 10;
                                }
                                else if (second >= 0x61 && second <= 0x66)
                                {
                                    low = second - 0x61 + 10;
                                }
                                else
                                {
                                    // When the second byte is not a hex digit, all three bytes are
                                    // stored as they are; the second byte is written without the
                                    // delimiter check.
                                    buffer[length++] = 0x23;
                                    buffer[length++] = (byte)first;
                                    buffer[length++] = (byte)second;
                                }
                            }

                            // A decoded byte is written only when both nibbles were set, which
                            // means both reads found hex digits.
                            if (!finished && (high != -1 && low != -1))
                            {
                                buffer[length++] = (byte)(high + low);
                            }
                            break;
                        }
                    default:
                        buffer[length++] = (byte)current;
                        break;
                }

                // The loop ends on `finished` (end of data or a delimiter) or when the buffer is
                // full; in the latter case the rest of the name stays in the stream.
                if (finished)
                {
                    break;
                }
            }

            return length;
        }

        /// <summary>
        /// Reads the body of a literal string whose opening '(' `SaveNode` has already consumed,
        /// which is why `depth` starts at 1. Unescaped inner parentheses are counted and stored,
        /// and the ')' that brings `depth` to 0 ends the string without being stored; "a(b)c)"
        /// stores "a(b)c" and returns 5. To stop, the code copies the count into `result` and sets
        /// `length` to `buffer.Length` so the while loop exits. `result` starts at `buffer.Length`,
        /// so a string that fills the buffer reports a full buffer.
        /// </summary>
        internal int ListProject(byte[] buffer)
        {
            int length = 0, result = buffer.Length;
            int depth = 1;
            int value = 0, current = 0;
            while (length < buffer.Length)
            {
                current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        result = length;
                        length = buffer.Length;
                        break;
                    case ')':
                        depth--;
                        if (depth == 0)
                        {
                            result = length;
                            length = buffer.Length;
                        }
                        else
                        {
                            buffer[length++] = (byte)current;
                        }
                        break;
                    case '(':
                        depth++;
                        buffer[length++] = (byte)current;
                        break;
                    // A backslash escapes the next byte. n, r, t, b and f become control bytes,
                    // and \( \) \\ become the plain character. A backslash before a line break
                    // drops the break, whether it is \n, \r or \r\n. Any other escaped byte is
                    // stored without its backslash.
                    case '\\':
                        current = this.stream.ReadByte();

                        switch (current)
                        {
                            case -1:
                                result = length;
                                length = buffer.Length;
                                break;
                            case 'n':
                                buffer[length++] = (byte)'\n';
                                break;
                            case 'r':
                                buffer[length++] = (byte)'\r';
                                break;
                            case 't':
                                buffer[length++] = (byte)'\t';
                                break;
                            case 'b':
                                buffer[length++] = (byte)'\b';
                                break;
                            case 'f':
                                buffer[length++] = (byte)'\f';
                                break;
                            case '\n':
                                break;
                            case '(':
                                buffer[length++] = (byte)'(';
                                break;
                            case ')':
                                buffer[length++] = (byte)')';
                                break;
                            case '\\':
                                buffer[length++] = (byte)'\\';
                                break;
                            // Octal escape of up to three digits, each step shifting by 3: "\101"
                            // gives 1, then (1 << 3) + 0 = 8, then (8 << 3) + 1 = 65, which is
                            // 'A'. The first non-digit after the escape is pushed back. The cast
                            // keeps only the low 8 bits.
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
                                value = current - '0';
                                current = this.stream.ReadByte();
                                if ((current >= '0') && (current <= '9'))
                                {
                                    value = (value << 3) + (current - '0');
                                    current = this.stream.ReadByte();
                                    if ((current >= '0') && (current <= '9'))
                                    {
                                        value = (value << 3) + (current - '0');
                                    }
                                    else if (current != -1)
                                    {
                                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                    }
                                }
                                else if (current != -1)
                                {
                                    this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                }

                                buffer[length++] = (byte)value;
                                break;
                            case '\r':
                                current = this.stream.ReadByte();
                                if ((current != '\n') && (current != -1))
                                {
                                    this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                                }
                                break;
                            default:
                                buffer[length++] = (byte)current;
                                break;
                        }
                        break;
                    default:
                        buffer[length++] = (byte)current;
                        break;
                }
            }

            // A full buffer leaves the rest of the string, up to its balancing ')', unread: skip it.
            while (depth > 0 && (current = this.stream.ReadByte()) != -1)
            {
                // An escaped byte is skipped whole, so "\)" or "\(" does not change the depth
                // count while the rest is skipped.
                if (current == '\\')
                    this.stream.ReadByte();
                else if (current == '(')
                    depth++;
                else if (current == ')')
                    depth--;
            }

            // The number of bytes stored, which is never more than `buffer.Length`.
            return result;
        }

        /// <summary>
        /// Decodes a hex string whose '&lt;' `SaveNode` has consumed. Hex digits are paired into
        /// bytes, whitespace and other bytes are ignored, and reading ends at '&gt;' or end of
        /// data, where `result` takes the count. "&lt;48 65&gt;" gives 0x48 and 0x65, 2 bytes. A
        /// trailing unpaired digit only sets `high` and is never written.
        /// </summary>
        internal int FormatBookmark(byte[] buffer)
        {
            int length = 0, result = 0;
            bool hasHighDigit = false;
            int high = 0;
            while (length < buffer.Length)
            {
                int current = this.stream.ReadByte();
                switch (current)
                {
                    case -1:
                        result = length;
                        length = buffer.Length;
                        break;
                    case 0x00:
                    case 0x09:
                    case 0x0a:
                    case 0x0c:
                    case 0x0d:
                    case 0x20:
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
                        if (hasHighDigit)
                        {
                            // Combines the stored high digit with this low digit; 'F' then 'f'
                            // gives 15 * 16 + 15 = 255.
                            buffer[length] = (byte)((high * 0x10) + SplitDockingPane(current));
                            length++;
                        }
                        else
                        {
                            high = SplitDockingPane(current);
                        }

                        // The flag alternates, so digits act as high and low in turn, even across
                        // skipped whitespace.
                        hasHighDigit = !hasHighDigit;
                        break;
                    case '>':
                        result = length;
                        length = buffer.Length;
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the next token's length and sets its kind. End of data gives `nameHandle` with
        /// the length so far. A name gives `rootTimer`. A literal string and a hex string both give
        /// `firstWindow`. "&lt;&lt;" gives `fontHandle`, "&gt;&gt;" gives `currentVariable`, and [
        /// ] { } each give their own kind with length 0. Numbers come from `OrderStub`, and other
        /// words are read by `HideBuilder` and classified by `IncreaseXmlFile`. A stray ')' or a
        /// single '&gt;' gives `fontHeader` and -1.
        /// </summary>
        internal int SaveNode(byte[] buffer, out QueueSettings kind)
        {
            int length = 0, current = 0;
            bool reading = true;
            while (reading)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1:
                        kind = QueueSettings.nameHandle;
                        return length;
                    case 0x00:
                    case 0x09:
                    case 0x0c:
                    case 0x0a:
                    case 0x0d:
                    case 0x20:
                        // After skipping, `continue` re-enters the loop, so any amount of
                        // whitespace and comments can come before a token.
                        NavigateSelection();
                        continue;
                    // '%' starts a comment that runs to the end of the line.
                    case 0x25:
                        GenerateTreeNode();
                        continue;
                    case 0x2f:
                        length = HideBuilder(buffer);
                        kind = QueueSettings.rootTimer;
                        return length;
                    case '(':
                        length = ListProject(buffer);
                        kind = QueueSettings.firstWindow;
                        return length;
                    case ')':
                        kind = QueueSettings.fontHeader;
                        reading = false;
                        break;
                    // The byte after '<' is peeked. "<<" consumes both bytes; otherwise the step
                    // back lets `FormatBookmark` start at the first byte inside the hex string.
                    case '<':
                        current = this.stream.ReadByte();
                        if (current == '<')
                        {
                            kind = QueueSettings.fontHandle;
                        }
                        else
                        {
                            this.stream.Seek(-1, System.IO.SeekOrigin.Current);

                            length = FormatBookmark(buffer);
                            kind = QueueSettings.firstWindow;
                        }

                        return length;
                    case '>':
                        current = this.stream.ReadByte();
                        if (current == '>')
                        {
                            kind = QueueSettings.currentVariable;
                            return length;
                        }

                        // A '>' not followed by a second '>' cannot start a token, so it falls
                        // through to `fontHeader` and -1.
                        kind = QueueSettings.fontHeader;
                        reading = false;
                        break;
                    case '[':
                        kind = QueueSettings.generatorHeader;
                        return length;
                    case ']':
                        kind = QueueSettings.pathLength;
                        return length;
                    case '{':
                        kind = QueueSettings.nodeSet;
                        return length;
                    case '}':
                        kind = QueueSettings.cancelEnabled;
                        return length;
                    case 0x2b:
                    case 0x2d:
                    case 0x2e:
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
                        // The byte is pushed back so `OrderStub` reads the sign, dot or digit
                        // itself and decides the number's kind.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        length = OrderStub(buffer, out kind);
                        return length;
                    default:
                        // The first byte is pushed back so `HideBuilder` stores it; only the
                        // `length` bytes just read are passed on for keyword matching.
                        this.stream.Seek(-1, System.IO.SeekOrigin.Current);
                        length = HideBuilder(buffer);
                        kind = IncreaseXmlFile(buffer, length);
                        return length;
                }
            }

            // Reached only from the ')' and single '>' cases, which clear `reading`.
            kind = QueueSettings.fontHeader;
            return -1;
        }
    }
}
