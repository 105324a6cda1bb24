using System.Linq;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a document data contains colors of PCXZERO document.
    /// </summary>
    public class IconEditor : ControlScope
    {
        /// <summary>
        /// Represents a percentage of page vertical field located from top edge of the page.
        /// </summary>
        protected double sessionToken;

        /// <summary>
        /// Creates new instance of the PCXZERO document data.
        /// </summary>
        public IconEditor() { }

        /// <summary>
        /// Creates new instance of the PCXZERO document data.
        /// </summary>
        /// <param name="logID">The name (id) of the instance.</param>
        public IconEditor(string logID) : base(logID) { }

        /// <summary>
        /// Gets or sets a percentage of page vertical field located from top edge of the page.
        /// </summary>
        public double ResolveSolution
        {
            get
            {
                return sessionToken;
            }
            set
            {
                sessionToken = value;
            }
        }
        /// <summary>
        /// Gets or sets a percentage of page horizontal field located from left edge of the page.
        /// </summary>
        public double DisableMenuItem
        {
            get
            {
                return currentTimer;
            }
            set
            {
                currentTimer = value;
            }
        }

        /// <summary>
        /// Sets the character codes, the top and left field percentages (both 0.9) and the two
        /// position entries for this format.
        /// </summary>
        protected override void ClosePartition()
        {
            outputList = (char)14;
            firstPath = (char)15;
            optionsPosition = 0.2f;
            sessionToken = 0.9f;
            currentTimer = 0.9f;
            managerCount = 700;
            windowPosition[(char)18] = new AssemblyEventArgs((char)10, 1, new byte[5]);
            windowPosition[(char)30] = new AssemblyEventArgs((char)17, 1, new byte[7]);
        }

        /// <summary>
        /// Places one field at the position of the given key and returns how far it moved along the
        /// line. The returned width leaves out the childKeywords offset that was added at the
        /// start.
        /// </summary>
        internal override double QuoteDevice(char logID, double firstContainer, double nodeInstance, double valuesID, double windowList)
        {
            AssemblyEventArgs args = windowPosition[logID];
            double start = firstContainer;
            firstContainer += childKeywords;
            // Which branch runs depends on the first byte of the entry. One branch scales the
            // field width by sessionToken, and the other uses the full width.
            if (args.ClearFile[ConfigSetDomainLoader.ReplaceFile(1277455)] > ConfigSetDomainLoader.ReplaceFile(1277459))
            {
                valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1277463), nodeInstance, windowList * sessionToken - propStoreCollection, valuesID, previousQuery);
                firstContainer += windowList * sessionToken;
            }
            else
            {
                valuesAvailable.UnregisterDirectory(firstContainer + propStoreCollection / ConfigSetDomainLoader.DetachDirectory(1277471), nodeInstance, windowList - propStoreCollection, valuesID, previousQuery);
                firstContainer += windowList;
            }
            return firstContainer - childKeywords - start;
        }

        /// <summary>
        /// Turns the number into a string of marker characters. Each loop step inserts a marker at
        /// the front, so the marker for the lowest step ends up last.
        /// </summary>
        protected override string DisposeStore(string logID)
        {
            StringBuilder builder = new StringBuilder();
            // Throws if logID is not a plain integer. Values at or below the loop bound give an
            // empty string.
            int value = int.Parse(logID);
            while (value > ConfigSetDomainLoader.ReplaceFile(1277511))
            {
                if (value % ConfigSetDomainLoader.ReplaceFile(1277479) == ConfigSetDomainLoader.ReplaceFile(1277483))
                {
                    StringBuilder result = builder.Insert(ConfigSetDomainLoader.ReplaceFile(1277487), TextFileTokenDomainLoader.CloneDialog(1305));
                    value = (value - ConfigSetDomainLoader.ReplaceFile(1277491)) / ConfigSetDomainLoader.ReplaceFile(1277495);
                }
                else
                {
                    builder.Insert(ConfigSetDomainLoader.ReplaceFile(1277499), TextFileTokenDomainLoader.CloneDialog(13884));
                    value = (value - ConfigSetDomainLoader.ReplaceFile(1277503)) / ConfigSetDomainLoader.ReplaceFile(1277507);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// On top of the base check, the value must lie strictly between 32 and 4096. For example,
        /// 32 and 4096 are both rejected, while 33 and 4095 pass.
        /// </summary>
        protected internal override bool RegisterTemplate(string logID)
        {
            bool valid = base.RegisterTemplate(logID);
            if (valid)
            {
                // This parse runs only when the base check has already passed.
                int value = int.Parse(logID);
                valid = value < (1 << 12) && value > (1 << 5);
            }
            return valid;
        }
    }
}
