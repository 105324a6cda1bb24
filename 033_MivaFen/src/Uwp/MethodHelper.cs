/*
 * Holds an array of Unicode code points next to a ControlToken, and splits the text they spell
 * into words.
 */
using System.Text;

namespace MivaFen.Uwp
{
    internal class MethodHelper
    {
        private int[] keywordsSet;
        private ControlToken handlerInstance;

        internal MethodHelper(int[] keywordsSet, ControlToken handlerInstance)
        {
            this.keywordsSet = keywordsSet;
            this.handlerInstance = handlerInstance;
        }

        internal int[] OrderPane
        {
            get { return keywordsSet; }
        }

        internal ControlToken CloseConfig
        {
            get { return handlerInstance; }
        }

        internal string[] DisconnectBitmap()
        {
            var keywordStructCollection = new StringBuilder();
            // char.ConvertFromUtf32 throws for surrogate values or values above 0x10FFFF. Code
            // points above 0xFFFF append two chars.
            for (var i = 0; i < keywordsSet.Length; i++) keywordStructCollection.Append(char.ConvertFromUtf32(keywordsSet[i]));

            // Splits only on space and newline and drops empty entries. For example, "a  b\n"
            // gives ["a", "b"], and an empty array gives no words.
            return keywordStructCollection.ToString().Split(new[] {' ', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
