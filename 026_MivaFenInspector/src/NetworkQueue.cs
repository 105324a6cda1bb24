/*
 * Computes Reed-Solomon-style check symbols: the remainder of a data block divided by a generator
 * polynomial over a binary Galois field. Each wide BuildDomain overload builds log and antilog
 * tables from the field size and reduction value. It then multiplies out a generator whose roots
 * are 2^1 to 2^n, and runs the data through a shift register. AddProcess is the field
 * multiplication they share. The byte and short overloads differ only in element type.
 */
namespace MivaFen.Inspector
{
    class NetworkQueue
    {
        protected NetworkQueue()
        {
        }


        /// <summary>
        /// Multiplies two field elements by adding their logarithms modulo size minus 1 and looking
        /// up the antilog. A zero operand returns 0 at once, so logTable[0] is never read here.
        /// </summary>
        private static int AddProcess(int firstContainer, int activeAddress, int[] userDataDisposed, int[] currentNode, int addressSet)
        {
            if (firstContainer == 0 || activeAddress == 0)
            {
                return 0;
            }
            return currentNode[(userDataDisposed[firstContainer] + userDataDisposed[activeAddress]) % (addressSet - 1)];
        }
        /// <summary>
        /// Encodes the whole array. The arguments shift by one, so here the three ints are the
        /// check-symbol count, the field size and the reduction value.
        /// </summary>
        public static byte[] BuildDomain(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode)
        {
            return BuildDomain(firstContainer, firstContainer.Length, activeAddress, userDataDisposed, currentNode);
        }
        public static byte[] BuildDomain(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // Both tables hold one entry per field element, so currentNode is the field size, for
            // example 256 for bytes.
            int[] logTable = new int[currentNode];
            int[] expTable = new int[currentNode];

            logTable[0] = 256 - currentNode;
            expTable[0] = 1;

            // Each antilog entry is the previous one times 2. When the product reaches the table
            // size, it is XORed with the reduction value to bring it back into range. The log
            // table is filled as the inverse of that mapping.
            for (int x = 1; x < currentNode; x++)
            {
                expTable[x] = (expTable[x - 1] * 2);
                if (expTable[x] >= currentNode) { expTable[x] = expTable[x] ^ addressSet; };
                logTable[expTable[x]] = x;
            }
            // Generator coefficients, lowest degree first. generator[n] ends as the leading 1.
            int[] generator = new int[userDataDisposed + 1];
            generator[0] = 1;

            for (int x = 1; x <= userDataDisposed; x++)
            {
                generator[x] = 0;
            }

            // Each step multiplies by (z + 2^x): shift up, then add 2^x times the old
            // coefficients. For n = 2 this gives [2,1] after x = 1 and [8,6,1] after x = 2, that
            // is z^2 + 6z + 8.
            for (int x = 1; x <= userDataDisposed; x++)
            {
                generator[x] = generator[x - 1];
                for (int y = x - 1; y >= 1; y--)
                {
                    generator[y] = generator[y - 1] ^ AddProcess(generator[y], expTable[x], logTable, expTable, currentNode);
                }
                generator[0] = AddProcess(generator[0], expTable[x], logTable, expTable, currentNode);
            }
            // Of the n + 1 slots, only the first n are ever written. Slot n stays 0, supplies the
            // zero shifted into the last position, and is returned as zero.
            byte[] remainder = new byte[userDataDisposed + 1];

            // Reads activeAddress symbols from the front, so activeAddress must not exceed the
            // array length. Each step XORs the outgoing top symbol with the input as feedback,
            // shifts the register down, and adds feedback times each generator coefficient except
            // the leading one.
            for (int i = 0; i < activeAddress; i++)
            {
                int feedback = remainder[0] ^ firstContainer[i];

                for (int j = 0; j < userDataDisposed; j++)
                    remainder[j] = (byte)(remainder[j + 1] ^ AddProcess(feedback, generator[userDataDisposed - j - 1], logTable, expTable, currentNode));
            }
            return remainder;
        }

        /// <summary>
        /// Same computation with short elements, for fields wider than a byte.
        /// </summary>
        public static short[] BuildDomain(short[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            int[] logTable = new int[currentNode];
            int[] expTable = new int[currentNode];

            logTable[0] = 256 - currentNode;
            expTable[0] = 1;

            for (int x = 1; x < currentNode; x++)
            {
                expTable[x] = (expTable[x - 1] * 2);
                if (expTable[x] >= currentNode) { expTable[x] = expTable[x] ^ addressSet; };
                logTable[expTable[x]] = x;
            }
            int[] generator = new int[userDataDisposed + 1];
            generator[0] = 1;

            for (int x = 1; x <= userDataDisposed; x++)
            {
                generator[x] = 0;
            }

            for (int x = 1; x <= userDataDisposed; x++)
            {
                generator[x] = generator[x - 1];
                for (int y = x - 1; y >= 1; y--)
                {
                    generator[y] = generator[y - 1] ^ AddProcess(generator[y], expTable[x], logTable, expTable, currentNode);
                }
                generator[0] = AddProcess(generator[0], expTable[x], logTable, expTable, currentNode);
            }
            short[] remainder = new short[userDataDisposed + 1];

            for (int i = 0; i < activeAddress; i++)
            {
                int feedback = remainder[0] ^ firstContainer[i];

                for (int j = 0; j < userDataDisposed; j++)
                    remainder[j] = (short)(remainder[j + 1] ^ AddProcess(feedback, generator[userDataDisposed - j - 1], logTable, expTable, currentNode));
            }
            return remainder;
        }
    }
}
