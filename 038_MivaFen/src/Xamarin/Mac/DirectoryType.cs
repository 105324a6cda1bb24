/*
 * Loads a counted table of 6-byte entries from the stream and keeps each entry as three integers
 * keyed by its first value. Callers then look entries up by key, or search in reverse on the third
 * value. The whole table is parsed in the constructor, so every lookup runs against a fixed
 * dictionary.
 */
namespace MivaFen.Xamarin.Mac
{
    internal sealed class DirectoryType : ContextSerializer
    {
        /// <summary>
        /// Keys are the boxed first values; a later entry with the same first value replaces the
        /// earlier one.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<object, object> _offsetDictionary = new System.Collections.Generic.Dictionary<object, object>();

        static DirectoryType()
        {
            variableCollection = 1667523942;
        }

        internal DirectoryType(TemplateStream stream, int offset)
            : base(stream, offset)
        {
            QuoteImage();
        }

        internal int LoadImage { get;private set; }

        /// <summary>
        /// Scans every entry and returns the first value of one whose third value equals
        /// imageOffset; when none matches, the argument comes back unchanged, so a miss looks like
        /// a mapping to itself.
        /// </summary>
        internal int CheckDatabase(int imageOffset)
        {
            var enumerator = ((System.Collections.IEnumerator) _offsetDictionary.Keys.GetEnumerator());
            while (enumerator.MoveNext())
            {
                var entry = (int[]) _offsetDictionary[enumerator.Current];
                if (imageOffset == CheckAssistant(entry))
                {
                    return CheckDatabase(entry);
                }
            }

            return imageOffset;
        }

        /// <summary>
        /// Looks up by first value; a key not in the table makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        internal int OpenStream(int imageOffset)
        {
            return OpenStream((int[]) _offsetDictionary[imageOffset]);
        }

        internal int CheckAssistant(int imageOffset)
        {
            return CheckAssistant((int[]) _offsetDictionary[imageOffset]);
        }

        private void QuoteImage()
        {
            var num = new byte[8];
            windowLength.RebuildIcon(nodeToken);
            windowLength.DisposeXmlFile(num, 0, 2);
            // The count is masked to 0..65535, so at most that many entries are read.
            LoadImage = MenuSet.DetachConnection(num, 0) & 65535;
            // Entries start right after the 2-byte count and are read back to back, e.g. the third
            // entry begins at nodeToken + 2 + 12.
            var num2 = nodeToken + 2;
            windowLength.RebuildIcon(num2);
            for (var i = 0; i < LoadImage; i++)
            {
                // The 8-byte buffer is reused; only its first 6 bytes are refilled, and the
                // helpers below split them at offsets 0, 2 and 4.
                windowLength.DisposeXmlFile(num, 0, 6);
                var array = new int[3];
                array[0] = CheckDatabase(num);
                array[1] = OpenStream(num);
                array[2] = CheckAssistant(num);
                _offsetDictionary[array[0]] = array;
            }
        }

        private static int CheckDatabase(byte[] buffer)
        {
            return MenuSet.DetachConnection(buffer, 0);
        }

        private static int OpenStream(byte[] buffer)
        {
            return MenuSet.DetachConnection(buffer, 2);
        }

        private static int CheckAssistant(byte[] buffer)
        {
            return MenuSet.DetachConnection(buffer, 4);
        }

        private static int CheckDatabase(int[] index)
        {
            return index[0];
        }

        private static int OpenStream(int[] index)
        {
            return index[1];
        }

        private static int CheckAssistant(int[] index)
        {
            return index[2];
        }
    }
}
