/*
 * Reads a count followed by count triples of ushorts. Each triple is a start, an end and a value.
 * DeleteDeployment maps an input to the value of the first triple whose inclusive start..end range
 * contains it, or to -1 when none does.
 */
namespace MivaFen.Uwp
{
    /// <summary>
    /// version 2
    /// </summary>
    internal class ClientLoader : MivaFen.Uwp.TeltanexToken
    {
        /// <summary>
        /// Flat array in which each group of three entries is a start, an end and a value.
        /// </summary>
        ushort[] animatorTable;

        internal ClientLoader()
        {
            this.valuesHeader = 2;
        }

        new internal static ClientLoader ExtractPane(System.IO.Stream captionPosition)
        {
            MivaFen.Uwp.ClientLoader result = new ClientLoader();

            ushort screenToken = ReplaceStream(captionPosition, ref result.isValid);

            if (result.isValid)
            {
                // Three entries are kept per record, so a count of 2 allocates 6 ushorts.
                result.animatorTable = new ushort[screenToken * 3];

                QuoteAssistant(captionPosition, result.animatorTable, ref result.isValid);
            }
            return result;
        }

        /// <summary>
        /// A linear scan where the first matching range wins. With one triple (5, 9, 3), an input
        /// of 7 returns 3 and an input of 10 returns -1.
        /// </summary>
        internal override int DeleteDeployment(int captionPosition)
        {
            for (int i = 0; i < this.animatorTable.Length; i += 3)
            {
                if (this.animatorTable[i] <= captionPosition && captionPosition <= this.animatorTable[i+1])
                {
                    return this.animatorTable[i + 2];
                }
            }

            return -1;
        }

    }
}
