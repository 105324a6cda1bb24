/*
 * Configures a ControlScope layout: ClosePartition fills its shared fields and the windowPosition
 * table with twenty-four AssemblyEventArgs entries, and SortMemory turns the characters of
 * keywordsToken into a weighted checksum array. SortMemory does this work only when activeCancel
 * is true, a flag that ClosePartition sets.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a document core contains properties of PCXZERO document.
    /// </summary>
    public class ContextLayout : ControlScope
    {
        /// <summary>
        /// Creates new instance of the PCXZERO document core.
        /// </summary>
        public ContextLayout() { }

        /// <summary>
        /// Creates new instance of the PCXZERO document core.
        /// </summary>
        /// <param name="logID">The name (id) of the instance.</param>
        public ContextLayout(string logID) : base(logID) { }


        /// <summary>
        /// Overrides the base setup so this layout has its own field values and table entries, all
        /// of them fixed literals.
        /// </summary>
        protected override void ClosePartition()
        {
            outputList = (char)10;
            firstPath = (char)11;
            // The expression 12 != 0 is true, so this turns on the checksum branch in SortMemory.
            activeCancel = 12 != 0;
            managerCount = 700;
            currentTimer = 13;
            // Keys rise from 20 to 255 while the first argument counts 1 to 24 in the same order;
            // each entry gets a new byte array of the stated length, which starts zero-filled.
            windowPosition[(char)20] = new AssemblyEventArgs((char)1, 128, new byte[9]);
            windowPosition[(char)32] = new AssemblyEventArgs((char)2, 128, new byte[2]);
            windowPosition[(char)35] = new AssemblyEventArgs((char)3, 8, new byte[8]);
            windowPosition[(char)65] = new AssemblyEventArgs((char)4, 24, new byte[8]);
            windowPosition[(char)90] = new AssemblyEventArgs((char)5, 64, new byte[5]);
            windowPosition[(char)121] = new AssemblyEventArgs((char)6, 64, new byte[6]);
            windowPosition[(char)138] = new AssemblyEventArgs((char)7, 24, new byte[15]);
            windowPosition[(char)150] = new AssemblyEventArgs((char)8, 8, new byte[2]);
            windowPosition[(char)152] = new AssemblyEventArgs((char)9, 32, new byte[5]);
            windowPosition[(char)158] = new AssemblyEventArgs((char)10, 8, new byte[8]);
            windowPosition[(char)166] = new AssemblyEventArgs((char)11, 8, new byte[8]);
            windowPosition[(char)174] = new AssemblyEventArgs((char)12, 32, new byte[5]);
            windowPosition[(char)179] = new AssemblyEventArgs((char)13, 128, new byte[2]);
            windowPosition[(char)181] = new AssemblyEventArgs((char)14, 64, new byte[7]);
            windowPosition[(char)188] = new AssemblyEventArgs((char)15, 24, new byte[6]);
            windowPosition[(char)194] = new AssemblyEventArgs((char)16, 128, new byte[6]);
            windowPosition[(char)200] = new AssemblyEventArgs((char)17, 64, new byte[8]);
            windowPosition[(char)208] = new AssemblyEventArgs((char)18, 24, new byte[10]);
            windowPosition[(char)218] = new AssemblyEventArgs((char)19, 24, new byte[5]);
            windowPosition[(char)223] = new AssemblyEventArgs((char)20, 24, new byte[9]);
            windowPosition[(char)232] = new AssemblyEventArgs((char)21, 24, new byte[7]);
            windowPosition[(char)239] = new AssemblyEventArgs((char)22, 32, new byte[15]);
            windowPosition[(char)251] = new AssemblyEventArgs((char)23, 24, new byte[12]);
            windowPosition[(char)255] = new AssemblyEventArgs((char)24, 128, new byte[2]);
        }

        /// <summary>
        /// Returns null when activeCancel is false; otherwise builds the checksum array described
        /// below.
        /// </summary>
        protected internal override char[] SortMemory()
        {
            if (activeCancel)
            {
                // The array length and every numeric constant in this method come from
                // ConfigSetDomainLoader.ReplaceFile lookups, so the exact arithmetic depends on
                // those values.
                char[] checkChars = new char[ConfigSetDomainLoader.ReplaceFile(1277299)];
                int sum = ConfigSetDomainLoader.ReplaceFile(1277303);
                int weight = ConfigSetDomainLoader.ReplaceFile(1277307);
                // Walks keywordsToken backward, starting an offset before its end; the loop
                // continues while the 0 or 1 from the bound test equals the looked-up value, and i
                // drops by a looked-up step on each pass.
                for (int i = keywordsToken.Length - ConfigSetDomainLoader.ReplaceFile(1277311); (i < ConfigSetDomainLoader.ReplaceFile(1277335) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1277339); i -= ConfigSetDomainLoader.ReplaceFile(1277331))
                {
                    // Subtracting a base code turns each character into a number before it is
                    // weighted.
                    int digit = keywordsToken[i] - ConfigSetDomainLoader.ReplaceFile(1277315);
                    sum += digit * weight;
                    // The weight grows on each pass and wraps back to a reset value once it passes
                    // its ceiling, so the weights cycle through a fixed range along the token.
                    weight += ConfigSetDomainLoader.ReplaceFile(1277319);
                    if (weight > ConfigSetDomainLoader.ReplaceFile(1277323))
                    {
                        weight = ConfigSetDomainLoader.ReplaceFile(1277327);
                    }
                }
                // The remainder of sum picks the output: one remainder value maps to a fixed
                // character, and any other gives a base code plus the modulus minus the remainder.
                if (sum % ConfigSetDomainLoader.ReplaceFile(1277343) == ConfigSetDomainLoader.ReplaceFile(1277347))
                {
                    checkChars[ConfigSetDomainLoader.ReplaceFile(1277351)] = (char)ConfigSetDomainLoader.ReplaceFile(1277355);
                }
                else
                {
                    checkChars[ConfigSetDomainLoader.ReplaceFile(1277359)] = (char)(ConfigSetDomainLoader.ReplaceFile(1277363) + (ConfigSetDomainLoader.ReplaceFile(1277367) - sum % ConfigSetDomainLoader.ReplaceFile(1277371)));
                }
                // Only the one looked-up slot is written; any other slots of checkChars keep the
                // default '\0'.
                return checkChars;
            }
            return null;
        }
    }
}
