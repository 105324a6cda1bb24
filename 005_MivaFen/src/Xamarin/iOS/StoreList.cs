 /*
  * Byte and text conversion helpers plus a character tokenizer. UpdateFile and CheckConnection
  * convert between signed bytes, UTF-8 bytes and characters, SavePartition performs an unsigned
  * right shift on signed integers, and ConnectionLoader splits a string into tokens separated by
  * delimiter characters.
  */
 using System; 
  
 namespace MivaFen.Xamarin.iOS 
 { 
     internal class StoreList 
     { 
         /// <summary>
         /// A null input gives null; each value keeps its bit pattern, so in the default unchecked
         /// context -1 becomes 255.
         /// </summary>
         internal static byte[] UpdateFile(sbyte[] values) 
         { 
             byte[] array = null; 
             if (values != null) 
             { 
                 array = new byte[values.Length]; 
                 for (int i = 0; i < values.Length; i++) 
                 { 
                     array[i] = (byte) values[i]; 
                 } 
             } 
             return array; 
         } 
  
         internal static byte[] UpdateFile(string text) => System.Text.Encoding.UTF8.GetBytes(text); 
  
         internal static char[] CheckConnection(byte[] bytes) => System.Text.Encoding.UTF8.GetChars(bytes); 
  
         /// <summary>
         /// For negative values the arithmetic shift is corrected by adding 2 to the power (32 -
         /// shift), which relies on wrap-around. For example, -8 shifted by 1 gives -4 plus
         /// int.MinValue, which wraps to 2147483644, the same result as shifting the unsigned bit
         /// pattern. With a shift of 0 the added term is 0.
         /// </summary>
         internal static int SavePartition(int value, int shift) 
         { 
             if (value >= 0) return value >> shift; 
             else return (value >> shift) + (2 << ~shift); 
         } 
  
         /// <summary>
         /// The 64-bit version applies the same correction, adding 2 to the power (64 - shift).
         /// </summary>
         internal static long SavePartition(long value, int shift) 
         { 
             if (value >= 0) return value >> shift; 
             else return (value >> shift) + (2L << ~shift); 
         } 
  
         /// <summary>
         /// MoveNext only peeks, while each read of Current consumes a token, so reading Current
         /// twice after one MoveNext skips a token.
         /// </summary>
         internal class ConnectionLoader : System.Collections.IEnumerator 
         { 
             private long position; 
             private readonly char[] chars; 
             private readonly bool returnDelimiters; 
             private string delimiters = ComponentService.CheckConnection(655685); 
  
             internal ConnectionLoader(string text) 
             { 
                 this.chars = text.ToCharArray(); 
                 returnDelimiters = false; 
             } 
  
             bool System.Collections.IEnumerator.MoveNext() => SearchTreeNode(); 
             void System.Collections.IEnumerator.Reset() => FreePane(); 
  
             object System.Collections.IEnumerator.Current => NavigateAssembly; 
  
             internal object NavigateAssembly => ConnectPage(); 
  
             internal bool SearchTreeNode() => RemovePlugin(); 
  
             internal void FreePane() { } 
  
             internal string ConnectPage() => ConnectPage(delimiters); 
  
             internal string ConnectPage(string delimiters) 
             { 
                 // Passing delimiters replaces the stored set, so later calls without arguments
                 // use it too; an exhausted input throws ArgumentOutOfRangeException.
                 this.delimiters = delimiters; 
                 if (position == this.chars.Length) 
                 { 
                     throw new ArgumentOutOfRangeException(); 
                 } 
                 else if (Array.IndexOf(delimiters.ToCharArray(), this.chars[position]) is int c && c != -1 && returnDelimiters) 
                 { 
                     return this.chars[position++].ToString(); 
                 } 
                 else 
                 { 
                     return ConnectPage(delimiters.ToCharArray()); 
                 } 
             } 
  
             internal bool RemovePlugin() 
             { 
                 // Position is restored in finally whether or not a token is found, so this
                 // lookahead never consumes input.
                 long savedPosition = position; 
                 try 
                 { 
                     var s = ConnectPage(); 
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
  
             private string ConnectPage(char[] delimiters) 
             { 
                 string token = ""; 
                 long savedPosition = position; 
                 // Leading delimiters are skipped, and if only delimiters remain, position is
                 // restored and the call throws. For example, in "a,,b" with ',' the first call
                 // returns "a" and stops at the comma, and the next call skips both commas and
                 // returns "b".
                 while (Array.IndexOf(delimiters, this.chars[position]) != -1) 
                 { 
                     if ((++position) == this.chars.Length) 
                     { 
                         position = savedPosition; 
                         throw new ArgumentOutOfRangeException(); 
                     } 
                 } 
                 while (Array.IndexOf(delimiters, this.chars[position]) == -1) 
                 { 
                     token += this.chars[position].ToString(); 
                     if ((++position) == this.chars.Length) 
                     { 
                         break; 
                     } 
                 } 
                 return token; 
             } 
         } 
     } 
 } 
