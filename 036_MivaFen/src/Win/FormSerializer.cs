/*
 * Computes error-correcting parity symbols by arithmetic over a binary Galois field. Each encoder
 * first builds the field's antilog and log tables from the field size and a reduction polynomial.
 * It then multiplies the factors (x + α^i) for i = 1..parity count into a generator polynomial.
 * Finally it divides the input symbols by that polynomial with a shift register and returns the
 * remainder. InsertMethod is the field multiplication that every step shares. The tables are
 * rebuilt on every call, and no state is kept between calls.
 */
namespace MivaFen.Win
{
    internal class FormSerializer
    {
        protected FormSerializer()
        {
        }

        /// <summary>
        /// Multiplies two field elements through the tables as antilog[(log a + log b) mod
        /// (size-1)]. A zero operand returns 0 before its log is read. In GF(8) with polynomial 11,
        /// 3×6 gives logs 3+4 = 7, and 7 mod 7 = 0, so the result is antilog[0] = 1.
        /// </summary>
        static private int InsertMethod(int lastFont, int lastPath, int[] wrapperCount, int[] propStoreHeader, int handlerHandle)
        {
            return (lastFont == 0 || lastPath == 0) ? 0 : propStoreHeader[(wrapperCount[lastFont] + wrapperCount[lastPath]) % (handlerHandle - 1)];
        }
        
        /// <summary>
        /// Encodes the whole array. Its second, third and fourth arguments are the parity count,
        /// the field size and the polynomial.
        /// </summary>
        static public byte[] ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader)
        {
            return ConnectActivity(lastFont, lastFont.Length, lastPath, wrapperCount, propStoreHeader);
        }

        /// <summary>
        /// The input is read up to lastPath symbols, and wrapperCount must stay below
        /// propStoreHeader because the antilog table is indexed up to wrapperCount. Bytes hold
        /// products correctly only while the field size is at most 256.
        /// </summary>
        static public byte[] ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle)
        {
            int[] valueManager = new int[propStoreHeader];
            int[] factoryElement = new int[propStoreHeader];

            valueManager[0] = 1 - propStoreHeader;
            factoryElement[0] = 1;

            // Doubling is multiplying by α. Once the value reaches the field size, XOR with the
            // polynomial brings it back below the size, so the polynomial must include that top
            // bit. With size 8 and polynomial 11 the table runs 1,2,4,3,6,7,5,1.
            for (int index = 1; index < propStoreHeader; index++)
            {
                factoryElement[index] = factoryElement[index - 1] * 2;

                if (factoryElement[index] >= propStoreHeader)
                {
                    factoryElement[index] = factoryElement[index] ^ handlerHandle;
                }

                // The last step wraps to 1 and sets log[1] to size-1, and the modulo in
                // InsertMethod folds that back to 0.
                valueManager[factoryElement[index]] = index;
            }

            int[] _generator = new int[wrapperCount + 1];
            _generator[0] = 1;

            for (int index = 1; index <= wrapperCount; index++)
            {
                _generator[index] = 0;
            }

            // Step i multiplies the running polynomial by (x + α^i). Coefficients are stored
            // lowest degree first, and the top one is always 1, so one parity symbol gives {2, 1},
            // that is x + 2.
            for (int wrapperCountIndex = 1; wrapperCountIndex <= wrapperCount; wrapperCountIndex++)
            {
                _generator[wrapperCountIndex] = _generator[wrapperCountIndex - 1];

                for (int j = wrapperCountIndex - 1; j >= 1; j--)
                {
                    _generator[j] = _generator[j - 1] ^ InsertMethod(_generator[j], factoryElement[wrapperCountIndex], valueManager, factoryElement, propStoreHeader);
                }

                _generator[0] = InsertMethod(_generator[0], factoryElement[wrapperCountIndex], valueManager, factoryElement, propStoreHeader);
            }

            // This holds wrapperCount+1 entries. The loop below writes only the first
            // wrapperCount, so the last entry stays 0.
            byte[] messageActions = new byte[wrapperCount + 1];

            for (int lastFontIndex = 0; lastFontIndex < lastPath; lastFontIndex++)
            {
                // The feedback is the incoming symbol XOR the leading remainder symbol. Each shift
                // then moves the remainder down by one and adds feedback times the matching
                // generator coefficient, taken from the top down.
                int wrapperCountIndex = messageActions[0] ^ lastFont[lastFontIndex];
                for (int j = 0; j < wrapperCount; j++)
                {
                    messageActions[j] = (byte)(messageActions[j + 1] ^ InsertMethod(wrapperCountIndex, _generator[wrapperCount - j - 1], valueManager, factoryElement, propStoreHeader));
                }
            }

            return messageActions;
        }

        /// <summary>
        /// Performs the same table, generator and division steps on 16-bit symbols, for fields
        /// larger than 256 elements.
        /// </summary>
        static public short[] ConnectActivity(short[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, int handlerHandle)
        {
            int[] valueManager = new int[propStoreHeader];
            int[] factoryElement = new int[propStoreHeader];

            valueManager[0] = 1 - propStoreHeader;
            factoryElement[0] = 1;

            for (int index = 1; index < propStoreHeader; index++)
            {
                factoryElement[index] = factoryElement[index - 1] * 2;

                if (factoryElement[index] >= propStoreHeader)
                {
                    factoryElement[index] = factoryElement[index] ^ handlerHandle;
                }

                valueManager[factoryElement[index]] = index;
            }

            int[] _generator = new int[wrapperCount + 1];
            _generator[0] = 1;

            for (int index = 1; index <= wrapperCount; index++)
            {
                _generator[index] = 0;
            }

            for (int wrapperCountIndex = 1; wrapperCountIndex <= wrapperCount; wrapperCountIndex++)
            {
                _generator[wrapperCountIndex] = _generator[wrapperCountIndex - 1];

                for (int j = wrapperCountIndex - 1; j >= 1; j--)
                {
                    _generator[j] = _generator[j - 1] ^ InsertMethod(_generator[j], factoryElement[wrapperCountIndex], valueManager, factoryElement, propStoreHeader);
                }

                _generator[0] = InsertMethod(_generator[0], factoryElement[wrapperCountIndex], valueManager, factoryElement, propStoreHeader);
            }

            short[] messageActions = new short[wrapperCount + 1];

            for (int lastFontIndex = 0; lastFontIndex < lastPath; lastFontIndex++)
            {
                int wrapperCountIndex = messageActions[0] ^ lastFont[lastFontIndex];
                for (int j = 0; j < wrapperCount; j++)
                {
                    messageActions[j] = (short) (messageActions[j + 1] ^ InsertMethod(wrapperCountIndex, _generator[wrapperCount - j - 1], valueManager, factoryElement, propStoreHeader));
                }
            }

            return messageActions;
        }
    }
}
