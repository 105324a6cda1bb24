/*
 * Low-level helpers: sbyte-to-byte copying, UTF-8 conversion, an unsigned right shift for int and
 * long, and PaneSettings, a string tokenizer. PaneSettings keeps a read position: reading a token
 * advances it, while a trial read puts it back.
 */
namespace MivaFen.Mono
{
    using System.Text;
    using System;
    using System.Collections;
    
    #nullable enable

    internal class ControlResolver
    {
        public ControlResolver()
        {
        }

        /// <summary>
        /// Returns null for a null input. Otherwise each sbyte keeps its bits, so -1 becomes 255.
        /// </summary>
        internal static byte[] AddCondition(sbyte[]? values)
        {
            byte[]? result = null;
            if (values != null)
            {
                result = new byte[values.Length];
                for (var index = 0; index < values.Length; ++index)
                {
                    result[index] = (byte)values[index];
                }
            }
            return result;
        }

        internal static byte[] AddCondition(string? text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] UncheckAction(byte[] bytes)
        {
            return Encoding.UTF8.GetChars(bytes);
        }

        /// <summary>
        /// Logical right shift. For negatives, ~shift is masked to 31 - shift, so 2 &lt;&lt; ~shift
        /// is 2^(32 - shift), which sets the high bits back to zero under unchecked wraparound.
        /// Example: -8 shifted by 1 gives -4 + int.MinValue, wrapping to 2147483644. With shift 0
        /// the added term wraps to 0.
        /// </summary>
        internal static int HidePackage(int value, int shift)
        {
            int result;
            if (value >= 0)
            {
                result = value >> shift;
            }
            else
            {
                result = (value >> shift) + (2 << ~shift);
            }
            return result;
        }

        /// <summary>
        /// Same method for long: the count is masked to 63 - shift, adding 2^(64 - shift).
        /// </summary>
        internal static long HidePackage(long value, int shift)
        {
            long result;
            if (value >= 0L)
            {
                result = value >> shift;
            }
            else
            {
                result = (value >> shift) + (2L << ~shift);
            }
            return result;
        }
        
        /// <summary>
        /// MoveNext only checks that a token remains and does not move. Each read of Current
        /// consumes a token, so Current should be read once per MoveNext.
        /// </summary>
        internal class PaneSettings : IEnumerator
        {
            private readonly char[] text;
            private long position;
            /// <summary>
            /// Set false in the only constructor, so delimiters are never returned as tokens.
            /// </summary>
            private readonly bool returnDelimiters;
            private string? delimiters = SolutionList.UncheckAction(655651);
            
            internal PaneSettings(string? text)
            {
                this.text = text!.ToCharArray();
                returnDelimiters = false;
            }

            bool IEnumerator.MoveNext()
            {
                return ExitAssembly();
            }

            void IEnumerator.Reset()
            {
                ChangeRegistry();
            }

            object IEnumerator.Current => GenerateGroup;
            
            internal object GenerateGroup => FormatControl();

            internal bool ExitAssembly()
            {
                return ReplaceSymbol();
            }

            internal void ChangeRegistry()
            {
            }

            internal string? FormatControl()
            {
                return FormatControl(delimiters);
            }

            /// <summary>
            /// The given delimiters replace the stored ones for later calls. At the end of the text
            /// this throws ArgumentOutOfRangeException, which ReplaceSymbol treats as "no token
            /// left".
            /// </summary>
            internal string? FormatControl(string newDelimiters)
            {
                delimiters = newDelimiters;
                if (position == text.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Array.IndexOf(newDelimiters.ToCharArray(), text[position]) != -1 &&
                    returnDelimiters)
                {
                    return text[position++].ToString();
                }
                return ReadToken(newDelimiters.ToCharArray());
            }

            /// <summary>
            /// The finally block restores position whether the read succeeds or throws, so checking
            /// never consumes a token.
            /// </summary>
            internal bool ReplaceSymbol()
            {
                var savedPosition = position;

                try
                {
                    var token = FormatControl();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = savedPosition;
                }

                return true;
            }

            /// <summary>
            /// Skips delimiters, then collects characters up to the next delimiter, which is left
            /// unconsumed. With "a,,b" and ",": the first call returns "a" at position 1, the
            /// second returns "b" at 4. If only delimiters remain, position is restored before
            /// throwing.
            /// </summary>
            private string ReadToken(char[] delimiterChars)
            {
                string? token = "";
                var startPosition = position;
                while (Array.IndexOf(delimiterChars, text[position]) != -1)
                {
                    if (++position == text.Length)
                    {
                        position = startPosition;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while (Array.IndexOf(delimiterChars, text[position]) == -1)
                {
                    token += text[position].ToString();
                    if (++position == text.Length)
                    {
                        break;
                    }
                }
                return token;
            }

        }
    }
}
