/*
 * Computes check symbols for a block of data symbols over a binary finite field whose size and
 * reducing polynomial the caller supplies. Each ClearVector builds log and antilog tables,
 * multiplies out a generator polynomial from consecutive powers of the generator element, and runs
 * the data through a shift register to get the remainder. OrderNetwork is the table-driven
 * multiply shared by all the steps. The Byte and Int16 overloads are identical apart from the
 * symbol type.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class PackageOptions
    {
        protected PackageOptions()
        {
        }

        /// <summary>
        /// Field multiply: returns zero if either factor is zero, otherwise the antilog of the
        /// summed logs modulo fieldSize - 1. The zero check keeps the undefined log of zero out of
        /// the lookup.
        /// </summary>
        private static Int32 OrderNetwork(Int32 activeOptions, Int32 parentFilter, Int32[] messageCount, Int32[] cancelID, Int32 versionPosition)
        {
            if (activeOptions == 0 || parentFilter == 0)
            {
                return 0;
            }

            return cancelID[(messageCount[activeOptions] + messageCount[parentFilter]) % (versionPosition - 1)];
        }

        public static Byte[] ClearVector(Byte[] activeOptions, Int32 parentFilter, int messageCount, Int32 cancelID)
        {
            // Encodes all of activeOptions. The arguments shift by one here: parentFilter is the
            // check-symbol count, messageCount the field size and cancelID the polynomial.
            return ClearVector(activeOptions, activeOptions.Length, parentFilter, messageCount, cancelID);
        }

        public static Byte[] ClearVector(Byte[] activeOptions, Int32 parentFilter, int messageCount, Int32 cancelID, Int32 versionPosition)
        {
            Int32 i, j, c;

            Int32[] pane /*int[number of symbols]*/ = new Int32[cancelID];
            Int32[] energyProvider/*int[number of symbols]*/ = new Int32[cancelID];
            // Placeholder for the log of zero; it is never read, because OrderNetwork returns
            // before any lookup when a factor is zero.
            pane[0] = 1 - cancelID;

            energyProvider[0] = 1;
            // Builds successive powers by doubling and, once a value reaches the field size,
            // XORing in the polynomial. With field size 256 and polynomial 301, 128 doubles to 256
            // and becomes 256 ^ 301 = 45. Each power's exponent is stored as its log.
            for (i = 1; i < cancelID; i++)
            {
                energyProvider[i] = energyProvider[i - 1] * 2;
                if (energyProvider[i] >= cancelID)
                {
                    energyProvider[i] = energyProvider[i] ^ versionPosition;
                }
                pane[energyProvider[i]] = i;
            }

            Int32[] g/*int[number of check symbols + 1]*/ = new Int32[messageCount + 1];
            g[0] = 1;
            for (i = 1; i <= messageCount; i++)
            {
                g[i] = 0;
            }
            // Multiplies the generator by (x + alpha^i) for i = 1 to messageCount, starting from g
            // = 1; in this field, addition is XOR.
            for (i = 1; i <= messageCount; i++)
            {
                g[i] = g[i - 1];
                for (j = i - 1; j >= 1; j--)
                {
                    g[j] = g[j - 1] ^ OrderNetwork(g[j], energyProvider[i], pane, energyProvider, cancelID);
                }
                g[0] = OrderNetwork(g[0], energyProvider[i], pane, energyProvider, cancelID);
            }

            // One slot longer than the check count. The last slot is never written, so it stays 0,
            // feeds zeros into the shift and ends up as a trailing 0 in the result.
            Byte[] check/*byte[number of check symbols + 1]*/ = new Byte[messageCount + 1];
            for (i = 0; i < parentFilter; i++)
            {
                // The feedback term is the incoming data symbol XOR the register's leading symbol.
                // Each check symbol then shifts down one slot, mixed with the feedback times a
                // generator coefficient.
                c = check[0] ^ activeOptions[i];

                for (j = 0; j < messageCount; j++)
                {
                    check[j] = (Byte)(check[j + 1] ^ OrderNetwork(c, g[messageCount - j - 1], pane, energyProvider, cancelID));
                }
            }

            return check;
        }

        /// <summary>
        /// Same steps with 16-bit symbols, for fields whose elements do not fit in a byte.
        /// </summary>
        public static Int16[] ClearVector(Int16[] activeOptions, Int32 parentFilter, int messageCount, Int32 cancelID, Int32 versionPosition)
        {
            Int32 i, j, c;

            Int32[] pane /*int[number of symbols]*/ = new Int32[cancelID];
            Int32[] energyProvider/*int[number of symbols]*/ = new Int32[cancelID];
            pane[0] = 1 - cancelID;

            energyProvider[0] = 1;
            for (i = 1; i < cancelID; i++)
            {
                energyProvider[i] = energyProvider[i - 1] * 2;
                if (energyProvider[i] >= cancelID)
                {
                    energyProvider[i] = energyProvider[i] ^ versionPosition;
                }
                pane[energyProvider[i]] = i;
            }

            Int32[] g/*int[number of check symbols + 1]*/ = new Int32[messageCount + 1];
            g[0] = 1;
            for (i = 1; i <= messageCount; i++)
            {
                g[i] = 0;
            }
            for (i = 1; i <= messageCount; i++)
            {
                g[i] = g[i - 1];
                for (j = i - 1; j >= 1; j--)
                {
                    g[j] = g[j - 1] ^ OrderNetwork(g[j], energyProvider[i], pane, energyProvider, cancelID);
                }
                g[0] = OrderNetwork(g[0], energyProvider[i], pane, energyProvider, cancelID);
            }

            Int16[] check/*Int16[number of check symbols + 1]*/ = new Int16[messageCount + 1];
            for (i = 0; i < parentFilter; i++)
            {
                c = check[0] ^ activeOptions[i];

                for (j = 0; j < messageCount; j++)
                {
                    // Narrowing to Int16 keeps the low 16 bits of each register value.
                    check[j] = (Int16)(check[j + 1] ^ OrderNetwork(c, g[messageCount - j - 1], pane, energyProvider, cancelID));
                }
            }

            return check;
        }
    }
}
