/*
 * Holds a code-point array together with a ClientProvider, and on demand turns the code points
 * into text split into words; the array reference is kept as passed.
 */
using System.Text;

namespace MivaFen.Uwp
{
    internal class AssemblyProvider
    {
        private int[] codePoints;
        private ClientProvider client;

        internal AssemblyProvider(int[] codePoints, ClientProvider client)
        {
            this.codePoints = codePoints;
            this.client = client;
        }

        internal int[] ResolveSymbol => codePoints;

        internal ClientProvider CheckLine => client;

        /// <summary>
        /// Builds the text one code point at a time, so 97,32,32,98 gives "a  b" and then
        /// {"a","b"}, because empty entries between the spaces are dropped. Only spaces and
        /// newlines separate words.
        /// </summary>
        internal string[] GenerateServer()
        {
            var builder = new StringBuilder();

            for (int i = 0; i < codePoints.Length; i++)
            {
                builder.Append(char.ConvertFromUtf32(codePoints[i]));
            }

            return builder.ToString().Split(new[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
