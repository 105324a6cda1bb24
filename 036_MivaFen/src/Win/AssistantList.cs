/*
 * Holds text for character codes, either empty or copied for codes 0 to 255 from another PathToken
 * encoding. containerToken maps a code to its text, and queryMap maps a code to a flag. Codes
 * copied from the source get flag 1, and CloseNode can set any other flag. ClearPartition reads
 * the text back as characters. On the way it blanks one special value for code 0 and swaps single
 * Unicode ligature characters for longer strings.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class AssistantList : NodeSettings
    {
        /// <summary>
        /// Per-code flag. 1 marks text copied from the source encoding, and 2 is what
        /// SearchSelection tests for. ListTextFile treats a code that has no entry here as absent.
        /// </summary>
        private Dictionary<int, int> queryMap;
        private Dictionary<int, string> containerToken;

        internal AssistantList() : base()
        {
            containerToken = new Dictionary<int, string>();
            queryMap = new Dictionary<int, int>();
        }

        /// <summary>
        /// Copies the text for all 256 single-byte codes from the given encoding and gives each
        /// code flag 1. With null, both tables stay empty and SortClient reports true.
        /// </summary>
        internal AssistantList(PathToken previousFont) : this()
        {
            if (previousFont != null)
            {
                char[] chs = null;
                for (int i = 0; i < 256; i++)
                {
                    chs = previousFont.ClearPartition(i);
                    containerToken[i] = new string(chs);
                    queryMap[i] = 1;
                }
            }
        }

        internal bool SortClient => containerToken.Count == 0;

        /// <summary>
        /// A code counts as present only when it has a flag. Flag 1 is enough on its own, but any
        /// other flag also needs text. Example: CloseNode(65, 2) without LoadActivator(65, ...)
        /// gives false.
        /// </summary>
        internal bool ListTextFile(int previousFont)
        {
            bool result = false;
            if (queryMap.ContainsKey(previousFont))
            {
                if (queryMap[previousFont] == 1)
                {
                    result = true;
                }
                else
                {
                    result = containerToken.ContainsKey(previousFont);
                }
            }

            return result;
        }

        internal bool SearchSelection(int previousFont)
        {
            bool result = false;
            if (queryMap.ContainsKey(previousFont) && queryMap[previousFont] == 2)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The second argument is the flag value, even though it shares a name with the text table.
        /// </summary>
        internal void CloseNode(int previousFont, int containerToken)
        {
            queryMap[previousFont] = containerToken;
        }

        /// <summary>
        /// Stores or replaces a code's text without touching its flag, so ListTextFile sees the
        /// code only once it also has a flag.
        /// </summary>
        internal override void LoadActivator(int previousFont, string containerToken)
        {
            this.containerToken[previousFont] = containerToken;
        }

        /// <summary>
        /// Retrieves the Unicode character based on the provided code.
        /// </summary>
        /// <param name="previousFont">The code to get Unicode character.</param>
        /// <returns>Unicode character code.</returns>
        internal override int BatchBuildAssembly(char previousFont)
        {
            return -1;
        }

        /// <summary>
        /// Converts the specified code to a PDF ISO value.
        /// </summary>
        /// <param name="previousFont">The code to convert.</param>
        /// <returns>PDF ISO value.</returns>
        internal override char[] ClearPartition(int previousFont)
        {
            string str = "";
            if (this.containerToken.ContainsKey(previousFont))
            {
                str = this.containerToken[previousFont];
            }
            // Code 0 carrying this one specific text is reported as empty.
            if (previousFont == 0 && str == BitmapOptions.ListMethod(159402))
            {
                str = "";
            }

            if (str != null)
            {
                int strLen = str.Length;
                if (strLen == 1)
                {
                    // Only one-character texts are rewritten. A lone ligature from U+FB00 to
                    // U+FB06 becomes the string BitmapOptions.ListMethod returns for that case,
                    // and longer texts pass through unchanged.
                    switch (str[0])
                    {
                        case 'ﬀ':
                            str = BitmapOptions.ListMethod(531921);
                            break;
                        case 'ﬁ':
                            str = BitmapOptions.ListMethod(161854);
                            break;
                        case 'ﬂ':
                            str = BitmapOptions.ListMethod(161859);
                            break;
                        case 'ﬃ':
                            str = BitmapOptions.ListMethod(531926);
                            break;
                        case 'ﬄ':
                            str = BitmapOptions.ListMethod(531933);
                            break;
                        case 'ﬅ':
                            str = BitmapOptions.ListMethod(640975);
                            break;
                        case 'ﬆ':
                            str = BitmapOptions.ListMethod(531940);
                            break;
                        default:
                            break;
                    }
                }
            }

            return str.ToCharArray();
        }

        internal override byte[] FormatToolbox(string previousFont)
        {
            return null;
        }

        internal override int FormatToolbox(string previousFont, byte[] containerToken, int reasonSet)
        {
            return 0;
        }

        internal override string SplitClient(byte[] previousFont, int containerToken, int reasonSet)
        {
            return null;
        }
    }
}
