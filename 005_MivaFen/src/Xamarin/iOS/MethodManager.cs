/*
 * Provides a string tokenizer exposed as a non-generic IEnumerator, plus static helpers for byte
 * conversion and unsigned-style right shifts. In ConfigContext, MoveNext only checks whether
 * another token exists and then restores the position, while reading Current consumes the next
 * token. Each read of Current therefore advances, and Reset does nothing.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class MethodManager
    {
        #region Nested type: ConfigContext

        internal class ConfigContext : System.Collections.IEnumerator
        {
            #region Implementation of IEnumerator

            bool System.Collections.IEnumerator.MoveNext()
            {
                return OpenContext();
                
            }

            void System.Collections.IEnumerator.Reset()
            {
                RemoveDirectory();
                
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return ReplaceToolbar;
                    
                }
            }

            #endregion

            #region Enumerator Members

            internal bool OpenContext()
            {
                return FindXmlFile();
                
            }

            internal void RemoveDirectory()
            {
                
            }

            internal object ReplaceToolbar
            {
                get
                {
                    return ShowActivity();
                    
                }
            }

            #endregion

            #region Methods

            #region Internal Methods

            internal string ShowActivity()
            {
                
                return ShowActivity(_delimiters);
                
                
                
            }
            
            /// <summary>
            /// Remembers the given delimiters for later calls, then throws
            /// ArgumentOutOfRangeException once the position reaches the end of the text. The
            /// branch that returns a lone delimiter runs only when _returnDelimiters is true, and
            /// the constructor sets it false.
            /// </summary>
            internal string ShowActivity(string activeKeywords)
            {
                _delimiters = activeKeywords;
                if(_position == _text.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if(System.Array.IndexOf(activeKeywords.ToCharArray(), _text[_position])!= -1 && _returnDelimiters)
                {
                    return _text[_position++].ToString();
                }
                return ShowActivity(activeKeywords.ToCharArray());
                
                
            }

            /// <summary>
            /// Reports whether a token remains by reading one, then restoring the position in
            /// finally, whether the read succeeded or threw.
            /// </summary>
            internal bool FindXmlFile()
            {
                
                
                long position = _position;
                try
                {
                    string key = ShowActivity();
                }
                catch(     ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    _position = position;
                }
                return true;
                
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Skips delimiters, then collects characters up to the next delimiter or the end. For
            /// "  ab c" the first call skips two spaces, returns ab and stops at index 4. The next
            /// call returns c and leaves the position at the end. If only delimiters remain, the
            /// position is restored and ArgumentOutOfRangeException is thrown.
            /// </summary>
            private string ShowActivity(char[] activeKeywords)
            {
                string key = "";

                long position = _position;
                while(System.Array.IndexOf(activeKeywords, _text[_position])!= -1)
                {
                    if (++_position == _text.Length)
                    {
                        _position = position;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while(System.Array.IndexOf(activeKeywords, _text[_position]) == -1) // read key until next non key value is found
                {
                    key += _text[_position].ToString();
                    if (++_position == _text.Length)
                    {
                        break;
                    }
                }
                return key;
                
                
                
            }
        
            #endregion

            #region Fields

            readonly char[] _text;
            long _position;
            readonly bool _returnDelimiters;
            /// <summary>
            /// Default delimiters are space, tab, newline, carriage return and form feed.
            /// </summary>
            string _delimiters = " \t\n\r\f";
            #endregion

            #region Constructors

            internal ConfigContext(string activeValue)
            {
                _text = activeValue.ToCharArray();
                _returnDelimiters = false;
                
            }
        
            #endregion
            
            #endregion
        }

        #endregion


        #region Methods

        internal static byte[] ConnectComponent(sbyte[] activeValue)
        {
            
            byte[] result = null;
            if (activeValue != null)
            {
                // A null array gives null. Otherwise each signed byte is reinterpreted, so in an
                // unchecked context -1 becomes 255.
                result = new byte[activeValue.Length];
                for (int i = 0; i < activeValue.Length; i++)
                {
                    result[i]= (byte)activeValue[i];
                }
            }
            return result;
            
            
        }

        internal static byte[] ConnectComponent(string activeValue)
        {

            return Encoding.UTF8.GetBytes(activeValue);
            
            
            
        }

        internal static char[] TestLine(byte[] activeValue)
        {
            return Encoding.UTF8.GetChars(activeValue);
            
            
        }
        
        /// <summary>
        /// Emulates an unsigned right shift. For a negative value, ~bits masked to five bits is 31
        /// − bits, so 2 &lt;&lt; ~bits is 2^(32 − bits); adding it clears the sign-extended bits.
        /// Example: −8 &gt;&gt; 1 is −4, and adding int.MinValue wraps to 2147483644, the unsigned
        /// result. With bits 0 the added term is 0.
        /// </summary>
        internal static int CheckVector(int activeValue, int bits)
        {
            if (activeValue >= 0)
            {
                return activeValue >> bits;
            }
            return (activeValue >> bits) + (2 << ~ bits);
            
            
            
        }

        
        /// <summary>
        /// Same for long, where the shift count is masked to six bits, so 2L &lt;&lt; ~bits is
        /// 2^(64 − bits).
        /// </summary>
        internal static long CheckVector(long activeValue, int bits)
        {
            if (activeValue >= 0)
            {
                return activeValue >> bits;
            }
            return (activeValue >> bits) + (2L << ~ bits);
            
            
        }

        #endregion
    }
}
