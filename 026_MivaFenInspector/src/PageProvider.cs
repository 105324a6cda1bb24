/*
 * Defines a ControlScope subclass that keeps a table of per-character entries loaded from
 * ConfigSetDomainLoader and uses them to measure and emit runs of characters. ClosePartition fills
 * the inherited fields and the windowPosition table, so the other overrides rely on it having run
 * first. SortMemory, RebuildCommand and QuoteDevice then look up entries by character, and
 * sessionToken serves as the shared scale factor for wide elements.
 */
namespace MivaFen.Inspector
{
    public class PageProvider : ControlScope
    {
        /// <summary>
        /// Scale factor read in ClosePartition and exposed through ResolveSolution; RebuildCommand
        /// passes it to each entry, and QuoteDevice multiplies by it.
        /// </summary>
        protected double sessionToken;

        public PageProvider()
        { }

        public PageProvider(string logID)
        {
            this.FormatPath = logID;
        }

        public double ResolveSolution { get => sessionToken; set => sessionToken = value; }

        protected override void ClosePartition()
        {
            // Fills the inherited fields first, then walks a fixed range in steps of 26, giving
            // (1263697 - 1262579) / 26 + 1 = 44 table entries.
            outputList = (char)ConfigSetDomainLoader.ReplaceFile(1262563);
            firstPath = (char)ConfigSetDomainLoader.ReplaceFile(1262567);
            sessionToken = ConfigSetDomainLoader.DetachDirectory(1262571);
            managerCount = TextFileTokenDomainLoader.CloneDialog(48508);
            for (int offset = 1262579; offset <= 1263697; offset += 26)
            {
                AddPositionEntry(offset);
            }
        }

        /// <summary>
        /// Reads one record at offset: the key, code and width come from offset, +4 and +8, the
        /// data length from +12, and the data bytes from +16 onward. A repeated key overwrites the
        /// earlier entry.
        /// </summary>
        private void AddPositionEntry(int offset)
        {
            int key = ConfigSetDomainLoader.ReplaceFile(offset);
            int code = ConfigSetDomainLoader.ReplaceFile(offset + 4);
            int width = ConfigSetDomainLoader.ReplaceFile(offset + 8);
            byte[] data = new byte[ConfigSetDomainLoader.ReplaceFile(offset + 12)];
            ConfigSetDomainLoader.ClearFile(data, offset + 16);
            this.windowPosition[(char)key] = new AssemblyEventArgs((char)code, width, data);
        }

        protected internal override char[] SortMemory()
        {
            // Only when activeCancel is set does this produce output; otherwise it returns null.
            if (activeCancel)
            {
                int total = ConfigSetDomainLoader.ReplaceFile(1263723);
                // Sums the DetachDirectory of the entry for each selected character of the decoded
                // keywords, starting from a loaded base value. The sum is then reduced modulo a
                // loaded value and mapped to a character by FormatDialog.
                string keys = DisposeStore(keywordsToken);
                for (int i = ConfigSetDomainLoader.ReplaceFile(1263727); i < keys.Length; i += ConfigSetDomainLoader.ReplaceFile(1263731))
                {
                    AssemblyEventArgs eventArgs = windowPosition[keys[i]];
                    total += eventArgs.DetachDirectory;
                }
                total %= ConfigSetDomainLoader.ReplaceFile(1263735);
                char symbol = FormatDialog(total);
                // The character is returned only if it exceeds a loaded threshold, placed at a
                // loaded index in an array of loaded length.
                if (symbol > (uint)ConfigSetDomainLoader.ReplaceFile(1263739))
                {
                    char[] result = new char[ConfigSetDomainLoader.ReplaceFile(1263743)];
                    result[ConfigSetDomainLoader.ReplaceFile(1263747)] = symbol;
                    return result;
                }
            }
            return null;
        }

        internal override double RebuildCommand(char logID)
        {
            AssemblyEventArgs eventArgs = windowPosition[logID];
            // A character with no entry gets a loaded default value instead of its own.
            return eventArgs != null ? eventArgs.UnregisterDirectory(sessionToken) : ConfigSetDomainLoader.DetachDirectory(1263751);
        }

        internal override double QuoteDevice(char logID, double firstContainer, double nodeInstance, double valuesID, double windowList)
        {
            AssemblyEventArgs eventArgs = windowPosition[logID];
            // Keeps the starting value so the return reports only the advance. With no entry, the
            // result is zero.
            double offset = firstContainer;
            firstContainer = childKeywords + firstContainer;
            if (eventArgs != null)
            {
                // Each element adds windowList, or windowList * sessionToken when above a
                // threshold. For example, windowList 10 and sessionToken 1.5 over one high and one
                // low element gives 15 + 10 = 25. Only indices that match the modulo test are also
                // passed to valuesAvailable.
                for (int i = ConfigSetDomainLoader.ReplaceFile(1263759); i < eventArgs.ClearFile.Length; i += ConfigSetDomainLoader.ReplaceFile(1263795))
                {
                    if (i % ConfigSetDomainLoader.ReplaceFile(1263763) == ConfigSetDomainLoader.ReplaceFile(1263767))
                    {
                        if (eventArgs.ClearFile[i] > ConfigSetDomainLoader.ReplaceFile(1263771))
                        {
                            valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1263775), nodeInstance, windowList * sessionToken - propStoreCollection, valuesID, previousQuery);
                            firstContainer += windowList * sessionToken;
                        }
                        else
                        {
                            valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1263783), nodeInstance, windowList - propStoreCollection, valuesID, previousQuery);
                            firstContainer += windowList;
                        }
                    }
                    else
                    {
                        if (eventArgs.ClearFile[i] > ConfigSetDomainLoader.ReplaceFile(1263791))
                        {
                            firstContainer += windowList * sessionToken;
                        }
                        else
                        {
                            firstContainer += windowList;
                        }
                    }
                }
            }
            return firstContainer - childKeywords - offset;
        }
    }
}
