/*
 * Maps text to single bytes and back through two parallel tables: activeContainer holds characters
 * and fontCache holds the byte for the same position, so the character at index k encodes as
 * fontCache[k]. Subclasses fill both tables before use. OrderComponent can splice activeContainer,
 * which changes what later calls produce.
 */
using System;
using MivaFen.Core.Encodings;
namespace MivaFen.Win
{
    class ImageTree : PdfEncoding
    {
        /// <summary>
        /// Character table; position k pairs with fontCache[k].
        /// </summary>
        protected string activeContainer;
        protected byte[] fontCache;
        internal ImageTree()
        {
            fontCache = new byte[256];
        }
        internal override void OrderComponent(int dataSet, string keywordsList)
        {
            // Finds the table slot for this byte, then replaces the single character there with
            // the given string; e.g. slot 3 in "abcd" with "xy" gives "abcxy".
            int Index = Array.IndexOf(fontCache, (byte)dataSet);
            if (Index != -1)
            {
                string strippedList = activeContainer.Substring(0, Index);
                string tmpDatabaseList = activeContainer.Substring(Index + 1);
                activeContainer = strippedList + keywordsList + tmpDatabaseList;
            }
        }
        internal override int TestBitmap(char dataSet)
        {
            return activeContainer.IndexOf(dataSet);
        }
        internal override char[] ExitDevice(int dataSet)
        {
            int Index = Array.IndexOf(fontCache, (byte)dataSet);
            return new char[] { activeContainer[Index] };
        }
        internal override byte[] BuildTreeNode(string dataSet)
        {
            if (dataSet == null)
            {
                return null;
            }
            byte[] coordEnabled = new byte[dataSet.Length];
            for (int i = 0; i < dataSet.Length; i++)
            {
                int Index = activeContainer.IndexOf(dataSet[i]);

                // A character missing from the table passes through as its own code if that fits
                // in a byte, otherwise it becomes 32; e.g. an unlisted 'é' (233) encodes as 233.
                coordEnabled[i] = Index >= 0 ?
                    fontCache[Index] :
                    dataSet[i] <= 255 ? (byte)dataSet[i] : (byte)32;
            }
            return coordEnabled;
        }
        internal override int BuildTreeNode(string dataSet, byte[] keywordsList, int lineList)
        {
            if (string.IsNullOrEmpty(dataSet))
            {
                return 0;
            }
            // Writes as many bytes as the shorter of the text and the whole buffer, starting at
            // lineList, and returns that count.
            int scene = Math.Min(dataSet.Length, keywordsList.Length);
            for (int i = 0; i < scene; i++)
            {
                int Index = activeContainer.IndexOf(dataSet[i]);
                keywordsList[lineList + i] = Index >= 0 ?
                    fontCache[Index] :
                    dataSet[i] <= 255 ? (byte)dataSet[i] : (byte)32;
            }
            return scene;
        }
        internal override string UpdateMenuItem(byte[] dataSet, int keywordsList, int lineList)
        {
            if (dataSet == null)
            {
                return null;
            }
            char[] currentList = new char[lineList];
            // Decodes lineList bytes starting at offset keywordsList, mapping each byte through
            // fontCache to its table character.
            for (int i = keywordsList; i < keywordsList + lineList; i++)
            {
                int Index = Array.IndexOf(fontCache, dataSet[i]);
                currentList[i - keywordsList] = activeContainer[Index];
            }
            return new string(currentList);
        }
        internal override bool EditComponent(string dataSet)
        {
            if (dataSet != null)
            {
                // Null or empty text counts as encodable; any character outside the table returns
                // false.
                for (int i = 0; i < dataSet.Length; i++)
                {
                    if (activeContainer.IndexOf(dataSet[i]) == -1)
                    {
                        return false
                            ;
                    }
                }
            }
            return true;
        }
    }
}
