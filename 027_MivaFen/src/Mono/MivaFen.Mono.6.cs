/*
 * Provides byte and text conversions, Java-style unsigned right shifts, a character tokenizer, a
 * length-prefixed string table loaded from an embedded resource, and a wrapper around a container
 * dictionary. The tokenizer and ReferenceService both call PaneStack.CleanServer, so reading them
 * first runs PaneStack's static constructor and loads categoryList. Each table lookup reads a
 * length prefix at the given offset and decodes the UTF-16 text after it. ReferenceService keeps
 * its IconAttribute field and the dictionary's D entry in step whenever the property is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    // byte, text and bit shift helpers
    internal class PathScope
    {
        
        // converts signed bytes to unsigned bytes
        internal static byte[] DisableToolbox(sbyte[] values)
        {
            byte[] result = null;
            if (values != null)
            {
                // A null input returns null instead of an empty array, so callers must check for
                // null.
                result = new byte[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // The cast reinterprets the bits, so negative values wrap: -1 becomes 255 and
                    // -128 becomes 128.
                    result[i] = (byte)values[i];
                }
            }
            return (result);
        }
        
        // encodes text as UTF-8 bytes
        internal static byte[] DisableToolbox(string text)
        {
            return (Encoding.UTF8.GetBytes(text));
        }
        
        // decodes UTF-8 bytes to characters
        internal static char[] CleanServer(byte[] bytes)
        {
            return (Encoding.UTF8.GetChars(bytes));
        }
        
        // unsigned right shift
        internal static int SortActivator(int value, int shift)
        {
            unchecked // discard overflow exceptions
            {
                if (value >= 0)
                {
                    return (value >> shift);
                }
                // For a negative value, the arithmetic shift copies sign bits, and adding 2 <<
                // ~shift cancels them. The shift count is masked to 5 bits, so ~shift acts as 31 -
                // shift. Example: value -8, shift 1 gives -4 plus int.MinValue, which wraps to
                // 2147483644, the same as 0xFFFFFFF8 >>> 1. With shift 0 the added term shifts out
                // to 0.
                return ((value >> shift) + (2 << ~shift));
            }
        }

        // unsigned right shift
        internal static long SortActivator(long value, int shift)
        {
            unchecked // discard overflow exceptions
            {
                if (value >= 0)
                {
                    return (value >> shift);
                }
                // Same method as the int version, but the long shift count is masked to 6 bits, so
                // ~shift acts as 63 - shift and 2L << (63 - shift) cancels the copied sign bits.
                return ((value >> shift) + (2L << ~shift));
            }
        }
        
        // splits text into tokens
        internal class OutlineResolver : IEnumerator
        {
            
            // text to split
            private readonly char[] chars;
            
            // current position in the text
            private long position;
            
            // whether delimiters are returned as tokens
            private readonly bool returnDelimiters;
            
            // delimiter characters
            private string delimiters = PaneStack.CleanServer(655335);

            // creates a tokenizer for the given text
            internal OutlineResolver(string text)
            {
                // Copies the text into a char array that the readers index by position. A null
                // text throws here.
                this.chars = text.ToCharArray();
                returnDelimiters = false;
            }

            // moves to the next token
            bool IEnumerator.MoveNext()
            {
                // Only peeks: FreeTemplate restores the position, so MoveNext never advances.
                // Reading Current is what consumes a token, and each read consumes one more.
                return (UncheckQueue());
            }

            // resets the enumerator
            void IEnumerator.Reset()
            {
                ResolveSymbol();
            }

            // current token
            object IEnumerator.Current
            {
                get { return (IncreaseLine); }
            }
            
            // next token
            internal object IncreaseLine
            {
                get { return (JoinStub()); }
            }

            // tests whether more tokens follow
            internal bool UncheckQueue()
            {
                return (FreeTemplate());
            }
            
            // resets the tokenizer
            internal void ResolveSymbol()
            {
            }

            // reads the next token
            internal string JoinStub()
            {
                return (JoinStub(delimiters));
            }

            // reads the next token using the given delimiters
            internal string JoinStub(string delimiters)
            {
                this.delimiters = delimiters;
                // Once every character has been consumed, further reads throw. FreeTemplate turns
                // that exception into false. Empty text fails on the first read.
                if (position == this.chars.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Array.IndexOf(delimiters.ToCharArray(), this.chars[position]) != -1 && returnDelimiters)
                {
                    return (this.chars[position++].ToString());
                }
                // The token ends at the next delimiter but leaves it unconsumed. The next call
                // skips it as a leading delimiter. Example: "a,b" with ',' returns "a" at position
                // 1, then "b" at position 3.
                return (JoinStub(delimiters.ToCharArray()));
            }

            // tests whether a token can be read without moving on
            internal bool FreeTemplate()
            {
                // Saves the position so the finally block can undo the trial read whether it
                // succeeds or throws.
                var start = position;
                try
                {
                    var token = JoinStub();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return (false);
                }
                finally 
                {
                    position = start;
                }
                return (true);
            }

            private string JoinStub(char[] delimiters)
            {
                var value = "";
                var start = position;
                // skips leading delimiters
                while (Array.IndexOf(delimiters, this.chars[position]) != -1)
                {
                    // If only delimiters remain, the position is moved back to where this call
                    // started, so a failed read leaves the tokenizer unchanged.
                    if (++position == this.chars.Length)
                    {
                        position = start;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                // reads until delimiter
                while (Array.IndexOf(delimiters, this.chars[position]) == -1)
                {
                    value += this.chars[position];
                    // Reaching the end ends the token without an exception. The next call then
                    // hits the end check in JoinStub(string) and throws.
                    if (++position == this.chars.Length)
                    {
                        break;
                    }
                }
                return (value);
            }
        }
    }
    
    // embedded string table
    internal class PaneStack
    {
        // string table data
        internal static readonly byte[] categoryList;
        
        // loads the string table from the assembly resources
        static PaneStack()
        {
            if (categoryList == null)
            {
                // The resource name is kept Base64-encoded and decoded to UTF-8 text before the
                // manifest lookup.
                var encoded = "WGZpbml1bS5QZGYuTW9ubyQ=";
                byte[] bytes = Convert.FromBase64String(encoded);
                encoded = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(encoded);
                // The resource stream and 97 are passed to PageTable.ResolveSymbol, and whatever
                // it returns becomes the table that every CleanServer offset reads from.
                categoryList = PageTable.ResolveSymbol(97, stream);
            }
        }

        public PaneStack()
        {
        }

        // retrieves string at offset
        internal static string CleanServer(int offset)
        {
            int length = 0;
            // A clear high bit means a one-byte length from 0 to 127, and the text starts at the
            // next byte.
            if ((PaneStack.categoryList[offset] & 0x80) == 0)
            {
                length = PaneStack.categoryList[offset];
                ++offset;
            }
            else if ((PaneStack.categoryList[offset] & 0x40) == 0)
            {
                // With prefix 10, the low 6 bits and the next byte form a 14-bit big-endian
                // length. Example: 0x81 0x02 gives 258.
                length = (PaneStack.categoryList[offset] & ~(0x80)) << 8;
                length |= PaneStack.categoryList[offset + 1];
                offset += 2;
            }
            else
            {
                // With prefix 11, the low 6 bits and the next three bytes form a 30-bit big-endian
                // length, which is never negative.
                length = (PaneStack.categoryList[offset] & ~(0x80 + 0x40)) << 24;
                length |= PaneStack.categoryList[offset + 1] << 16;
                length |= PaneStack.categoryList[offset + 2] << 8;
                length |= PaneStack.categoryList[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without decoding.
            if (length < 1)
            {
                return (string.Empty);
            }

            // The length counts bytes, not characters: 258 bytes decode as 129 UTF-16
            // little-endian chars.
            string stringValue = Encoding.Unicode.GetString(PaneStack.categoryList, offset, length);
            // Interning makes repeated lookups of the same offset return one shared instance.
            return (string.Intern(stringValue));
        }
    }

    // media clip data dictionary
    internal class ReferenceService
    {
        // underlying dictionary
        private PdfCosDictionaryContainer dictionary;
        
        // clip data
        private IconAttribute clipData;

        internal ReferenceService()
        {
            // A new instance starts with an S entry set to MCD and a nested P dictionary that
            // holds a TF string from the string table.
            dictionary = new PdfCosDictionaryContainer();
            dictionary[PdfNames.S] = PdfNames.MCD;

            var dict = new PdfCosDictionary();
            dict[PdfNames.TF] = (new PdfCosString(PaneStack.CleanServer(26611)));
            dictionary[PdfNames.P] = dict;
        }
        
        // Gets or sets the underlying dictionary.
        internal PdfCosDictionaryContainer SortActivator
        {
            get
            {
                return (dictionary);
            }
            set
            {
                dictionary = value;
            }
        }

        // Gets or sets the clip name.
        internal string ViewPath
        {
            get
            {
                // The getter looks up a key taken from the string table, with "" as the second
                // argument. The setter writes to PdfNames.N.
                return (dictionary.GenerateClient(PaneStack.CleanServer(16077), (string)""));
            }
            set
            {
                dictionary[PdfNames.N] = (new PdfCosString(value));
            }
        }
        
        // Gets or sets the content type.
        public string DisableBuilder
        {
            get
            {
                // Same pattern as ViewPath: the getter uses a string-table key, and the setter
                // writes PdfNames.CT.
                return (dictionary.GenerateClient(PaneStack.CleanServer(26604), ""));
            }
            set
            {
                dictionary[PdfNames.CT] = (new PdfCosString(value));
            }
        }
        
        // Gets or sets the clip data.
        internal IconAttribute DisconnectConnection
        {
            get
            {
                return (clipData);
            }
            set
            {
                clipData = value;
                // The D entry mirrors the clip's SortActivator dictionary at the moment it is
                // assigned. Clearing the clip assigns null to D.
                if (clipData != null)
                {
                    dictionary[PdfNames.D] = clipData.SortActivator;
                }
                else
                {
                    dictionary[PdfNames.D] = null;
                }
            }
        }
    }
}
